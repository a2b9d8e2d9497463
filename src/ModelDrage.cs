using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drags the tops on the board with the finger. While a top is dragged, Mergeitem's trigger
/// handlers set mergeType and targetObject; releasing acts on them.
/// </summary>
public class ModelDrage : MonoBehaviour
{
    public static ModelDrage instance;
    /// <summary>
    /// 0 empty slot, 1 another top, 2 pengzhuang, 3 lajitong, -1 none.
    /// </summary>
    public int mergeType = -1;
    public GameObject targetObject;

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        MergeManager manager = MergeManager.instance;
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.CompareTag("TuoLuo"))
            {
                mergeType = -1;
                manager.dragObject = hit.collider.gameObject;
                Messenger.Broadcast("Select_evt", manager.dragObject.GetComponent<Mergeitem>().level);
            }
        }
        else if (manager.dragObject && Input.GetMouseButton(0))
        {
            // Follows the finger over the plane the top stands on.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float height = manager.dragObject.GetComponent<Mergeitem>().actionPos.y;
            manager.dragObject.transform.position = ray.origin + ray.direction * ((height - ray.origin.y) / ray.direction.y);
        }
        else if (manager.dragObject && Input.GetMouseButtonUp(0))
        {
            OnDropTuoLuo(manager.dragObject.GetComponent<Mergeitem>());
            manager.dragObject = null;
            Messenger.Broadcast("Select_evt", 0);
        }
    }

    private void OnDropTuoLuo(Mergeitem item)
    {
        MergeManager manager = MergeManager.instance;
        if (mergeType == 0)
        {
            int pos = targetObject.GetComponent<MergeTaiZiPos>().PosIndex;
            manager.OnDeleteTuoLuo(item.pos);
            manager.OnCreateTuoLuo(item.level, 0, pos);
            OnDataTuoLuo();
        }
        else if (mergeType == 1 && targetObject.GetComponent<Mergeitem>().level == item.level
                 && item.level < DataManager.TUOLUO_MAX_LEVEL)
        {
            OnEffect(ResPath.hecheng, targetObject.transform.position);
            manager.OnMergeTuoLuo(targetObject.GetComponent<Mergeitem>(), item);
            OnDataTuoLuo();
        }
        else if (mergeType == 3)
        {
            OnEffect(ResPath.jinbihuishou, item.transform.position);
            manager.OnDeleteTuoLuo(item.pos);
            OnDataTuoLuo();
        }
        else
        {
            item.transform.position = item.actionPos;
            // 擂台: a top that is not fighting yet is sent, the one on the board stays.
            if (mergeType == 2 && item.battleType == 0)
            {
                manager.OnFireTuoLuo(item.gameObject);
            }
        }
        mergeType = -1;
    }

    private void OnEffect(string path, Vector3 position)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load(path));
        effect.transform.position = position;
        Destroy(effect, 1f);
    }

    /// <summary>
    /// Saves every slot as "level#0", recomputes the income and refreshes the buy button.
    /// </summary>
    public void OnDataTuoLuo()
    {
        List<int> stageTL_list = MergeManager.instance.stageTL_list;
        for (int i = 0; i < stageTL_list.Count; i++)
        {
            PlayerPrefs.SetString(DataEvents.Data_TL_ + i, stageTL_list[i] + "#" + 0);
        }
        DataManager.OnGetAllIncome();
        MainPanel.Instance.OnRefreshData();
    }
}
