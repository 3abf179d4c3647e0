// Stand-in for the Unity player: loads level 0, runs fixed frames of 1/60 s, and takes typed
// commands on standard input, one a line. PlayerPrefs are kept in playerprefs.txt beside it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        string prefs = Path.GetFullPath("playerprefs.txt");
        if (File.Exists(prefs))
            foreach (string line in File.ReadAllLines(prefs).Where(l => l.Contains("=")))
                PlayerPrefs.SetString(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
        Host.SetLevelBuilder(Levels.Build, Levels.Names);
        Host.LoadLevel(Levels.Names[0]);
        string command;
        while (!Host.QuitRequested && (command = Console.ReadLine()) != null)
            Run(command.Trim());
        File.WriteAllLines(prefs, Host.Prefs.Select(p => p.Key + "=" + p.Value));
    }

    private static void Run(string command)
    {
        string word = command.Split(' ')[0];
        string rest = command.Substring(word.Length).Trim();
        switch (word)
        {
            case "key":
                Host.Key(rest == "Escape" || rest == "Return" || rest == "Space" ? (KeyCode)Enum.Parse(typeof(KeyCode), rest) : (KeyCode)Enum.Parse(typeof(KeyCode), rest + "Arrow"));
                break;
            case "click":
                Host.Click(rest);
                break;
            case "axis":
                Host.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), float.Parse(rest.Substring(rest.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture));
                break;
            case "button":
                Host.Press(rest);
                break;
            case "release":
                Host.Release(rest);
                break;
            case "wait":
                Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                return;
            case "":
                return;
            default:
                Console.WriteLine("Commands: key Escape|Return|Space|Up|Down|Left|Right, click <object>, axis <name> <value>, button <name>, release <name>, wait <seconds>, show, quit");
                return;
        }
        Host.Frame();
    }

    /// <summary>The screen in text: the level's active objects with what they show, the loops they play and the sounds they last played.</summary>
    private static void Show()
    {
        Console.WriteLine("Level " + Host.Level);
        foreach (GameObject go in Host.Objects().Where(g => g.activeInHierarchy))
        {
            string seen = "";
            if (go.renderer != null && go.renderer.enabled) seen += " [" + go.renderer.material.name + " " + go.renderer.material.color
                    + (go.renderer.material.mainTexture == null ? "" : " " + go.renderer.material.mainTexture.name) + "]";
            if (go.GetComponent<TextMesh>() != null) seen += " \"" + go.GetComponent<TextMesh>().text + "\"";
            foreach (AudioSource source in go.GetComponents<AudioSource>())
            {
                bool looping = source.loop && source.isPlaying;
                AudioClip clip = looping ? source.clip : Host.LastClip(source);
                if (clip != null) seen += " (" + clip.name + " at " + (looping ? source.volume : Host.LastVolume(source)).ToString(CultureInfo.InvariantCulture) + ")";
            }
            if (seen.Length > 0) Console.WriteLine("  " + go.name + seen);
        }
    }
}
