// Plays the Unity player's part: builds the scene that Unity would load for the game, runs its
// frames and reads commands from standard input, one a line ('#' starts a comment):
//   wait SECONDS | click NAME (or a shown text) | swipe left|right | drag FROM TO [TO…] | slide NAME VALUE | show | quit
// Names may hold spaces: drag splits on two or more spaces or a tab when the line has them, else
// on the single space; slide takes its value from the last word.
// Options: --prefs FILE (default player.prefs.json here), --resources DIR (default Resources
// beside the build), --server URL (a server on this machine that the game's web requests go to;
// without it the player is offline).
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "player.prefs.json";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
            else if (args[i] == "--resources")
            {
                Player.ResourceFolder = args[i + 1];
            }
            else if (args[i] == "--server")
            {
                Player.Server = args[i + 1];
            }
            else
            {
                Console.Error.WriteLine("usage: Player [--prefs FILE] [--resources DIR] [--server URL]");
                return 2;
            }
        }
        Player.PrefsFile = prefs;
        LoadScene();


        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (line.Length == 0)
            {
                continue;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit")
            {
                break;
            }
            if (!Run(command, rest))
            {
                Player.Print("player", "unknown command: " + line);
            }
        }
        return 0;
    }

    /// <summary>
    /// The scene Unity would load: the Canvas with the splash logo and the screens' parent, and
    /// the game's Engine; then the first frame.
    /// </summary>
    public static void LoadScene()
    {
        var canvas = new GameObject("Canvas");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        var logo = new GameObject("Image");
        logo.AddComponent<Image>();
        logo.transform.SetParent(canvas.transform, false);
        new GameObject("UI").transform.SetParent(canvas.transform, false);
        new GameObject("Engine").AddComponent<Engine>();
        Player.Frame();
    }

    private static bool Run(string command, string rest)
    {
        float number;
        switch (command)
        {
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                Player.Wait(number);
                return true;
            case "click":
                Player.Click(rest);
                return true;
            case "swipe":
                Player.Swipe(rest);
                return true;
            case "show":
                Console.Write(Player.Show());
                return true;
            case "drag":
                string[] names = Regex.IsMatch(rest, @"\t| {2,}") ? Regex.Split(rest, @"\s{2,}|\t") : rest.Split(' ');
                if (names.Length < 2)
                {
                    return false;
                }
                Player.Drag(names[0].Trim(), Array.ConvertAll(names[1..], name => name.Trim()));
                return true;
            case "slide":
                int last = rest.LastIndexOf(' ');
                if (last < 0 || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                Player.Slide(rest.Substring(0, last).Trim(), number);
                return true;
        }
        return false;
    }
}
