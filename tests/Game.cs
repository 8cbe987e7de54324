using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Runs the start (player) on a list of commands, with a PlayerPrefs file of its own.</summary>
public sealed class Game
{
    public readonly string Prefs = Path.GetTempFileName();
    public string Profile = "";
    public string Server = "http://127.0.0.1:9/Node_APi/";

    public Game(params string[] prefs) => File.WriteAllLines(Prefs, prefs);

    /// <summary>What the game printed; it fails on any exception that the game logged.</summary>
    public string Play(params IEnumerable<string>[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        start.Environment["PLAYERPREFS_FILE"] = Prefs;
        start.Environment["FB_PROFILE"] = Profile;
        start.Environment["NODE_API_URL"] = Server;
        using Process process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        process.StandardInput.WriteLine(string.Join("\n", commands.SelectMany(c => c)));
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(60000));
        Assert.Equal("", errors.Result);
        return output.Result;
    }

    public static string[] Do(params string[] commands) => commands;

    public static IEnumerable<string> Taps(int count) => Enumerable.Repeat("tap", count);

    /// <summary>From the menu: a round of 10 or 20 seconds with that many taps, to the game-over screen.</summary>
    public static IEnumerable<string> Round(int seconds, int taps) =>
        Do("click StartClick", "click Sec" + seconds + "Click", "wait 6").Concat(Taps(taps)).Append("wait " + (seconds + 1));

    /// <summary>Each value that show printed after that label ("Scene", "Text Score", "Image MusicBtn"), in order.</summary>
    public static string[] Shown(string output, string label) =>
        Regex.Matches(output, "^" + label + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
}
