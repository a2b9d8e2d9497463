/*
 * Drives the boss top. Start attaches a trail, creates a FairyGUI health bar, spawns a hidden
 * random robot model and schedules a special attack at 10 s and then every 25 s. FixedUpdate spins
 * the boss, moves it along Direction with a speed that swings with a sine, and keeps the bar above
 * it. On contact with another "battlegyro", the boss bounces, damages its own stored health by
 * that top's attack and shows sparks. During the brief special-attack window, half of those hits
 * knock the other top away. OnDisable disposes the bar and clears InputManager.boss_game, so a new
 * boss can be spawned.
 */
using FairyGUI;
using JsonConfigs;
using UnityEngine;

public class BossItem : MonoBehaviour
{
    /// <summary>
    /// Zero until InputManager sets it 2.5 s after the spawn, so the boss does not move at first.
    /// </summary>
    public Vector3 Direction;
    public float Speed { get; set; }

    public int drag_level;

    public float down_time;

    /// <summary>
    /// Accumulated time fed to Mathf.Sin. The speed factor swings between -1 and 1, so the boss
    /// moves back and forth, reversing every π seconds.
    /// </summary>
    private float t_sin;

    private RaycastHit hit;

    private GComponent gcom_bar; //血条进度

    private bool isFireMax;

    private GameObject dazhao_effect; //大招触发特效

    private GameObject tuoluo_s; //托罗陀

    public BossBase bossbase;

    private float anim_time;
    private void Start()
    {
        tag = "battlegyro";
        GameObject boss_shou = (GameObject)Instantiate(Resources.Load(ResPath.boss_tuowei));
        boss_shou.transform.SetParent(transform);
        boss_shou.transform.localPosition = new Vector3(0, 0.1f, 0);
        gcom_bar = UIPackage.CreateObject("MainUI", "bossbar").asProgress;
        GRoot.inst.AddChild(gcom_bar);
        // Called by name: the first attack comes at 10 s and later ones every 25 s.
        InvokeRepeating("OnBossDaZhao", 10, 25);
        Debug.Log("drag_level===" + drag_level + "  bossbase.TuoLuoShou===" + bossbase.TuoLuoShou);
        // Integer Random.Range excludes the maximum, so robot0 to robot15 can be chosen.
        tuoluo_s = (GameObject)Instantiate(Resources.Load("robot" + UnityEngine.Random.Range(0, 16)));
        tuoluo_s.SetActive(false);
        // The robot stays visible until anim_time + 0.5 s, which is 6.5 s after an attack starts.
        anim_time = 6;
    }

    /// <summary>
    /// Keeps the robot on the boss and turns it at 20°/s, opposite to the boss's own 20°/s turn.
    /// </summary>
    private void SetBossShou()
    {
        if (tuoluo_s)
        {
            tuoluo_s.transform.position = transform.position;
            tuoluo_s.transform.Rotate(new Vector3(0, -Time.deltaTime * 20, 0));
        }
    }

