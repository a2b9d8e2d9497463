/*
 * Task panel: a virtual list with one row per task config entry, each row's state coming from
 * PlayerPrefs strings of the form "state#value". Merge-count rows (showType 1) and ad-count rows
 * (showType 0) compare a live counter with the target. Rows with showType above 1 show the first
 * reward, among every third level, not yet claimed. Claiming writes state 2, credits diamonds
 * through MainPanel.Instance, and refreshes the list and, after 0.1 s, the currency labels.
 */
using FairyGUI;
using UnityEngine;

public class RankUI : BasePanel
{
    private GList list_rank;

    public RankUI(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
    }
    protected override void OnInitPanel()
    {
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {

            ToOtherPanel(UIPanelType.MainUI);

        });
        contentPane.GetChild("btn_gold").onClick.Add(() =>
        {
            ToCloseUI();
            ToOtherPanel(UIPanelType.ShopUI);
        });
        contentPane.GetChild("btn_diamond").onClick.Add(() =>
        {
            ToCloseUI();
            ToOtherPanel(UIPanelType.ShopUI);
        });

        list_rank = contentPane.GetChild("list_rank").asList;
        // Virtual mode reuses row objects, so ItemRenderer redraws a row completely each time it
        // is called.
        list_rank.SetVirtual();
        list_rank.itemRenderer = ItemRenderer;
        list_rank.numItems = DataManager.cfg_taskdata.Count;

    }

    private void ItemRenderer(int index, GObject item)
    {
        GComponent comitem = (GComponent)item;
        // Config entries are keyed from 1, so row 0 shows entry 1.
        JsonConfigs.TaskData data = DataManager.cfg_taskdata[index + 1];

        GButton btn_get = comitem.GetChild("btn_get").asButton;
        Debug.Log("taskData.Icon==="+ data.Icon);
        comitem.GetChild("icon").asLoader.url ="ui://Res_Common/"+ data.Icon;
        if (data.showType <= 1)
        {

            comitem.GetChild("txt_des").text = data.Des;
            btn_get.title = data.RewardNumber.ToString();
            comitem.GetChild("txt_level").text = index.ToString();


            string[] taskInfo = null;

            if (data.showType==1)
            {

                taskInfo = PlayerPrefs.GetString(DataEvents.Data_today_task_ + index).Split('#');
                // The saved progress field is replaced by the live counter, so only the state
                // field comes from the task string. With 5 merges and a target of 20, the bar
                // shows 25.
                taskInfo[1] = PlayerPrefs.GetInt(DataEvents.Data_hc_number) + "";
                comitem.GetChild("txt_bar").text = "(" + taskInfo[1] + "/" + data.Count + ")";            
                comitem.GetChild("bar").asProgress.value = float.Parse(taskInfo[1]) / data.Count * 100;
            }
          else   if (data.showType == 0)
            {

                taskInfo = PlayerPrefs.GetString(DataEvents.Data_today_task_ + index).Split('#');
                taskInfo[1] = PlayerPrefs.GetInt(DataEvents.Data_ads_number) + "";
                comitem.GetChild("txt_bar").text = "(" + taskInfo[1] + "/" + data.Count + ")";
                comitem.GetChild("bar").asProgress.value = float.Parse(taskInfo[1]) / data.Count * 100;
            }
           


            // State 2 means claimed; otherwise the button is enabled only once progress reaches
            // the target.
            if (int.Parse(taskInfo[0]) != 2)
            {
                if (int.Parse(taskInfo[1]) >= data.Count)
                {
                    btn_get.enabled = true;
                }
                else
                    btn_get.enabled = false;
            }
            else
            {
                btn_get.enabled = false;
            }
        }
        else
        {
            // Scans levels 3, 6, 9 and so on up to 6000, and shows the first whose state is not 2;
            // a second field above 0 enables the claim and fills the bar to 100.
            for (int i = 1; i <= 2000; i++)
            {
                string[] level_info = PlayerPrefs.GetString(DataEvents.Data_today_level_ + i * 3).Split('#');
                if (int.Parse(level_info[0]) != 2)
                {
                    comitem.GetChild("txt_des").text = string.Format(data.Des,i*3);
                    btn_get.title = data.RewardNumber.ToString();
                    btn_get.enabled = int.Parse(level_info[1]) > 0;
                    
                    comitem.GetChild("txt_bar").text = "(" + level_info[1] + "/" + 1 + ")";
                  
                    comitem.GetChild("bar").asProgress.value = float.Parse(level_info[1]) * 100;
                    comitem.GetChild("txt_level").text = (i*3).ToString();

                    break;
                }


            }
        }
        // Set, not Add, replaces the previous handler, since recycled rows would otherwise run
        // several claims.
        btn_get.onClick.Set(() =>
        {
            if (data.showType == 1)
            {
                Debug.Log("ranks ====  合成==" + data.RewardNumber);
                // "2#500" marks the task claimed; only the state field is read back, because
                // progress comes from the live counter.
                PlayerPrefs.SetString(DataEvents.Data_today_task_ + index, "2#500");
                MainPanel.Instance.OnGetDiamond(data.RewardNumber);
            }
            else if (data.showType == 0)
            {
                Debug.Log("ranks ====  广告==" + data.RewardNumber);
                PlayerPrefs.SetString(DataEvents.Data_today_task_ + index, "2#500");
                MainPanel.Instance.OnGetDiamond(data.RewardNumber);
            }
            else if (data.showType == 2)
            {
                // The level shown in txt_level is the key suffix, so the claim marks the same
                // level the row displayed.
                PlayerPrefs.SetString(DataEvents.Data_today_level_ + comitem.GetChild("txt_level").text, "2#1");
                Debug.Log("ranks ====  关卡 " + comitem.GetChild("txt_level").text + "  rw=  " + data.RewardNumber);
                MainPanel.Instance.OnGetDiamond(data.RewardNumber);
            }
            list_rank.RefreshVirtualList();
            // The short delay lets the label refresh run after the diamond credit has been
            // applied.
            OnUpdateMoney(0.1f);
        });
    }

    protected override void OnShown()
    {

        AdsManager.Instance.UI_ShowBanner();
        // Hides the top bar for 0.5 s while the panel opens.
        OnTop();
        OnUpdateMoney(0);
        OnScaleShow();
        list_rank.RefreshVirtualList();

    }
    public void OnUpdateMoney(float _time)
    {
        GTween.DelayedCall(_time).OnComplete(() =>
        {

            contentPane.GetChild("btn_gold").asButton.title = MathChange.OnChangeGoldNumber(  DataManager.OnChangeGold(0));
            contentPane.GetChild("btn_diamond").asButton.title = DataManager.OnChangeDiamond(0) +"";
        });
    }
    private void OnTop()
    {
        contentPane.GetChild("top").visible = false;
        GTween.DelayedCall(0.5f).OnComplete(() =>
        {
            contentPane.GetChild("top").visible = true;
        });
    }

    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }
}
