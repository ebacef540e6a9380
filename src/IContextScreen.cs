// A screen opened from another.
public interface IContextScreen
{
	/// <summary>
	/// CGameLogic.Show sets it to the screen that was open before.
	/// </summary>
	CBaseScreen _FromScreen { get; set; }
}
