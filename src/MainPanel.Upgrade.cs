using FairyGUI;

/// <summary>
/// The level icon over each top opens UpgradeUI for its slot; the upgrade ad raises that top.
/// </summary>
public partial class MainPanel
{
    /// <summary>
    /// The icon is named after its slot, so it tells UpgradeUI which top to show.
    /// </summary>
    public void OnOpenUpgrade(GButton level_icon)
    {
        at_upgrade_merge_btn = level_icon;
        ToOtherPanel(UIPanelType.UpgradeUI);
    }

    /// <summary>
    /// Event_ads_upgrade: the selected slot's top goes up one level, up to TUOLUO_MAX_LEVEL.
    /// </summary>
    private void UpgradeTuoLuolevel()
    {
        int pos = int.Parse(at_upgrade_merge_btn.name);
        if (MergeManager.instance.stageTL_list[pos] < DataManager.TUOLUO_MAX_LEVEL)
        {
            Mergeitem item = MergeManager.instance.dic_tuoluo[pos].GetComponent<Mergeitem>();
            MergeManager.instance.stageTL_list[pos] += 1;
            item.level += 1;
            item.OnCreateTuoLuo(item.level);
            ModelDrage.instance.OnDataTuoLuo();
        }
    }
}
