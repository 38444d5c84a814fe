/*
 * Checks that starting the game brings up the Main scene with every manager loaded and the SDKs
 * started, and that the loading scene is gone.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void MainSceneStartsEveryPart()
	{
		Play.Start();
		Assert.NotNull(GameObject.Find("Main"));
		// A user id is 32 lowercase hex digits.
		Assert.Matches("^[0-9a-f]{32}$", UserData.Instance.UserId);
		Assert.Equal("Viking", LanguageManager.Instance.getValue("Role_1"));
		Assert.Equal(2, CrystalManager.Instance.CrystalPurchaseList.Count);
		Assert.Equal(3600, GiftBagManager.Instance.getGiftBag(2).TimeInterval);
		Assert.Equal(4, RoleManager.Instance.RoleList.Count);
		Assert.True(RoleManager.Instance.CheckUnlockRoleId(0));
		Assert.Single(RoleGiftBagManager.Instance.RolePurchaseList);
		Assert.Equal(7, PurchaseManager.Instance.AllPurchaseList.Count);
		Assert.Equal(PurchaseItemType.RoleGiftBag, PurchaseManager.Instance.getPurchaseItem(1, PurchaseItemType.RoleGiftBag).ItemType);
		Assert.True(GoolglePlaySDK.Instance().Authenticated);
		// TalkingData is started, and the user id is set as its account.
		Assert.Contains("OnStart(YOUR_TALKINGDATA_APP_ID, stand-in)", TalkingDataGA.Calls);
		Assert.Contains("SetAccount(" + UserData.Instance.UserId + ")", TalkingDataGA.Calls);
		Assert.True(FB.IsInitialized);
		Assert.Equal(10, AudioManager.DicAudioClip.Count);
	}

	[Fact]
	public void LoadingSceneLoadsMain()
	{
		Play.Start();
		Assert.Equal("Main", GlobalManager.ToLoadSceneName);
		Assert.Null(GameObject.Find("Loading"));
		Assert.NotNull(GameObject.Find("UI Root"));
	}
}
