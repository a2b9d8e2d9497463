/*
 * Scene singleton holding battle state shared with the tops and the boss: the current boss object,
 * the fireNumber counter that OnDisable handlers decrement, the health bar position and the
 * elapsed game time. Start spawns a boss. OnBossTuoLuo builds one only when boss_game is empty,
 * which BossItem.OnDisable arranges when a boss goes away.
 */
using FairyGUI;
using JsonConfigs;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    private Ray ray;
    private RaycastHit hit;
    private float down_time;
    private Vector3 down_pos;
    public GameObject boss_game;

    public int fireNumber;
    
    public Vector2 bossBarVec2;

    public float game_Time;
    private void Awake()
    {
        // The first instance wins; later ones leave Instance unchanged and are not destroyed.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        OnBossTuoLuo();
    }

    void Update()
    {
        game_Time += Time.deltaTime;
    }

    /// <summary>
    /// 托罗陀boss
    /// </summary>
    public void OnBossTuoLuo()
    {
        if (boss_game==null)
        {
            int board_level = PlayerPrefs.GetInt(DataEvents.Data_boss_level);
            // Above level 1000 a random config key from 200 to 799 picks the model, while health
            // at the next step still uses the stored level.
            int bosslevel = board_level <= 1000 ? board_level : Random.Range(200, 800);
            string boss_name = DataManager.cfg_bossdata[bosslevel].Name;
            Debug.Log("boss name =" + boss_name);
            // Each spawn resets stored boss health to the full total for the level.
            PlayerPrefs.SetFloat(DataEvents.Data_boss_blood,DataManager.OnGetBossTotalBlood(board_level));
            boss_game = (GameObject) Instantiate(Resources.Load(ResPath.bossPath + boss_name));
            boss_game.transform.localPosition = Vector3.zero;
            // A random offset within ±10 on X and Z. After negation, Direction becomes that random
            // vector, normalized.
            Vector3 movement = Vector3.zero - new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-10f, 10f));
            // Parses the name's last character; a name ending in 3 gives drag_level 3.
            boss_game.AddComponent<BossItem>().drag_level = int.Parse(boss_name.Substring(boss_name.Length - 1));
            boss_game.GetComponent<BossItem>().bossbase = DataManager.cfg_bossdata[bosslevel];
            boss_game.AddComponent<Rigidbody>();
            boss_game.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            boss_game.AddComponent<SphereCollider>();
            // Same radius and centre that BossItem restores after each special attack.
            boss_game.GetComponent<SphereCollider>().radius = 0.1f;
            boss_game.GetComponent<SphereCollider>().center = new Vector3(0,0.1f,0);
            // The boss stays still for 2.5 s. Each access is guarded because the boss may be gone
            // by then.
            GTween.DelayedCall(2.5f).OnComplete(()=>
            {
                if (boss_game)
                {
                    boss_game.GetComponent<BossItem>().Speed = 0.1f;
                }
                //启动移动方向坐标判断方向
                if (boss_game)
                {
                    boss_game.GetComponent<BossItem>().Direction = -movement.normalized;
                }
            });
        }
    }
}
