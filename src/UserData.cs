using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The player's own data, kept in PlayerPrefs: read by Init, written by Save.
/// </summary>
public class UserData : Singleton<UserData>
{
	private ArrayList unlockedRoleIds = new ArrayList ();

	public UserData ()
	{
	}

	public string UserId { get; private set; }

	public string NickName { get; private set; }

	public int BestScore { get; set; }

	public int CrystalCount { get; set; }

	public int CurrentRoleId { get; private set; }

	public ArrayList UnlockedRoleIds
	{
		get{return unlockedRoleIds;}
	}

	public void Init()
	{
		// The user id is made on the first start and kept from then on.
		if (!PlayerPrefs.HasKey ("UserId")) 
		{
			PlayerPrefs.SetString ("UserId", Guid.NewGuid ().ToString ("N"));
			PlayerPrefs.Save ();
		}
		UserId = PlayerPrefs.GetString ("UserId");
		NickName = PlayerPrefs.GetString ("NickName", string.Empty);
		BestScore = PlayerPrefs.GetInt ("BestScore", 0);
		CrystalCount = PlayerPrefs.GetInt ("CrystalCount", 0);
		CurrentRoleId = PlayerPrefs.GetInt ("CurrentRoleId", 0);
		// Role 0, the default role, is unlocked from the start.
		unlockedRoleIds.Clear ();
		foreach (string id in PlayerPrefs.GetString ("UnlockedRoleIds", "0").Split (',')) 
		{
			unlockedRoleIds.Add (int.Parse (id));
		}
	}

	public void AddUnlockedRoleIds(int id)
	{
		if (!CheckUnlockedRoleId (id)) 
		{
			unlockedRoleIds.Add (id);
			Save ();
		}
	}

	public bool CheckUnlockedRoleId(int id)
	{
		return unlockedRoleIds.Contains (id);
	}

	public void Save()
	{
		PlayerPrefs.SetString ("NickName", NickName);
		PlayerPrefs.SetInt ("BestScore", BestScore);
		PlayerPrefs.SetInt ("CrystalCount", CrystalCount);
		PlayerPrefs.SetInt ("CurrentRoleId", CurrentRoleId);
		PlayerPrefs.SetString ("UnlockedRoleIds", string.Join (",", unlockedRoleIds.ToArray ()));
		PlayerPrefs.Save ();
	}
}
