/*
 * Main game screen, reachable from other panels through the static Instance. It wires navigation
 * buttons, restores saved units onto the merge board at init, and keeps the gold, diamond, box and
 * buy-button labels in step with DataManager balances. BuyTuoLuo asks GetBuyinfo which level to
 * offer; GetBuyinfo also redraws the buy button, and OnGetGold calls it after each gold change so
 * the offer follows the balance. OnUpdateBossBlood subtracts damage from the saved boss health,
 * and on a kill advances the level and sends box diamonds to the box button.
 */
using FairyGUI;
using System;
using System.Numerics;
using UnityEngine;

public partial class MainPanel : BasePanel
{
    /// <summary>
    /// 自动合成中
    /// </summary>
    public bool isAutoMerge;
    public float total_time;

    /// <summary>
    /// Set in the constructor, so it points at the most recently built MainPanel; MainBoxUI,
    /// OfflineUI and RankUI pay rewards through it.
    /// </summary>
    public static MainPanel Instance;

    public GButton btn_auto;
    public Transition t_auto;

    bool isAutoComplete;
    bool isAutoFire;
    public MainPanel(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
        Instance = this;
    }

    public GButton btn_buy;
    GButton btn_gold;
    GButton btn_diamond;
    GButton btn_box;

    public GButton at_upgrade_merge_btn;
    GImage guide_hand;
    GButton btn_guide1;

    GButton btn_guide2;

    protected override void OnInitPanel()
    {
     

     
        // Rewarded-ad results arrive as Messenger events: the upgrade event runs
        // UpgradeTuoLuolevel, and the buy event gives a free unit through OnAdsFinishBuy.
        Messenger.AddListener(DataEvents.Event_ads_upgrade,UpgradeTuoLuolevel);
        Messenger.AddListener(DataEvents.Event_ads_buy_tuoluo, OnAdsFinishBuy);

        // This setting is global to the app, not only to this panel.
        Input.multiTouchEnabled = false;

        contentPane.GetChild("btn_shop").onClick.Add(() =>
        {          

            ToOtherPanel(UIPanelType.ShopUI);
        });
        contentPane.GetChild("btn_set").onClick.Add(() =>
        {

            ToOtherPanel(UIPanelType.SetUI);
        });
        contentPane.GetChild("btn_rank").onClick.Add(() =>
        {


            ToOtherPanel(UIPanelType.RankUI);
        });
        btn_gold = contentPane.GetChild("btn_gold").asButton;
        btn_diamond = contentPane.GetChild("btn_diamond").asButton;
        btn_gold.onClick.Add(()=> { ToOtherPanel(UIPanelType.ShopUI); });
        btn_diamond.onClick.Add(() => { ToOtherPanel(UIPanelType.ShopUI); });
        btn_box = contentPane.GetChild("btn_box").asButton;
        btn_box.onClick.Add(() => { ToOtherPanel(UIPanelType.MainBoxUI); });


        btn_buy = contentPane.GetChild("btn_buy").asButton;
        btn_buy.onClick.Add(() =>
        {
            
            // A negative isCheckPos result means the board is full. The ads icon is shown by
            // GetBuyinfo when gold cannot cover the fallback offer; in that case the buy goes
            // through a rewarded ad instead of paying gold.
            if (MergeManager.instance.isCheckPos() >= 0)
            {
                if (btn_buy.GetChild("ads").visible)
                {
                    AdsManager.Instance.GameShowReward(DataEvents.Event_ads_buy_tuoluo);
                }
                else
                {
                    BuyTuoLuo(-1, 1, 0);
                }
            }
            else
            {
                OnSendTipBoxUI("机甲位置已满");
            }
        });


        btn_auto = contentPane.GetChild("btn_auto").asButton;
        t_auto = btn_auto.GetTransition("t_auto");
        btn_auto.onClick.Add(() =>
        {
            // isAutoMerge is refreshed every frame in OnUpdate from merge_time, so clicks are
            // ignored while the countdown runs.
            if (isAutoMerge)
            {
                Debug.Log("自动合成中");
                return;
            }
            ToOtherPanel(UIPanelType.AutoUI);

        });

        isAutoComplete = true;        
        isAutoFire = true;

        // Zero deltas only redraw the diamond label and the box button's visibility.
        OnGetDiamond(0);
        AddBoxDiamond(0);

        if (DataManager.IsCheckOpenOffline())
        {
            ToOtherPanel(UIPanelType.OfflineUI);


        }

        for (int i = 0; i < DataManager.MERGE_MAX_POS; i++)
        {
            // Each slot string has the unit level as its first '#' field; slots whose level is 0
            // stay empty.
            string[] tuoluoInfo = PlayerPrefs.GetString(DataEvents.Data_TL_ + i).Split('#');
            if (int.Parse(tuoluoInfo[0]) > 0)
            {
                MergeManager.instance.OnCreateTuoLuo(int.Parse(tuoluoInfo[0]), 0, i);
            }
        }

    }

