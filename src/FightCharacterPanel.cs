/*
 * Drives one fighter's on-screen status panel: portrait, name, a health bar split into layers,
 * energy pips and an armor gauge. Init must run first; it resets the timers and flags and caches
 * the ten layer sprites. AddCharacter(CharacterBase) then sets the health per layer and does the
 * first full refresh. Callers push later changes through UpdateHealthUI, UpdateEnergyPointUI and
 * OnCharacterLose, while Update runs the auto-hide timer and the armor gauge each frame. The
 * CharacterData overload fills only the portrait, and the name only if a character is already
 * bound.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightCharacterPanel : MonoBehaviour
{
    private CharacterBase _character;
    private CharacterData _characterData;

    public UISlider HealthSlider;
    public UILabel HealthText;
    public UILabel NameLbl;
    public UI2DSprite HeadSprite;
    public UI2DSprite HeadSpriteDieFlag;
    public List<GameObject> EnergePoints;
    public TransformShake TransformShake;
    public ColorTween HealthBarEffect;
    public UI2DSprite HealthBarSprite;
    public UI2DSprite HealthBarNextSprite;
    public UILabel HealthBarNum;
    public bool CanShake;
    public int BarLengh = 205;
    private int _healthLength;
    /// <summary>
    /// Cached layer sprites at indices 0 to 9; UpdateHealthUI picks the current layer and the one
    /// beneath from here by layer number.
    /// </summary>
    private List<Sprite> _healthBarSprites;
    public SinglePartnerHeadsPanel SinglePartnerHeadsPanel;

    public bool DieToGray = true;

    /// <summary>
    /// Health held by one bar layer, set in AddCharacter. With 1000 max health and 5 bars this is
    /// 200.
    /// </summary>
    private float _perHealth;
    /// <summary>
    /// Seconds since the health bar was last shown; it only grows while ShowHealthBar is set.
    /// </summary>
    private float _timing;
    private bool ShowHealthBar;

    public GameObject BaTiRoot;
    public ColorTween BaTiValueEffect;
    public UISlider BaTiSlider;
    private bool _initBaTiDsiplay;
    /// <summary>
    /// Starts at -1 so the first armor frame after Init never counts as a drop.
    /// </summary>
    private float _oldBaTiBrokerValue = -1;
    
    public CharacterBase Character
    {
        get { return _character; }
    }
    public void Init()
    {
        if (HeadSpriteDieFlag != null)
        {
            HeadSpriteDieFlag.gameObject.SetActive(false);
        }

        // The sprites load only once per panel; later Init calls keep the cached list.
        if (_healthBarSprites == null || _healthBarSprites.Count == 0)
        {
            _healthBarSprites = new List<Sprite>();
            for (int i = 0; i < 10; i++)
            {
                Sprite sprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/HealthBar/xuetiao_boss_" + i);
                _healthBarSprites.Add(sprite);
            }
        }

        _timing = 0;
        ShowHealthBar = false;

        if (HealthBarNum != null)
        {
            HealthBarNum.gameObject.SetActive(false);
        }

        _initBaTiDsiplay = false;
        if (BaTiRoot != null)
            BaTiRoot.SetActive(false);
        _oldBaTiBrokerValue = -1;
    }

    public void AddCharacter(CharacterBase character)
    {
        _character = character;
        _characterData = _character.CharacterData;
        // The float cast keeps the fraction when max health does not divide evenly by the bar
        // count.
        _perHealth = ((float)_character.CharacterUnit.MaxHealth / _character.OneCharacterData.HealthBarCount);
        UpdateHealthUI();
        UpdateUI();
        UpdateEnergyPointUI();
    }

    public void AddCharacter(CharacterData characterData)
    {
        _characterData = characterData;
        UpdateUI();
    }

    void Update()
    {
        if (ShowHealthBar)
        {
            _timing += Time.deltaTime;
        }

        // Three seconds after the last shown health change, the panel of a non-boss or dying
        // character is hidden. _timing only grows after UpdateHealthUI set ShowHealthBar, so
        // _character is bound here.
        if (_timing > 3)
        {
            if ((_character.IsBoss == false || _character.OneCharacterData.CharacterState == CharacterState.Dying))
            {
                base.gameObject.SetActive(false);
                ShowHealthBar = false;
            }
        }

        // The armor display runs every frame; it stays hidden until a character is added.
        BaTiDsiplayLogic();
    }

    public void UpdateUI()
    {
        if (HeadSprite != null)
        {
            var path = ResourceType.Textures + "/Head/" + _characterData.ModelName;
            Sprite sprite = Common.GetSpriteFromResources(path);
            if (sprite != null)
            {
                HeadSprite.sprite2D = sprite;
                HeadSprite.MakePixelPerfect();
                HeadSprite.color = Color.white;
            }
        }

        // The name needs a bound CharacterBase, so the CharacterData overload leaves the label
        // untouched. In KOF mode the nickname is appended in parentheses.
        if (NameLbl != null && _character != null)
        {
            if(FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
            {
                string showname = Common.GetNameByIp(this._character.OneCharacterData.SceneCharacterData.Name);
                this.NameLbl.text = showname + "(" + _character.OneCharacterData.NickName + ")";
            }
            else
            {
                this.NameLbl.text = Common.GetNameByIp(this._character.OneCharacterData.SceneCharacterData.Name);
            }
        }
    }

    public void UpdateHealthUI(bool change = false)
    {
        if (_character == null)
        {
            return;
        }

        // A health change restarts the auto-hide timer only in SingleTest mode and only for
        // enemies: for non-bosses on every change, for bosses only once they are dying.
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
            {
                //非boss 和 敌人更新血条显示
                if (_character.IsBoss == false)
                {
                    ShowHealthBar = true;
                    _timing = 0;
                }
                else
                {
                    if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
                    {
                        ShowHealthBar = true;
                        _timing = 0;
                    }
                }
            }
        }
        if (HealthText != null)
        {
            // The text label stays hidden, but its value is still written as current/max, with
            // negative health shown as 0.
            HealthText.gameObject.SetActive(false);
            int health = _character.CharacterUnit.CurHealth;
            if (health <= 0)
            {
                health = 0;
                if (DieToGray == true && HeadSprite != null)
                {
                    HeadSprite.color = Color.black;
                }
            }
            else
            {
                if (HeadSprite != null)
                {
                    HeadSprite.color = Color.white;
                }
                if (HeadSpriteDieFlag != null)
                {
                    HeadSpriteDieFlag.gameObject.SetActive(false);
                }
            }
            HealthText.text = health.ToString() + "/" + _character.CharacterUnit.MaxHealth.ToString();
        }
        // Only callers that report a hit pass true; plain refreshes skip the shake and the flash.
        if (change)
        {
            if(CanShake && TransformShake != null)
            {
                TransformShake.Shake(0.25f,14,25);
            }
            if (HealthBarEffect != null)
            {
                HealthBarEffect.Play();
            }
        }

        // layer is the 1-based index of the layer holding current health. With 200 per bar and 450 health, layer =
        // 3.
        int layer = (int)(_character.CharacterUnit.CurHealth / _perHealth) + 1;
        if (layer < 1)
        {
            layer = 1;
        }

        int lowerLayer = layer - 1;
        // currentPer is the health inside the top layer, where a full layer counts as _perHealth
        // rather than 0. With 200 per bar, 450 gives 450 - 2*200 = 50 (per 0.25), 400 gives 400 -
        // 1*200 = 200 (per 1), and 0 gives 0.
        float currentPer = _character.CharacterUnit.CurHealth - (int)((_character.CharacterUnit.CurHealth - 1) / _perHealth) * _perHealth;
        float per = currentPer / _perHealth;
        if (HealthSlider != null)
        {
            HealthSlider.value = per;
        }

        // The sprite is only swapped while layer is at most 9; above that the sprite already
        // assigned stays.
        if (HealthBarSprite != null && _healthBarSprites.Count - 1 >= layer)
        {
            // When the current layer is exactly full, layer has already moved up one, so one sprite
            // lower is used.
            if (per != 1)
            {
                HealthBarSprite.sprite2D = _healthBarSprites[layer];
            }
            else
            {
                HealthBarSprite.sprite2D = _healthBarSprites[layer - 1];
            }
        }

        // The back sprite shows the layer beneath, so draining the top bar reveals it. At 450
        // health with 200 per bar the front uses sprite 3 and the back sprite 2; at 400 they are 2
        // and 1.
        if (HealthBarNextSprite != null && _healthBarSprites.Count - 1 >= lowerLayer)
        {
            if (per != 1)
            {
                HealthBarNextSprite.sprite2D = _healthBarSprites[lowerLayer];
            }
            else
            {
                HealthBarNextSprite.sprite2D = _healthBarSprites[lowerLayer - 1];
            }
        }

        // Shows the remaining layer count such as "x3". With a full layer it uses layer - 1 so it
        // matches the sprite.
        if (HealthBarNum != null)
        {
            // At 0 health, layer is 1 and per is 0, so the count is hidden.
            if (layer > 1 && per != 1)
            {
                HealthBarNum.gameObject.SetActive(true);
                HealthBarNum.text = "x" + layer.ToString();
            }
            else if (per == 1)
            {
                HealthBarNum.gameObject.SetActive(true);
                HealthBarNum.text = "x" + (layer - 1).ToString();
            }
            else
            {
                HealthBarNum.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Marks the portrait as defeated without reading health.
    /// </summary>
    public void OnCharacterLose()
    {
        if (HeadSpriteDieFlag != null)
        {
            HeadSpriteDieFlag.gameObject.SetActive(true);
        }
        if (DieToGray == true && HeadSprite != null)
        {
            HeadSprite.color = Color.black;
        }
    }

    public void UpdateEnergyPointUI()
    {
        if (_character == null)
        {
            return;
        }

        // Pip i is lit while CurEnerge exceeds i, so CurEnerge 2 lights pips 0 and 1; a value past
        // the list length lights every pip.
        for (int i = 0; i < EnergePoints.Count; i++)
        {
            if (_character.StatisticsCtrl.CurEnerge > i)
            {
                EnergePoints[i].gameObject.SetActive(true);
            }
            else
            {
                EnergePoints[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateSinglePartnerHeadsPanel()
    {
        // SinglePartnerHeadsPanel must be assigned; SingleCharUIInfo calls this after binding a
        // character.
        SinglePartnerHeadsPanel.UpdateUI();
    }

    public void BaTiDsiplayLogic()
    {
        // The gauge is turned on the first frame the bound character has BaTiPlayer set, and it
        // stays on until the next Init.
        if (!this._initBaTiDsiplay && this.BaTiRoot != null && _character != null && _character.BaTiBrokerCtrl.BaTiPlayer)
        {
            this.BaTiRoot.SetActive(true);
            this._initBaTiDsiplay = true;
        }

        if (this._initBaTiDsiplay)
        {
            this.BaTiSlider.value = _character.BaTiBrokerCtrl.CurBaTiBrokerValue / _character.BaTiBrokerCtrl.MaxBaTiBrokerValue;
            // A value lower than the previous frame's plays the hit effect; a rise or an unchanged
            // value does not.
            if(_character.BaTiBrokerCtrl.CurBaTiBrokerValue < this._oldBaTiBrokerValue)
            {
                BaTiValueEffect.Play();
            }
            this._oldBaTiBrokerValue = _character.BaTiBrokerCtrl.CurBaTiBrokerValue;
        }
    }
}
