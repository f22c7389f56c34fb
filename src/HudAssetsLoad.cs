using UnityEngine;

/// <summary>
/// Asset-load screen: once the game data has loaded, StartRunCheck shows the check step and the
/// screen closes after CheckTime seconds.
/// </summary>
public class HudAssetsLoad : HudBase
{
    public UILabel TipsLbl;
    public float CheckTime = 1f;

    private bool _checking;

    public override void Init()
    {
        base.Init();
        _checking = false;
    }

    public void StartRunCheck()
    {
        _checking = true;
        _timing = 0;
        if (TipsLbl != null)
        {
            TipsLbl.text = "正在检查资源...";
        }
    }

    public override void Update()
    {
        base.Update();
        if (_checking && _timing >= CheckTime)
        {
            _checking = false;
            Invoke_Close();
        }
    }
}