    private void OnBossDaZhao()
    {
        // Unity's overloaded comparison is false once the object is destroyed, which guards the
        // InvokeRepeating callback.
        if (this != null)
        {
            // The effect is instantiated once and then only reactivated, so repeated attacks reuse
            // the same object.
            if (dazhao_effect == null)
            {
                dazhao_effect = (GameObject)Instantiate(Resources.Load(ResPath.boss_da));
                dazhao_effect.transform.SetParent(transform);
                dazhao_effect.transform.localPosition = Vector3.zero;
            }
            else
            {
                dazhao_effect.SetActive(true);
            }

            // After 1 s the sound plays, the robot appears where the effect is and the effect is
            // hidden.
            GTween.DelayedCall(1).OnComplete(() =>
            {
                GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_boss_da,0.3f);
                if (tuoluo_s)
                {
                    tuoluo_s.SetActive(true);
                    tuoluo_s.transform.position = dazhao_effect.transform.position;
                }

                if (dazhao_effect)
                {
                    dazhao_effect.SetActive(false);
                }
            });


            // After 0.1 s the collider grows from its current radius to 2.5 over 0.2 s. Its centre
            // is raised by the same amount so the sphere stays on the ground. isFireMax is true
            // only until the tween ends and the collider returns to 0.1.
            GTween.DelayedCall(0.1f).OnComplete(() =>
            {
                if (this != null)
                {
                    SphereCollider sc = GetComponent<SphereCollider>();
                    isFireMax = true;
                    GTween.To(sc.radius, 2.5f, 0.2f).OnUpdate((GTweener tweener) =>
                    {
                        if (this != null && sc)
                        {
                            sc.radius = tweener.value.x;
                            sc.center = new Vector3(0,tweener.value.x,0);
                        }
                    }).OnComplete(() =>
                    {
                        if (this != null && sc)
                        {
                            sc.radius = 0.1f;
                            sc.center = new Vector3(0,0.1f,0);
                            isFireMax = false;
                        }
                    });
                }
            });
            GTween.DelayedCall(anim_time + 0.5f).OnComplete(() =>
            {
                if (tuoluo_s)
                {
                    tuoluo_s.SetActive(false);
                }

                
            });
        }
    }

    /// <summary>
    /// Unity screen y counts from the bottom and FairyGUI's from the top, hence the flip. The bar
    /// is centred 150 px above the boss, and its position is published to InputManager.
    /// </summary>
    private void UpdateSetXY()
    {
        Vector3 targetWorldPosition = transform.position;
        Vector3 position = Camera.main.WorldToScreenPoint(targetWorldPosition);
        position.y = Screen.height - position.y;
        Vector2 targetUIPoint = GRoot.inst.GlobalToLocal(position);
        gcom_bar.position = targetUIPoint + new Vector2(-gcom_bar.actualWidth / 2, -gcom_bar.height / 2 - 150);
        gcom_bar.asProgress.value = BarValue();
        InputManager.Instance.bossBarVec2 = gcom_bar.position;
    }

    /// <summary>
    /// Percent of health left: for example, 500 stored out of 2000 total gives 25.
    /// </summary>
    private float BarValue()
    {
        int boss_level = PlayerPrefs.GetInt(DataEvents.Data_boss_level);
        return PlayerPrefs.GetFloat(DataEvents.Data_boss_blood) / DataManager.OnGetBossTotalBlood(boss_level) * 100; 
    }

    private void OnDisable()
    {
        if (tuoluo_s)
        {
            Destroy(tuoluo_s);
        }

        InputManager.Instance.boss_game = null;
        gcom_bar.Dispose();
        InputManager.Instance.fireNumber--;
    }

    private void FixedUpdate()
    {
        SetBossShou();
        transform.Rotate(new Vector3(0,Time.deltaTime * 20,0));
        t_sin += Time.deltaTime;
        // At Speed 0.1 the peak rate is 0.1 × 20 = 2 units/s, scaled by the sine; the height is
        // never changed.
        Vector3 movement = Direction.normalized * Time.deltaTime * Speed * 20f * Mathf.Sin(t_sin);
        movement.y = 0;
        transform.position += movement;
        // Adds 600°/s to the earlier 20°/s, so the boss spins at 620°/s in total.
        transform.Rotate(new Vector3(0, Time.deltaTime * 600, 0), Space.Self);
        UpdateSetXY();
    }

    private void OnCollisionEnter(Collision other)
    {
        // Contacts with an object named "Cube" are ignored completely.
        if (other.collider.name != "Cube")
        {
            // The ray runs from the centre along Direction, so the bounce uses whatever surface
            // the ray hits first.
            if (Physics.Raycast(transform.position, Direction, out hit))
            {
                Direction = Vector3.Reflect(Direction, hit.normal);
            }

            if (other.collider.tag == "battlegyro")
            {
                // Random.Range(1, 101) yields 1 to 100, and 50 of those values pass, giving a 50%
                // chance.
                if (isFireMax && Random.Range(1, 101) > 50)
                {
                    DownTuoLuo(other);
                }
                
                OnUpdateBlood(other);

                GameObject prefabs = (GameObject) Instantiate(Resources.Load(ResPath.pengzhuang_huohua));
                prefabs.transform.position = other.contacts[0].point;
                Destroy(prefabs, 1f);
            }
        }
    }

    /// <summary>
    /// With its collider off, the top is thrown backward and up by a velocity change and removed
    /// after 1 s.
    /// </summary>
    private void DownTuoLuo(Collision other)
    {
        other.gameObject.GetComponent<SphereCollider>().enabled = false;
        other.rigidbody.AddForce((-Direction.normalized + Vector3.up) * 4, ForceMode.VelocityChange);
        
        Destroy(other.gameObject,1f);
    }

    public void OnUpdateBlood(Collision other)
    {
        // Config keys are the level plus 1000, so a level-3 top uses entry 1003; damage is the
        // other top's Attack.
        int drag_level = other.gameObject.GetComponent<TuoLuoItem>().drag_level + 1000;
        MainPanel.Instance.OnUpdateBossBlood(DataManager.cfg_tuoluobase[drag_level].Attack);
        // Victory only once stored health is strictly below zero. The dying boss turns its
        // collider off, so contacts in the 0.26 s before it is destroyed count no more kills.
        if (PlayerPrefs.GetFloat(DataEvents.Data_boss_blood) < 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            GameObject shengli = (GameObject)Instantiate(Resources.Load(ResPath.shengli));
            shengli.transform.localPosition = Vector3.zero;
            Destroy(shengli, 3);
            Destroy(this.gameObject, 0.26f);
        }
    }
}
