/*
 * Player top in battle. Start tags it "battlegyro", adds a rigidbody that can only spin about Y
 * and a sphere collider, scales it by 1.5, rolls its gold reward, attaches a trail and schedules
 * its own destruction after JUMP_MONEY_TIME. FixedUpdate moves it along Direction with a
 * sine-varying speed and spins it. Each contact with another battlegyro shows sparks and a
 * floating "+gold" label that grants the gold when its tween ends. OnDisable releases the linked
 * merge item and decrements the shared fireNumber.
 */
using FairyGUI;
using UnityEngine;

public class TuoLuoItem : MonoBehaviour
{
    public Vector3 Direction;
    public int tuoluoId;
    public float Speed { get; set; }

    public int drag_level;

    public string drag_name;

    public float down_time;

    public GameObject tiziTuoLuo;
    private float t_sin;

    private RaycastHit hit;

    private int gold;

    private void Start()
    {
        tag = "battlegyro";
        gameObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        gameObject.AddComponent<SphereCollider>().center = new Vector3(0, 0.25f, 0);
        gameObject.GetComponent<SphereCollider>().radius = 0.25f;
        gameObject.transform.localScale = Vector3.one * 1.5f;
        // Integer Random.Range(1, 5) gives 1 to 4. With an Income of 10, each hit pays 10, 20, 30
        // or 40.
        gold = (int) (DataManager.cfg_tuoluobase[drag_level + 1000].Income * Random.Range(1, 5));
        GameObject wofang = (GameObject) Instantiate(Resources.Load(ResPath.wofang_tuowei));
        wofang.transform.SetParent(transform);
        wofang.transform.localPosition = Vector3.zero;
        Destroy(gameObject, DataManager.JUMP_MONEY_TIME);
    }

    private void UpdateSetXY()
    {
        // A new label is made for every hit, so each collision grants its own reward.
        GComponent gcom_bar = UIPackage.CreateObject("MainUI", "addgold").asCom;
        GRoot.inst.AddChild(gcom_bar);
        DataManager.OnVibrate();
        gcom_bar.GetChild("title").text = "+" + gold;
        Vector3 targetWorldPosition = transform.position;
        Vector3 position = Camera.main.WorldToScreenPoint(targetWorldPosition);
        // Flips y because Unity screen coordinates start at the bottom and FairyGUI's start at the
        // top.
        position.y = Screen.height - position.y;
        Vector2 targetUIPoint = GRoot.inst.GlobalToLocal(position);
        gcom_bar.position = targetUIPoint + new Vector2(-gcom_bar.actualWidth / 2, -gcom_bar.height / 2 - 100);
        // Rises 200 px over 1 s. Gold is added only when the tween completes, and then the label
        // is disposed.
        GTween.To(gcom_bar.position, gcom_bar.position + new Vector3(0, -200, 0), 1).OnUpdate(tweener =>
        {
            gcom_bar.position = tweener.value.vec2;
        }).OnComplete(() =>
        {
            MainPanel.Instance.OnGetGold(gold);
            gcom_bar.Dispose();
        });
    }

    private void OnDisable()
    {
        if (tiziTuoLuo)
        {
            tiziTuoLuo.GetComponent<Mergeitem>().battleType = 0;
        }

        InputManager.Instance.fireNumber--;
        // Clamps at zero so extra decrements never leave the counter negative.
        if (InputManager.Instance.fireNumber<=0)
        {
            InputManager.Instance.fireNumber = 0;
        }
    }

    private void FixedUpdate()
    {
        // Reset every step, so any Speed set from outside is overwritten.
        Speed = 5;
        t_sin += Time.deltaTime;
        Vector3 movement = Direction.normalized * Time.deltaTime * Speed * Mathf.Sin(t_sin);
        movement.y = 0;
        transform.position += movement;
        // 20° per physics step; at a 0.02 s fixed step that is 1000°/s.
        transform.localEulerAngles += new Vector3(0, 20, 0);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.name != "Cube")
        {
            // Bounces Direction off the first surface the ray hits along it.
            if (Physics.Raycast(transform.position, Direction, out hit))
            {
                Direction = Vector3.Reflect(Direction, hit.normal);
            }

            if (other.collider.tag == "battlegyro")
            {
                GameObject prefabs = (GameObject)Instantiate(Resources.Load(ResPath.pengzhuang_huohua));
                prefabs.transform.position = other.contacts[0].point;
                Destroy(prefabs, 1f);
                UpdateSetXY();
            }
        }
    }
}
