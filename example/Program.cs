// Starts the game as the engine would, opens the friends screen that the first argument names (FriendsScreen or
// FriendsUnlockScreen) with the screen height of the second (960 when left out), then delivers each line of
// standard input, "<object name> <message> [int|true|false]", and shows the open screen after it.
using System;

// Screen height from the second argument; float.Parse reads it in the current culture's number
// format.
CScene scene = new CScene(args.Length > 1 ? float.Parse(args[1]) : 960f);
scene.Open(args.Length > 0 ? args[0] : "FriendsScreen");
Console.WriteLine(scene.Show());
string line;
while ((line = Console.ReadLine()) != null)
{
	scene.Deliver(line);
	Console.WriteLine(scene.Show());
}
