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
			JsonData jsonCrystal = jd[i];
			
			ShopItemProp scp = new ShopItemProp();
			if (jsonCrystal.Keys.Contains("Id"))
			{
				scp.Id = (int)jsonCrystal["Id"];
			}
			
			if (jsonCrystal.Keys.Contains("ItemName"))
			{
				scp.ItemName = (string)jsonCrystal["ItemName"];
			}
			
			if (jsonCrystal.Keys.Contains("ItemPrice"))
			{
				scp.ItemPrice = float.Parse(jsonCrystal["ItemPrice"].ToString());
			}
			
			if (jsonCrystal.Keys.Contains("PriceType"))
			{
				scp.PriceType = (int)jsonCrystal["PriceType"];
			}

			if (jsonCrystal.Keys.Contains("ItemId"))
			{
				scp.ItemId = (string)jsonCrystal["ItemId"];
			}

			if (jsonCrystal.Keys.Contains("ItemType"))
			{
				scp.ItemType = (PurchaseItemType)(int.Parse(jsonCrystal["ItemType"].ToString()));
			}

			if (jsonCrystal.Keys.Contains("ItemCount"))
			{
				scp.ItemCount = (int)jsonCrystal["ItemCount"];
			}
			
			rolePurchaseList.Add (scp);
		}
	}
}
