/*
 * Exercises purchases, ranking, the role showcase, the capsule draw and analytics through the
 * AnySDK classes and a local GameServer. The checks cover granted items, saved unlock lists, UI
 * labels and the call log kept in TalkingDataGA.Calls. The code given to AnswerNext selects the
 * outcome of the next purchase: 0 grants at once, 7 leads to a second charge request, and a
 * purchase with none set fails and goes through the server order check.
 */
using System.Collections;
using System.Linq;
using anysdk;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Crystal item 1, which these tests expect to grant 60 crystals for a price of 6.
	/// </summary>
	static ShopItemProp Crystals
	{
		get { return PurchaseManager.Instance.getPurchaseItem(1, PurchaseItemType.Crystal); }
	}

	[Fact]
	public void PaidPurchasesGrantRoleCrystalsAndRoleGiftBag()
	{
		Play.Start();
		int crystals = UserData.Instance.CrystalCount;
		AnySDKIAP.getInstance().AnswerNext(0);
		AnySDKCallBack.Purchase(Crystals);
		string order = AnySDKIAP.getInstance().getOrderId(string.Empty);
		Assert.Equal(crystals + 60, UserData.Instance.CrystalCount);
		Assert.Equal((crystals + 60).ToString(), Play.UI.daoJuNumLable.text);
		// The charge request is logged with the order id, item name, price, currency and crystal
		// amount, and a success entry is logged last.
		Assert.Contains("OnChargeRequest(" + order + ", Crystal_60, 6, CNY, 60, stand-in)", TalkingDataGA.Calls);
		Assert.Equal("OnChargeSuccess(" + order + ")", TalkingDataGA.Calls.Last());
		// Every role except the first in the list is relocked, so the unlock count starts at 1.
		foreach (RoleProp role in RoleManager.Instance.RoleList.Cast<RoleProp>().Skip(1))
			role.IsUnlocked = false;
		AnySDKIAP.getInstance().AnswerNext(0);
		AnySDKCallBack.Purchase(PurchaseManager.Instance.getPurchaseItem(3, PurchaseItemType.Role));
		Assert.True(RoleManager.Instance.CheckUnlockRoleId(3));
		Assert.Contains("3", PlayerPrefs.GetString("UnlockedRoleIds").Split(','));
		Assert.Equal(2, RoleManager.Instance.UnlockedRoleCount());
		AnySDKIAP.getInstance().AnswerNext(0);
		AnySDKCallBack.Purchase(PurchaseManager.Instance.getPurchaseItem(1, PurchaseItemType.RoleGiftBag));
		// The role gift bag unlocks the remaining roles, which brings the count to all 4.
		Assert.Equal(4, RoleManager.Instance.UnlockedRoleCount());
	}

	[Fact]
	public void NowPayingResetsAndPaysAgain()
	{
		Play.Start();
		int before = TalkingDataGA.Calls.Count;
		// With code 7 the purchase resets and requests again, so two different charge requests
		// appear and the final message is Pay Fail.
		AnySDKIAP.getInstance().AnswerNext(7);
		AnySDKCallBack.Purchase(Crystals);
		string[] requests = TalkingDataGA.Calls.Skip(before).Where(c => c.StartsWith("OnChargeRequest")).ToArray();
		Assert.Equal(2, requests.Length);
		Assert.NotEqual(requests[0], requests[1]);
		Assert.Equal("Pay Fail", AnySDKCallBack.msg2);
	}

	[Fact]
	public void UnpaidPurchaseFailsThroughTheOrderCheckAndAPaidOrderIsGranted()
	{
		Play.Start();
		int crystals = UserData.Instance.CrystalCount;
		// Play.Output captures the log while the purchase fails and the failure message is shown.
		string log = Play.Output(() =>
		{
			AnySDKCallBack.Purchase(Crystals);
			Play.RunUntil(() => Play.Shown("Purchase failed"));
		});
		Assert.Equal("Pay Fail", AnySDKCallBack.msg2);
		Assert.Contains("Purchase failed", log);
		Assert.Equal(crystals, UserData.Instance.CrystalCount);
		string order = AnySDKIAP.getInstance().getOrderId(string.Empty);
		// Once the server marks the order paid, checkOrderId answers with pay_status 1. Passing
		// that answer to OnOrderIdChecked grants the 60 crystals.
		Play.Server.MarkPaid(order);
		string answer = null;
		GameObject.Find("Main").GetComponent<NetworkManager>().checkOrderId(order, r => answer = r);
		Play.RunUntil(() => answer != null);
		Assert.Equal("{\"errno\":\"0\",\"data\":{\"pay_status\":\"1\"}}", answer);
		GameObject.Find("Main").SendMessage("OnOrderIdChecked", answer);
		Assert.Equal(crystals + 60, UserData.Instance.CrystalCount);
	}

	[Fact]
	public void RankingListsPlayersByBestScoreOrHandsNullOnError()
	{
		Play.Start();
		// A rival row with a best score of 1000 is posted to the server before the ranking is
		// fetched.
		WWWForm rival = new WWWForm();
		foreach (string[] field in new[] { new[] { "uid", "rival" }, new[] { "nickname", "Rival" }, new[] { "score", "1000" }, new[] { "rows", "8" } })
			rival.AddField(field[0], field[1]);
		WWW post = new WWW(Play.Server.Url, rival);
		Play.RunUntil(() => post.isDone);
		UserData.Instance.BestScore = 20;
		NetworkManager net = GameObject.Find("Main").GetComponent<NetworkManager>();
		ArrayList list = null;
		net.getRankingList(l => list = l);
		Play.RunUntil(() => list != null);
		UserInfo[] rows = list.Cast<UserInfo>().ToArray();
		// The first row is the current player at rank 2. Next comes the rival at rank 1, then the
		// player again with an empty nickname and a best score of 20.
		Assert.Equal(new[] { 2, 1, 2 }, rows.Select(r => r.Ranking));
		Assert.Equal(new[] { "Rival", string.Empty }, rows.Skip(1).Select(r => r.NickName));
		Assert.Equal(new[] { 1000, 20 }, rows.Skip(1).Select(r => r.BestScore));
		string url = net.rankUrl;
		// The server is disposed as soon as its URL is taken, so nothing answers there and the
		// callback receives null.
		using (GameServer gone = new GameServer())
			net.rankUrl = gone.Url;
		bool called = false;
		net.getRankingList(l => { list = l; called = true; });
		Play.RunUntil(() => called);
		// The URL is restored before the assertion, so net points back at the working server even
		// if the assertion fails.
		net.rankUrl = url;
		Assert.Null(list);
	}

	[Fact]
	public void RoleShowcaseShowsTheRoleUnderTheFrame()
	{
		Play.Start();
		RoleManager.Instance.getRole(2).IsUnlocked = false;
		UIManager ui = Play.UI;
		Transform item = GameObject.Find("RoleList/role_2").transform;
		Vector3 home = item.position;
		// Moving a role item onto the RoleShow frame makes it the shown role within 0.3 s. Its
		// name, owned count, price and lock state appear, and its model scales from 2000 to 3200.
		item.position = GameObject.Find("RoleShow").transform.position;
		Play.Run(0.3f);
		Assert.Equal("Penguin", ui.RoleShowRoleName.text);
		Assert.Equal((RoleManager.Instance.UnlockedRoleCount() - 1) + "  /  3", ui.RoleShowRoleHaveRole.text);
		Assert.Equal("$ 0.99", ui.Bu_RoleShowGouMai.transform.GetChild(0).GetComponent<UILabel>().text);
		Assert.True(ui.RoleShowJiaSuo.activeSelf && ui.Bu_RoleShowGouMai.activeSelf && !ui.Bu_RoleShowStartGame.activeSelf);
		Assert.Equal(3200f, item.GetChild(0).localScale.x, 1);
		Assert.Equal(2, GlobalManager.OnClickRoleID);
		item.position = home;
		Play.Run(0.3f);
		Assert.Equal(2000f, item.GetChild(0).localScale.x, 1);
		RoleManager.Instance.getRole(1).IsUnlocked = true;
		GameObject.Find("RoleList/role_1").transform.position = GameObject.Find("RoleShow").transform.position;
		Play.Run(0.1f);
		Assert.Equal("¥ 6", ui.Bu_RoleShowGouMai.transform.GetChild(0).GetComponent<UILabel>().text);
		// Showing an unlocked role hides the lock and the buy button and shows the start button,
		// and the list recentres on role_0.
		Assert.True(!ui.RoleShowJiaSuo.activeSelf && !ui.Bu_RoleShowGouMai.activeSelf && ui.Bu_RoleShowStartGame.activeSelf);
		Assert.Equal("role_0", GameObject.Find("RoleList").GetComponent<UICenterOnChild>().centeredObject.name);
	}

	[Fact]
	public void CapsuleDrawUnlocksARoleByRateAndSparkles()
	{
		Play.Start();
		GameObject niuDan = GameObject.Find("NiuDan");
		// Firing the capsule machine's animation event draws a role, then unlocks and saves it,
		// names it, and spawns its model as the last child of SuiJiChuDeJiaoSeWeiZhi.
		niuDan.SendMessage("AnimationEvent");
		int id = GlobalManager.OnClickRoleID;
		Assert.NotEqual(0, id);
		Assert.True(RoleManager.Instance.getRole(id).IsUnlocked);
		Assert.Contains(id.ToString(), PlayerPrefs.GetString("UnlockedRoleIds").Split(','));
		UIManager ui = Play.UI;
		Assert.Equal(LanguageManager.Instance.getValue("Role_" + id), ui.niuDanJiaoseChuXianName.text);
		Assert.True(ui.Bu_niuDanStartAgain.activeSelf && ui.niuDanJiaoseChuXianName.gameObject.activeSelf);
		Transform role = ui.SuiJiChuDeJiaoSeWeiZhi.transform.GetChild(ui.SuiJiChuDeJiaoSeWeiZhi.transform.childCount - 1);
		Assert.Equal(id + "(Clone)", role.name);
		Play.Run(1.1f);
		Assert.Equal("(-4.08, -0.10, -5.50)", role.position.ToString());
		Assert.Equal(4.5f, role.localScale.x, 3);
		Assert.Null(GameObject.Find("getRoleEffect(Clone)"));
		// The model has settled after 1.1 s, but the sparkle effect and its sound come only after
		// a further 2.1 s. HideRoleShowEffect removes the effect again.
		Play.Run(2.1f);
		Assert.Equal("NiuDanRoleGet", AudioManager.AudioEffect.clip.name);
		Assert.NotNull(GameObject.Find("getRoleEffect(Clone)"));
		niuDan.GetComponent<AnimatiorEvent>().HideRoleShowEffect();
		Assert.Null(GameObject.Find("getRoleEffect(Clone)"));
	}

	[Fact]
	public void FacebookShareLogsInFirstAndRecordsTheShare()
	{
		Play.Start();
		Facebook.Unity.Example.FaceBookSDK sdk = GameObject.Find("Main").GetComponent<Facebook.Unity.Example.FaceBookSDK>();
		// Share logs in first when needed, then records a FacebookShare event.
		sdk.Share();
		Assert.True(Facebook.Unity.FB.IsLoggedIn);
		Assert.Equal("OnEvent(FacebookShare, FacebookShare)", TalkingDataGA.Calls.Last());
		string log = Play.Output(() => { sdk.GetMe(); sdk.GetFriends(); });
		// GetMe and GetFriends each log exactly one success line.
		Assert.Equal(2, log.Split("Success - Check log for details").Length - 1);
	}

	[Fact]
	public void AnalyticsCallsReachTalkingData()
	{
		Play.Start();
		AnySDKCallBack.OnAnalyticsCrystalConsume("Revive", 10);
		AnySDKCallBack.OnAnalyticsReward(5, "GiftBag");
		AnySDKCallBack.OnAnalyticsEventStart("Run");
		AnySDKCallBack.OnAnalyticsEventFinish("Run");
		AnySDKCallBack.OnAnalyticsEventFail("Run", "Water");
		// Each analytics helper maps to one TalkingData call in the same order, read from the last
		// five entries of the log.
		Assert.Equal(new[] { "OnPurchase(Revive, 1, 10)", "OnReward(5, GiftBag)", "OnBegin(Run)", "OnCompleted(Run)", "OnFailed(Run, Water)" }, TalkingDataGA.Calls.Skip(TalkingDataGA.Calls.Count - 5));
	}
}