    protected override void OnShown()
    {

        int level = PlayerPrefs.GetInt(DataEvents.Data_boss_level);
        contentPane.GetChild("txt_level").text = level.ToString();

        OnGetGold(0);
        OnRefreshData();
    }
    protected override void OnUpdate()
    {
        if (MergeManager.instance.merge_time > 0)
        {         
            // The countdown is shown as whole seconds, so 12.7 appears as "12".
            btn_auto.title = ((int)MergeManager.instance.merge_time) + "";
            isAutoMerge = true;
        }
        else
        {
            btn_auto.title = "";
            isAutoMerge = false;
        }
        
        if (Input.GetKeyDown(KeyCode.G))
        {
            // The G key grants a fixed amount through the normal gold path, so the labels and buy
            // offer refresh too.
            OnGetGold(256525);
        }
    }


    public void OnRefreshData()
    {
        GetBuyinfo();
    }

    private void OnAdsFinishBuy()
    {
        // State 0 skips every payment check, so the ad reward always creates a unit when a slot is
        // free.
        BuyTuoLuo(-1, 0, 0);
    }

    /// <summary>
    /// state 1 pays gold, 2 pays diamonds, 0 is free (ad reward). level below 0 means the level
    /// GetBuyinfo offers. The unit is created only once paid, so a short balance or a locked row
    /// (any other state) yields nothing; returns whether a unit was bought.
    /// </summary>
    public bool BuyTuoLuo(int level,int state,int diamond) {

        if (MergeManager.instance.isCheckPos() >= 0)
        {
            int leftlevel = level < 0 ? GetBuyinfo() : level;
            BigInteger gold = BigInteger.Parse(DataManager.OnChangeGold(0));
            // Prices are looked up by level plus 1000, so level 3 uses key 1003.
            int num_level = leftlevel + 1000;

            // GetBuyinfo always returns at least 1, so only an explicit level of 0 or less from
            // the caller ends here with nothing created.
            if (leftlevel > 0)
            {
                // Worked cases: state 1 with too little gold falls to the next branch and, as
                // state is not 2, returns false. State 2 pays when the diamond balance covers
                // diamond. State 0 skips both branches.
                if (state==1&&gold >= DataManager.OnGetTuoLuoBuyGold(num_level))
                {
                    OnGetGold(-DataManager.OnGetTuoLuoBuyGold(num_level));
                    DataManager.OnUpdateTuoLuoBuyNumber(num_level);
                    // The label shows the price after this purchase.
                    GetBuyinfo();
                }
                else if (state != 0)
                {
                   if(state==2 && DataManager.OnChangeDiamond(0) >= diamond)
                    {
                        OnGetDiamond(-diamond);

                    }
                   else return false;
                }
                MergeManager.instance.OnCreateTuoLuo(leftlevel, 1, 0);
                return true;
            }
        }
        else {

            OnSendTipBoxUI("机甲位置已满");
        }
        return false;
    }

