/*
 * Loads the crystal shop's item list from a JSON text asset under Resources into ShopItemProp
 * objects. Init reads Data/CrystalData, parses it with LitJson and passes the root to Parse. Parse
 * builds one ShopItemProp for each array element, copies only the fields that are present, and
 * appends the result to the list exposed by CrystalPurchaseList. AnySDKCallBack.Purchase later
 * uses ItemName, ItemPrice, PriceType, ItemId and ItemCount from these objects.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public  class CrystalManager:Singleton<CrystalManager>
{
    string dataPath = "Data/CrystalData";

    ArrayList crystalPurchaseList = new ArrayList();


    /// <summary>
    /// Returns the live list, not a copy, so callers can change the shop contents.
    /// </summary>
    public ArrayList CrystalPurchaseList
    {
        get
        {
            return crystalPurchaseList;
        }
    }

    /// <summary>
    /// Each call appends again, so calling Init twice lists every item twice.
    /// </summary>
    public void Init()
    {
        // If the asset is missing, the as cast yields null and the next line throws.
        TextAsset jsonData = Resources.Load(dataPath) as TextAsset;
        string jsonString = jsonData.text;
        JsonData root = JsonMapper.ToObject(jsonString);
        if (root != null)
            Parse(root);
    }

    void Parse(JsonData jd)
    {
        // The root must be a JSON array of item objects.
        for (int i = 0; i < jd.Count; i++)
        {
            JsonData data = jd[i];
            ShopItemProp sp = new ShopItemProp();
            if (data.Keys.Contains("Id"))
            {
                // The int casts for Id, PriceType and ItemCount need JSON integers. A string or a
                // decimal there throws InvalidCastException.
                sp.Id = (int)data["Id"];
            }
            if (data.Keys.Contains("ItemName"))
            {
                sp.ItemName = (string)data["ItemName"];
            }
            if (data.Keys.Contains("ItemPrice"))
            {
                // Parsed through ToString, so either a JSON integer or a decimal works: 6 gives 6f
                // and 6.5 gives 6.5f.
                sp.ItemPrice = float.Parse(data["ItemPrice"].ToString());
            }
            if (data.Keys.Contains("PriceType"))
            {
                sp.PriceType = (int)data["PriceType"];
            }
            if (data.Keys.Contains("ItemId"))
            {
                sp.ItemId = (string)data["ItemId"];
            }
            if (data.Keys.Contains("ItemType"))
            {
                // Goes through ToString and int.Parse, so both 2 and "2" give item type 2.
                sp.ItemType = (PurchaseItemType)int.Parse(data["ItemType"].ToString());
            }
            if (data.Keys.Contains("ItemCount"))
            {
                sp.ItemCount = (int)data["ItemCount"];
            }
            crystalPurchaseList.Add(sp);
        }

    }
}
