/*
 * Drives an entrance button's unlock state. SetData shows MovingObj at once when the system is
 * unlocked, keeps it hidden while conditions are unmet, and adds a UIPanel and a dim mask and
 * plays a pop-in when unlocking is now possible. StartPop, StartPop2 and PopOver chain through
 * tween callbacks, and PopOver clears the panel and mask, saves the unlock and broadcasts
 * UnlockSystem.
 */
using UnityEngine;
using DG.Tweening;

public class SystemEntranceUIBtn : SystemUIBtnBase
{
    public GameObject MovingObj;
    Vector3 _oldPos;
    bool _initOnce;
    bool _unlock;

    UIPanel _uiPanel;

    GameObject _mask;
    public override void SetData()
    {
        base.SetData();
        // The starting position is captured on the first SetData only, so later calls keep it.
        if (!_initOnce)
        {
            _oldPos = _systemBtn.transform.localPosition;
            _initOnce = true;
        }
        
        _unlock = SystemUtil.IsUnlockSystem(_systemBtn.SystemType);
        //兼容老数据  
        if (ProxyUser.Instance.UnlockBeyongOneLevel(_systemBtn.SystemType))
        {
            // Also saves the unlock, so later calls find the system unlocked directly.
            _unlock = true;
            SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
        }

        //解锁直接显示
        if (_unlock)
        {
            MovingObj.gameObject.SetActive(true);
            // Removes the panel and mask made by an earlier SetData; each is null when none was
            // made.
            if (_uiPanel != null)
            {
                Destroy(_uiPanel);
            }
            if (_mask != null)
            {
                Destroy(_mask.gameObject);
            }
        }
        //还没解锁,先隐藏        
        else
        {
            MovingObj.gameObject.SetActive(false);

            //开启的条件已经适合了，开始弹出开启动画
            if (ProxyUser.Instance.CanUnlockSystem(_systemBtn.SystemType))
            {
                if (_systemBtn.SystemData.GuideId != 0)
                {
                    HudManager.Instance.CloseNestHud();
                }
                _uiPanel = base.gameObject.GetComponent<UIPanel>();
                if (_uiPanel == null)
                    _uiPanel = base.gameObject.AddComponent<UIPanel>();
                // Gives the button its own panel on the UI sorting layer, at depth and order 9,
                // for the animation.
                _uiPanel.depth = 9;
                _uiPanel.sortingLayerName = "UI";
                _uiPanel.sortingOrder = 9;
                
                GameObject _maskResource = GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Mask") as GameObject;
               GameObject _maskObj = (GameObject)Instantiate(_maskResource);
                _maskObj.transform.parent = transform;
				_maskObj.transform.localScale = Vector3.one;
				_maskObj.transform.position = Vector3.zero;
                _mask = _maskObj;
                UIMask _uiMask = _mask.GetComponent<UIMask>();
                _uiMask.Sprite2d.color = new Color(1,1,1,0.35f);
				// The mask stays inactive until StartPop shows it.
				_mask.gameObject.SetActive(false);
                StartPop();
            }
            else
            {
                if (_uiPanel != null)
                {
                    Destroy(_uiPanel);
                }
                if (_mask != null)
                {
                    Destroy(_mask.gameObject);
                }
            }
        }
    }


    /// <summary>
    /// 系统解锁文件生成动画1
    /// </summary>
    void StartPop()
    {
        _mask.gameObject.SetActive(true);
        MovingObj.gameObject.SetActive(true);
        MovingObj.transform.position = Vector3.zero;
        MovingObj.transform.localScale = Vector3.zero;
        // MovingObj starts at world origin with zero scale, appears after 1 s, reaches full size
        // at 2 s, and then StartPop2 runs.
        MovingObj.transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBack).SetDelay(1.0f).OnComplete(StartPop2);
    }
    /// <summary>
    /// 系统解锁文件生成动画2
    /// </summary>
    void StartPop2()
    {
        // Returns MovingObj to its local origin over 1.2 s, so the whole sequence takes about 3.2
        // s.
        MovingObj.transform.DOLocalMove(Vector3.zero, 1.2f).SetEase(Ease.InOutExpo).OnComplete(PopOver);
    }
    /// <summary>
    /// 系统解锁文件生成动画结束
    /// </summary>
    void PopOver()
    {
        _mask.gameObject.SetActive(false);
        _unlock = true;
        if (_uiPanel != null)
        {
            Destroy(_uiPanel);
        }
        if (_mask != null)
        {
            Destroy(_mask.gameObject);
        }
        // Saving and broadcasting come after the visuals are cleared, so listeners see the system
        // as unlocked.
        SystemUtil.SetSystemUnlock(_systemBtn.SystemType);

        Broadcast.BroadcastMsg.Instance.Broadcast<SystemType>(
            GuideListenerMsg.UnlockSystem.ToString(),
            _systemBtn.SystemType
            );
    }
}
