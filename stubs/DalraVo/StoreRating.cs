// Stand-in for the store's rating dialog behind the SDK.
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class StoreRating : IRatingSystem
    {
        public void Rate() => Debug.Log("Rating: store rating dialog opened");
    }
}
