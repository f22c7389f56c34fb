/// <summary>
/// 战斗管理器
/// </summary>
public class FightManager
{
    private static FightManager _instance;

    /// <summary>
    /// Creates one shared instance on first access and returns it on every later access.
    /// </summary>
    public static FightManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FightManager();
            }
             return _instance;
        }
    }

    private FightModeBase _curFightMode;

    /// <summary>
    /// 当前战斗模式
    /// </summary>
    public FightModeBase CurFightMode
    {
        get
        {
            return _curFightMode;
        }
        set
        {
            _curFightMode = value;
        }
    }

    /// <summary>
    /// 创建战斗模式
    /// </summary>
    public void CreateFightMode(FightModeType fightModeType)
    {
        // Replaces any previous mode without calling its End, then runs Init on the new one;
        // Update and other code reach it through CurFightMode.
        _curFightMode = FightModeFactory.CreateFightMode(fightModeType);
        _curFightMode.Init();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Does nothing until a mode is created or assigned, so it can be called every frame from
        // the start.
        if (_curFightMode != null)
        {
            _curFightMode.Update();
        }
    }
}
