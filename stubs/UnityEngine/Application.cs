// Stand-in for Unity's Application, Screen, SystemInfo, QualitySettings, ColorUtility and ScreenCapture (UnityEngine): a 1080x1920 phone.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.game"; } }
        public static string productName { get { return "Game"; } }

        /// <summary>
        /// Unity opens the address in the system's browser or handler; this stub only prints it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public static class SystemInfo
    {
        public static bool supportsVibration { get { return true; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color c) { return ToHtmlStringRGBA(c).Substring(0, 6); }

        public static string ToHtmlStringRGBA(Color c)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        static int Byte(float v) { return (int)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f); }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn headless: the capture is a blank texture of the screen's size.
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height) { name = "Screenshot" };
        }
    }
}
