/// <summary>
/// A friend's name together with the token that FB.InvitableFriends keyed it by.
/// </summary>
public class CInvitableFriend
{
	public string Name { get; set; }
	public string InviteToken { get; set; }
}
