// Stand-in for the phone's local notifications behind the SDK: initializing asks permission, which is granted.
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class LocalNotifications : INotificationManager
    {
        private bool initialized;

        public bool IsInitialized() => initialized;

        public void Initialize()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("Notifications: permission granted, initialized");
        }
    }
}
