using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BattleTests
{
    internal const string SendThree = "drag 0 pengzhuang;drag 1 pengzhuang;drag 2 pengzhuang;";

    internal static void SixthLevelTops(System.Text.Json.Nodes.JsonObject prefs)
    {
        for (int i = 0; i < 3; i++) prefs["Data_TL_" + i] = "6#0";
    }

    private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    [Fact]
    public void SentTopsHitTheBossForTheirAttackPayGoldAndLeaveAfterTenSeconds()
    {
        var player = new PlayerRun();
        string shown = player.Run("key K;key K;" + SendThree + "wait 3;show;wait 7.5;show;drag 0 pengzhuang;show;wait 20");
        string[] screens = shown.Split("board: ");
        Assert.Contains("fighting 3", screens[1]);
        Assert.Contains("fighting 0", screens[2]);
        Assert.Contains("fighting 1", screens[3]);
        var prefs = player.ReadPrefs();
        float health = (float)prefs["Data_boss_blood"];
        Assert.True((int)prefs["Data_boss_level"] > 1 || (health < 45 && health % 10 == 5));
        Assert.True(long.Parse((string)prefs["Data_Totol_Gold"]) > 256);
        Assert.Contains("vibrate", player.Log);
        Assert.Contains("audio play zhaohuan", player.Log);

        prefs["Data_boss_level"] = 100;
        player.WritePrefs(prefs);
        player.Run("wait 12;" + SendThree + "wait 10");
        Assert.True((float)player.ReadPrefs()["Data_boss_blood"] < 45000, "tops sent after the boss's special attack still hit it");
    }

    [Fact]
    public void BeatingALevelRaisesItFillsTheBoxOpensEveryThirdRewardAndBringsTheNextBoss()
    {
        var player = PlayerRun.WithPrefs(p => { p["Data_boss_level"] = 3; SixthLevelTops(p); });
        player.Run(SendThree + "wait 16");
        var prefs = player.ReadPrefs();
        int level = (int)prefs["Data_boss_level"];
        Assert.True(level >= 4);
        Assert.Equal("1#1", (string)prefs["Data_today_level_3"]);
        Assert.Equal(2 * (level - 3), (int)prefs["Data_boss_box_diamond"]);
        Assert.True(Count(player.Log, "boss name =") >= 2);
    }

    [Fact]
    public void ABossDiesOnceHoweverManyTopsHitItBeforeItIsGone()
    {
        var player = PlayerRun.WithPrefs(p => { for (int i = 0; i < 12; i++) p["Data_TL_" + i] = "15#0"; });
        string sendAll = string.Concat(Enumerable.Range(0, 12).Select(i => $"drag {i} pengzhuang;"));
        string shown = player.Run(sendAll + "wait 1;show;wait 10;" + sendAll + "wait 10;" + sendAll + "wait 10");
        Assert.Contains("boss: level 2", shown);
        Assert.Contains("btn_box = 2", shown);
        string[] lives = player.Log.Split("boss name =");
        Assert.True(lives.Length > 4);
        Assert.All(lives, life => Assert.True(Count(life, "boss  die") <= 1));
    }

    [Fact]
    public void BossRulesRewardOnlyEveryThirdLevelAndGrowPastTheLastRow()
    {
        var second = PlayerRun.WithPrefs(p => { p["Data_boss_level"] = 2; SixthLevelTops(p); });
        second.Run(SendThree + "wait 10");
        Assert.True((int)second.ReadPrefs()["Data_boss_level"] >= 3);
        Assert.False(second.ReadPrefs().ContainsKey("Data_today_level_2"));

        var past = PlayerRun.WithPrefs(p => p["Data_boss_level"] = 1001);
        string shown = past.Run("show");
        float row1000 = 45 * (float)System.Math.Pow(1000, 1.5);
        float health = float.Parse(Regex.Match(shown, @"health (\S+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal(row1000 * 1.05f, health, 0);
    }

    [Fact]
    public void AutoMergeForTenDiamondsCountsDownMergesPairsAndSendsTops()
    {
        var player = PlayerRun.WithPrefs(p => { p["Data_Totol_Diamond"] = 25; for (int i = 1; i < 4; i++) p["Data_TL_" + i] = "1#0"; });
        string shown = player.Run("click btn_auto;click btn_speed;wait 3;show");
        Assert.Contains("diamonds: 15", shown);
        Assert.Matches(@"btn_auto = 5[0-9]", shown);
        Assert.Matches(@"board: [23] 0 [02] 0 0", shown);
        Assert.DoesNotContain("fighting 0", shown);
    }

    [Fact]
    public void AutoMergeIsRefusedWhenShortOfDiamondsAndWhileItRunsButAnAdStartsIt()
    {
        var player = PlayerRun.WithPrefs(p => p["Data_Totol_Diamond"] = 5);
        string shown = player.Run("click btn_auto;click btn_speed;click btn_ads;wait 1;click btn_auto;show");
        Assert.Contains("disabled: btn_speed", shown);
        Assert.Contains("diamonds: 5", shown);
        Assert.Matches(@"btn_auto = 5[0-9]", shown);
        Assert.Contains("自动合成中", player.Log);
        Assert.DoesNotContain("AutoUI", shown);
    }

    [Fact]
    public void DiamondBoxPaysOnceOrFiveTimesByAdAndHides()
    {
        var player = PlayerRun.WithPrefs(p => p["Data_boss_box_diamond"] = 4);
        string shown = player.Run("click btn_box;click btn_get;wait 2;show");
        Assert.Contains("diamonds: 4", shown);
        Assert.DoesNotContain("btn_box", shown);
        Assert.Contains("ui sound Button", player.Log);
        var prefs = player.ReadPrefs();
        prefs["Data_boss_box_diamond"] = 3;
        player.WritePrefs(prefs);
        shown = player.Run("click btn_box;click btn_ads;wait 2;show");
        Assert.Contains("diamonds: 19", shown);
        Assert.Equal(0, (int)player.ReadPrefs()["Data_boss_box_diamond"]);
    }
}
