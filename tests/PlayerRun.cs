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

    public string Run(string commands, string rewarded = "1")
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
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        var log = process.StandardError.ReadToEndAsync();
        string shown = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Log = log.Result;
        return shown;
    }

    public JsonObject ReadPrefs() => JsonNode.Parse(File.ReadAllText(Prefs)).AsObject();
    public void WritePrefs(JsonObject prefs) => File.WriteAllText(Prefs, prefs.ToJsonString());
    public string Slot(int i) => (string)ReadPrefs()["Data_TL_" + i];
}
