/*
 * Two colors that CGameLogic.Start hands to every screen's SetColorScheme.
 */
using UnityEngine;

public class CColorScheme
{
	public Color _Primary;
	public Color _PressDown;
}
