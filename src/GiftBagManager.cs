/*
 * Loads gift-bag definitions from a JSON text resource into a list and answers queries about them
 * by Id. Init must run first. It reads the resource, and Parse appends one GiftBagProp per array
 * element. After that, getGiftBag looks entries up, and the interval and reward helpers build on
 * it.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class GiftBagProp
{
	public int Id;
	public int TimeInterval;
	public int FetchCrystalCountMin;
	public int FetchCrystalCountMax;

	public GiftBagProp ()
	{
	}
}

public class GiftBagManager : Singleton<GiftBagManager>
{
	private int id;
	private int timeInterval;
	private int fetchCrystalCountMin;
	private int fetchCrystalCountMax;

	private string dataPath = "Data/GiftBagData";
	/// <summary>
	/// Filled only by Parse, in resource order. Nothing removes entries, so calling Init twice
	/// holds each bag twice.
	/// </summary>
	private ArrayList giftBagList = new ArrayList();

	public GiftBagManager ()
	{
	}

	public GiftBagProp getGiftBag(int id)
	{
		for (int i = 0; i < giftBagList.Count; i++) 
		{
			if(((GiftBagProp)giftBagList[i]).Id == id)
			{
				return (GiftBagProp)giftBagList[i];
			}
		}
		// When no Id matches and id is past the last index, the last bag is returned. With three
		// bags, id 7 yields the third, while a non-matching id of 1 yields null.
		if (id > giftBagList.Count - 1) 
		{
			return (GiftBagProp)giftBagList[giftBagList.Count - 1];
		}
		return null;
	}

	public long getGiftBagTimeInterval(int id, long lastFetchGiftBagTimestamp)
	{
		// Seconds elapsed since the last fetch. The result is the remaining wait, and it goes
		// negative once the interval has passed: an interval of 600 with 650 s elapsed gives -50.
		long curr = GlobalManager.GetTimestamp() - lastFetchGiftBagTimestamp;
		GiftBagProp giftbag = getGiftBag (id);
		return giftbag.TimeInterval - curr;
	}

	public int getGiftBagReward(int id)
	{
		GiftBagProp giftbag = getGiftBag (id);
		// Random.Range with int bounds excludes the upper bound, hence the +1, so
		// FetchCrystalCountMax itself can be drawn: min 5 and max 10 return 5 to 10.
		return Random.Range (giftbag.FetchCrystalCountMin, giftbag.FetchCrystalCountMax + 1);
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
	
	public void Parse(JsonData jd)
	{
		for (int i = 0; i < jd.Count; i++) 
		{
			JsonData jsonGiftBag = jd[i];
			
			GiftBagProp giftbag = new GiftBagProp ();
			// A missing key leaves its field at 0. The (int) cast needs the JSON value to be an
			// integer.
			if (jsonGiftBag.Keys.Contains("Id"))
			{
				giftbag.Id = (int)jsonGiftBag["Id"];
			}
			
			if (jsonGiftBag.Keys.Contains("TimeInterval"))
			{
				giftbag.TimeInterval = (int)jsonGiftBag["TimeInterval"];
			}

			if (jsonGiftBag.Keys.Contains("FetchCrystalCountMin"))
			{
				giftbag.FetchCrystalCountMin = (int)jsonGiftBag["FetchCrystalCountMin"];
			}

			if (jsonGiftBag.Keys.Contains("FetchCrystalCountMax"))
			{
				giftbag.FetchCrystalCountMax = (int)jsonGiftBag["FetchCrystalCountMax"];
			}

			giftBagList.Add (giftbag);
		}
	}
}
