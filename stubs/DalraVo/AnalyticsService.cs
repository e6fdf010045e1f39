// Stand-in for the analytics service behind the SDK: prints each event and dimension it is given.
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class AnalyticsService : IAnalyticsManager
    {
        public void SendEvent(string name) => Debug.Log("Analytics: event " + name);

        public void SendEvent(string name, float value) => Debug.Log("Analytics: event " + name + " = " + value);

        public void LogDesignEvent(string eventId) => Debug.Log("Analytics: design " + eventId);

        public void LogDesignEvent(string eventId, float value) => Debug.Log("Analytics: design " + eventId + " = " + value);

        public void SetCustomDimension(string dimension, string value) =>
            Debug.Log("Analytics: dimension " + dimension + " = " + value);
    }
}
