/*
 * Shows the player's coin count in its label; the player must already be loaded.
 */
using UnityEngine;

public class CGameScreen : CBaseScreen
{
	public TextMesh _CoinsLabel;
	public CUnlockForm _UnlockForm;

	public void UpdateCoins()
	{
		_CoinsLabel.text = _GameLogic._Player._Coins.ToString();
	}
}
