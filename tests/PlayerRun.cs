using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

/// <summary>Runs the built player as a user would: a prefs file, typed commands, what it prints.</summary>
public class PlayerRun
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
    public string Log;

    /// <summary>Types the commands (';' between them), waits pauseMs of real time, quits.</summary>
    public string Run(string commands, string rewarded = "1", int pauseMs = 0)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8,
            WorkingDirectory = Path.GetTempPath(),
        };
        start.Environment["GAME_PREFS"] = Prefs;
        start.Environment["HFMOB_REWARDED"] = rewarded;
        using var process = Process.Start(start);
        process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        process.StandardInput.Flush();
        System.Threading.Thread.Sleep(pauseMs);
        process.StandardInput.Write("quit\n");
        process.StandardInput.Close();
        var log = process.StandardError.ReadToEndAsync();
        string shown = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Log = log.Result;
        return shown;
    }

    /// <summary>A started game whose saved prefs are then edited.</summary>
    public static PlayerRun WithPrefs(Action<JsonObject> edit)
    {
        var player = new PlayerRun();
        player.Run("");
        var prefs = player.ReadPrefs();
        edit(prefs);
        player.WritePrefs(prefs);
        return player;
    }

    public JsonObject ReadPrefs() => JsonNode.Parse(File.ReadAllText(Prefs)).AsObject();
    public void WritePrefs(JsonObject prefs) => File.WriteAllText(Prefs, prefs.ToJsonString());
    public string Slot(int i) => (string)ReadPrefs()["Data_TL_" + i];
}
