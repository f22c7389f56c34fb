/*
 * Central table of user-facing Chinese text and colors for the UI. Plain static fields hold fixed
 * strings and the combo color arrays. The properties pick their text on each read from
 * PGIAPManager.sharedInstance: price prompts vary by MobileType, and purchase wording and tip
 * colors vary by Declaration. Because they are evaluated on every read, their result follows any
 * later change to those two values.
 */
using UnityEngine;


public class GlobalText
{

    /// <summary>
    /// {0} takes the name to show in the message.
    /// </summary>
    public static string ShowPoJie1 = "您手机里安装了{0}\n请卸载后重新打开!";
  
	//武魂残片名字
	public static string HeroFragmentName = "聚义残片";
	public static string WeaponFragmentName = "武功碎片";
	public static string WeaponFragmentName1 = "正本";
	public static string WeaponFragmentName2 = "绝本";
	public static string WeaponFragmentName3 = "秘本";
	public static string WeaponFragmentName4 = "残本";

	//客服热线和Q群提示
	public static string TousuText1 = "000-00000000";
	public static string TousuText2 = "10000001";
	public static string TousuText3 = "官方唯一投诉热线.";
	public static string TousuText4 = "7X24";
	public static string TousuText5 = "10000002";


    /// <summary>
    /// Each array has three entries, given as RGB components from 0 to 1.
    /// </summary>
    public static Color[] ComboTopColor = new Color[]{new Color(1f,1f,1f),new Color(1f, 1f, 1f), new Color(1, 0.9607843f, 0.5803921f)};
    public static Color[] ComboBottomColor = new Color[]{new Color(0, 0.7764706f, 1f), new Color(0.78039217f, 0.25882354f, 1), new Color(0.9411765f, 0.4392157f, 0.09019608f)};
     /// <summary>
     /// DX gets the price wrapped in NGUI color markup, where [ffff00] turns it yellow and [-] ends
     /// the color. IOS gets an empty string, and all other types get plain text. {0} is the price
     /// in yuan and {1} the number of silver coins.
     /// </summary>
     public static string Not_Enough_Golds 
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
            {
                return "当前银币不足，是否花费 [ffff00]{0}[-] 元购买{1}银币?"; 
            }
            else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
            {
                return "";
            }
            else
            {
                return "当前银币不足，是否花费{0}元购买{1}银币?";
            }
        }
    }

     /// <summary>
     /// Same three-way choice as Not_Enough_Golds, with {1} as the number of gold bricks.
     /// </summary>
     public static string Not_Enough_Gems
     {
         get
         {
             if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
             {
                 return "当前金砖不足，是否花费 [ffff00]{0}[-] 元购买{1}金砖?";
             }
             else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
             {
                 return "";
             }
             else
             {
                 return "当前金砖不足，是否花费{0}元购买{1}金砖?";
             }
         }
     }

     /// <summary>
     /// IOS formats the price with a leading yen sign, and other types with a trailing 元.
     /// </summary>
     public static string BuyPrice
     {
         get
         {
             if(PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
             {
                 return "￥{0}";
             }
             else
             {
                 return "{0}元";
             }
         }
     }

     /// <summary>
     /// In this and the next four properties, Declaration equal to 1 swaps buying wording for
     /// confirm, upgrade, obtain, claim or revive wording. Any other value shows buy or buy-now
     /// text.
     /// </summary>
     public static string GouMaiQueding
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return "确定";
             }
             else
                 return "购买";
         }
     }

     public static string GouMaiShengji
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return "升级";
             }
             else
                 return "购买";
         }
     }

     public static string GouMai
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return "获得";
             }
             else
                 return "购买";
         }

     }

     public static string LijiGouMai
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return "立即领取";
             }
             else
             {
                 return "立即购买";
             }
         }
     }

     public static string LijiFuHuo
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return "立即复活";
             }
             else
             {
                 return "立即购买";
             }
         }
     }

     /// <summary>
     /// Declaration 1 gives a grey tip color, otherwise opaque black.
     /// </summary>
     public static Color TipColor
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return new Color(0.4f, 0.4f, 0.4f, 1);
             }
             else
                 return new Color(0, 0,0,1);
         }
     }

     /// <summary>
     /// Declaration 1 gives grey, otherwise opaque white.
     /// </summary>
     public static Color UpgradeColor
     {
         get
         {
             if (PGIAPManager.sharedInstance.Declaration == 1)
             {
                 return new Color(0.44f, 0.44f, 0.44f, 1);
             }
             else
                 return new Color(1, 1, 1, 1);
         }
     }

     /// <summary>
     /// Same split by MobileType as the shortage prompts, with {0} as the one-key max-level price.
     /// </summary>
     public static string OneKeyText
     {
         get
         {
             if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
             {
                 return "一键满级仅需 [ffff00]{0}[-] 元，确认购买？";
             }
             else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
             {
                 return "";
             }
             else 
             {
                 return "一键满级仅需{0}元，确认购买？";
             }
         }
     }

     /// <summary>
     /// {0} is the price, with the same split by MobileType.
     /// </summary>
     public static string ZhouMoText
     {
         get
         {
             if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
             {
                 return "仅需 [ffff00]{0}[-] 元。";
             }
             else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
             {
                 return "";
             }
             else
             {
                 return "仅需{0}元。";
             }
         }
     }

    
}
