// Stand-in for the TalkingData game analytics SDK (not available here): calls are accepted and nothing is recorded.
using System.Collections.Generic;

public static class TalkingDataGA
{
    public static string GetDeviceId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }

    public static void OnEvent(string actionId, Dictionary<string, string> parameters)
    {
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }

    public void SetAccountName(string accountName)
    {
    }

    public void SetAccountType(System.Enum type)   // the AccountType enum is the game's own
    {
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
    }

    public static void OnChargeSuccess(string orderId)
    {
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
    }

    public static void OnUse(string item, int itemNumber)
    {
    }
}
