// The host program: starts the game at its first scene and reads the player's commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unknown command, or for one whose arguments are
    /// missing or malformed.
    /// </summary>
    const string help = "commands: wait S | tap NAME | hold X Y S | drag X1 Y1 X2 Y2 S | key NAME | net on|off | rate ANSWER | show | prefs | quit";

    public static void Main(string[] args)
    {
        // The first argument names the prefs file. Without one, the file sits beside the
        // executable, so prefsFile is never null here and prefs always go to a file.
        string prefsFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        Console.WriteLine("PlayerPrefs: " + prefsFile);
        Console.WriteLine(help);
        Commands.Start(prefsFile);
        string line;
        // Stops once Host.quit is set, which is checked before each read, or when the input ends
        // and ReadLine returns null.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // Only spaces separate words, and repeated spaces give no empty words: "  hold 0.5
            // 0.5 2 " becomes hold, 0.5, 0.5, 2.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(help);
            }
        }
    }

    static float Number(string word)
    {
        // The invariant culture keeps the decimal point a dot whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Run(string[] words)
    {
        // Words past those a command reads are ignored.
        switch (words[0])
        {
            case "wait":
                Commands.Wait(Number(words[1]));
                break;
            case "tap":
                if (!Commands.Tap(words[1])) Console.WriteLine("no active " + words[1] + " to tap");
                break;
            case "hold":
                Commands.Hold(Number(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "drag":
                Commands.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), Number(words[5]));
                break;
            case "key":
                // The key name is matched ignoring case, so "key escape" and "key Escape" press
                // the same key.
                Commands.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "net":
                // Anything but exactly "on", such as "On", turns the network off.
                Commands.Net(words[1] == "on");
                break;
            case "rate":
                Commands.Rate(words[1]);
                break;
            case "show":
                foreach (string shown in Commands.Show()) Console.WriteLine(shown);
                break;
            case "prefs":
                foreach (KeyValuePair<string, object> pref in PlayerPrefs.All()) Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
                break;
            case "quit":
                Host.quit = true;
                break;
            default:
                Console.WriteLine(help);
                break;
        }
    }
}
