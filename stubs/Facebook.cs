// Stand-in for the Facebook SDK: signed in when the variable FACEBOOK_FRIENDS names a file of invitable
// friends, one name a line, each with an invite token of its own. An app request succeeds when it goes to
// one or more of those tokens, and fails when it goes to none or to one that is not there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Facebook.Unity
{
	public static class FB
	{
		private static string FriendsFile
		{
			get { return Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS"); }
		}

		public static bool IsLoggedIn
		{
			get { return File.Exists(FriendsFile); }
		}

		// The invitable friends: invite token to name.
		public static Dictionary<string, string> InvitableFriends()
		{
			return File.ReadLines(FriendsFile).Select(line => line.Trim()).Where(name => name != "").Distinct().ToDictionary(name => "invite-" + name);
		}

		public static void AppRequest(List<string> to, Action<bool> callback)
		{
			// Calls back before returning, unlike the SDK, which answers later.
			callback(to.Count > 0 && to.All(InvitableFriends().ContainsKey));
		}
	}
}
