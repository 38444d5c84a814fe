using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The game's wrapper over Google Play Games: sign-in and achievements.
/// </summary>
public class GoolglePlaySDK
{
	private static GoolglePlaySDK instance;

	public static GoolglePlaySDK Instance()
	{
		if (instance == null) 
		{
			instance = new GoolglePlaySDK ();
		}
		return instance;
	}

	public bool Authenticated
	{
		get{return PlayGamesPlatform.Instance.IsAuthenticated;}
	}

	public void Init()
	{
		PlayGamesPlatform.Instance.Activate ();
	}

	public void Authenticate()
	{
		PlayGamesPlatform.Instance.Authenticate ((bool success) => Debug.Log ("Google Play sign-in: " + success));
	}

	public void UnlockAchievement(string id)
	{
		PlayGamesPlatform.Instance.UnlockAchievement (id);
	}

	public void ShowShowAchievementsUI()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}
}
