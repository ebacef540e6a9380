/*
 * When unlocking is done, counts one more update pack, saves the player and hides the form.
 */
using UnityEngine;

public class CUnlockForm : MonoBehaviour
{
	public CGameLogic _GameLogic;

	public void OnUnlockDone()
	{
		_GameLogic._Player._UpdatePacksUnlocked++;
		_GameLogic.SavePlayer();
		Debug.Log("Unlocked update pack " + _GameLogic._Player._UpdatePacksUnlocked);
		gameObject.SetActive(false);
	}
}
