/*
 * Drives the built Player as a child process for end-to-end tests. Each instance owns a fresh
 * temporary data folder, and Save can seed PlayerPrefs.txt there with key=value lines before a
 * run. Run then pipes the commands in, keeps standard output and reloads the saved values into
 * prefs. Shown reads from that kept output, so it only works after Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the built Player with a list of commands and its own GAME_DATA, and keeps what it
// printed and what it saved. Saved values a test needs are written into the save file first.
public class PlayerRun
{
    public string data_dir;
    public string output;
    public Dictionary<string, string> prefs;

    public PlayerRun(Dictionary<string, string> saved = null)
    {
        // The GUID in "N" form gives each run its own folder, so tests do not share saves.
        data_dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data_dir);
        if (saved != null)
            Save(saved);
    }

    public static long Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public void Save(Dictionary<string, string> values)
    {
        string file = Path.Combine(data_dir, "PlayerPrefs.txt");
        // Merging into an ordinal-sorted map makes new values replace existing keys and writes the
        // file in a stable key order. Each line splits at its first '=', so a value may itself
        // contain '='.
        SortedDictionary<string, string> all = new SortedDictionary<string, string>(StringComparer.Ordinal);
        if (File.Exists(file))
        {
            foreach (string line in File.ReadAllLines(file))
                all[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }
        foreach (KeyValuePair<string, string> p in values)
            all[p.Key] = p.Value;
        File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
    }

    public string Run(params string[] commands)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = data_dir,
        };
        psi.Environment["GAME_DATA"] = data_dir;
        using (Process p = Process.Start(psi))
        {
            // A final quit is appended to the commands, and closing standard input ends the input
            // stream.
            p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
            p.StandardInput.Close();
            // Output is read to its end before the wait, which is capped at 120000 ms.
            output = p.StandardOutput.ReadToEnd();
            p.WaitForExit(120000);
        }
        // prefs is rebuilt from the file the Player left, with each line split at its first '=' as
        // in Save.
        prefs = File.ReadAllLines(Path.Combine(data_dir, "PlayerPrefs.txt"))
            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        return output;
    }

    // the text last shown at a path by `show`
    public string Shown(string path)
    {
        // Last takes the latest line starting with "path: ", so a path shown twice gives the later
        // value; it throws if no line matches. The trailing '\r' is trimmed for CRLF output.
        string line = output.Split('\n').Last(l => l.StartsWith(path + ": "));
        return line.Substring(path.Length + 2).TrimEnd('\r');
    }
}
