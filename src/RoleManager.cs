/*
 * Holds the role catalogue loaded from a JSON resource and answers questions about locked and
 * unlocked roles. Parse builds RoleProp objects, marks each unlocked when UserData already lists
 * its Id, and sums every Rate into roleRateCount. The random pickers draw either uniformly or
 * weighted by Rate. RandomUnlockRoles writes each new unlock both to the RoleProp and to UserData
 * so the two stay in step. Init must run after UserData is initialized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Rate is the weight used by the random pickers. IsUnlocked is set from saved data at load and by
/// unlock calls.
/// </summary>
public class RoleProp
{
	private int id;
	private string name;
	private float price;
	private int priceType;
	private string itemId;

	private bool isUnlocked;
	private int rate;

	public RoleProp ()
	{
	}

	public int Rate
	{
		get{return rate;}
		set{rate = value;}
	}

	public bool IsUnlocked
	{
		get{return isUnlocked;}
		set{isUnlocked = value;}
	}

	public int Id {
		get{ return id;}
		set{ id = value;}
	}

	public string Name {
		get{ return name;}
		set{ name = value;}
	}

	public float Price {
		get{ return price;}
		set{ price = value;}
	}

	public int PriceType {
		get{ return priceType;}
		set{ priceType = value;}
	}

	public string ItemId {
		get{ return itemId;}
		set{ itemId = value;}
	}
}

public class RoleManager : Singleton<RoleManager>
{
	/// <summary>
	/// Sum of Rate across all roles, locked or not. It is accumulated during Parse and read only by
	/// getNiuDanRandomRole.
	/// </summary>
	private int roleRateCount;

	private string dataPath = "Data/RoleData";
	private string rolePrefabsPath = "Prefabs/Roles/";
	private ArrayList roleList = new ArrayList();
	private Dictionary<int, GameObject> dicRoleObj = new Dictionary<int, GameObject> ();

	public ArrayList RoleList
	{
		get{return roleList;}
	}

	public RoleManager ()
	{
	
	}

	public void RandomUnlockRoles(int count)
	{
		for (int i = 0; i < count; i++) 
		{
			// Each pass recomputes the locked set, so a role unlocked earlier in the loop is not
			// drawn again. A result of 0 means nothing was drawn and the pass unlocks nothing, so
			// fewer than count roles may be unlocked.
			int roleId = GetRondomLockedRoleIdForRate();
			if(roleId > 0)
			{
				getRole(roleId).IsUnlocked = true;  //第一次进来 === 第一次解锁
				Singleton<UserData>.Instance.AddUnlockedRoleIds(roleId);
			}
		}
	}

	public bool CheckUnlockRoleId(int id)
	{
		foreach (RoleProp role in roleList) 
		{
			if(role.Id == id)
			{
				return role.IsUnlocked;
			}
		}
		return false;
	}

	private int GetRondomLockedRoleIdForRate()
	{
		// Weighted draw over locked roles only. With locked rates 10 and 30 the total is 40 and r
		// is drawn from 0..39. If r = 25, it passes the first cumulative bound of 10 but falls
		// below 40, so the second role is returned.
		int roleTotalRate = 0;
		foreach (RoleProp role in roleList) 
		{
			if(!role.IsUnlocked)
			{
				roleTotalRate = roleTotalRate + role.Rate;
			}
		}
		int r = Random.Range(0, roleTotalRate);

		int default_roleId = 0;
		int rateTemp = 0;
		foreach (RoleProp role in roleList) 
		{
			if(!role.IsUnlocked)
			{
				rateTemp = rateTemp + role.Rate;
				if(r < rateTemp)
				{
					return role.Id;
				}
			}				
		}

		// Reached when no locked role has a positive weight; 0 means none, which RandomUnlockRoles
		// skips.
		return default_roleId;
	}

	public int GetRondomLockedRoleId()
	{
		int default_roleId = 0;
		ArrayList lockedRoleTemp = new ArrayList ();
		foreach (RoleProp role in roleList) 
		{
			if(!role.IsUnlocked)
			{
				lockedRoleTemp.Add(role.Id);
			}
		}

		if (lockedRoleTemp.Count == 0) 
		{
			return default_roleId;
		}

		// Uniform draw: each locked role is equally likely regardless of Rate, and 0 is returned
		// when all roles are unlocked.
		int r = Random.Range(0, lockedRoleTemp.Count);
		return (int)lockedRoleTemp[r];
	}

	public int GetRondomUnlockedRoleId()
	{
		int r = Random.Range(0, Singleton<UserData>.Instance.UnlockedRoleIds.Count);
		int defaultRoleId = (int)Singleton<UserData>.Instance.UnlockedRoleIds [r];
		// Draws again whenever the stored entry is 0, so an id of 0 in UserData is never returned.
		if(defaultRoleId == 0)
		{
			return GetRondomUnlockedRoleId();
		}
		return defaultRoleId;
	}

	public int UnlockedRoleCount()
	{
		int count = 0;
		foreach (RoleProp role in roleList) 
		{
			if(role.IsUnlocked)
			{
				count++;
			}
		}
		return count;
	}
	
	//begin 扭蛋 random
	public int getNiuDanRandomRole()
	{
		// Draws over all roles, locked included, using the precomputed total. Unlike the
		// locked-only picker, it can return a role the player already owns.
		int r = UnityEngine.Random.Range(0, roleRateCount);
		int id = 0;
		int rateTemp = 0;
		foreach(RoleProp p in roleList)
		{
			rateTemp = rateTemp + p.Rate;
			if(r < rateTemp)
			{
				return p.Id;
			}
		}
		return id;
	}
	//end random

	public GameObject getRoleObj(int id)
	{
		// Each call instantiates a new copy of the prefab at Prefabs/Roles/<id>; id 4 loads
		// Prefabs/Roles/4. The caller owns the returned object.
		GameObject roleInfo = Object.Instantiate (Resources.Load (rolePrefabsPath + id.ToString())) as GameObject;
		return roleInfo;
	}

	public RoleProp getRole(int id)
	{
		for (int i = 0; i < roleList.Count; i++) 
		{
			if(((RoleProp)roleList[i]).Id == id)
			{
				return (RoleProp)roleList[i];
			}
		}
		
		// Returns null for an unknown id.
		return null;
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
			JsonData jsonRole = jd[i];

			RoleProp role = new RoleProp();
			if (jsonRole.Keys.Contains("Id"))
			{
				role.Id = (int)jsonRole["Id"];
			}
			
			if (jsonRole.Keys.Contains("Name"))
			{
				role.Name = (string)jsonRole["Name"];
			}
			
			if (jsonRole.Keys.Contains("Price"))
			{
				role.Price = float.Parse(jsonRole["Price"].ToString());
			}
			
			if (jsonRole.Keys.Contains("PriceType"))
			{
				role.PriceType = (int)jsonRole["PriceType"];
			}

			if (jsonRole.Keys.Contains("ItemId"))
			{
				role.ItemId = (string)jsonRole["ItemId"];
			}

			if (jsonRole.Keys.Contains("Rate"))
			{
				role.Rate = (int)jsonRole["Rate"];
				// Only roles that define Rate add to the total. Others keep weight 0 and are never
				// chosen by the weighted pickers.
				roleRateCount = roleRateCount + role.Rate;
			}

			// Needs UserData already initialized, which is why Main sets it up before this
			// manager.
			if (Singleton<UserData>.Instance.CheckUnlockedRoleId(role.Id))
			{
				role.IsUnlocked = true;
			}
			
			roleList.Add (role);
		}
	}
}
