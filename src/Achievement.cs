using UnityEngine;

/// <summary>
/// Unlocks Google Play achievements by score bands and by crystal counts.
/// </summary>
public class Achievement : MonoBehaviour {
	
	/// <summary>
	/// A field initializer, so this runs when the component is constructed, before Awake or Start.
	/// </summary>
	GoolglePlaySDK gps = GoolglePlaySDK.Instance();

	// 解锁gameCount成就
	public void UnlockRankBasedAchievements(int scores){

		// Score bands are contiguous, like the crystal bands below: 10 to 19 unlocks the first,
		// 150 and above all six, and below 10 nothing.
		if(scores >= 10 && scores < 20)
		{
			// Each band also unlocks every lower one, so reaching a band first still grants the
			// earlier achievements.
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
		}
		
		if(scores >= 20 && scores < 30)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);	
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
		}
		
		if(scores >= 30 && scores < 50)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
		}
		
		if(scores >= 50 && scores < 100)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[3]);
		}
		
		if(scores >= 100 && scores < 150)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[3]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[4]);
		}
		
		
		if(scores >= 150)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[3]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[4]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[5]);
		}
	}


	// 解锁gameCoin成就
	public void UnlockRankBasedAchievements_(int CrystalCount){
		
		// Crystal bands are contiguous. Any count of 100 or more unlocks at least the first, 1000
		// and above unlocks all six, and below 100 unlocks nothing.
		if(CrystalCount >= 100 && CrystalCount < 200)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
		}
		
		if(CrystalCount >= 200 && CrystalCount < 300)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[1]);
		}
		
		if(CrystalCount >= 300 && CrystalCount < 500)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[2]);
		}
		
		if(CrystalCount >= 500 && CrystalCount < 800)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[3]);
		}
		
		if(CrystalCount >= 800 && CrystalCount < 1000)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[3]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[4]);
		}
		
		
		if(CrystalCount >= 1000)
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[3]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[4]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm_[5]);
		}
	}




	
	/// <summary>
	/// 显示成就
	/// </summary>
	public void ShowAchievementsUI()
	{
		// When not signed in, this call only starts sign-in. The list appears only when the player
		// calls this again after authenticating.
		if (gps.Authenticated)
		{
			//成就列表
			gps.ShowShowAchievementsUI();
		}
		else
		{
			gps.Authenticate();
		}
	}
	
	
}
