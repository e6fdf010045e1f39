// Stand-in for the small Unity namespaces the game's files import (SceneManagement, Networking, Rendering, Purchasing): placeholders only, nothing calls into them.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public string url { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
