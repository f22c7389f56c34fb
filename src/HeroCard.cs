/*
 * Displays one character model for a CardInfo inside a UI slot, borrowing the model prefab from a
 * pool and keeping it while the same prefab path is requested again. UpdateUI is the entry point:
 * it picks the model name (a skin's model overrides the base one), swaps prefabs through
 * ReturnCardToPool, applies weapon, layer, name and level sprite, then calls UpdateBattleCase to
 * set the go-to-battle button and effect. Returned models are deactivated later by timers held in
 * _hidings, keyed by character id, which Init, OnDisable and OnDestroy cancel. ChangeFashion
 * writes the new skin or weapon id back into the shared CardInfo and, for skins, re-runs UpdateUI
 * with the remembered settings.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening.Core;

public class HeroCard : MonoBehaviour 
{
    public bool OnlyShowHero = false;
    public bool PlayAnimAtStart = false;
    public CharacterBase card;
    private byte _cardId;
    public UILabel cardname;
    private string _prefabPath;
    public UI2DSprite CardLevelSprite;
    public bool NeedBattleBtn = false;
    /// <summary>
    /// Uniform local scale given to each borrowed model on every axis, replacing the prefab's own
    /// scale.
    /// </summary>
    public int Scale = 70;
    private Vector3 originalscale = new Vector3(0.5f, 0.5f, 0.5f);
    private CardInfo _cardInfo;
    public GameObject JianYing;
    private string _layerStr;
    private ResourceType _modelPathType;
    private string _modelName;
    private int _charDepth;
    private bool _needFight;
    /// <summary>
    /// Weapon id saved when a skin forces its MoreWeaponId, restored on a later skin change that
    /// forces none; zero means nothing is saved.
    /// </summary>
    private int _especial = 0;
    /// <summary>
    /// Last sorting layer and order applied to the model, reapplied after a weapon swap so the new
    /// weapon sprites sort with the body.
    /// </summary>
    private string _curLayer;
    private int _curOrder;
    public GoToBattleBtn GoToBattleBtn;
    private GameObject _goToBattleEffect;
    public GameObject GoToBattleEffectRoot;

    public bool SetGoToBtnActive = true;


    /// <summary>
    /// Pending hide timers for models returned to the pool, keyed by character id with the timer id
    /// as value; at most one entry per character.
    /// </summary>
    private Dictionary<byte, int> _hidings = new Dictionary<byte, int>();
    /// <summary>
    /// Cancels and forgets all pending hide timers, as OnDisable and OnDestroy also do.
    /// </summary>
    public void Init()
    {
        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();
    }

    /// <summary>
    /// A null cardInfo returns once the model path type is set, and CardId 0 clears the slot.
    /// Otherwise the prefab is swapped only when the path differs or no model is held, so repeated
    /// calls for the same model keep the instance and only refresh weapon, layer, labels and battle
    /// state.
    /// </summary>
    public void UpdateUI(CardInfo cardInfo, bool needBattleBtn = false, int charDepth = 32, string layerStr = "Default", bool needFight = true)
	{
        // The Test scene loads from the Model path; every other scene uses ModelEasy, with Model
        // as a fallback below.
        if (Application.loadedLevelName == SceneName.Test.ToString())
	    {
	        _modelPathType = ResourceType.Model;
	    }
	    else
	    {
	        _modelPathType = ResourceType.ModelEasy;
	    }

        _cardInfo = cardInfo;
        if (_cardInfo == null)
        {
            return;
        }
        NeedBattleBtn = needBattleBtn;
        _layerStr = layerStr;

        if (JianYing != null)
            JianYing.SetActive(true);

        // CardId 0 marks an empty slot: the held model is hidden but kept, labels clear, and
        // UpdateBattleCase hides the button.
        if (_cardInfo.CardId == 0)
        {
            if (card != null)
            {
                card.gameObject.SetActive(false);
            }

            if (cardname)
            {
                cardname.text = string.Empty;
            }

            if (CardLevelSprite)
            {
                CardLevelSprite.gameObject.SetActive(false);
            }

            //更新出战按钮
            UpdateBattleCase();
    
            return;
        }

        //char active to true
        SetGoToBtnActive = true;

        var data = DataManager.CharacterData.GetObject(_cardInfo.CardId);
        _modelName = data.ModelName;

        if (_cardInfo.SkinId != 0)
        {
            var fashion = DataManager.GetFashionDataByFashionId(ItemType.Skin, _cardInfo.SkinId);
            if (fashion != null)
            {
                _modelName = fashion.ModelName;
            }
        }

        // If this character's model was returned earlier and its hide timer is still pending,
        // cancel it so it cannot deactivate a model that is shown again.
        if (card != null)
        {
            RemoveHidingTimer(card.CharacterData.Id);
        }

	    if (_prefabPath != _modelPathType + "/" + _modelName || card == null)
	    {
	        ReturnCardToPool();

	        _prefabPath = _modelPathType + "/" + _modelName;
            // _cardId changes only on a prefab swap, and the name and level lookups below read it
            // rather than _cardInfo.CardId.
            _cardId = _cardInfo.CardId;


            var obj = PoolManager.Instance.BorrowResource(_prefabPath);

            // When the chosen variant cannot be borrowed, retry from the Model path; if that also
            // fails, return with card still null.
            if (obj == null)
	        {
                _prefabPath = ResourceType.Model + "/" + _modelName;
                obj = PoolManager.Instance.BorrowResource(_prefabPath);
	        }

	        if (obj == null)
	        {
	            return;
	        }

	        card = obj.GetComponent<CharacterBase>();
            card.transform.parent = transform;
	        card.transform.localPosition = Vector3.zero;
            originalscale = card.transform.localScale;
	        card.transform.localScale = new Vector3(Scale, Scale, Scale);

	        if (card.AnimaCtrl.GetComponent<BoxCollider2D>() != null)
	        {
	            card.AnimaCtrl.GetComponent<BoxCollider2D>().enabled = false;
	        }

	        card.CharacterData = DataManager.CharacterData.GetObject(_cardInfo.CardId);
	        card.AnimaCtrl.Init(null, needFight);
	        // needFight and charDepth are remembered so ChangeFashion can re-run UpdateUI with the
	        // same settings.
	        _needFight = needFight;
            card.AnimaCtrl.OnAppear();
	        card.WeaponCtrl.Init(card, _cardInfo.WeaponId);
	        ChangeSpriteRenderLayer("UI", charDepth);
	        _charDepth = charDepth;
	    }
        
        // The weapon is applied on every call, not only on a swap, so a WeaponId changed through
        // ChangeFashion also reaches a kept model.
        var weaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, _cardInfo.WeaponId);
        if (weaponData != null)
        {
            ChangeFashion(weaponData, ItemType.Weapon);
        }
        // The layer name "Anything" leaves the model's layer as it is; otherwise the model is
        // moved only when its layer differs.
        if (_layerStr != "Anything" && card.gameObject.layer != LayerMask.NameToLayer(_layerStr))
        {
            card.transform.ChangeLayer(LayerMask.NameToLayer(_layerStr), true);
        }

        var cardData = DataManager.CardData.GetObject((int)_cardId, false);
        if (cardname != null && cardData != null)
        {
            cardname.text = Common.GetNameByIp(cardData.Name);
        }

        if (cardData != null)
        {
            int level = cardData.Level;
            if (CardLevelSprite != null)
            {
                CardLevelSprite.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)level, true);
                CardLevelSprite.MakePixelPerfect();
                CardLevelSprite.gameObject.SetActive(true);
            }
        }

        // JianYing is switched on at the start of each call and off again only once a model is
        // active.
        if (card != null)
        {
            card.AnimaCtrl.ResetSpriteColor(0, false);
            card.gameObject.SetActive(true);

            if (JianYing != null)
                JianYing.SetActive(false);
        }

        UpdateBattleCase();
    }

    /// <summary>
    /// A weapon applies only if the model accepts it, then is written to CardInfo and ConfigManager
    /// and the last sorting layer is reapplied. A skin that the model accepts updates SkinId and
    /// goes through UpdateUI, which picks the skin's model.
    /// </summary>
    public void ChangeFashion(FashionData fashionData, ItemType itemType)
    {
        
        if (itemType == ItemType.Weapon)
        {
            if (card != null && card.WeaponCtrl.EquipWeapon(fashionData as WeaponData))
            {
                _cardInfo.WeaponId = fashionData.Id;
                ConfigManager.Instance.TestWeaponId = fashionData.Id;
                ChangeSpriteRenderLayer(_curLayer, _curOrder);
            }
        }
        else if (itemType == ItemType.Skin)
        {
            if (card != null)
            {
                var change = false;
                if (card.SkinCtrl.EquipSkin(fashionData as SkinData))
                {
                    _cardInfo.SkinId = fashionData.Id;

                    var skin = fashionData as SkinData;
                    // A skin with MoreWeaponId forces that weapon when HasThisFashion is false for
                    // it, saving the previous one. Example: WeaponId 5, skin forces 9, so
                    // _especial becomes 5 and WeaponId 9.
                    if (skin.MoreWeaponId != 0)
                    {
                        var fashions = FashionUtil.GetFashions(itemType);
                        if (fashions != null && !FashionUtil.HasThisFashion(fashionData, itemType))
                        {
                            _especial = _cardInfo.WeaponId;
                            _cardInfo.WeaponId = skin.MoreWeaponId;
                            ConfigManager.Instance.TestWeaponId = skin.MoreWeaponId;
                            change = true;
                        }
                    }

                    // A later skin that forces nothing restores the saved weapon only if it still
                    // belongs to this character, and clears the saved id either way; continuing
                    // the example, WeaponId returns to 5 and _especial to 0.
                    if (!change && _especial != 0)
                    {
                        var weapon = DataManager.GetFashionDataByFashionId(ItemType.Weapon, _especial);
                        if (weapon != null && weapon.CharacterId == _cardInfo.CardId)
                        {
                            _cardInfo.WeaponId = _especial;
                            ConfigManager.Instance.TestWeaponId = _especial;
                        }
                        _especial = 0;
                    }

                    UpdateUI(_cardInfo, NeedBattleBtn, _charDepth, _layerStr, _needFight);
                }
            }
        }
    }

    /// <summary>
    /// With no model nothing is recorded; otherwise layer and order are stored and applied to every
    /// SpriteRenderer under the model, inactive ones included.
    /// </summary>
    public void ChangeSpriteRenderLayer(string layer, int order)
    {
        if (card == null)
        {
            return;
        }

        _curLayer = layer;
        _curOrder = order;

        var list = card.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (var render in list)
        {
            render.sortingLayerName = layer;
            render.sortingOrder = order;
        }
    }



    
    public void OnDisable()
    {
        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();
    }

    public void OnDestroy()
    {
        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();
    }

    /// <summary>
    /// The model goes back to the pool, is parked at CardReturnPos on the Default layer, and is
    /// scheduled for deactivation after a 4.5 delay. The timer hides it only if it is still at
    /// CardReturnPos, so a model reborrowed and moved elsewhere stays visible. card becomes null so
    /// the next UpdateUI borrows again.
    /// </summary>
    public void ReturnCardToPool()
    {
        if (card != null)
        {
            PoolManager.Instance.ReturnResource(_prefabPath, card.gameObject);
            card.transform.localPosition = Common.CardReturnPos;
            card.transform.ChangeLayer(LayerMask.NameToLayer("Default"), true);

            // hides old model
            var hidCard = card;
            // The older timer for this id is removed first, so the ContainsKey check below passes
            // and only the latest return is tracked.
            RemoveHidingTimer(hidCard.CharacterData.Id);
            if (!_hidings.ContainsKey(hidCard.CharacterData.Id))
            {
                var timerId = GameRunningData.Instance.Timer(4.5f, () =>
                {
                    if(hidCard.transform.localPosition == Common.CardReturnPos)
                    {
                        hidCard.gameObject.SetActive(false);
                    }
                    // A fired timer drops its own entry, so later cancels skip it.
                    if (_hidings.ContainsKey(hidCard.CharacterData.Id))
                    {
                        _hidings.Remove(hidCard.CharacterData.Id);
                    }
                });
                _hidings.Add(hidCard.CharacterData.Id, timerId);
            }

            card = null;
        }
    }

    /// <summary>
    /// An unknown id does nothing.
    /// </summary>
    public void RemoveHidingTimer(byte id)
    {
        if (_hidings.ContainsKey(id))
        {
            GameRunningData.Instance.RemoveTimer(_hidings[id]);
        }
        _hidings.Remove(id);
    }

    /// <summary>
    /// With the button wanted, the level's appointed characters decide needBattle; the player's
    /// saved battle cards decide only when no HudLevelReady is found or it appoints nobody. The
    /// button then shows with that state, or is hidden.
    /// </summary>
    public void UpdateBattleCase()
    {
	    bool needBattle = true;

        //如果这个人本身就不存在，则也不需要检查按钮
        if (_cardInfo.CardId == 0)
        {
            NeedBattleBtn = false;
            //char active to false
            SetGoToBtnActive = false;
        }
        else
        {
            //需要检查出战按钮
            if (NeedBattleBtn == false)
            {
                needBattle = false;
            }
            else
            {
                //根据关卡设定默认派往战斗的人物,打开时偶尔获取不到关卡配置数据，提前获取
                var LevelReady = HudManager.Instance.GetHud(HudType.HudLevelReady) as HudLevelReady;
                if (LevelReady == null && HudManager.Instance.OpeningHuds.ContainsKey(HudType.HudLevelReady))
                {
                    LevelReady = HudManager.Instance.OpeningHuds[HudType.HudLevelReady] as HudLevelReady;
                }
                var dict = new Dictionary<int, CardInfo>();
                if (LevelReady != null) { dict = Common.GetAppointCharacters(LevelReady.LevelData); }

                //没有配置关卡或者关卡没有配置默认派往战斗的人物时，按照玩家的出战人物记录
                if (LevelReady == null || dict.Count == 0)
                {

                    if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(_cardInfo.CardId))
                    {
                        needBattle = true;
                    }
                    else
                    {
                        needBattle = false;
                    }

                }
                else
                {
                    //有关卡配置信息时特殊显示
                    if (dict.ContainsKey(_cardInfo.CardId))
                    {
                        needBattle = true;
                    }
                    else
                    {
                        needBattle = false;
                    }
                }
            }
        }

        //显示人物按钮
        if (NeedBattleBtn)
        {
            // if need to show the bottom cards then do this
            if (SetGoToBtnActive)
            {
                // needBattle sets both the button state and whether the battle effect shows.
                if (this.GoToBattleBtn != null)
                {
                    this.GoToBattleBtn.gameObject.SetActive(true);
                    this.GoToBattleBtn.SetData(needBattle, _cardInfo.CardId);

                    //show effect if necessary
                    SetGoToBattleEffectDisplay(needBattle);
                }
            }
            else if (!SetGoToBtnActive)
            {
                if (this.GoToBattleBtn != null)
                {
                    this.GoToBattleBtn.gameObject.SetActive(false);
                }
                //hide effect
                SetGoToBattleEffectDisplay(false);
            }

        }
        else
        {
            if (this.GoToBattleBtn != null)
            {
                this.GoToBattleBtn.gameObject.SetActive(false);
            }
            // Without the button the effect follows SetGoToBtnActive: shown for a real card,
            // hidden for an empty slot.
            SetGoToBattleEffectDisplay(SetGoToBtnActive);
        }

    }

    /// <summary>
    /// The effect is instantiated once, on the first request to show it while OnlyShowHero is
    /// false, under GoToBattleEffectRoot or else this object; later calls only toggle it.
    /// </summary>
    private void SetGoToBattleEffectDisplay(bool active)
    {
        if (active && !OnlyShowHero)
        {
            if (_goToBattleEffect == null)
            {
                var effectPath = ResourceType.Hud + "/Other/BattleCharacterEffect";
                _goToBattleEffect =
                    (GameObject) Instantiate(GameRunningData.Instance.Load(effectPath) as GameObject);
                if (GoToBattleEffectRoot != null)
                {
                    _goToBattleEffect.transform.parent = GoToBattleEffectRoot.transform;
                }
                else
                {
                    _goToBattleEffect.transform.parent = transform;
                }
                _goToBattleEffect.transform.localPosition = Vector3.zero;
                _goToBattleEffect.transform.localScale = Vector3.one;
            }
        }

        if (_goToBattleEffect != null) _goToBattleEffect.SetActive(active);
    }

    public void SetBigEffect()
    {
        // Nothing happens until the effect has been created.
        if(_goToBattleEffect != null) _goToBattleEffect.transform.SetChildActive(0);
    }

	//触发出战按钮
    public void Invoke_GoToBattle()
    {
        // The button broadcasts only while its own GameObject is active.
        if (this.GoToBattleBtn != null)
        {
            this.GoToBattleBtn.Invoke_GoToBattle();
        }
    }

    /// <summary>
    /// 设置卡牌显示的默认材质
    /// </summary>
    /// <param name="materialName"></param>
    public void SetDefaultMaterial(string materialName)
    {
        if (card != null && card.AnimaCtrl != null)
        {
            card.AnimaCtrl.SetDefaultMaterial(materialName);
        }
    }

    /// <summary>
    /// 卡牌显示指定颜色
    /// </summary>
    /// <param name="startColor">起始色</param>
    /// <param name="endColor">结束色</param>
    public void ShowColor(float interval, int times, Color startColor, Color endColor, float delay = 0, TweenCallback showColorCallback = null)
    {
        // Without a model the tween is skipped, so showColorCallback is not called.
        if(card != null && card.AnimaCtrl != null)
            card.AnimaCtrl.ShowColor(interval, times, startColor, endColor, delay, showColorCallback);
    }
}
