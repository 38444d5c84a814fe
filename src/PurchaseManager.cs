/*
 * Builds one flat catalogue of purchasable items from three sources. A ShopItemProp is made for
 * each role in RoleManager, and the ready-made items of CrystalManager and RoleGiftBagManager are
 * appended as they are. Init therefore needs those managers initialized first, and getPurchaseItem
 * searches the combined list.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public enum PurchaseItemType
{
	Role,
	Crystal,
	RoleGiftBag
}

public class ShopItemProp
{
	public int Id;
	public string ItemName;
	public float ItemPrice;
	public int PriceType;
	public string ItemId;
	public PurchaseItemType ItemType;
	public int ItemCount;

	public ShopItemProp ()
	{
	}
}

public class PlayerRewardProp
{
	public string ItemId;
	public PurchaseItemType ItemType;
	public int ItemCount;
	public string UseReason;
	
	public PlayerRewardProp ()
	{
	}
}

public class PurchaseManager : Singleton<PurchaseManager>
{
	private ArrayList allPurchaseList = new ArrayList ();

	public ArrayList AllPurchaseList
	{
		get{return allPurchaseList;}
	}

	public PurchaseManager ()
	{
	}

	/// <summary>
	/// Matching on both Id and ItemType lets the same Id exist once per type. Returns null when
	/// nothing matches.
	/// </summary>
	public ShopItemProp getPurchaseItem(int id, PurchaseItemType itemType)
	{
		for(int i = 0; i < allPurchaseList.Count; i++)
		{
			ShopItemProp spt = (ShopItemProp)allPurchaseList[i];
			if(spt.Id == id && spt.ItemType == itemType)
			{
				return (ShopItemProp)allPurchaseList[i];
			}
		}

		return null;
	}

	public void Init()
	{
		foreach (RoleProp role in Singleton<RoleManager>.Instance.RoleList) 
		{
			ShopItemProp baseIapInfo = new ShopItemProp ();
			baseIapInfo.Id = role.Id;
			baseIapInfo.ItemName = role.Name;
			baseIapInfo.ItemPrice = role.Price;
			baseIapInfo.PriceType = role.PriceType;
			baseIapInfo.ItemType = PurchaseItemType.Role;
			baseIapInfo.ItemId = role.ItemId;
			// A role is always sold as a single unit.
			baseIapInfo.ItemCount = 1;

			allPurchaseList.Add(baseIapInfo);
		}

		foreach (ShopItemProp shopItem in Singleton<CrystalManager>.Instance.CrystalPurchaseList) 
		{
			// The same ShopItemProp objects are shared with the source lists, not copied, so a
			// change made through either list shows in both. Calling Init again appends everything
			// a second time.
			allPurchaseList.Add(shopItem);
		}

		foreach (ShopItemProp shopItem in Singleton<RoleGiftBagManager>.Instance.RolePurchaseList) 
		{
			allPurchaseList.Add(shopItem);
		}
	}
}
