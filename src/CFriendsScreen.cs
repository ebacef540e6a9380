/*
 * Shows the player's invitable Facebook friends as a scrollable grid of checkbox rows and sends
 * invites for the checked ones. Start requests the list, and OnInvitableFriends fills the grid and
 * _FriendsList, which every later handler walks. Checkbox changes, OnSelectAll and the invite
 * result keep the invite button's enabled state in step with whether any row is checked. Each
 * Facebook request subscribes its handler just before the call, and the handler unsubscribes
 * itself when the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFriendsScreen : CBaseScreen, IContextScreen
{
	public GameObject _GridBottom;
	public FUIButton _BackButton;
	public FUIButton _SelectAllButton;
	public FUIButton _InviteFriendsButton;
	public TextMesh _InviteFriendsLabel;
	public GameObject _FriendPrefab;
	public Camera _ScrollviewCamera;
	public CScrollview _Scrollview;
	public FUIEditorGrid _FriendGrid;
	public GameObject _Stop;
	public FUIButton _MenuLargeCollider;

	private List<CFriendItemGUI> _FriendsList =  new List<CFriendItemGUI>();
	
	/// <summary>
	/// Null until SetColorScheme runs; OnInvitableFriends uses it to colour rows created after a
	/// scheme was applied.
	/// </summary>
	private CColorScheme currentScheme = null;
	/// <summary>
	/// Set when invites are sent and read back in OnInviteFriends, because the Facebook callback
	/// reports only success or failure.
	/// </summary>
	private int inviteCount = 0;
	private List<string> inviteTokens;
	private Color disabledLabelColor = new Color32 (162, 148, 139, 255);
	
	public CBaseScreen _FromScreen
	{
		get;
		set;
	}

	void Start() 
	{
		EnableInviteButton (false);
		Clear (_FriendGrid.transform, _FriendsList, null);
		Layout ();
		// Friends are requested only when already logged in; otherwise the grid stays empty and
		// the invite button stays disabled.
		if (_GameLogic._Facebook.IsLoggedIn)
		{
			_GameLogic._Facebook.GetInvitableFriendsEvent += OnInvitableFriends;
			_GameLogic._Facebook.GetInvitableFriends ();
		}
	}
	
	public override void OnResize ()
	{
		base.OnResize ();

		// Below 840 the button sits halfway between -660 and the negated transition value, so a
		// transition of 600 puts it at -0.5 × 1260 = -630, while the grid bottom and scroll camera
		// use the shorter layout.
		if (_GameLogic._GameScreenTransition < 840f)
		{
			_InviteFriendsButton.transform.localPosition = _InviteFriendsButton.transform.localPosition.WithY (-0.5f * (660f + _GameLogic._GameScreenTransition));
			_GridBottom.transform.localPosition = _GridBottom.transform.localPosition.WithY (-660f);
			AdjustSizedScrollviewCamera (_ScrollviewCamera, 180f, 480f);
		}
		else
		{
			_InviteFriendsButton.transform.localPosition = _InviteFriendsButton.transform.localPosition.WithY (-810f);
			_GridBottom.transform.localPosition = _GridBottom.transform.localPosition.WithY (-740f);
			AdjustSizedScrollviewCamera (_ScrollviewCamera, 180f, 560f);
		}

		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY (-_GameLogic._GameScreenTransition);
	}
	
	private void OnInvitableFriends(List<CInvitableFriend> list)
	{
		Debug.Log ("Received " + list.Count + " invitable friends.");
		if (list.Count > 0)
		{
			// Sorting by Name makes the row order, and so the child index given to each instance,
			// alphabetical.
			list.Sort(delegate(CInvitableFriend x, CInvitableFriend y) {
				return x.Name.CompareTo (y.Name);
			});
			
			for (int i = 0; i < list.Count; i++) 
			{
				CFriendItemGUI friend = CUtils.InstantiateIndexedChild<CFriendItemGUI> (_FriendGrid.transform, _FriendPrefab, i, "Friend");
				friend._Name.text = list [i].Name;
				friend._Token = list [i].InviteToken;
				if (currentScheme != null)
				{
					friend._CheckBox._CheckSprite.ChangeColor(currentScheme._Primary);
					friend._Button._PressColor = currentScheme._Primary;
					friend._Button.UpdateState();
				}
				_FriendsList.Add (friend);
			}
			Layout();
		}

		// The handler is removed even when the list is empty, so each request leaves no
		// subscription behind.
		_GameLogic._Facebook.GetInvitableFriendsEvent -= OnInvitableFriends;
	}
	
	private void Layout()
	{
		Debug.Log ("Layouting Friend Grid");
		_FriendGrid.Layout ();
		AdjustScrollview (_Scrollview, _ScrollviewCamera, -_Stop.transform.localPosition.y);
		
	}
	
	public void OnSelect(bool isChecked)
	{
		CAudioManager.PlayMenuClick();
		
		// The invite button is enabled as soon as any row is checked and disabled only when none
		// are.
		foreach (CFriendItemGUI friend in _FriendsList)
		{
			if (friend._CheckBox._Checked)
			{
				EnableInviteButton(true);
				return;
			}
		}
		
		EnableInviteButton(false);
	}
	
	public void OnSelectAll()
	{
		CAudioManager.PlayMenuClick();
	
		if (_FriendsList.IsNullOrEmpty()) return;
		
		// The button's own label holds the toggle state, so the text compared here must match the
		// two strings set below exactly.
		if (_SelectAllButton._Label.text.Equals("SELECT ALL"))
		{
			foreach (CFriendItemGUI friend in _FriendsList)
			{
				// Rows hidden after being invited are skipped, so they cannot be selected again.
				if (friend.gameObject.activeSelf)
				{
					friend._CheckBox.SetChecked(true, true);
				}
			}
			_SelectAllButton._Label.text = "SELECT NONE";
			EnableInviteButton(true);
		}
		else
		{
			foreach (CFriendItemGUI friend in _FriendsList)
			{
				friend._CheckBox.SetChecked(false, true);
			}
			_SelectAllButton._Label.text = "SELECT ALL";
			EnableInviteButton(false);
		}
	}
	
	public void OnInviteButton()
	{
		CAudioManager.PlayMenuClick();
		inviteTokens = new List<string> ();
		foreach (CFriendItemGUI friend in _FriendsList)
		{
			if (friend._CheckBox._Checked)
			{
				inviteTokens.Add(friend._Token);
			}
		}
		// The token list is kept as well, so the success handler can hide exactly the rows that
		// were invited.
		inviteCount = inviteTokens.Count;
		_GameLogic._Facebook.InviteFriendsEvent += OnInviteFriends;
		_GameLogic._Facebook.InviteFriends (inviteTokens);
	}
	
	private void OnInviteFriends(bool invited)
	{
		if (invited)
		{
			int oldBank = _GameLogic._Player._InviteBank;
			// The bank pays 5 coins per invited friend until it is empty: from 50, inviting 3
			// leaves 35 and adds 15 coins, while inviting 12 would reach -10, clamps to 0 and adds
			// the remaining 50.
			_GameLogic._Player._InviteBank = Mathf.Clamp (_GameLogic._Player._InviteBank - (inviteCount * 5), 0, 50);
			_GameLogic._Player._Coins += oldBank - _GameLogic._Player._InviteBank;
			_GameLogic.SavePlayer();
			_GameLogic._GameScreen.UpdateCoins();

			foreach (CFriendItemGUI friend in _FriendsList)
			{
				if (inviteTokens.Contains(friend._Token))
				{
					friend._CheckBox.SetChecked(false, true);
					friend.gameObject.SetActive(false);
				}
			}
			Layout();
			_GameLogic._PlayGameService.UnlockAchievement(CPlayGameService.Achievements.IconicEvangelist);
		}
		_GameLogic._Facebook.InviteFriendsEvent -= OnInviteFriends;
	}
	
	public override void OnBack ()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldOutHorizontal(_GameLogic._MenuScreen);
	}
	
	public override void SetColorScheme (CColorScheme scheme)
	{
		base.SetColorScheme (scheme);
		_BackButton._NormalColor = scheme._Primary;
		_BackButton.UpdateState ();
		_SelectAllButton._NormalColor = scheme._Primary;
		_SelectAllButton.UpdateState ();
		_InviteFriendsButton._NormalColor = scheme._Primary;
		_InviteFriendsButton._PressColor = scheme._PressDown;
		_InviteFriendsButton.UpdateState ();
		foreach (CFriendItemGUI friend in _FriendsList)
		{
			friend._Button._PressColor = scheme._Primary;
			friend._CheckBox._CheckSprite.ChangeColor(scheme._Primary);
			friend._Button.UpdateState();
		}
		
		currentScheme = scheme;
	}
	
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
}
