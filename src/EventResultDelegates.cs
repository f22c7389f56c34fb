/// <summary>
/// Delegates reporting a login result and a purchase start or outcome.
/// </summary>
public delegate void EventResultForLogin(bool result);
public delegate void EventResultWithPayItem(BuyData payItem);
public delegate void EventResultWithPayItemResult(BuyData payItem, bool success, string failCode);
