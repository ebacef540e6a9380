/*
 * Drives the example scene through CScene.Deliver and checks the player, PlayerPrefs, what Show
 * prints and the console log. Tests must run one at a time because the stubs keep static state:
 * every game object, PlayerPrefs, the environment variables and the console writer. Achievement
 * reports are judged from log lines, so the console is redirected before any scene is built.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene with its own Facebook friends and empty PlayerPrefs, and reads what
// the game shows and reports.
public class GameTests : IDisposable
{
	/// <summary>
	/// Each test gets its own friends file, one name per line; Dispose deletes it.
	/// </summary>
	private readonly string friendsFile = Path.GetTempFileName();
	private readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Friends("Zoe", "Adam", "Maya", "Ben", "Lena");
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", friendsFile);
		// PlayerPrefs keeps its keys in a static dictionary, so this clears what the previous test
		// saved and the player starts new.
		PlayerPrefs.DeleteAll();
		Console.SetOut(log);
	}

	public void Dispose()
	{
		File.Delete(friendsFile);
	}

	/// <summary>
	/// The stub reads the file again on every friends fetch and every invite, so rewriting it
	/// mid-test changes who is invitable.
	/// </summary>
	private void Friends(params string[] names)
	{
		File.WriteAllLines(friendsFile, names);
	}

	private void TenFriends()
	{
		Friends("A0", "A1", "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9");
	}

	private static CScene Run(string screen, params string[] lines)
	{
		CScene scene = new CScene(960f);
		scene.Open(screen);
		foreach (string line in lines) scene.Deliver(line);
		return scene;
	}

	/// <summary>
	/// Matches only the log line of a successful report.
	/// </summary>
	private bool Reported(string achievement)
	{
		return log.ToString().Contains("Tried unlocking achievement: " + achievement + " Result:True");
	}

	/// <summary>
	/// The camera size is half the band height: 560 tall at 960 and 480 at 800. The collider sits
	/// one screen height down.
	/// </summary>
	[Theory]
	[InlineData(960f, -810f, -740f, 280f)]
	[InlineData(800f, -730f, -660f, 240f)]
	public void StartLoadsANewPlayerAndFitsEveryScreenToItsHeight(float height, float inviteY, float gridBottomY, float cameraSize)
	{
		CGameLogic game = new CScene(height)._GameLogic;
		Assert.Equal(0, game._Player._Coins);
		Assert.Equal(50, game._Player._InviteBank);
		Assert.True(PlayerPrefs.HasKey("lastStart"));
		// Items 2 and 3 of the list are the two friends screens, in CScene's order.
		foreach (CBaseScreen screen in game._Screens.GetRange(2, 2))
		{
			dynamic friends = screen;
			Assert.Equal(game._ColorScheme._Primary, friends._BackButton._Sprite._Color);
			Assert.Equal(inviteY, friends._InviteFriendsButton.transform.localPosition.y);
			Assert.Equal(gridBottomY, friends._GridBottom.transform.localPosition.y);
			Assert.Equal(cameraSize, friends._ScrollviewCamera.orthographicSize);
			Assert.Equal(-height, friends._MenuLargeCollider.transform.localPosition.y);
		}
	}

	[Fact]
	public void SavedPlayerIsLoadedAtTheNextStart()
	{
		CGameLogic game = new CScene(960f)._GameLogic;
		game._Player._Coins = 7;
		game._Player._InviteBank = 20;
		game.SavePlayer();
		Assert.Contains("\"_InviteBank\":20", PlayerPrefs.GetString("player"));
		// Building a new scene destroys the old one, and its Start loads the player saved under
		// the key "player".
		CPlayer loaded = new CScene(960f)._GameLogic._Player;
		Assert.Equal(7, loaded._Coins);
		Assert.Equal(20, loaded._InviteBank);
	}

	[Fact]
	public void SignedInFriendsFillTheGridByNameAndSignedOutNone()
	{
		CScene scene = Run("FriendsScreen");
		// The file lists Zoe first, yet the rows are expected in name order, named Friend0 to
		// Friend4.
		Assert.Contains("Friend0 [ ] Adam\nFriend1 [ ] Ben\nFriend2 [ ] Lena\nFriend3 [ ] Maya\nFriend4 [ ] Zoe\n", scene.Show());
		Assert.Equal(scene._GameLogic._ColorScheme._Primary, GameObject.Find("Friend4").GetComponent<CFriendItemGUI>()._CheckBox._CheckSprite._Color);
		// With no file named, the stub reports that no one is signed in, and the grid stays empty.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		Assert.DoesNotContain("Friend0", Run("FriendsScreen").Show());
	}

	[Fact]
	public void CheckedFriendEnablesInviteAndDisabledInviteIgnoresTaps()
	{
		// The first invite tap comes with nothing checked, so no invite is sent and nothing is
		// logged.
		CScene scene = Run("FriendsScreen", "InviteButton OnClick", "Friend1 OnClick");
		Assert.DoesNotContain("Invited", log.ToString());
		Assert.Contains("[x] Ben", scene.Show());
		Assert.Contains("Invite enabled", scene.Show());
		scene.Deliver("Friend1 OnClick");
		Assert.Contains("Invite disabled", scene.Show());
	}

	[Fact]
	public void SelectAllThenSelectNone()
	{
		CScene scene = Run("FriendsScreen", "SelectAllButton OnClick");
		Assert.DoesNotContain("[ ]", scene.Show());
		Assert.EndsWith("Invite enabled, SELECT NONE", scene.Show());
		scene.Deliver("SelectAllButton OnClick");
		Assert.DoesNotContain("[x]", scene.Show());
		Assert.EndsWith("Invite disabled, SELECT ALL", scene.Show());
	}

	[Fact]
	public void InviteRewardsFiveCoinsAFriendAndRemovesThem()
	{
		// Two invites at 5 coins each take the bank from 50 to 40. ShowAchievements signs in
		// first, so the evangelist report succeeds.
		CScene scene = Run("FriendsScreen", "PlayGameService ShowAchievements", "Friend0 OnClick", "Friend2 OnClick", "InviteButton OnClick");
		Assert.Equal(40, scene._GameLogic._Player._InviteBank);
		Assert.Contains("\"_Coins\":10", PlayerPrefs.GetString("player"));
		string shown = scene.Show();
		Assert.StartsWith("== FriendsScreen, coins: 10\nFriend1 [ ] Ben\nFriend3 [ ] Maya\nFriend4 [ ] Zoe\nInvite disabled", shown);
		Assert.True(Reported("IconicEvangelist"));
		scene.Deliver("SelectAllButton OnClick");
		scene.Deliver("InviteButton OnClick");
		// The three friends left cost 15 more: 40 - 15 = 25.
		Assert.Equal(25, scene._GameLogic._Player._InviteBank);
	}

	[Fact]
	public void InviteBankGivesNoMoreThanFiftyAndTheListShrinks()
	{
		Friends("A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L");
		CScene scene = Run("FriendsScreen");
		CScrollview scrollview = ((CFriendsScreen)scene._GameLogic._CurrentScreen)._Scrollview;
		// 1200 is twelve rows of the grid's 100-unit cells, and 560 is twice the camera's 280.
		Assert.Equal(1200f - 560f, scrollview._MaxScroll);
		scene.Deliver("SelectAllButton OnClick");
		scene.Deliver("InviteButton OnClick");
		// Twelve friends would earn 60 coins, but the bank holds only 50.
		Assert.Equal(50, scene._GameLogic._Player._Coins);
		Assert.Equal(0, scene._GameLogic._Player._InviteBank);
		Assert.Equal(0f, scrollview._MaxScroll);
	}

	[Fact]
	public void FailedInviteGivesNothingAndKeepsTheFriends()
	{
		CScene scene = Run("FriendsScreen", "Friend0 OnClick");
		// Adam's token is no longer in the file, so the stub's app request fails.
		Friends("Zoe", "Maya", "Ben", "Lena");
		scene.Deliver("InviteButton OnClick");
		Assert.Equal(50, scene._GameLogic._Player._InviteBank);
		Assert.StartsWith("== FriendsScreen, coins: 0\nFriend0 [x] Adam", scene.Show());
		Assert.Contains("Friend4 [ ] Zoe", scene.Show());
	}

	[Fact]
	public void BackOpensTheMenu()
	{
		CGameLogic game = Run("FriendsScreen", "BackButton OnClick")._GameLogic;
		Assert.Same(game._MenuScreen, game._CurrentScreen);
	}

	[Fact]
	public void UnlockInviteUnlocksThePackAndBackOpensTheGameScreen()
	{
		TenFriends();
		// The unlock screen's invite needs ten friends checked; after it the form is hidden and
		// the game screen is open.
		CGameLogic game = Run("FriendsUnlockScreen", "SelectAllButton OnClick", "InviteButton OnClick")._GameLogic;
		Assert.Equal(1, game._Player._UpdatePacksUnlocked);
		Assert.Contains("\"_UpdatePacksUnlocked\":1", PlayerPrefs.GetString("player"));
		Assert.False(game._GameScreen._UnlockForm.gameObject.activeSelf);
		Assert.Same(game._GameScreen, game._CurrentScreen);
		// Back from the unlock screen leads to the game screen, not the menu.
		game = Run("FriendsUnlockScreen", "BackButton OnClick")._GameLogic;
		Assert.Same(game._GameScreen, game._CurrentScreen);
	}

	[Fact]
	public void UnlockInviteNeedsTenFriendsChecked()
	{
		// With the five default friends, even select-all leaves the invite disabled.
		Assert.Contains("Invite disabled, SELECT NONE", Run("FriendsUnlockScreen", "SelectAllButton OnClick").Show());
		TenFriends();
		CScene scene = Run("FriendsUnlockScreen", "SelectAllButton OnClick", "Friend9 OnClick");
		Assert.Contains("Invite disabled", scene.Show());
		scene.Deliver("Friend9 OnClick");
		Assert.Contains("Invite enabled", scene.Show());
	}

	[Fact]
	public void ShowAchievementsSignsInFirst()
	{
		CGameLogic game = Run("FriendsScreen", "PlayGameService ShowAchievements")._GameLogic;
		Assert.True(game._PlayGameService.isAuthenticated());
		Assert.Contains("Achievements: ", log.ToString());
	}

	[Fact]
	public void LevelAchievementsAreReportedOnceSignedIn()
	{
		// Level 2 comes before sign-in, so BabyStep is not reported, and the log never mentions
		// LevelPack26 for level 260.
		Run("FriendsScreen", "PlayGameService UnlockLevelAchievement 2", "PlayGameService ShowAchievements",
			"PlayGameService UnlockLevelAchievement 4", "PlayGameService UnlockLevelAchievement 200", "PlayGameService UnlockLevelAchievement 260");
		Assert.False(Reported("BabyStep"));
		Assert.True(Reported("PopCultureExpert"));
		Assert.True(Reported("MeaningSolver"));
		Assert.True(Reported("LevelPack20"));
		Assert.DoesNotContain("Unlocking achievement: LevelPack26", log.ToString());
	}

	[Theory]
	[InlineData(-1, true)]
	[InlineData(-2, false)]
	public void FreshHeadWhenThePreviousStartWasYesterday(int days, bool reported)
	{
		// The previous start is written in the current culture's format; one day back counts for
		// FreshHead, two days do not.
		PlayerPrefs.SetString("lastStart", DateTime.Now.AddDays(days).ToString());
		Run("FriendsScreen", "PlayGameService ShowAchievements", "PlayGameService UnlockLevelAchievement 1");
		Assert.Equal(reported, Reported("FreshHead"));
	}

	[Fact]
	public void ResumeRemembersThePreviousStart()
	{
		CScene scene = Run("FriendsScreen", "PlayGameService ShowAchievements");
		PlayerPrefs.SetString("lastStart", DateTime.Now.AddDays(-1).ToString());
		// Resuming rewrites lastStart to today. FreshHead still being reported shows that the
		// earlier value from yesterday was remembered.
		scene.Deliver("PlayGameService OnApplicationPause false");
		Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("lastStart")).Date);
		scene.Deliver("PlayGameService UnlockLevelAchievement 1");
		Assert.True(Reported("FreshHead"));
	}
}
