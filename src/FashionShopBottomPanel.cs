/*
 * Bottom bar of the fashion shop for the chosen weapon or skin. SetData stores the selected item
 * and its data, then redraws the name, the coin type and balance, and the stat bonuses in
 * GFXPanel. Invoke_Preview opens HudFashionShop's preview panel, and Invoke_Get asks ProxyUser to
 * buy the item with the matching coin.
 */
using UnityEngine;

public class FashionShopBottomPanel : MonoBehaviour
{
    public UILabel CoinName;
    public UILabel CoinNum;
    public UI2DSprite CoinSprite;
    public UILabel CurFashionItemName;
    public GFXPanel GFXPanel;

    FashionShopItemBase _curFashionItem;
    FashionData _fashionData;
    CardData _cardData;

    HudFashionShop _manager;

    public void Init(HudFashionShop manager)
    {
        _manager = manager;

        gameObject.SetActive(true);
    }

    public void SetData(FashionShopItemBase FashionShopItem)
    {
        _curFashionItem = FashionShopItem;
        _fashionData = _curFashionItem.FashionItem.Data;

        if (_fashionData != null)
        {
            _cardData = DataManager.CardData.GetObject((int)_fashionData.CharacterId);
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_curFashionItem != null)
        {
            // A nonzero CardName switch shows Name. Otherwise NameNoIp is shown when it is
            // non-empty, with Name as the fallback.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
            {
                CurFashionItemName.text = _curFashionItem.FashionData.Name + ":";
            }
            else
            {
                if (string.IsNullOrEmpty(_curFashionItem.FashionData.NameNoIp))
                {
                    CurFashionItemName.text = _curFashionItem.FashionData.Name + ":";
                }
                else
                {
                    CurFashionItemName.text = _curFashionItem.FashionData.NameNoIp + ":";
                }
            }
        }


        // The coin label is the name of the fashion type plus 币.
        CoinName.text = FashionUtil.GetFashionName(_manager.CurFashionType) + "币";

        // Only Weapon and Skin set the balance and the icon. Any other type keeps what was shown
        // before.
        if (_manager.CurFashionType == ItemType.Weapon)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/WeaponCoin");
        }

        if (_manager.CurFashionType == ItemType.Skin)
        {
            CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/SkinCoin");
        }

        UpdateGFXPanelDisplay();
    }

    public void UpdateGFXPanelDisplay()
    {
        // With no item chosen, the stat panel keeps its last state.
        if (_curFashionItem == null)
        {
            return;
        }

        GFXPanel.gameObject.SetActive(true);
        GFXPanel.UpdateUI(_fashionData.AddAttack, _fashionData.AddDefence, _fashionData.AddHealth);
    }

    public void Invoke_Preview()
    {
        // The panel is shown first and its hero model is set up after.
        _manager.FashionPreviewPanel.OpenPanel();
        _manager.FashionPreviewPanel.SetData(_fashionData, _manager.CurFashionType);
    }

    public void Invoke_Get()
    {
        // Any result other than CanGet counts as owned, so the buy request is never sent.
        if (FashionUtil.GetFashionEquipType(_fashionData, _manager.CurFashionType) != FashionEquipType.CanGet)
        {
            HudTips.Instance.PlayTip("已拥有该" + FashionUtil.GetFashionName(_manager.CurFashionType));
            return;
        }

        // WeaponCoin is the default coin, replaced by SkinCoin only for skins. The cost sent is
        // the fashion's CostThisCoin.
        ItemType itemType = ItemType.WeaponCoin;


        if (_manager.CurFashionType == ItemType.Weapon)
        {
            itemType = ItemType.WeaponCoin;
        }
        else if (_manager.CurFashionType == ItemType.Skin)
        {
            itemType = ItemType.SkinCoin;
        }

        ProxyUser.Instance.ReqGainFashion(_fashionData.Id, itemType, _fashionData.CostThisCoin, _manager.CurFashionType, true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
