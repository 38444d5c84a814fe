using UnityEngine;
using System.Collections;

/// <summary>
/// Sits under "UI Root": the widgets the scripts fill, the score, the end of a run and the
/// outcome of a purchase.
/// </summary>
public class UIManager : MonoBehaviour
{
	public delegate void eventGetRanking(ArrayList rankingList);

	public UILabel ScoreLable;
	public UILabel daoJuNumLable;
	public UILabel niuDanJiaoseChuXianName;
	public UILabel RoleShowRoleName;
	public UILabel RoleShowRoleHaveRole;

	public GameObject DianJiQiTiao;
	public GameObject niuDanJiaoSeChuXianDiban;
	public GameObject Bu_niuDanChuXianJiaoSeFanHui;
	public GameObject Bu_niuDanFenxiang;
	public GameObject Bu_niuDanStartAgain;
	public GameObject Bu_niuDanStartGame;
	public GameObject SuiJiChuDeJiaoSeWeiZhi;
	public GameObject RoleShowJiaSuo;
	public GameObject Bu_RoleShowGouMai;
	public GameObject Bu_RoleShowStartGame;

	public void addScore(int score)
	{
		GlobalManager.GloCurrentScore += score;
		ScoreLable.text = GlobalManager.GloCurrentScore.ToString ();
	}

	// Keeps the best score and saves the run's crystals with it.
	public void OnGameOver()
	{
		if (GlobalManager.GloCurrentScore > Singleton<UserData>.Instance.BestScore) 
		{
			Singleton<UserData>.Instance.BestScore = GlobalManager.GloCurrentScore;
		}
		Singleton<UserData>.Instance.Save ();
	}

	public void OnPurchaseSuccess(ShopItemProp item)
	{
		switch (item.ItemType) 
		{
			case PurchaseItemType.Role:
				Singleton<RoleManager>.Instance.getRole (item.Id).IsUnlocked = true;
				Singleton<UserData>.Instance.AddUnlockedRoleIds (item.Id);
				break;
			case PurchaseItemType.Crystal:
				Singleton<UserData>.Instance.CrystalCount += item.ItemCount;
				Singleton<UserData>.Instance.Save ();
				daoJuNumLable.text = Singleton<UserData>.Instance.CrystalCount.ToString ();
				break;
			case PurchaseItemType.RoleGiftBag:
				Singleton<RoleManager>.Instance.RandomUnlockRoles (item.ItemCount);
				break;
		}
	}

	public void OnPurchaseFail()
	{
		Debug.Log ("Purchase failed");
	}
}
