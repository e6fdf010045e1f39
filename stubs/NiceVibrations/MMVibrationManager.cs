// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): haptics print the feedback asked for.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        // iOS prepares its haptic generators here; there is nothing to prepare on this device.
        public static void iOSInitializeHaptics() { }
        public static void Haptic(HapticTypes type) { Debug.Log("Haptic: " + type); }
    }
}