    public void OnGetGold(BigInteger gold) {
       
        // OnChangeGold is given the delta (negative when paying); its returned balance text feeds
        // the label, and 0 only reads it.
        btn_gold.title = MathChange.OnChangeGoldNumber( DataManager.OnChangeGold( gold));
        // The scale animation plays only for gains, not for payments or refreshes.
        if (gold>0)
        {
            btn_gold.GetTransition("t_scale").Play();
        }

        GetBuyinfo();
    }
    /// <summary>
    /// Offers the highest affordable level from mergeMax-5 down to 2: with mergeMax 10 it tries 5,
    /// 4, 3 and 2. If none is affordable, or mergeMax is 5 or less, it falls back to mergeMax-7
    /// with a floor of 1 (10 gives 3, 6 gives 1). It returns the offered level.
    /// </summary>
    public int GetBuyinfo()
    {
        int mergeMax = DataManager.GetMergeMax();

        BigInteger mygold = BigInteger.Parse(DataManager.OnChangeGold(0));
        int leftlevel;
        if (mergeMax - 5 > 0)
        {
            for (int i = mergeMax - 5; i > 1; i--)
            {
                int num_level = i + 1000;
                if (num_level >= 1001 && mygold >= DataManager.OnGetTuoLuoBuyGold(num_level))
                {
                    btn_buy.title = MathChange.OnChangeGoldNumber( DataManager.OnGetTuoLuoBuyGold(num_level) + "");
                    btn_buy.GetChild("title").visible = true;
                    btn_buy.GetChild("ads").visible = false;
                    btn_buy.icon = ResAddress.TL_icon + i;
                    return i;
                }
            }
        }

        leftlevel = (mergeMax - 7 > 0 ? mergeMax - 7 : 1);
         // Which child is visible decides the buy button's route: the ads icon sends the click to
         // a rewarded ad.
         if (mygold < DataManager.OnGetTuoLuoBuyGold(leftlevel + 1000))
        {
            btn_buy.GetChild("ads").visible = true;
            btn_buy.GetChild("title").visible = false;
        }
        else
        {
            btn_buy.GetChild("ads").visible = false;
            btn_buy.GetChild("title").visible = true;
        }
        btn_buy.title = MathChange.OnChangeGoldNumber(DataManager.OnGetTuoLuoBuyGold(leftlevel + 1000)+"");
        btn_buy.icon = ResAddress.TL_icon + leftlevel;
        return leftlevel;
    }
    public void OnUpdateBossBlood(float blood) {

        int level = PlayerPrefs.GetInt(DataEvents.Data_boss_level);
        contentPane.GetChild("txt_level").text =  level.ToString();
        // Worked case: saved health 300, damage 400 and total 1000 give -100 and a fill of -0.1,
        // so the boss dies. Health exactly 0 does not count as a kill. The negative value is still
        // saved.
        float cur_blood = PlayerPrefs.GetFloat(DataEvents.Data_boss_blood) - blood;
        float amount_blood = cur_blood/ DataManager.OnGetBossTotalBlood( level) ;

        contentPane.GetChild("boss_blood").asImage.fillAmount = amount_blood;
        PlayerPrefs.SetFloat(DataEvents.Data_boss_blood, cur_blood);
        if (amount_blood < 0)
        {
            Debug.Log("boss  die");
            // Every third level stores "1#1" under its level key; RankUI reads it as unclaimed and
            // claimable.
            if (level % 3 == 0)
            {
                PlayerPrefs.SetString(DataEvents.Data_today_level_ + level, "1#1");
            }
           
            PlayerPrefs.SetInt(DataEvents.Data_boss_level, level+1);        
            OnAnimDiamond();
            GTween.DelayedCall(5f).OnComplete(() =>
            {            
                 InputManager.Instance.OnBossTuoLuo();
            });
          
        }
    }

    /// <summary>
    /// Adds BOSS_DIE_DIAMOND to the stored box before animating, then flies a diamond icon from the
    /// boss bar to the box button and disposes it on arrival.
    /// </summary>
    public void OnAnimDiamond()
    {
        AddBoxDiamond(DataManager.BOSS_DIE_DIAMOND);

        GComponent com = UIPackage.CreateObject("Res_Common", "AnimDiamond").asCom;
        GRoot.inst.AddChild(com);
        com.position = InputManager.Instance.bossBarVec2;
        GTween.To(com.position, btn_box.position, 1.5f).SetEase(EaseType.BounceOut).OnUpdate((tweener) =>
        {
            com.position = tweener.value.vec2;
        }).OnComplete(() =>
        {
            com.Dispose();
        });
    }
    /// <summary>
    /// The icon flies from screen centre to the diamond button, and the diamonds are credited only
    /// when the 1.5 s tween completes.
    /// </summary>
    public void AddDiamondAnim(int addDiamond)
    {
        GComponent com = UIPackage.CreateObject("Res_Common", "AnimDiamond").asCom;
        GRoot.inst.AddChild(com);
        com.position = new UnityEngine.Vector3(GRoot.inst.width / 2, GRoot.inst.height / 2, 0);


        GTween.To(com.position, btn_diamond.position, 1.5f).SetEase(EaseType.BounceOut).OnUpdate((tweener) =>
        {
            com.position = tweener.value.vec2;
        }).OnComplete(() =>
        {
            com.Dispose();
            OnGetDiamond(addDiamond);
        });
    }
    private void AddBoxDiamond(int addDiamond)
    {
        // The sum is written back only when it is above 0; with 0 stored and 0 added, the button
        // hides and nothing is written.
        int addBoxDiamond = PlayerPrefs.GetInt(DataEvents.Data_boss_box_diamond)+ addDiamond;
        Debug.Log("<color=red>boxDiamond==</color>" + addBoxDiamond);
        if (addBoxDiamond > 0)
        {
            btn_box.visible = true;
            btn_box.title = addBoxDiamond.ToString();
            PlayerPrefs.SetInt(DataEvents.Data_boss_box_diamond, addBoxDiamond);
        }
        else
        {
            btn_box.visible = false;
        }
    }
    public void OnGetDiamond(int diamond)
    {
        btn_diamond.title = DataManager.OnChangeDiamond(diamond)+"";
        // Diamond changes also refresh the box button, since both are redrawn from saved values.
        AddBoxDiamond(0);
    }

}
