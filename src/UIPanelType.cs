/// <summary>
/// Keys of UIManager.UIPanelDict, one per panel.
/// </summary>
public enum UIPanelType
{
    MainUI,
    SetUI,
    ShopUI,
    AutoUI,
    RankUI,
    OfflineUI,
    MainBoxUI,
    UpgradeUI,
}

/// <summary>
/// Where a guide points; UIManager.OnOpenGuide takes it but reads no value.
/// </summary>
public enum GuidePos
{
}
