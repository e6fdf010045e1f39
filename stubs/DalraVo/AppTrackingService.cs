// Stand-in for the app tracking (attribution) service behind the SDK: initializes at once and prints each event.
using System;
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class AppTrackingService : IAppTrackingManager
    {
        private bool initialized;

        public event Action OnInitialized;

        public void Initialize()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("AppTracking: initialized");
            OnInitialized?.Invoke();
        }

        public void TrackEvent(string name) => Debug.Log("AppTracking: event " + name);

        public void TrackEvent(string name, int value) => Debug.Log("AppTracking: event " + name + " = " + value);
    }
}
