/*
 * Wraps the Facebook SDK and reports results through events. GetInvitableFriends turns the SDK's
 * token-to-name pairs into CInvitableFriend objects and raises GetInvitableFriendsEvent at once.
 * InviteFriends raises InviteFriendsEvent with the success flag from the request's callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class CFacebook : MonoBehaviour
{
	public event Action<List<CInvitableFriend>> GetInvitableFriendsEvent;
	public event Action<bool> InviteFriendsEvent;

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public void GetInvitableFriends()
	{
		List<CInvitableFriend> friends = new List<CInvitableFriend>();
		foreach (KeyValuePair<string, string> friend in FB.InvitableFriends())
		{
			friends.Add(new CInvitableFriend { InviteToken = friend.Key, Name = friend.Value });
		}
		GetInvitableFriendsEvent(friends);
	}

	public void InviteFriends(List<string> inviteTokens)
	{
		FB.AppRequest(inviteTokens, (bool success) => {
			Debug.Log("Invited " + inviteTokens.Count + " friends: " + success);
			InviteFriendsEvent(success);
		});
	}
}
