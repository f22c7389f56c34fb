/*
 * Debug panel for single-player testing whose button handlers spawn enemies, swap the player's
 * character, toggle the skill, AI and plot panels, and switch camera filters. Awake publishes the
 * component as Instance, and other editors such as PlotDirectorEditController reach StateNGUIMenu
 * through it to open and hide the shared pop-up menu. Toggle handlers flip a private flag and then
 * call UpdateBtnsDisplay to relabel the buttons. Menu handlers build GUIMenuData entries whose
 * callbacks do their work and then hide the menu.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;

public class SingleGameGUIController : MonoBehaviour
{
    public UILabel ShowUserCharIdBtnLbl;
    public UILabel ShowSkillBtnLbl;
    /// <summary>
    /// Whether the skill panel is shown; Invoke_ShowSkillData flips it and UpdateBtnsDisplay reads
    /// it for the label.
    /// </summary>
    public bool SkillTestBtn = false;
    public StateNGUIMenu StateNGUIMenu;
    /// <summary>
    /// Set in Awake, so it is null before any instance wakes.
    /// </summary>
    public static SingleGameGUIController Instance;
    public SkillGUIController SkillGUIController;
    SkillGUIController _skillGUICtrl;
    public UILabel ShowAIBtnLbl;
    public UIInput ShowAIInput;
    /// <summary>
    /// Toggled by Invoke_ShowUserCharId; in this class it only changes that button's label.
    /// </summary>
    bool _showUserCharIdAI = false;
    bool _showAI = false;
    public StateGUIController StateGUIController;
    public PlotDirectorEditController PlotDirectorEditController;
    bool _invertState=false;
    bool _waveState = false;
    bool _blurState = false;
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // When HideDevGuiPanel is set, the panel is moved 2000 units to the left, off-screen.
        if (ConfigManager.Instance.HideDevGuiPanel)
        {
            transform.position = new Vector3(-2000, 0, 0);
        }
    }

    void OnDestroy()
    {

    }

    public void Invoke_ShowUserCharId()
    {
        this._showUserCharIdAI = !this._showUserCharIdAI;
        UpdateBtnsDisplay();
    }

    /// <summary>
    /// Hiding needs no input. Showing parses ShowAIInput as two parts joined by '_', user id then
    /// character index, such as "1001_0". The panel opens only if that character exists and has a
    /// nonzero AI id, and the flag flips only after the broadcast.
    /// </summary>
    public void Invoke_ShowAI()
    {
        if (_showAI)
        {
            _showAI = !_showAI;
            StateGUIController.gameObject.SetActive(false);
        }
        else
        {
            string[] _strId = ShowAIInput.value.Split('_');
            // Any input without exactly one '_' is refused with a tip.
            if (_strId == null || _strId.Length != 2)
            {
                HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
                HudTips.Instance.PlayTip("请填写正确,用户ID_角色ID");
                return;
            }
            int _userCharIndex = 0;
            int _userId = 0;
            // Parts that are not numbers parse to 0 rather than failing, so a bad id goes on to
            // the character lookup.
            int.TryParse(_strId[0], out _userId);
            int.TryParse(_strId[1], out _userCharIndex);

            CharacterBase _character = CharacterManager.Instance.GetCharacter(_userId, _userCharIndex);
            if (_character == null)
            {
                HudTips.Instance.PlayTip("没有找到场景中的角色!");
                return;
            }
            if (_character.CharAICtrl.CurAIId == 0)
            {
                HudTips.Instance.PlayTip("对方没有AI");
                return;
            }
            StateGUIController.gameObject.SetActive(true);
            // Hands the chosen character to listeners of TEST_AI.
            BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_TEST.TEST_AI.ToString(), _character);

            _showAI = !_showAI;
        }
        UpdateBtnsDisplay();
    }

    /// <summary>
    /// 更新按钮状态显示
    /// </summary>
    public void UpdateBtnsDisplay()
    {
        if (this._showUserCharIdAI)
        {
            this.ShowUserCharIdBtnLbl.text = "隐藏\n用户角色Id";
        }
        else
        {
            this.ShowUserCharIdBtnLbl.text = "显示\n用户角色Id";
        }

        if (_showAI)
        {
            ShowAIBtnLbl.text = "隐藏AI面板";
        }
        else
        {
            ShowAIBtnLbl.text = "显示AI面板";
        }

        if (this.SkillTestBtn)
        {
            this.ShowSkillBtnLbl.text = "隐藏技能面板";
        }
        else
        {
            this.ShowSkillBtnLbl.text = "显示技能面板";
        }
    }

    /// <summary>
    /// Offset added to the player's UserId for spawned enemies. userId is fixed when the menu is
    /// built, so the increment after each spawn takes effect the next time the menu opens; with
    /// player 5, the first spawn is 105 and the next opening uses 106.
    /// </summary>
    int _flag = 100;
    /// <summary>
    /// Offers one entry per character in CharacterData; picking one spawns it as a TeamB enemy at
    /// the player's position, shifted on y by a random amount up to half a unit either way.
    /// </summary>
    public void Invoke_CreateEnemy()
    {
        List<GUIMenuData> _menuDataList = new List<GUIMenuData>();
        foreach (var item in DataManager.CharacterData.Objects)
        {
            SceneCharacterData _cData = null;
            // Finds the first scene entry of this character marked Enemy, once per character while
            // the menu is built.
            foreach (var item2 in DataManager.SceneCharacterData.Objects)
            {
                if (item2.CharacterId == item.Id && item2.CharacterType == CharacterType.Enemy)
                {
                    _cData = item2;
                    break;
                }
            }

            int userId = CharacterManager.Instance.Role.OneCharacterData.UserId + this._flag;
            // Each callback captures these values as they are when the menu is built.
            byte cId = item.Id;
            GUIMenuData _menuData = new GUIMenuData();
            _menuData.Typee = item.Id;
            _menuData.Descript = item.Name;
            _menuData.callBack = () =>
            {
                OneCharacterData _data = new OneCharacterData(cId, CharacterType.Enemy, 1);
                _data.UserId = userId;
                _data.UserLevel = 1;
                _data.NickName = "单机测试";
                _data.FightTeam = FightTeam.TeamB;
                _data.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                _data.InitPos = CharacterManager.Instance.Role.transform.position + new Vector3(0, Random.Range(-0.5f, 0.5f), 0);
                _data.CharacterState = CharacterState.Fighting;
                // Uses the first Enemy-type scene entry for this character. If there is none,
                // the entry that OneCharacterData already holds is kept.
                if (_cData != null)
                    _data.SceneCharacterData = _cData;
                _data.SceneCharacterData.CharacterId = cId;
                _data.SceneCharacterData.CharacterType = CharacterType.Enemy;
                CharacterManager.Instance.CreateCharacter(_data, false, 0, 0, 0, null, false, true, 0, null, 0, 0, false);
                _flag++;
                Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            _menuDataList.Add(_menuData);
        }
        Instance.StateNGUIMenu.Open(_menuDataList, new Vector2(0, 170), "创建敌人", 0);
    }

    /// <summary>
    /// Replaces the player's character. The current Role object is deactivated, and a new Role of
    /// the chosen character is created at its position with the same UserId. When the result is a
    /// Role, the HUD is told and the camera follows it.
    /// </summary>
    public void Invoke_ChangeCharacter()
    {
        int _userId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        List<GUIMenuData> _menuDataList = new List<GUIMenuData>();
        foreach (var item in DataManager.CharacterData.Objects)
        {
            GUIMenuData _menuData = new GUIMenuData();
            _menuData.Typee = item.Id;
            _menuData.Descript = item.Name;
            _menuData.callBack = () =>
            {

                CharacterManager.Instance.Role.gameObject.SetActive(false);
                {
                    OneCharacterData _data = new OneCharacterData(( byte)_menuData.Typee, CharacterType.Role, 1);
                    _data.UserId = _userId;
                    _data.UserLevel = 1;
                    _data.NickName = "测试主角";
                    _data.FightTeam = FightTeam.TeamA;
                    _data.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                    _data.InitPos = CharacterManager.Instance.Role.GetPosition3D();
                    _data.CharacterState = CharacterState.Fighting;
                    _data.SceneCharacterData.CharacterId = (byte)_menuData.Typee;//直接置为切换的id
                    _data.SceneCharacterData.CharacterType = CharacterType.Role;
                    CharacterBase _character = CharacterManager.Instance.CreateCharacter(_data, false, 0, 0, 0, null, false, true, 0, null, 0, 0, false);
                    if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                    {
                        BroadcastMsg.Instance.Broadcast<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), _character.OneCharacterData.UserId, _character.CharacterData.Id);
                        CameraManager.Instance.CameraFollower.Init(_character, false);
                    }
                }
                Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            _menuDataList.Add(_menuData);
        }
        Instance.StateNGUIMenu.Open(_menuDataList, new Vector2(0, 170), "切换角色", 0);
    }

    /// <summary>
    /// The panel is set from the flag's old value before the flag flips, so the two stay in step;
    /// with no SkillGUIController assigned, only the labels refresh.
    /// </summary>
    public void Invoke_ShowSkillData()
    {
        if (this.SkillGUIController != null)
        {
            this.SkillGUIController.gameObject.SetActive(!this.SkillTestBtn);
            this.SkillTestBtn = !this.SkillTestBtn;
        }
        UpdateBtnsDisplay();
    }
    /// <summary>
    /// 打开编辑剧情面板
    /// </summary>
    public void Invoke_OpenPlotPanel()
    {
        // Only activates the editor object; Unity runs its Start on the first activation, which
        // loads the current plot.
        this.PlotDirectorEditController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each camera filter has its own flag, which is flipped and passed on, so repeated presses
    /// turn the filter on and off.
    /// </summary>
    public void Invoke_CameraInvert()
    {
        this._invertState=!this._invertState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert, this._invertState);
    }
    public void Invoke_CameraWave()
    {
        this._waveState=!this._waveState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Wave, this._waveState);
    }
    public void Invoke_CameraBlur()
    {
        this._blurState=!this._blurState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.BlurRadial, this._blurState);
    }
}
