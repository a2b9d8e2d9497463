using System.Numerics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>DataManager's tables load once a process, so its tests share one start.</summary>
public class DataStart
{
    public DataStart()
    {
        PlayerPrefs.DeleteAll();
        DataManager.OnInitData();
    }
}

public class DataManagerTests : IClassFixture<DataStart>
{
    [Fact]
    public void InitDataWritesDefaultsLoadsTablesAndSavesIncome()
    {
        Assert.Equal("1#0", PlayerPrefs.GetString(DataEvents.Data_TL_ + 0));
        for (int i = 1; i < DataManager.MERGE_MAX_POS; i++) Assert.Equal("0#0", PlayerPrefs.GetString(DataEvents.Data_TL_ + i));
        Assert.Equal("256", PlayerPrefs.GetString(DataEvents.Data_Totol_Gold));
        Assert.Equal(0, PlayerPrefs.GetInt(DataEvents.Data_Totol_Diamond));
        Assert.Equal(1, PlayerPrefs.GetInt(DataEvents.Data_boss_level));
        Assert.Equal(1, PlayerPrefs.GetInt(DataEvents.Data_audio_state));
        Assert.Equal(1, PlayerPrefs.GetInt(DataEvents.Data_vitate_state));
        Assert.Equal(15, DataManager.cfg_tuoluobase.Count);
        Assert.True(DataManager.cfg_taskdata.Count > 0);
        Assert.Equal(1000, DataManager.cfg_bossdata.Count);
        Assert.Empty(DataManager.cfg_guidedata);
        Assert.Equal(DataManager.cfg_tuoluobase[1001].Income.ToString(), PlayerPrefs.GetString(DataEvents.Data_shouyi_money));
    }

    [Fact]
    public void BuyPriceRisesByBeiLvPerPurchaseAndShopGoldFollowsTheBestLevel()
    {
        var top = DataManager.cfg_tuoluobase[1002];
        PlayerPrefs.SetInt(DataEvents.Data_buy_gold_ + 1002, 0);
        Assert.Equal(top.Gold, DataManager.OnGetTuoLuoBuyGold(1002));
        DataManager.OnUpdateTuoLuoBuyNumber(1002);
        DataManager.OnUpdateTuoLuoBuyNumber(1002);
        Assert.Equal((int)(top.Gold * Mathf.Pow(top.BeiLv, 2)), DataManager.OnGetTuoLuoBuyGold(1002));

        PlayerPrefs.SetInt(DataEvents.Data_Tl_Merge_Max, 3);
        Assert.Equal(DataManager.OnGetTuoLuoBuyGold(1001), DataManager.OnAddShopGold());
        PlayerPrefs.SetInt(DataEvents.Data_Tl_Merge_Max, 9);
        Assert.Equal(DataManager.OnGetTuoLuoBuyGold(1005), DataManager.OnAddShopGold());
        PlayerPrefs.SetInt(DataEvents.Data_Tl_Merge_Max, 1);
    }
}

public class FormatTests
{
    [Theory]
    [InlineData("999", "999")]
    [InlineData("1000", "1000")]
    [InlineData("12345", "12.3k")]
    [InlineData("1234567", "1.2m")]
    [InlineData("98765432100", "98.7b")]
    [InlineData("1500000000000", "1.5t")]
    [InlineData("2500000000000000", "2.5aa")]
    [InlineData("3500000000000000000", "3.5ab")]
    [InlineData("4500000000000000000000", "4.5ac")]
    [InlineData("5500000000000000000000000", "5.5ad")]
    [InlineData("6500000000000000000000000000", "6.5ae")]
    [InlineData("2000000000000000000000000000000", "999.9ae")]
    public void GoldNumberUsesItsUnitBand(string gold, string shown)
    {
        Assert.Equal(shown, MathChange.OnChangeGoldNumber(gold));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(90 * 60, 900)]
    [InlineData(270 * 60, 1440)]
    [InlineData(24 * 3600, 2124)]
    [InlineData(48 * 3600, 2124)]
    public void OfflineMoneyIsPaidByHourBands(int seconds, int perIncome)
    {
        Assert.Equal(new BigInteger(perIncome) * 10, TimeManger.OnChangeMoney(seconds, 10));
    }

    [Theory]
    [InlineData(59, 0, "00:59")]
    [InlineData(61, 1, "01:01")]
    [InlineData(3661, 0, "01:01:01")]
    [InlineData(3661, 1, "1hour1minute")]
    [InlineData(90061, 0, "25:1:1")]
    [InlineData(90061, 1, "1day1hour1minute")]
    public void ParseTimeSecondsFormsByRange(int seconds, int type, string shown)
    {
        Assert.Equal(shown, TimeManger.parseTimeSeconds(seconds, type));
    }
}
