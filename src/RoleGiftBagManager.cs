/*
 * Loads role gift-bag shop items from a JSON text resource into ShopItemProp objects, which
 * PurchaseManager later merges into its catalogue. Init reads and parses the resource, and
 * RolePurchaseList exposes the live list.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class RoleGiftBagManager : Singleton<RoleGiftBagManager>
{
	private string dataPath = "Data/RoleGiftBagData";
	private ArrayList rolePurchaseList = new ArrayList();

	public ArrayList RolePurchaseList
	{
		get{return rolePurchaseList;}
	}

	public void Init()
	{
		TextAsset txtAssets = Resources.Load(dataPath) as TextAsset;
		
		string txt = txtAssets.text;
		JsonData root = JsonMapper.ToObject(txt);
		if (null != root)
		{
			Parse(root);
		}
	}
	
	private void Parse(JsonData jd)
	{
		for (int i = 0; i < jd.Count; i++) 
		{
			JsonData jsonRoleGiftBag = jd[i];
			
			ShopItemProp scp = new ShopItemProp();
			if (jsonRoleGiftBag.Keys.Contains("Id"))
			{
				scp.Id = (int)jsonRoleGiftBag["Id"];
			}
			
			if (jsonRoleGiftBag.Keys.Contains("ItemName"))
			{
				scp.ItemName = (string)jsonRoleGiftBag["ItemName"];
			}
			
			if (jsonRoleGiftBag.Keys.Contains("ItemPrice"))
			{
				// Going through ToString and float.Parse accepts a JSON integer or decimal price
				// alike, such as 6 or 6.5.
				scp.ItemPrice = float.Parse(jsonRoleGiftBag["ItemPrice"].ToString());
			}
			
			if (jsonRoleGiftBag.Keys.Contains("PriceType"))
			{
				scp.PriceType = (int)jsonRoleGiftBag["PriceType"];
			}

			if (jsonRoleGiftBag.Keys.Contains("ItemId"))
			{
				scp.ItemId = (string)jsonRoleGiftBag["ItemId"];
			}

			if (jsonRoleGiftBag.Keys.Contains("ItemType"))
			{
				// The number is cast straight to PurchaseItemType, so 0 is Role, 1 Crystal and 2
				// RoleGiftBag. Any other integer gives an unnamed enum value rather than an error.
				scp.ItemType = (PurchaseItemType)(int.Parse(jsonRoleGiftBag["ItemType"].ToString()));
			}

			if (jsonRoleGiftBag.Keys.Contains("ItemCount"))
			{
				scp.ItemCount = (int)jsonRoleGiftBag["ItemCount"];
			}
			
			// Absent keys leave the defaults: 0 for numbers, null for strings and Role for
			// ItemType.
			rolePurchaseList.Add (scp);
		}
	}
}
