// Does the Unity player's part for CallAndroid: one frame a line of standard input.
using System;
using UnityEngine;

GameObject game = new GameObject();
CallAndroid bridge = game.AddComponent<CallAndroid>();
// The first argument replaces the default address; it is set after AddComponent has sent Awake and
// before Start.
bridge.AdSwitchUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/2048_oppoAdSwitch.txt";
bool quit = false;
Application.quitting += () => quit = true;
game.SendMessage("Start");
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Splits at the first space only: "banner true 2" gives "banner" and "true 2", which is split
    // again into flag and number.
    string[] words = line.Split(' ', 2);
    // Reset on each line, so Escape is down only in the Update of a "back" line's frame.
    Input.keyDown = words[0] == "back" ? KeyCode.Escape : KeyCode.None;
    if (words[0] == "banner")
    {
        string[] parts = words[1].Split(' ');
        CallAndroid.Instance.setBannerVisible(bool.Parse(parts[0]), int.Parse(parts[1]));
    }
    else if (words[0] == "inter")
        CallAndroid.Instance.showInterAds();
    else if (words[0] == "video")
        CallAndroid.Instance.showVideoAd(() => Debug.Log("Reward given"));
    else if (words[0] != "back")
        game.SendMessage(words[0], words.Length > 1 ? words[1] : "");
    game.SendMessage("Update");
}
