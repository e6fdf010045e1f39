// Stand-in for Instagram sharing behind the SDK: prints what would be posted.
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class InstagramShare : IShareMediaManager
    {
        public void ShareOnInstagram(string title, string message, Texture2D image, InstagramShareType type)
        {
            var picture = image == null ? "no image" : "image '" + image.name + "'";
            Debug.Log("Instagram: " + type + " \"" + title + "\" " + picture + ": " + message);
        }
    }
}
