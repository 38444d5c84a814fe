// Stand-in for Google Play Games services (sign-in and achievements, not rebuilt here): signing in
// succeeds and is remembered, unlocked achievement ids are kept in a set, and showing them logs
// them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
		public bool IsAuthenticated { get; private set; }

		public void Activate()
		{
		}

		public void Authenticate(Action<bool> callback)
		{
			IsAuthenticated = true;
			callback(true);
		}

		public void UnlockAchievement(string achievementId)
		{
			UnlockedAchievements.Add(achievementId);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + string.Join(", ", UnlockedAchievements));
		}
	}
}
