// Stand-in for Google Play Games (GooglePlayGames): activating it lets Social sign in.
namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		internal static bool activated;

		public static void Activate()
		{
			activated = true;
		}
	}
}
