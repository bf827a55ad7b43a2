// Stand-in for Unity's platform services: time, input, screen, application, device, preferences, log, resources, scenes, camera.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        internal static bool mouseDown;
        internal static float scrollDelta;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0, scrollDelta); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        /// <summary>
        /// Only the left button (0) ever reports a press in this stub; Unity also reports the right
        /// and middle buttons, 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        /// <summary>Only the wheel axis is used: a tenth of the wheel's delta, as Unity's default axis gives.</summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollDelta * 0.1f : 0; }

        internal static void Clear() { mouseDown = false; scrollDelta = 0; touchList.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 in this stub, whereas Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Quitting here only logs and sets EngineHost.QuitRequested; Unity's player closes the
        /// application.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
        /// <summary>
        /// Nothing is opened in this stub, the URL is only logged; Unity hands it to the platform's
        /// browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; internal set; } = "device-" + Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Reset(string path)
        {
            values = new Dictionary<string, int>();
            file = path;
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>
        /// Each SetInt rewrites the whole file at once in this stub, while Unity keeps changes in
        /// memory until PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine("[Exception] " + e); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return EngineHost.assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected set; }
        internal virtual void WaitDone() { isDone = true; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    /// <summary>A pixel is a world unit: screen and world points are the same.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // The first Camera found under the roots is returned whatever its tag; Unity
                // returns the first enabled camera tagged MainCamera.
                foreach (GameObject root in EngineHost.roots.ToArray())
                {
                    Camera c = root.GetComponentInChildren<Camera>();
                    if (c) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen ray meets the rect's plane (nothing is rotated): the point keeps the plane's z.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return worldPoint; }
    }

    /// <summary>Stand-in for the Android activity behind AndroidJavaClass: it answers the activity's getters and the WeChat binding, and logs the rest.</summary>
    public class AndroidJavaObject
    {
        internal string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            object v = methodName == "getOpenUDID" ? SystemInfo.deviceUniqueIdentifier : (object)"android";
            return v is T ? (T)v : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            // WeChat sign-in is not rebuilt: the activity hands back a code of its own, made from the device id.
            if (methodName == "GetVXBangDing" && EngineHost.OnWechatSignIn != null) EngineHost.OnWechatSignIn("wxcode-" + SystemInfo.deviceUniqueIdentifier);
        }

        public T GetStatic<T>(string fieldName) where T : class
        {
            return new AndroidJavaObject(className + "." + fieldName) as T;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
