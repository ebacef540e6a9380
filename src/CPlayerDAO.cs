/*
 * Reads and writes the single CPlayer record under the PlayerPrefs key "player" as JSON through
 * WPLitJson.JsonMapper, building a default player when nothing is stored.
 */
using WPLitJson;
using UnityEngine;

public class CPlayerDAO : MonoBehaviour
{
	public CPlayerDAO()
	{
	}

	public CPlayer Load()
	{
		Debug.Log ("Loading player");

		CPlayer player = null;
		string serializedPlayer = PlayerPrefs.GetString ("player");
		// A missing key comes back as an empty string, so a first run builds a new player whose
		// progress starts at 1.
		if (!string.IsNullOrEmpty(serializedPlayer))
		{
			player = WPLitJson.JsonMapper.ToObject<CPlayer> (serializedPlayer);
		}
		else
		{
			player = new CPlayer ();
			player._Coins = 0;
			player._Progress = 1;
			player._FacebookActive = false;
			player._MusicEnabled = true;
			player._FinishedLastLevel = false;
			player._NotificationsDisabled = false;
			player._UpdatePacksUnlocked = 0;
            player._SawTutorial = false;
            player._AdFree = false;
            player._NoAdShown = 0;
            player._NotifyRegistered = false;
            player._EyeUsed = false;
            player._TweetAppDone = false;
            player._FollowDone = false;
            player._LikeDone = false;
            player._RateDone = false;
            player._InviteBank = 50;
		}

		return player;
	}

	public void Save(CPlayer player)
	{
		// The whole object is rewritten on each save.
		string serializedPlayer = WPLitJson.JsonMapper.ToJson (player);
		Debug.Log ("Serialized player: " + serializedPlayer);
		PlayerPrefs.SetString ("player", serializedPlayer);
	}
}
