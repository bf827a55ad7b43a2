// Stand-in for Unity's UI, events, sprites and audio: the members the game calls; graphics keep the mesh of their last render.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG header; other data gives Unity's 8x8 error texture.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(8, 8);
            Func<int, int> be = i => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
            return new Texture2D(be(16), be(20));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored in this stub, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = "Sprite " + texture.width + "x" + texture.height };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Both play calls do nothing here; Unity starts the clip on the source.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true and plays nothing in this stub, where Unity returns false when there is no
        /// default clip to play.
        /// </summary>
        public bool Play() { return true; }
    }

    /// <summary>A GET through UnityWebRequest; the coroutine that yields it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Networking.UnityWebRequest request;
        readonly AsyncOperation operation;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            operation = request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !operation.isDone; } }
        public string error { get { return request.error; } }
        public Texture2D texture { get { return Texture2D.FromBytes(request.downloadHandler.data); } }
        /// <summary>
        /// The clip holds no audio data, only the URL as its name; Unity decodes the downloaded
        /// audio.
        /// </summary>
        public AudioClip GetAudioClip() { return new AudioClip { name = request.url }; }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            Rect r = sprite.rect;
            float w = sprite.texture.width, h = sprite.texture.height;
            return new Vector4(r.x / w, r.y / h, r.xMax / w, r.yMax / h);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners, plus the persistent calls a scene wires (a target and a method name), which Instantiate remaps to the copy.</summary>
    public abstract class UnityEventBase
    {
        internal class PersistentCall { public Object target; public string method; public object argument; public bool hasArgument; }
        internal List<PersistentCall> calls = new List<PersistentCall>();


        /// <summary>Not Unity API at run time: what the scene file holds for a wired call.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            calls.Add(new PersistentCall { target = target, method = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            calls.Add(new PersistentCall { target = target, method = methodName, argument = argument, hasArgument = true });
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (!call.target) continue;
                foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != call.method) continue;
                    int n = m.GetParameters().Length;
                    if (call.hasArgument && n == 1) EngineHost.Call(call.target, m, new[] { call.argument });
                    else if (!call.hasArgument && hasDynamic && n == 1) EngineHost.Call(call.target, m, new[] { dynamicArgument });
                    else if (!call.hasArgument && n == 0) EngineHost.Call(call.target, m, null);
                    else continue;
                    break;
                }
            }
        }

        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall c in calls)
            {
                copy.calls.Add(new PersistentCall { target = (Object)remap(c.target), method = c.method, argument = c.argument, hasArgument = c.hasArgument });
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera enterEventCamera { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return vertices.Count; } }
        public int currentIndexCount { get { return indices.Count; } }
        public void Clear() { vertices.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) { vertices.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }

    /// <summary>The render step rebuilds a graphic's mesh when its sprite or colour changed.</summary>
    public class Graphic : MonoBehaviour
    {
        Color mColor = Color.white;
        [NonSerialized] internal bool dirty = true;
        [NonSerialized] internal int meshVertices, meshTriangles;

        /// <summary>
        /// Setting a colour marks the graphic dirty even when it equals the current one, as
        /// Image.sprite does too; Unity dirties it only on a change.
        /// </summary>
        public Color color { get { return mColor; } set { mColor = value; dirty = true; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        internal bool customMesh
        {
            get
            {
                MethodInfo m = GetType().GetMethod("OnPopulateMesh", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(VertexHelper) }, null);
                return m.DeclaringType.Assembly != typeof(Graphic).Assembly;
            }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            vh.Clear();
            vh.AddVert(new UIVertex { position = new Vector3(r.xMin, r.yMin), color = color, uv0 = new Vector2(0, 0) });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMin, r.yMax), color = color, uv0 = new Vector2(0, 1) });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMax, r.yMax), color = color, uv0 = new Vector2(1, 1) });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMax, r.yMin), color = color, uv0 = new Vector2(1, 0) });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        internal void Rebuild()
        {
            if (!dirty) return;
            dirty = false;
            VertexHelper vh = new VertexHelper();
            try { OnPopulateMesh(vh); }
            catch (Exception e) { Debug.LogException(e); }
            meshVertices = vh.currentVertCount;
            meshTriangles = vh.currentIndexCount / 3;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite mSprite;
        [NonSerialized] Sprite mOverrideSprite;
        public Sprite sprite { get { return mSprite; } set { mSprite = value; dirty = true; } }
        public Sprite overrideSprite { get { return mOverrideSprite != null ? mOverrideSprite : mSprite; } set { mOverrideSprite = value; dirty = true; } }
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
    }

    /// <summary>Plain metrics: every character is one font size wide.</summary>
    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings) { return (str ?? "").Length * settings.fontSize; }
    }

    public class Text : MaskableGraphic
    {
        string mText = "";
        public int fontSize = 14;
        public string text { get { return mText; } set { mText = value ?? ""; dirty = true; } }
        /// <summary>
        /// Fixed at 1 in this stub; Unity derives it from the canvas scale factor and reference
        /// pixels per unit.
        /// </summary>
        public float pixelsPerUnit { get { return 1; } }
        public TextGenerator cachedTextGeneratorForLayout { get { return new TextGenerator(); } }
        /// <summary>
        /// The extents are ignored and only the font size is carried, where Unity fills the
        /// settings from the text's font, alignment and extents.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) { return new TextGenerationSettings { fontSize = fontSize }; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool mIsOn = true;

        public bool isOn
        {
            get { return mIsOn; }
            set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float mValue;
        /// <summary>
        /// The value is clamped to 0..1 and no change event fires; Unity clamps to the slider's
        /// minValue and maxValue (0 and 1 by default) and invokes onValueChanged.
        /// </summary>
        public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
    }
}
