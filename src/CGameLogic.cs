/*
 * Holds the game's services and screens and switches the open screen. Start needs every field set:
 * it loads the player, starts the play service, gives each screen the color scheme and a resize,
 * then shows the coins. Both fold methods just swap which screen is active, and an IContextScreen
 * remembers the screen it came from.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameLogic : MonoBehaviour
{
	public CPlayerDAO _PlayerDAO;
	public CPlayer _Player;
	public CFacebook _Facebook;
	public CPlayGameService _PlayGameService;
	public CBaseScreen _MenuScreen;
	public CGameScreen _GameScreen;
	public List<CBaseScreen> _Screens;
	public CBaseScreen _CurrentScreen;
	public CColorScheme _ColorScheme;
	public float _GameScreenTransition;

	void Start()
	{
		_Player = _PlayerDAO.Load();
		_PlayGameService.Init();
		foreach (CBaseScreen screen in _Screens)
		{
			screen.SetColorScheme(_ColorScheme);
			screen.OnResize();
		}
		_GameScreen.UpdateCoins();
	}

	public void SavePlayer()
	{
		_PlayerDAO.Save(_Player);
	}

	public void FoldOutHorizontal(CBaseScreen screen)
	{
		Show(screen);
	}

	public void FoldInVertical(CBaseScreen screen)
	{
		Show(screen);
	}

	private void Show(CBaseScreen screen)
	{
		if (screen is IContextScreen)
		{
			((IContextScreen)screen)._FromScreen = _CurrentScreen;
		}
		_CurrentScreen.gameObject.SetActive(false);
		screen.gameObject.SetActive(true);
		_CurrentScreen = screen;
	}
}
