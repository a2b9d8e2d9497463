using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>The parts a caller reaches directly: the guide overlay, MainMergeItem, the masks, and
/// the boss's collider, which no print shows.</summary>
public class SurfaceTests
{
    private static GObject[] OnRoot() => Enumerable.Range(0, GRoot.inst.numChildren).Select(GRoot.inst.GetChildAt).ToArray();

    private static GuideLayerUI OpenGuide(UIManager ui, GButton target)
    {
        GRoot.inst.AddChild(target);
        ui.OnOpenGuide(target, true, default, "");
        return OnRoot().OfType<GuideLayerUI>().Last();
    }

    [Fact]
    public void GuideCoversTheRootAndMovesItsWindowOntoTheButtonAtEightyPercent()
    {
        var target = new GButton { x = 200, y = 300, width = 200, height = 100 };
        GuideLayerUI guide = OpenGuide(new UIManager(), target);
        Host.Run(0.6f);
        Assert.Equal(GRoot.inst.size, guide.size);
        Assert.Equal(10, guide.sortingOrder);
        GObject window = guide.GetChild("window");
        Assert.Equal(new Vector3(200, 300, 0), window.position);
        Assert.Equal(new Vector2(160, 80), window.size);
        guide.Dispose();
        target.Dispose();
    }

    [Fact]
    public void KeyPMovesTheGuidePointerOntoTheGuideButton()
    {
        var target = new GButton();
        GuideLayerUI guide = OpenGuide(new UIManager(), target);
        guide.GetChild("guide_btn").position = new Vector3(320, 640, 0);
        Input.PressKey(KeyCode.P);
        Host.Frame();
        Assert.Equal(new Vector3(320, 640, 0), guide.GetChild("guide_load").position);
        guide.Dispose();
        target.Dispose();
    }

    [Fact]
    public void MergeItemFireShowsIsSavedAndGoesOutAfterItsTime()
    {
        new UIManager();
        var item = (MainMergeItem)UIPackage.CreateObject("MainUI", "merge_item");
        item.name = DataEvents.Data_TL_Fire_ + 0;
        item.title = "3";
        GRoot.inst.AddChild(item);
        item.OnSetFire(true);
        Host.Run(1);
        Assert.True(item.GetChild("fire").visible);
        Assert.Equal("3#1", PlayerPrefs.GetString(item.name));
        Host.Run(DataManager.JUMP_MONEY_TIME);
        Assert.False(item.GetChild("fire").visible);
        Assert.Equal("3#0", PlayerPrefs.GetString(item.name));
        item.OnSetFire(false);
        Host.Frame();
        Assert.False(item.GetChild("fire").visible);
        Assert.Equal("3#0", PlayerPrefs.GetString(item.name));
        item.Dispose();
    }

    [Fact]
    public void BossSpecialAttackGrowsItsColliderToTwoAndAHalfForAFifthOfASecond()
    {
        new UIManager();
        var boss = new GameObject("boss");
        SphereCollider sc = boss.AddComponent<SphereCollider>();
        sc.radius = 0.1f;
        boss.AddComponent<BossItem>().bossbase = new JsonConfigs.BossBase();
        Host.Run(10.2f);
        Assert.True(sc.radius > 1f);
        Host.Run(0.2f);
        Assert.Equal(0.1f, sc.radius);
        Object.Destroy(boss);
        Host.Frame();
    }

    [Fact]
    public void MasksStackAndAreRemovedLastFirstAndGameUIClearsThePanels()
    {
        UIPackage.AddPackage("UI/Res_Common");
        var ui = new UIManager();
        ui.OnPanelMask(true);
        ui.OnPanelMask(true);
        GComponent first = ui.PanelMasks[0];
        Assert.Equal(2, OnRoot().Count(c => c.resourceURL == "ui://Res_Common/MaskPanel"));
        ui.OnPanelMask(false);
        Assert.Equal(new[] { first }, ui.PanelMasks);
        ui.OnPanelMask(false);
        ui.OnPanelMask(false);
        Assert.Empty(ui.PanelMasks);
        Assert.DoesNotContain(OnRoot(), c => c.resourceURL == "ui://Res_Common/MaskPanel");

        var panel = new SetPanel("SetUI", UIPanelType.SetUI, ui);
        ui.UIPanelDict.Add(UIPanelType.SetUI, panel);
        ui.GameUIManager();
        Assert.Empty(ui.UIPanelDict);
        Assert.True(panel.isDisposed);
    }
}
