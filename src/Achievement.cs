/*
 * Unlocks Google Play achievements in cumulative tiers based on a score or a crystal count, and
 * opens the achievements screen. Each unlock method compares the count with a threshold array in
 * GameIds.Achievements. For the band the count falls in, it unlocks every achievement from index 0
 * up to that band's index, using the shared gps instance. The list is shown only when the SDK
 * reports Authenticated; otherwise the call starts sign-in.
 */
using UnityEngine;

public class Achievement : MonoBehaviour {
	
	/// <summary>
	/// Fetched once in the field initializer, when Unity creates the component. Every method here
	/// uses this same instance.
	/// </summary>
	GoolglePlaySDK gps = GoolglePlaySDK.Instance();

	// 解锁gameCount成就
	public void UnlockRankBasedAchievements(int scores){

		// Score bands are contiguous, like the crystal bands below: 10 to 19 unlocks the first,
		// 150 and above all six, and below 10 nothing.
		if(scores >= GameIds.Achievements.mAcmRequired[0] && scores < GameIds.Achievements.mAcmRequired[1])
		{
			// Each band is half-open, running from mAcmRequired[k] up to but not including
			// mAcmRequired[k+1], so with ascending thresholds only one branch runs.
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
		}
		
		if(scores >= GameIds.Achievements.mAcmRequired[1] && scores < GameIds.Achievements.mAcmRequired[2])
		{
			// Lower achievements are unlocked again on each call in a higher band, so a player who
			// skipped a band still gets every earlier one.
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);	
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
		}
		
		if(scores >= GameIds.Achievements.mAcmRequired[2] && scores < GameIds.Achievements.mAcmRequired[3])
		{
			// For example, a score exactly equal to mAcmRequired[2] lands here and unlocks mAcm[0]
			// through mAcm[2].
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
		}
		
		if(scores >= GameIds.Achievements.mAcmRequired[3] && scores < GameIds.Achievements.mAcmRequired[4])
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[3]);
		}
		
		if(scores >= GameIds.Achievements.mAcmRequired[4] && scores < GameIds.Achievements.mAcmRequired[5])
		{
			gps.UnlockAchievement(GameIds.Achievements.mAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[3]);
			gps.UnlockAchievement(GameIds.Achievements.mAcm[4]);
		}
		
		
		// The top band has no upper bound, so any score at or above the last threshold unlocks all
		// six entries of mAcm.
		if(scores >= GameIds.Achievements.mAcmRequired[5])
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
	public void UnlockCrystalBasedAchievements(int CrystalCount){
		
		// Uses the same tier scheme as the score method, with mCrystalAcmRequired and mCrystalAcm;
		// a count below mCrystalAcmRequired[0] unlocks nothing.
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[0] && CrystalCount < GameIds.Achievements.mCrystalAcmRequired[1])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
		}
		
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[1] && CrystalCount < GameIds.Achievements.mCrystalAcmRequired[2])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[1]);
		}
		
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[2] && CrystalCount < GameIds.Achievements.mCrystalAcmRequired[3])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[2]);
		}
		
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[3] && CrystalCount < GameIds.Achievements.mCrystalAcmRequired[4])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[3]);
		}
		
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[4] && CrystalCount < GameIds.Achievements.mCrystalAcmRequired[5])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[3]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[4]);
		}
		
		
		// This is the open-ended top crystal band: at or above mCrystalAcmRequired[5], all six
		// crystal achievements are unlocked.
		if(CrystalCount >= GameIds.Achievements.mCrystalAcmRequired[5])
		{
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[0]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[1]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[2]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[3]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[4]);
			gps.UnlockAchievement(GameIds.Achievements.mCrystalAcm[5]);
		}
	}




	
	/// <summary>
	/// 显示成就
	/// </summary>
	public void ShowAchievementsUI()
	{
		if (gps.Authenticated)
		{
			//成就列表
			gps.ShowShowAchievementsUI();
		}
		else
		{
			// On this path the method only asks for authentication and does not open the list
			// itself, so the player has to request it again once Authenticated is true.
			gps.Authenticate();
		}
	}
	
	
}
