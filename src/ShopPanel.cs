/*
 * Runs the shop panel: a virtual list with one row per config id from 1001 to 1015. Each row shows
 * a price, an icon and a purchase state derived from the player's highest merged level. Purchases
 * go through MainPanel.Instance.BuyTuoLuo, except ad rows, which start a rewarded ad and finish in
 * OnAdsFinishTuoLuo when its Messenger event arrives. The free-gold and free-diamond buttons use
 * their own ad events in the same way. After a purchase the list is refreshed and the gold and
 * diamond titles are reread.
 */
using System.Numerics;
using MoreMountains.NiceVibrations;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class ShopPanel : BasePanel
{
    private GList list_shops = null; //商店列表

    //列表相关
    private int merge_max=0;//用户当前最大层数
    /// <summary>
    /// Id in the 1000-based config range; set on each show to a random value from 1002 to 1004,
    /// and to the ad row's id when its ad is started.
    /// </summary>
    private int ads_tuoluoId=0;//广告购买的机甲
    public ShopPanel(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {

    }
    protected override void OnInitPanel()
    {
        ///临时设置测试
        contentPane.GetChild("btn_diamond_free").asButton.title = DataManager.AUTO_BUY_DIAMOND.ToString();
        contentPane.GetChild("btn_close").onClick.Add(delegate () { ToOtherPanel(UIPanelType.MainUI); });
        contentPane.GetChild("btn_gold_free").onClick.Add(delegate () {
            AdsManager.Instance.GameShowReward(DataEvents.Event_ads_shop_gold);
        });
        contentPane.GetChild("btn_diamond_free").onClick.Add(delegate () {
            AdsManager.Instance.GameShowReward(DataEvents.Event_ads_shop_diamond);
        });
        //1 解锁免费购买的机甲 2 金币 3 钻石
        Messenger.AddListener(DataEvents.Event_ads_shop_gold, OnAdsFinishGold); 
        Messenger.AddListener(DataEvents.Event_ads_shop_diamond, OnAdsFinishDiamond);
        // These listeners are added in OnInitPanel and not removed in OnHide, and each ad event
        // name lands in its matching handler below.
        Messenger.AddListener(DataEvents.Event_ads_shop_item, OnAdsFinishTuoLuo);
    }
  
    //-----------------观看广告完成通知-----------------
    private void OnAdsFinishTuoLuo()
    {
        // Converts the stored id back to a level (1004 becomes 4) and buys it with state 0 and no
        // diamond cost.
        MainPanel.Instance.BuyTuoLuo(ads_tuoluoId - 1000, 0, 0);
        list_shops.RefreshVirtualList();
        OnUpdateMoney(0.1f);
    }
    private void OnAdsFinishGold()
    {

        // The amount is recomputed when the ad completes, from the highest level at that moment.
        MainPanel.Instance.OnGetGold(DataManager.OnAddShopGold());
        OnUpdateMoney(0.1f);
    }
    private void OnAdsFinishDiamond()
    {
        MainPanel.Instance.OnGetDiamond(DataManager.AUTO_BUY_DIAMOND);
        OnUpdateMoney(0.1f);
    }
    private void RenderListItemMerge(int index, GObject obj)
    {
        GComponent _item = obj as GComponent;
        Controller c_state = _item.GetController("c_state");
        int _tuoluoId = 1001 + index;
        JsonConfigs.TuoLuoBase _tuoLuoBase = DataManager.cfg_tuoluobase[_tuoluoId];
        _item.GetChild("txt_gold").text = MathChange.OnChangeGoldNumber(DataManager.OnGetTuoLuoBuyGold(_tuoluoId).ToString());
        _item.GetChild("txt_diamond").text = _tuoLuoBase.Diamond.ToString();
        _item.GetChild("txt_index").text = (index+1).ToString();
        _item.GetChild("icon").asLoader.url = ResAddress.TL_icon + (index+1);
        // The colour is reset to white on every render because virtual list items are recycled and
        // a locked row may have blackened this one.
        _item.GetChild("icon").asLoader.color = Color.white;
        //如果是广告机甲
        if (index == 0 || merge_max - 4 > _tuoluoId)
        {
            // The state follows from merge_max. With a highest level of 8, ids 1001 to 1003 get
            // state 1, 1004 gets state 0 (ad), 1005 gets state 2, and 1006 upward get state 3. Row
            // 0 is always state 1.
            c_state.selectedIndex = 1;
        }
        else if (merge_max - 4 == _tuoluoId)//升级一级机甲
        {
            c_state.selectedIndex = 0;
        }
        else if (merge_max - 3 >= _tuoluoId)
        {
            // 只有这有钻石盖
            Debug.Log(_tuoluoId + " _tuoLuoBase.Dimaond==" + _tuoLuoBase.Diamond);
            c_state.selectedIndex = 2;
        }
        else
        {
            //钻石和金币均锁定
            c_state.selectedIndex = 3;
            _item.GetChild("icon").asLoader.color = Color.black;
        }

        GButton btn_buy = _item.GetChild("btn_buy").asButton;
        // The buy button's own controller mirrors the row state so the button shows the matching
        // look.
        btn_buy.GetController("c_button").selectedIndex = c_state.selectedIndex;
        // Set replaces any earlier click handler, so a recycled item does not keep the handler of
        // a row it showed before.
        btn_buy.onClick.Set(delegate ()
        {
            //是否是钻石购买
            //判断当前的位置是否可以
            if (MergeManager.instance.isCheckPos() >= 0)
            {
                //是否是钻石购买 0-看广告 1-加1级 2-钻石购买 3-锁定（待达到条件解锁）
                if (c_state.selectedIndex == 0)
                {
                    // Ad purchases finish in OnAdsFinishTuoLuo, which buys ads_tuoluoId, set here to
                    // this row's id.
                    ads_tuoluoId = _tuoluoId;
                    AdsManager.Instance.GameShowReward(DataEvents.Event_ads_shop_item);
                }
                else
                {
                    // The success tip appears only when BuyTuoLuo returns true, but the list and
                    // money refresh either way.
                    if (MainPanel.Instance.BuyTuoLuo(_tuoluoId - 1000, c_state.selectedIndex, _tuoLuoBase.Diamond))
                        OnSendTipBoxUI("购买成功");
                    list_shops.RefreshVirtualList();
                    OnUpdateMoney(0.1f);

                }
                Debug.Log("可以购买==" + c_state.selectedIndex);
            }
            else
            {
                Debug.Log("位置已满=====");
                OnSendTipBoxUI("机甲位置已满");
            }
        });
    }
    public void OnUpdateMoney(float _time)
    {
        // After the given delay in seconds, reads both totals by adding zero through DataManager.
        GTween.DelayedCall(_time).OnComplete(delegate ()
        {
            contentPane.GetChild("btn_gold").asButton.title = MathChange.OnChangeGoldNumber(DataManager.OnChangeGold(0));
            contentPane.GetChild("btn_diamond").asButton.title = DataManager.OnChangeDiamond(0).ToString();
        });
    }
    protected override void OnShown()
    {
        OnTop();
        OnUpdateMoney(0);
        OnScaleShow();
        //列表相关
        merge_max = DataManager.GetMergeMax() + 1000;//用户当前最大层数
        ads_tuoluoId = DataManager.OnGetFreeTuoLuoId();
        Debug.Log("shopid   " + ads_tuoluoId + "   " + merge_max);

        list_shops = contentPane.GetChild("list_shop").asList;
        list_shops.SetVirtual();
        list_shops.itemRenderer = RenderListItemMerge;
        // Creates one row per level, 15 in all.
        list_shops.numItems = DataManager.TUOLUO_MAX_LEVEL;
        contentPane.GetChild("btn_gold_free").asButton.title = MathChange.OnChangeGoldNumber(DataManager.OnAddShopGold().ToString());
        AdsManager.Instance.UI_ShowBanner();
        
    }

    /// <summary>
    /// 界面动画
    /// </summary>
    private void OnTop()
    {
        contentPane.GetChild("top").visible = false;
        GTween.DelayedCall(0.5f).OnComplete(delegate ()
        {
            contentPane.GetChild("top").visible = true;
        });
    }

    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }

}
