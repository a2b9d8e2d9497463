// Stand-in for the NiceVibrations plug-in (MoreMountains.NiceVibrations): there is no device
// here, so a vibration is a log line.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Vibrate() => UnityEngine.Debug.Log("vibrate");
        public static void iOSInitializeHaptics() => UnityEngine.Debug.Log("haptics initialized");
    }
}
