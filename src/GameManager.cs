/*
 * Persistent game singleton. The first instance survives scene loads, while later copies destroy
 * themselves and return before any setup. Awake loads FairyGUI packages, sets 1080×1920 reference
 * scaling, the button click sound and the UI volume, then builds the UIManager with the main
 * panels. Last, it wraps its own AudioSource in an AudioSourceManager, starts music at 40% volume
 * and applies the saved on/off state.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    [HideInInspector] public bool isInGame; //判断是否在游戏中

    public static GameManager Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    private UIManager currentUiManager;

    //声音播放
    [FormerlySerializedAs("_audioSourceManager")]
    public AudioSourceManager audioSourceManager;

    public AudioSource audioSource;
    public AudioClip[] AudioClips;


    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            MoreMountains.NiceVibrations.MMVibrationManager.iOSInitializeHaptics();
        }
        else
        {
            Destroy(gameObject);
            // The return keeps a duplicate from building a second UI or audio manager before it is
            // destroyed.
            return;
        }

        FairyGUI.UIPackage.AddPackage("UI/Res_Common");
        FairyGUI.UIPackage.AddPackage("UI/AudioClips");
        FairyGUI.GRoot.inst.SetContentScaleFactor(1080, 1920, FairyGUI.UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        FairyGUI.UIConfig.buttonSound = (FairyGUI.NAudioClip)FairyGUI.UIPackage.GetItemAssetByURL("ui://AudioClips/Button");

        FairyGUI.Stage.inst.soundVolume = 0.3f;
        
        if (currentUiManager == null)
        {
            currentUiManager = new UIManager();
            currentUiManager.MainUIManager();
        }

        if (audioSourceManager == null)
        {
            // Must be assigned before the manager is built, since the manager reads this field.
            audioSource = GetComponent<AudioSource>();
            audioSourceManager = new AudioSourceManager(this);
            audioSourceManager.ChangeBGM();
            audioSourceManager.ChangeVolume(40);
            // Runs after ChangeBGM has started playback, so a saved "off" actually pauses, because
            // StopAudio only acts while music is playing.
            audioSourceManager.ReadAudioState();
        }
    }

    /// <summary>
    /// Saves the time of leaving, so offline income counts only the time away.
    /// </summary>
    void OnApplicationQuit()
    {
        DataManager.OnUpdateOfflineTime();
    }
}
