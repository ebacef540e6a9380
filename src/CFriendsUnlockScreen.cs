/*
 * Shows the player's invitable Facebook friends as a checkbox list and enables the invite button
 * only once at least ten are checked. Start clears the grid and, if logged in, subscribes to the
 * friends event; OnInvitableFriends builds one row per friend, sorted by name, and lays the grid
 * out. OnSelect and OnSelectAll recount checks to toggle the invite button. OnInviteButton sends
 * the checked tokens, and a successful result completes the unlock form and folds back to the game
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFriendsUnlockScreen : CBaseScreen
{
	public GameObject _GridBottom;
	public FUIButton _BackButton;
	public FUIButton _SelectAllButton;

	public FUIButton _InviteFriendsButton;
	public TextMesh _InviteFriendsLabel;
	
	/// <summary>
	/// Label color used while the invite button is disabled.
	/// </summary>
	private Color disabledLabelColor = new Color32(162, 148, 139, 255);
	
	public GameObject _FriendPrefab;
	public Camera _ScrollviewCamera;
	public CScrollview _Scrollview;
	public FUIEditorGrid _FriendGrid;
	public GameObject _Stop;
	public FUIButton _MenuLargeCollider;
	
	private List<CFriendItemGUI> _FriendsList = new List<CFriendItemGUI>();
	
	
	/// <summary>
	/// Stays null until SetColorScheme runs; kept so friend rows created later get the same colors
	/// as existing ones.
	/// </summary>
	private CColorScheme currentScheme;
	
	public CBaseScreen _FromScreen { get; set; }
	
	#region UNITY OVERRIDES
	private void Start()
	{
		// The invite button starts disabled because nothing is checked yet, and Clear removes any
		// leftover rows before the list is refilled.
		EnableInviteButton(false);
		Clear(_FriendGrid.transform, _FriendsList);
		Layout();
		if (_GameLogic._Facebook.IsLoggedIn)
		{
			_GameLogic._Facebook.GetInvitableFriendsEvent += OnInvitableFriends;
			_GameLogic._Facebook.GetInvitableFriends();
		}
	}	
	
	public override void OnResize()
	{
		base.OnResize();
		
		// Below 840 the button follows the transition value, e.g. 700 gives y = -0.5 * (660 + 700)
		// = -680, with grid bottom at -660 and camera size 480. Otherwise it uses the fixed -810,
		// -740 and 560.
		if (_GameLogic._GameScreenTransition < 840f)
		{
			_InviteFriendsButton.transform.localPosition = _InviteFriendsButton.transform.localPosition.WithY(-0.5f * (660f + _GameLogic._GameScreenTransition));
			
			_GridBottom.transform.localPosition = _GridBottom.transform.localPosition.WithY(-660f);
			
			AdjustSizedScrollviewCamera(_ScrollviewCamera, 180f, 480f);
		}
		else
		{
			_InviteFriendsButton.transform.localPosition = _InviteFriendsButton.transform.localPosition.WithY(-810f);
			
			_GridBottom.transform.localPosition = _GridBottom.transform.localPosition.WithY(-740f);
			
			AdjustSizedScrollviewCamera(_ScrollviewCamera, 180f, 560f);
		}
		
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY(-_GameLogic._GameScreenTransition);
	}	

	#endregion

	#region FACEBOOK HOOKS
	private void OnInvitableFriends(List<CInvitableFriend> list)
	{
		Debug.Log("Received " + list.Count + " invitable friends.");
		if (list.Count > 0)
		{
			// Sorting before instantiation makes each row's child index match alphabetical order.
			list.Sort((x, y) =>  x.Name.CompareTo(y.Name) );
			for (int i = 0; i < list.Count; i++)
			{
				CFriendItemGUI friend = CUtils.InstantiateIndexedChild<CFriendItemGUI>(_FriendGrid.transform, _FriendPrefab, i, "Friend");
				friend._Name.text = list[i].Name;
				friend._Token = list[i].InviteToken;
				
				// Rows added before any scheme is set keep prefab colors until SetColorScheme
				// recolors _FriendsList.
				if (currentScheme != null)
				{
					friend._CheckBox._CheckSprite.ChangeColor(currentScheme._Primary);
					friend._Button._PressColor = currentScheme._Primary;
					friend._Button.UpdateState();
				}
				
				_FriendsList.Add(friend);
			}
			
			// Re-layout after adding rows so the scroll range is measured from the filled grid.
			Layout();
			
		}
		
		// Unsubscribes even for an empty list, so each subscription in Start is handled exactly
		// once.
		_GameLogic._Facebook.GetInvitableFriendsEvent -= OnInvitableFriends;
	}
	#endregion
	
	#region INTERNAL GUI
	private void Layout()
	{
		Debug.Log("Layouting Friend Grid");
		_FriendGrid.Layout();
		AdjustScrollview(_Scrollview, _ScrollviewCamera, -_Stop.transform.localPosition.y);
	}
	#endregion

	#region OVERRIDES
	public override void OnBack()
	{
		_GameLogic.FoldInVertical(_GameLogic._GameScreen);
		
	}

	public override void SetColorScheme(CColorScheme scheme)
	{
		base.SetColorScheme(scheme);
		
		_BackButton._NormalColor = scheme._Primary;
		_BackButton.UpdateState();
		
		_SelectAllButton._NormalColor = scheme._Primary;
		_SelectAllButton.UpdateState();
		
		_InviteFriendsButton._NormalColor = scheme._Primary;
		_InviteFriendsButton._PressColor = scheme._PressDown;
		_InviteFriendsButton.UpdateState();
		
		foreach (var friend in _FriendsList)
		{
			friend._Button._PressColor = scheme._Primary;
			friend._CheckBox._CheckSprite.ChangeColor(scheme._Primary);
			friend._Button.UpdateState();
		}
		
		currentScheme = scheme;
	}
	#endregion
	
	#region CALLBACKS
	public void OnSelect(bool isChecked)
	{
		CAudioManager.PlayMenuClick();	
		
		int numSelected = 0;
		
		foreach(var friend in _FriendsList)
		{
			if (friend._CheckBox._Checked) numSelected++;
			// Counting stops at ten, since that is enough to enable inviting; any smaller total
			// disables the button below.
			if (numSelected >= 10)
			{
				EnableInviteButton(true);
				break;
			}
		}
		
		if (numSelected < 10) EnableInviteButton(false);
		
	}
	
	public void OnSelectAll()
	{
		CAudioManager.PlayMenuClick();
		
		if (!_FriendsList.IsNullOrEmpty())
		{
		
			// The button's own label text serves as the toggle state. With fewer than ten friends,
			// selecting all still leaves the invite button disabled.
			if (_SelectAllButton._Label.text.Equals("SELECT ALL"))
			{
				int numSelected = 0;
				foreach (var friend in _FriendsList)
				{
					friend._CheckBox.SetChecked(true, true);
					numSelected++;
				}
				_SelectAllButton._Label.text = "SELECT NONE";
				
				if (numSelected >= 10)
				{
					EnableInviteButton(true);
				}
			}
			else
			{
				foreach (var friend in _FriendsList)
				{
					friend._CheckBox.SetChecked(false, true);
				}
				_SelectAllButton._Label.text = "SELECT ALL";
				
				EnableInviteButton(false);
			}
		}
	}

	List<string> inviteTokens;
	public void OnInviteButton()
	{
		CAudioManager.PlayMenuClick();
		
		// Tokens come from the rows checked at the moment of pressing.
		inviteTokens = new List<string>();
		foreach (var friend in _FriendsList)
		{
			if (friend._CheckBox._Checked)
			{
				inviteTokens.Add(friend._Token);
			}
		}
		
		// Subscribing before the call means a result raised during InviteFriends is still caught.
		_GameLogic._Facebook.InviteFriendsEvent += OnInviteFriends;
		_GameLogic._Facebook.InviteFriends(inviteTokens);
	}

	private void OnInviteFriends(bool invited)
	{
		// Unsubscribing first keeps repeated presses from stacking handlers; on failure the screen
		// stays open for another try.
		_GameLogic._Facebook.InviteFriendsEvent -= OnInviteFriends;
		
		if (invited)
		{
			_GameLogic._GameScreen._UnlockForm.OnUnlockDone();
			OnBack();
		}
	}
	#endregion
	
	#region UTILS
	/// <summary>
	/// Keeps the label color and button state changing together.
	/// </summary>
	private void EnableInviteButton(bool enabled)
	{
		if (enabled)
		{
			_InviteFriendsLabel.color = Color.white;
			_InviteFriendsButton.SetEnabled(true);
		}
		else
		{
			_InviteFriendsLabel.color = disabledLabelColor;
			_InviteFriendsButton.SetEnabled(false);
		}
	}
	#endregion
}
