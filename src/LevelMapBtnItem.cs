/*
 * Drives one map button for a level. SetData stores the level and a star value, and UpdateUI looks
 * up the child widgets by name and draws one of three states. A negative star value means locked,
 * zero means the next level to play and shows a pulsing copy of the picture, and a positive value
 * shows that many stars. Invoke_Click checks the lock and the user's level before opening the
 * ready HUD for the level.
 */
using UnityEngine;

public class LevelMapBtnItem : MonoBehaviour
{
    private NewLevelData _levelData;
    private UILabel LevelNameLbl;
    private UILabel LevelIndexLbl;
    private Transform StarRoot;
    private UI2DSprite StarRootBg;
    private GameObject TweenScale;
    private int _star;
    private UI2DSprite Pic;

    public void SetData(NewLevelData level, int star)
    {
        _star = star;
        _levelData = level;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Child widgets are looked up on every UpdateUI call, so the prefab must have Title,
        // index, Star level and TweenScale children.
        Pic = GetComponent<UI2DSprite>();

        LevelNameLbl = transform.FindChild("Title").GetComponent<UILabel>();
        LevelIndexLbl = transform.FindChild("index").GetComponent<UILabel>();
        StarRoot = transform.FindChild("Star level");
        StarRootBg = StarRoot.GetComponent<UI2DSprite>();
        TweenScale = transform.FindChild("TweenScale").gameObject;

        // A CardName switch of 0 prefers NameNoIp when it is non-empty; any other switch value
        // uses Name.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == 0)
        {
            if (string.IsNullOrEmpty(_levelData.NameNoIp))
            {
                LevelNameLbl.text = _levelData.Name;
            }
            else
            {
                LevelNameLbl.text = _levelData.NameNoIp;
            }
        }
        else
        {
            LevelNameLbl.text = _levelData.Name;
        }

        LevelIndexLbl.text = _levelData.LevelIndex.ToString();

        if (_star <= 0)
        {
            StarRootBg.enabled = false;
            if (_star < 0)
            {
                // Locked state: no star child, no title, no pulse, and a black tint on the
                // picture.
                StarRoot.SetChildActive("");
                LevelNameLbl.gameObject.SetActive(false);
                TweenScale.SetActive(false);
                Pic.color = Color.black;
            }
            else
            {
                Pic.color = Color.white;
                StarRoot.SetChildActive("0");
                LevelNameLbl.gameObject.SetActive(true);
                TweenScale.SetActive(true);
                // The pulse sprite copies the picture's sprite and size and sits one depth below
                // it, then its tweeners restart from the beginning.
                var scaleUITex = TweenScale.GetComponent<UI2DSprite>();
                scaleUITex.sprite2D = Pic.sprite2D;
                scaleUITex.width = Pic.width;
                scaleUITex.height = Pic.height;
                scaleUITex.depth = Pic.depth - 1;
                foreach (var ut in TweenScale.GetComponents<UITweener>())
                {
                    ut.ResetToBeginning();
                }
            }
        }
        else
        {
            LevelNameLbl.gameObject.SetActive(true);
            StarRootBg.enabled = true;
            TweenScale.SetActive(false);
            Pic.color = Color.white;
            // Stars are shown from the star value, for example 2 for a level cleared with two star
            // conditions.
            StarRoot.SetChildActiveForStar(_star, 1);
        }

    }

    public void Invoke_Click()
    {
        // The unlock-all setting bypasses both the lock check and the user-level check.
        if (_star < 0 && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("还未解锁,无法进入关卡");
            return;
        }

        if (_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未解锁");
            return;
        }

        HudLevelReady hudLevelReady = HudManager.Instance.OpenHud(HudType.HudLevelReady) as HudLevelReady;
        if (hudLevelReady != null)
        {
            hudLevelReady.SetData(_levelData.Id);

            // Level 7 sets the battle's return HUD to None until it appears in the cleared stages.
            // After that, and for every other level, the return HUD is the level map.
            int clickHudLevelReady = 7;
            if (_levelData.Id == clickHudLevelReady && !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(clickHudLevelReady))
            {
                GameRunningData.Instance.BattleToMainHud = HudType.None;
            }
            else
            {
                GameRunningData.Instance.BattleToMainHud = HudType.HudLevelMap;
            }
        }
    }
}
