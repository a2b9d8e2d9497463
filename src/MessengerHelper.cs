/*
 * Keeps its object across scene loads and runs Messenger.Cleanup whenever it is disabled.
 */
using UnityEngine;
using FairyGUI;

public sealed class MessengerHelper : MonoBehaviour
{
    void Awake()
    {
        Object.DontDestroyOnLoad(gameObject);
    }

    public void OnDisable()
    {
        Messenger.Cleanup();
    }
}
