/*
 * Drives one board piece. It shows a FairyGUI level label that follows the piece on screen, and
 * shows a selection effect when a "Select_evt" message carries its level. During a drag, its
 * trigger callbacks report to ModelDrage what it is touching by setting mergeType and
 * targetObject. OnCreateTuoLuo replaces its children with the prefab for a new level and updates
 * merge counters in PlayerPrefs. OnDisable removes the listener and disposes of the label.
 */
using UnityEngine;
using FairyGUI;

using UnityEngine.UI;

public class Mergeitem : MonoBehaviour
{
    public int pos;    //方块编号
    public int level;       //方块等级
    public Vector3 actionPos;   //动作位置
    public int battleType;    //1,2,3...

    GButton glevel_icon;
    public GameObject effect_select;
    void Start()
    {
        // Unity sends trigger callbacks only when one of the colliders has a Rigidbody; gravity is
        // off so the piece stays in place.
        this.gameObject.AddComponent<Rigidbody>().useGravity = false;
        actionPos = this.transform.position;
        glevel_icon = UIPackage.CreateObject("MainUI", "level_icon").asButton;
        glevel_icon.title = level.ToString();
        // The label's name carries pos as text, so the click handler receives a button that
        // identifies this slot.
        glevel_icon.name = pos.ToString();
        // The lambda captures glevel_icon, so the handler gets this piece's own label.
        glevel_icon.onClick.Add(() => MainPanel.Instance.OnOpenUpgrade(glevel_icon));
        effect_select = GameObject.Instantiate(
                                    Resources.Load<GameObject>("Effect/haveComponet"));
        effect_select.transform.SetParent(this.transform);
        effect_select.transform.localPosition = Vector3.zero;
        effect_select.SetActive(false);
        GRoot.inst.AddChild(glevel_icon);

        Messenger.AddListener<int>("Select_evt", OnSelect);
    }
    //当前选择的等级，需要更新UI
    private void OnSelect(int _level)
    {
        if(level == _level)
        {
            if(effect_select == null)
            {
                // When the effect has been destroyed, it is recreated and the method returns
                // without calling SetActive on the new object.
                effect_select = GameObject.Instantiate(
                                    Resources.Load<GameObject>("Effect/haveComponet"));
                effect_select.transform.SetParent(this.transform);
                effect_select.transform.localPosition = Vector3.zero;
                return;
            }
            effect_select.SetActive(true);
        }
        else
        {
            if (effect_select)
                effect_select.SetActive(false);
        }
    }
    private void FixedUpdate()
    {
        // Runs every physics step to keep the label over the piece.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);                     //使面板跟着目标
        // Unity screen y counts up from the bottom, while FairyGUI counts down from the top.
        pos.y = Screen.height - pos.y;                    //坐标转换
        Vector2 pos2 = GRoot.inst.GlobalToLocal(pos);   //转换到相应坐标上
        // The label is centred on the point, then moved 50 px right and 50 px down.
        glevel_icon.position = pos2+new Vector2(-glevel_icon.actualWidth/2+50
                                            , -glevel_icon.height /2+50);
    }
    //当英雄拖到快上
    public void OnTriggerEnter(Collider other)
    {
        // The checks run in order and each match overwrites mergeType: 0 for a TaiZi, 1 for
        // another piece, 2 for "pengzhuang", 3 for "lajitong".
        if (other.CompareTag("TaiZi"))
        {
            ModelDrage.instance.mergeType=0;
            ModelDrage.instance.targetObject = other.gameObject;
        }
        if(other.CompareTag("TuoLuo") 
            && MergeManager.instance.dragObject 
           && MergeManager.instance.dragObject.GetComponent<Mergeitem>().pos!=other.GetComponent<Mergeitem>().pos)
        {
            ModelDrage.instance.mergeType = 1;
            ModelDrage.instance.targetObject = other.gameObject;
        }
        if (other.gameObject.name == "pengzhuang")
        {
            ModelDrage.instance.mergeType = 2;
            Debug.Log("擂台开打");
        }
        if ("lajitong" == other.gameObject.name)
        {
            ModelDrage.instance.mergeType = 3;
            Debug.Log("垃圾桶");
        }
       
    }
    public void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("TaiZi"))
        {
            ModelDrage.instance.mergeType = 0;
            ModelDrage.instance.targetObject = other.gameObject;
        }
        if (other.CompareTag("TuoLuo") 
            && MergeManager.instance.dragObject != null 
            && MergeManager.instance.dragObject.GetComponent<Mergeitem>().pos!= other.GetComponent<Mergeitem>().pos)
        {
            ModelDrage.instance.mergeType = 1;
            ModelDrage.instance.targetObject = other.gameObject;
        }
        if (other.gameObject.name == "Battle")
        {
            // Staying on "Battle" clears the merge type, and "pengzhuang" is only handled on
            // enter.
            ModelDrage.instance.mergeType = -1;
        }
        if ("lajitong" == other.gameObject.name)
        {
            ModelDrage.instance.mergeType = 3;
            Debug.Log("垃圾桶");
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("TaiZi"))
        {
            // Leaving any handled target resets mergeType to -1, meaning no target.
            ModelDrage.instance.mergeType = -1;

        }
        if (other.CompareTag("TuoLuo"))
        {
            ModelDrage.instance.mergeType = -1;
            
        }
        if (other.gameObject.name == "Battle")
        {
            ModelDrage.instance.mergeType = -1;
        }
        if ("lajitong" == other.gameObject.name)
        {
            ModelDrage.instance.mergeType = -1;
            Debug.Log("垃圾桶");
        }
    }
    public void OnCreateTuoLuo(int level)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so effect_select still passes the null
            // check below during this call. A later OnSelect then finds it null and recreates it.
            Destroy(transform.GetChild(i).gameObject);
        }

        Debug.Log(name + "   SSSSSssssssssssssss==" + level);
        var _obj = GameObject.Instantiate(
                                        Resources.Load<GameObject>(
                                         "NewPrefabs/tuoluo" + level
                                         ));
        _obj.transform.SetParent(transform);
        _obj.transform.localPosition = Vector3.zero;
        glevel_icon.title = level.ToString();
        // The merge count goes up by one on every call.
        var hc = PlayerPrefs.GetInt(DataEvents.Data_hc_number) + 1;
        PlayerPrefs.SetInt(DataEvents.Data_hc_number, hc);
        // The stored maximum merge level only ever rises.
        if (PlayerPrefs.GetInt(DataEvents.Data_Tl_Merge_Max) < level)
        {
            PlayerPrefs.SetInt(DataEvents.Data_Tl_Merge_Max, level);
        }
        if (effect_select==null)
        {
            effect_select = GameObject.Instantiate(
                                Resources.Load<GameObject>("Effect/haveComponet"));
            effect_select.transform.SetParent(this.transform);
            effect_select.transform.localPosition = Vector3.zero;
            effect_select.SetActive(false);
        }
    }
    private void OnDisable()
    {
        // The key is checked before removing the listener.
        if(Messenger.eventTable.ContainsKey("Select_evt"))
            Messenger.RemoveListener<int>("Select_evt", OnSelect);
        if (glevel_icon != null)
        {
            glevel_icon.Dispose();
        }
    }
}
