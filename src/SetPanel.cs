/*
 * Settings panel whose sound and vibration toggles are saved as ints in PlayerPrefs. The saved
 * value is the inverse of the button: a selected button saves 0. For sound, 1 plays the audio, so
 * a missing key (read as 0) starts with both buttons selected and the sound stopped.
 * OnChangeAudioVitate derives the buttons and playback from the saved values on every toggle and
 * each time the panel is shown.
 */
using FairyGUI;
using UnityEngine;

public class SetPanel : BasePanel
{
    public SetPanel(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
    }
    GButton btn_audio;
    GButton btn_vitate;
    protected override void OnInitPanel()
    {
        contentPane.GetChild("btn_close").onClick.Add(() =>
        {
            ToOtherPanel(UIPanelType.MainUI);
        });
        btn_audio= contentPane.GetChild("btn_audio").asButton;
        btn_vitate = contentPane.GetChild("btn_vitate").asButton;
        btn_audio.onChanged.Add(() => { 
        
            Debug.Log("btn_audio= " + btn_audio.selected);
            // Selected saves 0, which OnChangeAudioVitate turns into StopAudio.
            PlayerPrefs.SetInt(DataEvents.Data_audio_state, btn_audio.selected ? 0: 1);
            OnChangeAudioVitate();
        });
        btn_vitate.onChanged.Add(() => {

            Debug.Log("btn_vitate= " + btn_vitate.selected);
            PlayerPrefs.SetInt(DataEvents.Data_vitate_state, btn_vitate.selected ? 0 : 1);
            OnChangeAudioVitate();
        });
    }
    protected override void OnShown()
    {
        OnScaleShow();
        OnChangeAudioVitate();
        AdsManager.Instance.UI_ShowBanner();
    }
    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }
    /// <summary>
    /// The saved values are the source of truth: the buttons are reset from them, so button state
    /// and PlayerPrefs cannot drift apart.
    /// </summary>
    void OnChangeAudioVitate() {
        if (PlayerPrefs.GetInt(DataEvents.Data_audio_state) == 1)
        {
            btn_audio.selected = false;
            GameManager.Instance.audioSourceManager.PlayAudio();
        }
        else {
            btn_audio.selected = true;
            GameManager.Instance.audioSourceManager.StopAudio();
        }

        // The vibration value only sets the button here; nothing in this panel acts on it.
        if (PlayerPrefs.GetInt(DataEvents.Data_vitate_state) == 1)
        {
            btn_vitate.selected = false;
           
        }
        else
        {
            btn_vitate.selected = true;
           
        }
    }
}
