/*
 * Wraps Unity's Social API with the Google Play Games platform to sign in, show achievements and
 * unlock them. Game events name an Achievements value, which is looked up in
 * AchievementIdentifiers and reported at full progress, but only after a successful sign-in.
 * Sign-in is started only from ShowAchievements, which then opens the achievements screen once
 * AuthenticationResult reports success. Init and OnApplicationPause record each launch or resume
 * time in PlayerPrefs so UnlockLevelAchievement can tell whether the previous session fell on the
 * day before.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CPlayGameService : MonoBehaviour
{
	/// <summary>
	/// Maps each Achievements value to the identifier reported to the platform; every enum member
	/// has an entry.
	/// </summary>
	private Dictionary<Achievements, string> AchievementIdentifiers = new Dictionary<Achievements, string>()
    {
        { Achievements.LevelPack1, "ACHIEVEMENT_ID_LEVEL_PACK_1" },
        { Achievements.LevelPack2, "ACHIEVEMENT_ID_LEVEL_PACK_2" },
        { Achievements.LevelPack3, "ACHIEVEMENT_ID_LEVEL_PACK_3" },
        { Achievements.LevelPack4, "ACHIEVEMENT_ID_LEVEL_PACK_4" },
        { Achievements.LevelPack5, "ACHIEVEMENT_ID_LEVEL_PACK_5" },
        { Achievements.LevelPack6, "ACHIEVEMENT_ID_LEVEL_PACK_6" },
        { Achievements.LevelPack7, "ACHIEVEMENT_ID_LEVEL_PACK_7" },
        { Achievements.LevelPack8, "ACHIEVEMENT_ID_LEVEL_PACK_8" },
        { Achievements.LevelPack9, "ACHIEVEMENT_ID_LEVEL_PACK_9" },
        { Achievements.LevelPack10, "ACHIEVEMENT_ID_LEVEL_PACK_10" },
        { Achievements.LevelPack11, "ACHIEVEMENT_ID_LEVEL_PACK_11" },
        { Achievements.LevelPack12, "ACHIEVEMENT_ID_LEVEL_PACK_12" },
        { Achievements.LevelPack13, "ACHIEVEMENT_ID_LEVEL_PACK_13" },
        { Achievements.LevelPack14, "ACHIEVEMENT_ID_LEVEL_PACK_14" },
        { Achievements.LevelPack15, "ACHIEVEMENT_ID_LEVEL_PACK_15" },
        { Achievements.LevelPack16, "ACHIEVEMENT_ID_LEVEL_PACK_16" },
        { Achievements.LevelPack17, "ACHIEVEMENT_ID_LEVEL_PACK_17" },
        { Achievements.LevelPack18, "ACHIEVEMENT_ID_LEVEL_PACK_18" },
        { Achievements.LevelPack19, "ACHIEVEMENT_ID_LEVEL_PACK_19" },
        { Achievements.LevelPack20, "ACHIEVEMENT_ID_LEVEL_PACK_20" },
        { Achievements.LevelPack21, "ACHIEVEMENT_ID_LEVEL_PACK_21" },
        { Achievements.LevelPack22, "ACHIEVEMENT_ID_LEVEL_PACK_22" },
        { Achievements.LevelPack23, "ACHIEVEMENT_ID_LEVEL_PACK_23" },
        { Achievements.LevelPack24, "ACHIEVEMENT_ID_LEVEL_PACK_24" },
        { Achievements.LevelPack25, "ACHIEVEMENT_ID_LEVEL_PACK_25" },
        { Achievements.BabyStep, "ACHIEVEMENT_ID_BABY_STEP" },
        { Achievements.PopCultureExpert, "ACHIEVEMENT_ID_POP_CULTURE_EXPERT" },
        { Achievements.MeaningSolver, "ACHIEVEMENT_ID_MEANING_SOLVER" },
        { Achievements.VisualCracker, "ACHIEVEMENT_ID_VISUAL_CRACKER" },
        { Achievements.HungryForPuzzles, "ACHIEVEMENT_ID_HUNGRY_FOR_PUZZLES" },
        { Achievements.QuickJudgment, "ACHIEVEMENT_ID_QUICK_JUDGMENT" },
        { Achievements.AhaMoment, "ACHIEVEMENT_ID_AHA_MOMENT" },
        { Achievements.FreshHead, "ACHIEVEMENT_ID_FRESH_HEAD" },
        { Achievements.HintHelps, "ACHIEVEMENT_ID_HINT_HELPS" },
        { Achievements.AskAFriend, "ACHIEVEMENT_ID_ASK_A_FRIEND" },
        { Achievements.IconicEvangelist, "ACHIEVEMENT_ID_ICONIC_EVANGELIST" },
        { Achievements.IconicMissionary, "ACHIEVEMENT_ID_ICONIC_MISSIONARY" }
    };
	/// <summary>
	/// Indexed by pack number minus one in UnlockLevelAchievement, so the order must stay
	/// LevelPack1 to LevelPack25.
	/// </summary>
	private List<Achievements> levelPacks = new List<Achievements>()
	{
		Achievements.LevelPack1, Achievements.LevelPack2, Achievements.LevelPack3, Achievements.LevelPack4, Achievements.LevelPack5,
		Achievements.LevelPack6, Achievements.LevelPack7, Achievements.LevelPack8, Achievements.LevelPack9, Achievements.LevelPack10,
		Achievements.LevelPack11, Achievements.LevelPack12, Achievements.LevelPack13, Achievements.LevelPack14, Achievements.LevelPack15,
		Achievements.LevelPack16, Achievements.LevelPack17, Achievements.LevelPack18, Achievements.LevelPack19, Achievements.LevelPack20,
		Achievements.LevelPack21, Achievements.LevelPack22, Achievements.LevelPack23, Achievements.LevelPack24, Achievements.LevelPack25
	};

	/// <summary>
	/// Raised once per sign-in attempt with whether the player is now signed in.
	/// </summary>
	public event Action<bool> AuthenticationResult;

	private bool authenticated = false;
	private bool authenticating = false;

	/// <summary>
	/// Time of the previous launch or resume, read before the stored value is overwritten with now;
	/// null on a first launch or after FreshHead has been unlocked.
	/// </summary>
	private DateTime? lastStart = null;

	public void Init()
	{
		if (Debug.isDebugBuild)
		{
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		}

		if (PlayerPrefs.HasKey("lastStart"))
		{
			lastStart = DateTime.Parse(PlayerPrefs.GetString("lastStart"));
		}
		PlayerPrefs.SetString("lastStart", DateTime.Now.ToString());
	}

	void OnApplicationPause(bool paused)
	{
		// Only a resume counts as a new start, so returning to the app updates lastStart just as
		// Init does.
		if(!paused)
		{
			if (PlayerPrefs.HasKey("lastStart"))
			{
				lastStart = DateTime.Parse(PlayerPrefs.GetString("lastStart"));
			}
			PlayerPrefs.SetString("lastStart", DateTime.Now.ToString());
		}
	}

	private void Authenticate()
	{
		// A sign-in that is already done or still in progress is not restarted.
		if (authenticated || authenticating)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}
		
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate the Google Play Games platform
			GooglePlayGames.PlayGamesPlatform.Activate();

		authenticating = true;

		// Sign in to Google Play Games
		Social.localUser.Authenticate((bool success) => {
          	// Cleared first so a failed attempt can be retried; authenticated stays false in that
          	// case, and false is what gets raised.
          	authenticating = false;
			if (success)
			{
				Debug.LogWarning("Play Game Services successfully authenticated!");
				authenticated = true;
			}
			else
			{
				Debug.LogWarning ("Failed to sign in with Google Play Games.");
			}
			if (AuthenticationResult != null)
			{
				AuthenticationResult(authenticated);
			}
    	});
	}

	public bool isAuthenticated()
	{
		return authenticated;
	}

	public void UnlockAchievement(Achievements achievement)
	{
		// Unlocks requested before sign-in are dropped, not queued.
		if (authenticated)
		{
			string achievementIdentifier = null;
			Debug.Log ("CPlayGameService: Unlocking achievement: " + achievement);
			if (AchievementIdentifiers.TryGetValue(achievement, out achievementIdentifier))
			{
				// A progress of 100.0 completes the achievement; the result is only logged.
				Social.ReportProgress(achievementIdentifier, 100.0 , (bool success) => {
					Debug.Log ("CPlayGameService: Tried unlocking achievement: " + achievement + " Result:" + success);
				});
			}
		}
	}

	public void UnlockLevelAchievement(int level)
	{
		Debug.Log ("CPlayGameService: Unlocking level achievement: " + level);
		switch (level) {
		case 2:
			UnlockAchievement(Achievements.BabyStep);
			break;
		case 4:
			UnlockAchievement(Achievements.PopCultureExpert);
			break;
		case 200:
			UnlockAchievement(Achievements.MeaningSolver);
			break;
		case 245:
			UnlockAchievement(Achievements.VisualCracker);
			break;
		default:
			break;
		}

		// Every tenth level unlocks its pack: level 30 gives pack 3 and levelPacks[2], which is
		// LevelPack3, while level 260 gives 26, more than the 25 packs, and is skipped. Level 200
		// unlocks both MeaningSolver above and LevelPack20.
		if (level % 10 == 0)
		{
			int levelpack = level / 10;
			if (levelPacks.Count >= levelpack)
			{
				UnlockAchievement(levelPacks[levelpack-1]);
			}
		}

		if (lastStart.HasValue)
		{
			// FreshHead needs the previous start to fall on yesterday's calendar date: a start
			// yesterday at 23:00 plus one day has today's date. Clearing lastStart stops the check
			// until the next resume sets it again.
			if (lastStart.Value.AddDays(1).Date == DateTime.Today)
			{
				UnlockAchievement(Achievements.FreshHead);
				lastStart = null;
			}
		}
	}

	public void ShowAchievements()
	{
		if (authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			// Removing before adding keeps repeated taps from stacking the handler.
			AuthenticationResult -= OnAuthenticationShowAchievements;
			AuthenticationResult += OnAuthenticationShowAchievements;
			Authenticate();
		}
	}

	private void OnAuthenticationShowAchievements(bool done)
	{
		if (done)
		{
			Social.ShowAchievementsUI();
		}
	}

	public enum Achievements
	{
		LevelPack1,
		LevelPack2,
		LevelPack3,
		LevelPack4,
		LevelPack5,
		LevelPack6,
		LevelPack7,
		LevelPack8,
		LevelPack9,
		LevelPack10,
		LevelPack11,
		LevelPack12,
		LevelPack13,
		LevelPack14,
		LevelPack15,
		LevelPack16,
		LevelPack17,
		LevelPack18,
		LevelPack19,
		LevelPack20,
		LevelPack21,
		LevelPack22,
		LevelPack23,
		LevelPack24,
		LevelPack25,
		BabyStep,
		PopCultureExpert,
		MeaningSolver,
		VisualCracker,
		HungryForPuzzles,
		QuickJudgment,
		AhaMoment,
		FreshHead,
		HintHelps,
		AskAFriend,
		IconicEvangelist,
		IconicMissionary
	}
}
