/// <summary>
/// 抽卡界面的工具类
/// </summary>
public class LotteryUtil {

	private static LotteryUtil _instance;

	/// <summary>
	/// Created lazily on first access and shared after that.
	/// </summary>
	public static LotteryUtil Instance {
		get {
			if(_instance == null) {
				_instance = new LotteryUtil();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 获得刷新消耗
	/// hasLotteryCount 已经抽卡的次数
	/// </summary>
	public int GetRefreshCost(bool isWeapon, int hasLotteryCount) {
        // Weapon refreshes get cheaper with each draw already made: counts 1 to 5 cost 100, 80,
        // 60, 40 and 20.
        if(isWeapon ) {
            if(hasLotteryCount == 1) {
                return 100;
            }
            else if(hasLotteryCount == 2) {
                return 80;
            }
            else if(hasLotteryCount == 3) {
                return 60;
            }
            else if(hasLotteryCount == 4) {
                return 40;
            }
            else if(hasLotteryCount == 5) {
                return 20;
            }
        }
		// Any other case, including a weapon count of 0 or above 5, costs 130.
		return 130;
	}
}
