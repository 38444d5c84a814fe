// Stand-in for the TalkingData analytics SDK (an analytics service, not rebuilt here): each call is
// logged and kept, with its values, in TalkingDataGA.Calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
	public static readonly List<string> Calls = new List<string>();

	internal static void Record(string call, params object[] values)
	{
		string line = call + "(" + string.Join(", ", values.Select(v => v is IDictionary<string, object> d ? string.Join(";", d.Keys) : v)) + ")";
		Calls.Add(line);
		Debug.Log("TalkingData " + line);
	}

	public static void OnStart(string appId, string channelId)
	{
		Record("OnStart", appId, channelId);
	}

	public static void OnEnd()
	{
		Record("OnEnd");
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Record("OnEvent", actionId, parameters);
	}
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("SetAccount", accountId);
		return new TDGAAccount();
	}

	public void SetAccountName(string accountName)
	{
		TalkingDataGA.Record("SetAccountName", accountName);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		TalkingDataGA.Record("OnPurchase", item, itemNumber, priceInVirtualCurrency);
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Record("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		TalkingDataGA.Record("OnChargeSuccess", orderId);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
		TalkingDataGA.Record("OnReward", virtualCurrencyAmount, reason);
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		TalkingDataGA.Record("OnBegin", missionId);
	}

	public static void OnCompleted(string missionId)
	{
		TalkingDataGA.Record("OnCompleted", missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		TalkingDataGA.Record("OnFailed", missionId, cause);
	}
}
