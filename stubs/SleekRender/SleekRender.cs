// Stand-in for SleekRender (SleekRender): the post-process switch and its settings' colorize value; nothing is drawn.
using System;
using UnityEngine;

namespace SleekRender
{
    public class SleekRenderPostProcess : Behaviour { }

    [Serializable]
    public class SleekRenderSettings
    {
        public Color32 colorize;
    }
}
