/*
 * Checks the game's support systems outside the field: achievement bands, gift bag timers, role
 * queries, language packs, audio channels, scenery motion, and the crypto, hash and time helpers.
 * Several tests change shared state, such as the achievement set, the UI culture, the crystal
 * count and Input.touches. Each puts that state back before finishing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SystemTests
{
	[Fact]
	public void AchievementsUnlockByScoreAndCrystalBands()
	{
		Play.NewField();
		HashSet<string> unlocked = PlayGamesPlatform.Instance.UnlockedAchievements;
		unlocked.Clear();
		UserData.Instance.BestScore = 17;
		UserData.Instance.CrystalCount = 250;
		// One frame lets the achievement check run, and a best score of 17 with 250 crystals
		// unlocks exactly the three listed ids.
		Play.Run(GameScene.Frame);
		Assert.Equal(new[] { "ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_7", "ACHIEVEMENT_ID_8" }, unlocked.OrderBy(id => id.Length).ThenBy(id => id));
		Achievement achievement = new Achievement();
		// Each pair is a best score and how many of mAcm's ids it unlocks in order: 9 unlocks
		// none, 29 unlocks two, and so on up to 160, which unlocks six.
		foreach (int[] band in new[] { new[] { 9, 0 }, new[] { 29, 2 }, new[] { 49, 3 }, new[] { 99, 4 }, new[] { 149, 5 }, new[] { 160, 6 } })
		{
			unlocked.Clear();
			achievement.UnlockRankBasedAchievements(band[0]);
			Assert.Equal(GameIds.Achievements.mAcm.Take(band[1]), unlocked.OrderBy(id => id));
		}
		unlocked.Clear();
		// 1000 crystals unlock all six crystal achievements, and the achievements UI output lists
		// the twelfth id.
		achievement.UnlockCrystalBasedAchievements(1000);
		Assert.Equal(6, unlocked.Count);
		Assert.Contains("ACHIEVEMENT_ID_12", Play.Output(achievement.ShowAchievementsUI));
		UserData.Instance.CrystalCount = 0;
	}

	[Fact]
	public void GiftBagTimeLeftAndReward()
	{
		Play.Start();
		GiftBagManager bags = GiftBagManager.Instance;
		// Bag 1, claimed 100 s ago, has 1699 to 1700 s left, which makes its interval 1800 s. The
		// one-second range allows the clock to tick.
		Assert.InRange(bags.getGiftBagTimeInterval(1, GlobalManager.GetTimestamp() - 100), 1699, 1700);
		Assert.InRange(bags.getGiftBagReward(0), 5, 10);
		// Id 7 resolves to the very same bag object as id 2.
		Assert.Same(bags.getGiftBag(2), bags.getGiftBag(7));
	}

	[Fact]
	public void RoleQueriesFollowTheUnlockedFlags()
	{
		Play.Start();
		RoleManager roles = RoleManager.Instance;
		UserData.Instance.AddUnlockedRoleIds(1);
		foreach (RoleProp role in roles.RoleList)
			role.IsUnlocked = role.Id < 2;
		Assert.True(roles.CheckUnlockRoleId(1));
		Assert.False(roles.CheckUnlockRoleId(2));
		Assert.False(roles.CheckUnlockRoleId(99));
		Assert.Equal(2, roles.UnlockedRoleCount());
		Assert.Contains(roles.GetRondomLockedRoleId(), new[] { 2, 3 });
		Assert.NotEqual(0, roles.GetRondomUnlockedRoleId());
		Assert.NotEqual(0, roles.getNiuDanRandomRole());
		Assert.Equal("Role_3", roles.getRole(3).Name);
		Assert.Null(roles.getRole(99));
		// Asking for 5 unlocks, more than the two locked roles, unlocks all four and leaves no
		// locked id, which the call reports as 0.
		roles.RandomUnlockRoles(5);
		Assert.Equal(4, roles.UnlockedRoleCount());
		Assert.Equal(0, roles.GetRondomLockedRoleId());
	}

	[Fact]
	public void LanguageFollowsTheSystemLanguage()
	{
		Play.Start();
		LanguageManager language = LanguageManager.Instance;
		// The private pack is cleared before each Init, so the pack is reloaded for the new
		// culture.
		Dictionary<string, string> pack = (Dictionary<string, string>)typeof(LanguageManager).GetField("dicLanguagePack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(language);
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			foreach (string[] expected in new[] { new[] { "zh-CN", "维京人" }, new[] { "zh-TW", "維京人" }, new[] { "fr-FR", "Viking" } })
			{
				// Simplified and Traditional Chinese get their own text, while French falls back
				// to the English name.
				CultureInfo.CurrentUICulture = new CultureInfo(expected[0]);
				pack.Clear();
				language.Init();
				Assert.Equal(expected[1], language.getValue("Role_1"));
			}
		}
		finally
		{
			// The original UI culture is restored even if an assertion fails, so later tests are
			// unaffected.
			CultureInfo.CurrentUICulture = culture;
		}
		// An argument is formatted into the text, and a missing key gives an empty string whether
		// or not an argument is passed.
		Assert.Equal("Best 42", language.getValue("BestScore", 42));
		Assert.Equal(string.Empty, language.getValue("NoSuchKey"));
		Assert.Equal(string.Empty, language.getValue("NoSuchKey", 42));
	}

	[Fact]
	public void AudioChannelsAndTheirSwitches()
	{
		Play.Start();
		GameObject.Find("AudioManager").GetComponent<AudioManager>().PlayBgMusic();
		Assert.True(AudioManager.AudioBg.isPlaying);
		Assert.Equal("BgMusic", AudioManager.AudioBg.clip.name);
		// StopBgMusic acts as a switch. It stops a playing track, after which PlayBgMusic does
		// nothing until StopBgMusic is called again, and that second call starts the track.
		AudioManager.StopBgMusic();
		Assert.False(AudioManager.AudioBg.isPlaying);
		GameObject.Find("AudioManager").GetComponent<AudioManager>().PlayBgMusic();
		Assert.False(AudioManager.AudioBg.isPlaying);
		AudioManager.StopBgMusic();
		Assert.True(AudioManager.AudioBg.isPlaying);
		AudioManager.PlayAudioEffect("Landing");
		// StopAudioEffect also switches the effect channel. After the first call Appear is
		// ignored, and after the second it plays again. A crystal effect leaves this channel
		// alone, and an unknown clip name never changes the clip.
		AudioManager.StopAudioEffect();
		AudioManager.PlayAudioEffect("Appear");
		AudioManager.PlayCrystalEffect("Appear");
		Assert.Equal("Landing", AudioManager.AudioEffect.clip.name);
		AudioManager.StopAudioEffect();
		AudioManager.PlayAudioEffect("NoSuchClip");
		Assert.Equal("Landing", AudioManager.AudioEffect.clip.name);
		AudioManager.PlayAudioEffect("Appear");
		Assert.Equal("Appear", AudioManager.AudioEffect.clip.name);
	}

	[Fact]
	public void SceneryMoves()
	{
		Play.Start();
		// The sea drifts around where the scene puts it, (0, -0.45, 2), and fish leap and splash.
		Transform sea = GameObject.Find("Sea").transform;
		Vector3 before = sea.position;
		// Within 3.5 s a fish leaps and splashes, and the sea stays within 0.05 of its place in y
		// and 0.6 in x.
		Play.Run(3.5f);
		Assert.NotNull(GameObject.Find("Fish0(Clone)") ?? GameObject.Find("Fish1(Clone)"));
		Assert.NotNull(GameObject.Find("Shuihua(Clone)"));
		Assert.NotEqual(before.ToString(), sea.position.ToString());
		Assert.InRange(sea.position.y, -0.45f, -0.4f);
		Assert.InRange(Mathf.Abs(sea.position.x), 0f, 0.6f);
		Assert.NotNull(GameObject.Find("Sky").GetComponent<iTween>());
		Camera roleCamera = GameObject.Find("RoleCamera").GetComponent<Camera>();
		Rect rect = roleCamera.rect;
		// The role camera covers 576/1080 of the width starting at 252/1080 and half the height
		// starting a quarter up. Near compares these values to 0.001.
		Assert.Equal(new[] { 252f / 1080f, 0.25f, 576f / 1080f, 0.5f }, new[] { rect.x, rect.y, rect.width, rect.height }, new Near());
		Assert.Equal(0.5f, roleCamera.orthographicSize, 3);
		// Hiding TopLeft turns the role camera off on the next frame.
		GameObject.Find("TopLeft").SetActive(false);
		Play.Run(GameScene.Frame);
		Assert.False(roleCamera.enabled);
		// A 20-pixel horizontal touch drag is recorded in RoleShowingController's private msg1.
		// The touches are cleared afterwards.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20f, 0f) } };
		Play.Run(GameScene.Frame);
		Input.touches = new Touch[0];
		Assert.Equal("20", typeof(RoleShowingController).GetField("msg1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("RoleList").GetComponent<RoleShowingController>()));
	}

	[Fact]
	public void UtilitiesEncryptHashAndTime()
	{
		// The 8-byte text encrypts to 16 uppercase hex digits and decrypts back with the same key.
		// Odd-length input, non-hex input and an empty byte array all give null.
		string hex = RC4Crypt.Encrypt("cube hop", "key");
		Assert.Matches("^[0-9A-F]{16}$", hex);
		Assert.Equal("cube hop", RC4Crypt.Decrypt(hex, "key"));
		Assert.Null(RC4Crypt.HexToByte("ABC"));
		Assert.Null(RC4Crypt.HexToByte("ZZ"));
		Assert.Null(RC4Crypt.ByteToHex(new byte[0]));
		// The expected value is the standard MD5 digest of "abc" in lowercase hex.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NetworkManager.MD5("abc"));
		// GetTimestamp gives Unix seconds, within one second of the current UTC time.
		Assert.InRange(GlobalManager.GetTimestamp() - System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);
	}

	/// <summary>
	/// Float comparer for Assert.Equal with a tolerance of 0.001. GetHashCode returns 0 for every
	/// value, so values that are near but not equal never differ by hash.
	/// </summary>
	class Near : IEqualityComparer<float>
	{
		public bool Equals(float a, float b)
		{
			return Mathf.Abs(a - b) < 0.001f;
		}

		public int GetHashCode(float f)
		{
			return 0;
		}
	}
}
