// A stand-in for Unity's engine: screen, time, touches, files, the web request and the attributes
// the game's scripts use. The host (Host.cs) sets the screen, the frame time and the touches.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public static class Screen
    {
        private static int screenWidth = 1920;
        private static int screenHeight = 1080;

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }

        public static void SetResolution(int _width, int _height, bool _fullscreen)
        {
            screenWidth = _width;
            screenHeight = _height;
        }
    }

    public static class Time
    {
        internal static float frameTime;

        public static float deltaTime { get { return frameTime; } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int _index)
        {
            return touches[_index];
        }
    }

    public static class Application
    {
        private static readonly string cachePath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

        public static string temporaryCachePath { get { return cachePath; } }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }
    }

    /// <summary>
    /// Fetches file:// and http(s):// URLs when it is made, so a coroutine that yields it finds it
    /// done. A failed fetch leaves bytes null and sets error.
    /// </summary>
    public class WWW : IDisposable
    {
        private byte[] data;
        private string failure;

        public WWW(string _url)
        {
            try
            {
                Uri uri = new Uri(_url);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage response = client.GetAsync(uri).Result)
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    data = response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        public byte[] bytes { get { return data; } }
        public string error { get { return failure; } }

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string _tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float _min, float _max) { }
    }
}
