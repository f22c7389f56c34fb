/*
 * Links a system feature button to its UI behaviour. In the editor, Update adds whichever of
 * SystemTownUIBtn, SystemEntranceUIBtn or SystemNormalUIBtn matches SystemBtnType and removes the
 * other two, re-checking when the type changes. In play mode, Start loads the SystemData for
 * SystemType, picks the matching component and calls Init and then SetData on it, unless the
 * config opens all systems.
 */
using UnityEngine;

/// <summary>
/// 系统标签挂节点
/// </summary>
[ExecuteInEditMode]
public class SystemBtn : MonoBehaviour
{
    public SystemBtnType SystemBtnType;
    public SystemType SystemType;
    SystemData _systemData;
    public SystemData SystemData
    {
        get{
            return _systemData;
        }
    }
    SystemUIBtnBase _systemUIBtn;
    public SystemUIBtnBase SystemUIBtn
    {
        get{
            return _systemUIBtn;
        }
    }
    /// <summary>
    /// Starts at the enum's default value, so the first editor sync happens once SystemBtnType
    /// differs from it.
    /// </summary>
    SystemBtnType _oldSystemBtnType_editorMode;
    void Start()
    {
        if (!Application.isPlaying)
            return;
        // With every system open, no component is chosen or initialised and SystemData stays null.
        if (ConfigManager.Instance.SystemAllOpen)
            return;
        //判断开启条件
        _systemData = DataManager.GetSystemData(SystemType);
        {
            if (SystemBtnType == SystemBtnType.SystemTownUIBtn)
            {
                _systemUIBtn = GetComponent<SystemTownUIBtn>();
            }
            else if(SystemBtnType == SystemBtnType.SystemEntranceUIBtn)
            {
                _systemUIBtn = GetComponent<SystemEntranceUIBtn>();
            }
            else if (SystemBtnType == SystemBtnType.SystemNormalUIBtn)
            {
                _systemUIBtn = GetComponent<SystemNormalUIBtn>();
            }
            // Expects the component matching SystemBtnType to be present, as the editor sync adds
            // it; for a type outside the three, _systemUIBtn stays null.
            _systemUIBtn.Init(this);
            _systemUIBtn.SetData();
        }
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            if (_oldSystemBtnType_editorMode != SystemBtnType)
            {
                if(this.SystemBtnType == SystemBtnType.SystemTownUIBtn)
                {
                    if (this.GetComponent<SystemTownUIBtn>() == null)
                    {
                        this.gameObject.AddComponent<SystemTownUIBtn>();
                    }
                    if (this.GetComponent<SystemEntranceUIBtn>() != null)
                    {
                        // DestroyImmediate is used because deferred Destroy is not allowed in edit
                        // mode.
                        GameObject.DestroyImmediate(this.GetComponent<SystemEntranceUIBtn>());
                    }
                    if (this.GetComponent<SystemNormalUIBtn>() != null)
                    {
                        GameObject.DestroyImmediate(this.GetComponent<SystemNormalUIBtn>());
                    }
                }
                else if(this.SystemBtnType == SystemBtnType.SystemEntranceUIBtn)
                {
                    if (this.GetComponent<SystemEntranceUIBtn>() == null)
                    {
                        this.gameObject.AddComponent<SystemEntranceUIBtn>();
                    }
                    if (this.GetComponent<SystemTownUIBtn>() != null)
                    {
                        GameObject.DestroyImmediate(this.GetComponent<SystemTownUIBtn>());
                    }
                    if (this.GetComponent<SystemNormalUIBtn>() != null)
                    {
                        GameObject.DestroyImmediate(this.GetComponent<SystemNormalUIBtn>());
                    }
                }
                else if (this.SystemBtnType == SystemBtnType.SystemNormalUIBtn)
                {
                    if (this.GetComponent<SystemNormalUIBtn>() == null)
                    {
                        this.gameObject.AddComponent<SystemNormalUIBtn>();
                    }
                    if (this.GetComponent<SystemTownUIBtn>() != null)
                    {
                        GameObject.DestroyImmediate(this.GetComponent<SystemTownUIBtn>());
                    }
                    if (this.GetComponent<SystemEntranceUIBtn>() != null)
                    {
                        GameObject.DestroyImmediate(this.GetComponent<SystemEntranceUIBtn>());
                    }
                }
                // Recorded last, so the add and remove pass runs once per type change rather than
                // every editor frame.
                _oldSystemBtnType_editorMode = SystemBtnType;
            }
        }
    }

}
