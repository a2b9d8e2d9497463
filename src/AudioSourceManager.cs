/*
 * Plays background music through GameManager's shared AudioSource and plays one-shot effect clips
 * on temporary sources under an "Audios" object made in the constructor. ReadAudioState pauses or
 * resumes everything from a saved flag, where 1 means on. New effects start only while the music
 * is playing, so a muted game stays silent. FairyGUI's UI sound volume follows the same state: 0
 * when stopped and 0.3 when playing.
 */
using UnityEngine;

/// <summary>
/// 声音相关管理
/// </summary>
public class AudioSourceManager
{
    private Transform parent;

    
    private GameManager _gameManager;

    /// <summary>
    /// Needs gameManager.audioSource to be assigned already, because every other method reads it
    /// through this reference.
    /// </summary>
    public AudioSourceManager(GameManager gameManager)
    {
        _gameManager = gameManager;
        parent = new GameObject("Audios").transform;
    }

    public void ReadAudioState()
    {
        // PlayerPrefs.GetInt returns 0 for a key that is missing, so a fresh install takes the
        // StopAudio branch.
        if (PlayerPrefs.GetInt(DataEvents.Data_audio_state) == 1)
        {
            PlayAudio();
        }
        else
        {
            StopAudio();
        }
    }
    
    /// <summary>
    /// 调节背景音量大小
    /// </summary>
    /// <param name="value"></param>
    public void ChangeVolume(int value)
    {
        // The value is a percentage. For example, 40 becomes 0.4, and dividing by 100f avoids
        // integer division to 0.
        _gameManager.audioSource.volume = value / 100f;
    }

    /// <summary>
    /// 主页播放背景音乐
    /// </summary>
    public void ChangeBGM()
    {
        _gameManager.audioSource.clip = _gameManager.AudioClips[0];
        _gameManager.audioSource.Play();
        _gameManager.audioSource.loop = true;
    }

    /// <summary>
    /// Holds only the latest effect source; each OnPlayClip replaces it, so pause and resume reach
    /// only that clip.
    /// </summary>
    private AudioSource audioSourceClip;

    public void StopAudio()
    {
        // Acts only while the music plays, so calling it again after it has stopped does nothing.
        if (_gameManager.audioSource.isPlaying)
        {
            _gameManager.audioSource.Pause();
            if (audioSourceClip != null)
            {
                audioSourceClip.Pause();
            }
            FairyGUI.Stage.inst.soundVolume = 0f;
            
        }
    }

    public void PlayAudio()
    {
        if (!_gameManager.audioSource.isPlaying)
        {
            _gameManager.audioSource.Play();
            if (audioSourceClip != null)
            {
                audioSourceClip.Play();
            }
            FairyGUI.Stage.inst.soundVolume = 0.3f;
        }
    }

    public void OnPlayClip(string clipPath,float volume)
    {
        if (_gameManager.audioSource.isPlaying)
        {
            // Each call makes a new GameObject, which is destroyed after its clip's length.
            audioSourceClip = new GameObject().AddComponent<AudioSource>();
            audioSourceClip.volume = volume;
            audioSourceClip.clip = Resources.Load<AudioClip>(clipPath);
            audioSourceClip.Play();
            audioSourceClip.transform.SetParent(parent);
            Object.Destroy(audioSourceClip.gameObject,audioSourceClip.clip.length);
        }
    }
}
