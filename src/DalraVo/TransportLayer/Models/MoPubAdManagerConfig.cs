/*
 * Ad unit id lists per ad format; Serializable lets JsonUtility fill these public fields from the
 * AdUnits data file.
 */
using System;
using System.Collections.Generic;

namespace DalraVo.TransportLayer.Models
{
    [Serializable]
    public class AdUnit
    {
        public string id;
    }

    [Serializable]
    public class MoPubAdManagerConfig
    {
        public List<AdUnit> BannerAdUnits = new List<AdUnit>();
        public List<AdUnit> InterstitialAdUnits = new List<AdUnit>();
        public List<AdUnit> RewardedAdUnits = new List<AdUnit>();
    }
}
