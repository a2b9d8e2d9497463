/*
 * Runs a board of slots, one per child of this transform, that hold "tuoluo" pieces by level.
 * Three structures stay in step: stageTL_list holds each slot's level (0 means empty), dic_tuoluo
 * maps a slot index to its spawned object, and each slot's BoxCollider is enabled only while the
 * slot is free. Start builds the slots, so creating pieces depends on it having run. While
 * merge_time counts down, Update calls AutoMergeTuoLuo each frame. That method tweens one of two
 * equal-level pieces onto the other and raises the survivor one level, then calls AutoBattle,
 * which fires one unfired piece at most once a second as a flying copy.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class MergeManager : MonoBehaviour
{
    public static MergeManager instance;
    /// <summary>
    /// The auto merge moves this piece back to its actionPos and clears it before tweening.
    /// </summary>
    public GameObject dragObject;//水平拖拽小球
    public bool isMergeComponent = true;

    /// <summary>
    /// Gate for AutoBattle: each true value allows one fire attempt, after which it is cleared and
    /// set again one second later.
    /// </summary>
    public bool isAutoBattle;
    /// <summary>
    /// Seconds of auto merging left; OnAutoMergeFire sets it and Update counts it down.
    /// </summary>
    public float merge_time;
    private void Awake()
    {
        instance = this;
    }
    public List<GameObject> stageList = new List<GameObject>();
    public List<int> stageTL_list = new List<int>();
    public Dictionary<int, GameObject> dic_tuoluo = new Dictionary<int, GameObject>();
    void Start()
    {
        // Slot index equals child order, so twelve children give slots 0 to 11.
        for (int i = 0; i < transform.childCount; i++)
        {
            // The trigger collider is added at runtime; it is disabled while a piece occupies the
            // slot.
            transform.GetChild(i).gameObject.AddComponent<BoxCollider>().isTrigger = true;

            transform.GetChild(i).gameObject.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.9f);
            transform.GetChild(i).gameObject.AddComponent<MergeTaiZiPos>().PosIndex = i;
            stageList.Add(transform.GetChild(i).gameObject);

            stageTL_list.Add(0);//0代表是空的
        }
        gameObject.AddComponent<ModelDrage>();//长按拖拽太子
    }
    void Update()
    {
        // Debug keys: K creates a level-1 piece in the first empty slot, D deletes a random slot,
        // and A starts auto merge with battle.
        if (Input.GetKeyDown(KeyCode.K))
        {
            OnCreateTuoLuo(1, 1, 0);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {//删除一个
            OnDeleteTuoLuo();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {//自动合成，并且开始战斗
            OnAutoMergeFire();
        }
        /***
        *自动合成，并且开始自动战斗
        */
        if (merge_time > 0)
        {
            // AutoMergeTuoLuo is called every frame while time remains, but its lock starts a new
            // merge only when none is running.
            merge_time -= Time.deltaTime;
            AutoMergeTuoLuo();
        }
        else
        {
            // Clamps the overshoot below zero so the timer stays idle.
            merge_time = 0;
        }
    }
    /**
   *自动合成，并且开始自动战斗
   */
    public void OnAutoMergeFire()
    {
        // AutoBattle is reached only through AutoMergeTuoLuo, so pieces fire only while merge_time
        // is above zero.
        isAutoBattle = true;
        merge_time = DataManager.AUTO_MERGE_TIME;
    }
    /**
   *隨機刪除一個
   */
    void OnDeleteTuoLuo()
    {
        // The int Range excludes its maximum, giving slots 0 to MERGE_MAX_POS-1; an empty slot
        // only logs.
        int randomnumber = UnityEngine.Random.Range(0, DataManager.MERGE_MAX_POS);
        if (dic_tuoluo.ContainsKey(randomnumber))
        {
            Destroy(dic_tuoluo[randomnumber]);
            dic_tuoluo.Remove(randomnumber);
            stageTL_list[randomnumber] = 0;
            stageList[randomnumber].GetComponent<BoxCollider>().enabled = true;
            // Persists the slot as "0#0" under Data_TL_ plus the index; for example, slot 3 uses
            // Data_TL_ followed by 3.
            PlayerPrefs.SetString(DataEvents.Data_TL_ + randomnumber, 0 + "#" + 0);//存储数据
        }
        else
        {
            Debug.Log("已经null==" + randomnumber);
        }
    }
    /**
    *删除某一个位置的陀螺
    *pos 表示 12个格子中的索引
    */
    public void OnDeleteTuoLuo(int indexPos)
    {
        // An index with no piece is ignored without a log; the merge uses this method to remove
        // the second piece.
        if (dic_tuoluo.ContainsKey(indexPos))
        {
            Destroy(dic_tuoluo[indexPos]);
            dic_tuoluo.Remove(indexPos);
            stageTL_list[indexPos] = 0;
            stageList[indexPos].GetComponent<BoxCollider>().enabled = true;
            PlayerPrefs.SetString(DataEvents.Data_TL_ + indexPos, 0 + "#" + 0);//存储数据
        }
    }
    /**
    *生成陀螺
    *tl_level 数据等级
    *_type 表示这个位置生成，还是自动找一个空位置
    *pos 位置
    */
    public void OnCreateTuoLuo(int tl_level, int _type, int pos)
    {
        // With _type 0 the given pos must be empty, because Dictionary.Add throws on a key already
        // present; any other _type takes the lowest empty slot or -1.
        int _pos = _type == 0 ? pos : isCheckPos();
        if (_pos >= 0)
        {
            // Level 3, for example, loads the prefab NewPrefabs/tuoluo3.
            GameObject obj = Instantiate(Resources.Load<GameObject>("NewPrefabs/tuoluo" + tl_level));
            // An empty parent, raised 0.08 above the slot, carries the model plus the rotator,
            // trigger sphere, Mergeitem and tag.
            GameObject tl_obj = new GameObject("tuoluo_" + _pos);
            tl_obj.transform.position = stageList[_pos].transform.position + new Vector3(0, 0.08f, 0);
            obj.transform.SetParent(tl_obj.transform);
            obj.transform.localPosition = Vector3.zero;
            tl_obj.AddComponent<RotateVector3>();
            tl_obj.AddComponent<SphereCollider>().center = new Vector3(0, 0.25f, 0);
            tl_obj.GetComponent<SphereCollider>().isTrigger = true;
            tl_obj.GetComponent<SphereCollider>().radius = 0.25f;
            tl_obj.AddComponent<Mergeitem>().level = tl_level;
            tl_obj.GetComponent<Mergeitem>().pos = _pos;
            tl_obj.tag = "TuoLuo";
            // The level and object are recorded in the same order that OnDeleteTuoLuo undoes them.
            stageTL_list[_pos] = tl_level;
            dic_tuoluo.Add(_pos, tl_obj);
            //选中的位置已经有太子
            stageList[_pos].GetComponent<BoxCollider>().enabled = false;
            //代表是动态生成的
            if (_type == 1)
            {
                //中间水滴的小球生成
                ModelDrage.instance.OnDataTuoLuo();
            }
        }
        else
        {
            Debug.Log("位置已经满了");
        }
    }
    /**
    *查空位置，是否还有空余位置，没有返回-1
    */
    public int isCheckPos()
    {
        // Returns the lowest-indexed slot whose level is 0.
        for (int i = 0; i < stageTL_list.Count; i++)
        {
            if (stageTL_list[i] == 0)
            {
                return i;
            }
        }
        return -1;
    }
    /**
     * 自动合成陀螺
     */
    public void AutoMergeTuoLuo()
    {
        // The flag acts as a lock. It starts open, is cleared while a merge tween runs and set
        // again on completion, so only one merge runs at a time, however often auto merge starts.
        if (isMergeComponent)
        {
            isMergeComponent = false;
            GameObject tuoluo_1 = null;
            GameObject tuoluo_2 = null;
            bool state = false;
            // Picks the first pair i<j with the same positive level below TUOLUO_MAX_LEVEL. Once one
            // is found, the outer loop still runs but skips the search.
            for (int i = 0; i < stageTL_list.Count; i++)
            {
                if (state == false)
                {
                    for (int j = i + 1; j < stageTL_list.Count; j++)
                    {
                        if (stageTL_list[i] > 0 && stageTL_list[i] < DataManager.TUOLUO_MAX_LEVEL && stageTL_list[i] == stageTL_list[j])
                        {
                            Debug.Log("可以自动合成=" + i + "   " + j);
                            // Every slot with a positive level has a dictionary entry because
                            // create and delete keep both in step; with levels [1,2,2,1], slots 0
                            // and 3 are picked.
                            tuoluo_1 = dic_tuoluo[i];
                            tuoluo_2 = dic_tuoluo[j];
                            state = true;
                            break;
                        }
                    }
                }
            }
            if (state == true)
            {
                //先把拖拽中的陀螺放回原位
                Mergeitem _tuoluo_1 = tuoluo_1.GetComponent<Mergeitem>();
                Mergeitem _tuoluo_2 = tuoluo_2.GetComponent<Mergeitem>();
                // The dragged piece goes back to its actionPos, and the drag reference is dropped
                // before the tween starts.
                if (dragObject && dragObject.GetComponent<Mergeitem>())
                {
                    dragObject.transform.position = dragObject.GetComponent<Mergeitem>().actionPos;
                }
                dragObject = null;
                //从第一个合成，隐藏第二个
                tuoluo_2.transform.DOMove(tuoluo_1.transform.position, 0.5f).OnComplete(
                    () =>
                    {
                        // Runs after the 0.5-second tween has moved the second piece onto the
                        // first.
                        Debug.Log("自动合成完成");
                        OnMergeTuoLuo(_tuoluo_1, _tuoluo_2);
                        isMergeComponent = true;//解锁下一个原件合成

                        //刷新显示的数据,要看第二个原件，是否小于现在
                        ModelDrage.instance.OnDataTuoLuo();
                    }
                );
            }
            else
            {
                isMergeComponent = true;//解锁下一个原件合成
            }
        }
        // Called on every invocation, even while the merge lock is held.
        AutoBattle();
    }
    /**
     * 自动战斗
     */
    public void AutoBattle()
    {
        if (isAutoBattle)
        {
            // The gate closes at once and reopens through GTween.DelayedCall, so at most one fire
            // attempt happens per second.
            isAutoBattle = false;
            //云台发射数量大于5时候，自动暂停
            if (InputManager.Instance.fireNumber <= DataManager.FIRE_NUMBER)
            {
                // Fires only the first piece with battleType 0 in dictionary enumeration order;
                // firing needs fireNumber at or below FIRE_NUMBER, and each fire adds one.
                foreach (KeyValuePair<int, GameObject> item in dic_tuoluo)
                {
                    // Skips entries whose object Unity treats as destroyed.
                    if (item.Value)
                    {
                        //代表没有发送
                        if (item.Value.GetComponent<Mergeitem>().battleType == 0)
                        {
                            OnFireTuoLuo(item.Value);
                            break;
                        }
                    }
                }
            }

            GTween.DelayedCall(1).OnComplete(() =>
            {
                isAutoBattle = true;
            });
        }
    }
    /**
     * 合成：_tuoluo_1 升一级，删除 _tuoluo_2
     */
    public void OnMergeTuoLuo(Mergeitem _tuoluo_1, Mergeitem _tuoluo_2)
    {
        // The level rises in both stageTL_list and the Mergeitem, so two level-2 pieces leave one
        // level-3 piece while the second slot empties.
        stageTL_list[_tuoluo_1.pos] += 1;
        _tuoluo_1.level += 1;
        _tuoluo_1.OnCreateTuoLuo(_tuoluo_1.level);
        // Resetting battleType lets the upgraded piece be fired again.
        _tuoluo_1.battleType = 0;//代表这个陀螺，没有发送出去
        OnDeleteTuoLuo(_tuoluo_2.pos);
    }
    /**
     * 发射：棋盘上的陀螺复制一个飞到擂台
     */
    public void OnFireTuoLuo(GameObject tiziTuoLuo)
    {
        InputManager.Instance.fireNumber += 1;
        // The target is a random point with x and z in [-1, 1] and y = 1.5.
        Vector3 vect3 = new Vector3(Random.Range(-1f, 1f), 1.5f, Random.Range(-1f, 1f));
        int lv = tiziTuoLuo.GetComponent<Mergeitem>().level;
        tiziTuoLuo.GetComponent<Mergeitem>().battleType = 1;//代表发生了战斗
        //从这个棋盘中子，移动到，几米的空中
        GameObject tuoluo = new GameObject("tuoluo");
        tuoluo.transform.position = tiziTuoLuo.GetComponent<Mergeitem>().actionPos;
        GameObject moveObj = Instantiate(Resources.Load<GameObject>("NewPrefabs/tuoluo" + lv));
        moveObj.transform.SetParent(tuoluo.transform);
        moveObj.transform.localPosition = Vector3.zero;
        // The direction runs from the board piece's actionPos to the target.
        tuoluo.AddComponent<TuoLuoItem>().Direction = vect3 - tiziTuoLuo.GetComponent<Mergeitem>().actionPos;
        tuoluo.GetComponent<TuoLuoItem>().drag_level = lv;
        tuoluo.transform.DOMove(vect3, 0.3f).OnComplete(
             () =>
             {
                 // The board piece is linked only after the 0.3-second flight completes.
                 tuoluo.GetComponent<TuoLuoItem>().tiziTuoLuo = tiziTuoLuo;
             }
        );
    }
}
