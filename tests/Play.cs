using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as a player would, from a fresh data folder, and keeps what it printed.
/// </summary>
sealed class Play : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "rocket-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_console = Console.Out;

    public Play(string prefs = null, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Directory.CreateDirectory(Data);
        if (prefs != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.txt"), prefs);
        Console.SetOut(m_log);
        Program.Start(Data, platform, 1);
    }

    public string Log => m_log.ToString();

    /// <summary>Runs commands, one a line, and returns what they printed.</summary>
    public string Run(string commands)
    {
        int start = m_log.GetStringBuilder().Length;
        foreach (var line in commands.Split('\n'))
            if (line.Trim().Length > 0) Program.Run(line);
        return m_log.ToString().Substring(start);
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        EngineHost.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
