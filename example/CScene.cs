// The scene that Unity would load, built in code: the game logic with its services, the menu, the game screen
// and the two friends screens. As the engine does, it starts the active scripts (Frame) and delivers taps and
// calls to an object by its name (Deliver); Show tells what the open screen shows.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CScene wires every script's fields by hand, as a scene file would. Frame runs the first Start of
/// each active script, and Open and Deliver both end with a call to it.
/// </summary>
public class CScene
{
	public CGameLogic _GameLogic;
	/// <summary>
	/// Holds the scripts whose Start has already been invoked. Frame adds each script here, so its
	/// Start runs only once per scene.
	/// </summary>
	private HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public CScene(float screenHeight)
	{
		// GameObject.all is static and Find returns its first match, so an earlier scene is
		// destroyed first. Otherwise its objects, such as Friend0, would be found instead of the
		// new ones.
		GameObject previous = GameObject.Find("Scene");
		if (previous != null) UnityEngine.Object.Destroy(previous);
		Transform root = new GameObject("Scene").transform;

		// Every service sits on the GameLogic object except the play service, which gets a child
		// object of its own so that Deliver can address it as PlayGameService.
		_GameLogic = Add<CGameLogic>("GameLogic", root);
		GameObject logic = _GameLogic.gameObject;
		_GameLogic._PlayerDAO = logic.AddComponent<CPlayerDAO>();
		_GameLogic._Facebook = logic.AddComponent<CFacebook>();
		logic.AddComponent<CAudioManager>()._MenuClick = logic.AddComponent<AudioSource>();
		_GameLogic._PlayGameService = Add<CPlayGameService>("PlayGameService", logic.transform);
		_GameLogic._GameScreenTransition = screenHeight;
		_GameLogic._ColorScheme = new CColorScheme { _Primary = new Color(0.9f, 0.4f, 0.1f, 1f), _PressDown = new Color(0.6f, 0.2f, 0f, 1f) };

		CGameScreen game = Add<CGameScreen>("GameScreen", root);
		game._CoinsLabel = Add<TextMesh>("CoinsLabel", game.transform);
		game._UnlockForm = Add<CUnlockForm>("UnlockForm", game.transform);
		// The form is not a CBaseScreen, so the screen loop below never gives it the logic; it is
		// set here.
		game._UnlockForm._GameLogic = _GameLogic;

		GameObject prefabs = Child("Prefabs", root);
		// The template is inactive, so Frame never starts its scripts and Find never returns the
		// template Friend instead of a copy.
		prefabs.SetActive(false);
		GameObject friend = Child("Friend", prefabs.transform);
		CFriendItemGUI item = friend.AddComponent<CFriendItemGUI>();
		item._Name = Add<TextMesh>("Name", friend.transform);
		item._CheckBox = Add<FUICheckBox>("CheckBox", friend.transform);
		item._CheckBox._CheckSprite = Add<FUISprite>("Check", item._CheckBox.transform);
		item._CheckBox._CheckSprite.gameObject.SetActive(false);
		// Tapping a row sends OnClick to its check box, which toggles and then sends OnSelect
		// upwards to the screen.
		item._Button = Button(friend, item._CheckBox.gameObject, "OnClick");

		_GameLogic._MenuScreen = Add<CBaseScreen>("MenuScreen", root);
		_GameLogic._GameScreen = game;
		_GameLogic._Screens = new List<CBaseScreen> { _GameLogic._MenuScreen, game, FriendsScreen<CFriendsScreen>("FriendsScreen", root, friend), FriendsScreen<CFriendsUnlockScreen>("FriendsUnlockScreen", root, friend) };
		_GameLogic._CurrentScreen = _GameLogic._MenuScreen;
		foreach (CBaseScreen screen in _GameLogic._Screens)
		{
			screen._GameLogic = _GameLogic;
			// Only the menu starts active, so the first Frame starts none of the other screens'
			// scripts; Open activates one and then starts it.
			screen.gameObject.SetActive(screen == _GameLogic._CurrentScreen);
		}
		Frame();
	}

	private static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent);
		return child;
	}

	private static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		return Child(name, parent).AddComponent<T>();
	}

	private static FUIButton Button(GameObject obj, GameObject target, string message)
	{
		FUIButton button = obj.AddComponent<FUIButton>();
		button._Sprite = obj.AddComponent<FUISprite>();
		button._Label = Add<TextMesh>("Label", obj.transform);
		button._Target = target;
		button._Message = message;
		return button;
	}

	// Both friends screens have the same fields.
	private static T FriendsScreen<T>(string name, Transform root, GameObject friendPrefab) where T : CBaseScreen, new()
	{
		T screen = Add<T>(name, root);
		Transform at = screen.transform;
		// Fields are bound by name at run time, so a field that either screen type lacks throws
		// only when this method runs.
		dynamic fields = screen;
		FUIButton selectAll = Button(Child("SelectAllButton", at), screen.gameObject, "OnSelectAll");
		FUIButton invite = Button(Child("InviteButton", at), screen.gameObject, "OnInviteButton");
		CScrollview scrollview = Add<CScrollview>("Scrollview", at);
		FUIEditorGrid grid = Add<FUIEditorGrid>("FriendGrid", scrollview.transform);
		selectAll._Label.text = "SELECT ALL";
		invite._Label.text = "INVITE";
		fields._BackButton = Button(Child("BackButton", at), screen.gameObject, "OnBack");
		fields._SelectAllButton = selectAll;
		fields._InviteFriendsButton = invite;
		fields._InviteFriendsLabel = invite._Label;
		fields._MenuLargeCollider = Button(Child("MenuLargeCollider", at), null, null);
		fields._GridBottom = Child("GridBottom", at);
		fields._ScrollviewCamera = Add<Camera>("ScrollviewCamera", at);
		fields._Scrollview = scrollview;
		fields._FriendGrid = grid;
		fields._Stop = Child("Stop", grid.transform);
		fields._FriendPrefab = friendPrefab;
		return screen;
	}

	// Starts the scripts that are active and have not started yet.
	public void Frame()
	{
		// FindObjectsOfType returns a snapshot, so scripts created by a Start in this pass are
		// started at the next Frame. Objects under an inactive parent wait until they become
		// active.
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (started.Add(script)) script.Invoke("Start", 0f);
		}
	}

	// Opens a screen by its name, as the menu or the unlock form does.
	public void Open(string screenName)
	{
		// The name must match the object name of one of the four screens; Frame then starts the
		// scripts of the screen just activated.
		_GameLogic.FoldOutHorizontal(_GameLogic._Screens.Find(screen => screen.gameObject.name == screenName));
		Frame();
	}

	// "<object name> <message> [int|true|false]"
	public void Deliver(string line)
	{
		// Repeated spaces give no empty words. For example, "PlayGameService
		// UnlockLevelAchievement 2" sends UnlockLevelAchievement with the int 2. Only active
		// objects are found, and a one-word line is reported, not delivered.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject target = words.Length > 1 ? GameObject.Find(words[0]) : null;
		if (target == null)
		{
			Console.WriteLine("No active object and message in: " + line);
			return;
		}
		object value = null;
		// bool.TryParse accepts true or false in any case; any other third word goes to int.Parse,
		// which throws if it is not a number. Words after the third are ignored.
		if (words.Length > 2) value = bool.TryParse(words[2], out bool flag) ? flag : int.Parse(words[2]);
		target.SendMessage(words[1], value);
		Frame();
	}

	public string Show()
	{
		CBaseScreen screen = _GameLogic._CurrentScreen;
		// For example "== FriendsScreen, coins: 10". A friends screen then adds one line per
		// visible row, such as "Friend1 [x] Ben", and a last line with the invite state and the
		// select-all label.
		string shown = "== " + screen.gameObject.name + ", coins: " + _GameLogic._GameScreen._CoinsLabel.text;
		if (screen is CFriendsScreen || screen is CFriendsUnlockScreen)
		{
			dynamic fields = screen;
			Transform grid = fields._FriendGrid.transform;
			for (int i = 0; i < grid.childCount; i++)
			{
				CFriendItemGUI friend = grid.GetChild(i).GetComponent<CFriendItemGUI>();
				if (friend != null && friend.gameObject.activeSelf)
				{
					shown += "\n" + friend.gameObject.name + " [" + (friend._CheckBox._Checked ? "x" : " ") + "] " + friend._Name.text;
				}
			}
			FUIButton invite = fields._InviteFriendsButton;
			FUIButton selectAll = fields._SelectAllButton;
			shown += "\nInvite " + (invite._Enabled ? "enabled" : "disabled") + ", " + selectAll._Label.text;
		}
		return shown;
	}
}
