// Stand-in for FairyGUI's display objects (GObject, GComponent, GButton, GList, Window, GRoot …):
// a UI tree that is laid out and clicked, not drawn. Views come from Resources/UI/<Package>.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FairyGUI.Utils
{
    public class XML
    {
        public readonly System.Xml.Linq.XElement element;
        public XML(System.Xml.Linq.XElement element) { this.element = element; }
    }
}

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate void PlayCompleteCallback();
    public enum RelationType { Width, Height, Size }

    public class EventListener
    {
        private readonly List<EventCallback0> callbacks = new List<EventCallback0>();
        public void Add(EventCallback0 callback) => callbacks.Add(callback);
        public void Set(EventCallback0 callback) { callbacks.Clear(); callbacks.Add(callback); }
        public void Call() { foreach (var c in callbacks.ToList()) c(); }
    }

    public class GObject
    {
        public string name = "";
        public string resourceURL;
        public GComponent parent;
        public float x, y, z, width = 100, height = 40;
        public Vector2 scale = Vector2.one;
        public bool visible = true, enabled = true, isDisposed;
        public int sortingOrder;
        private string _text = "";
        public readonly EventListener onClick = new EventListener(), onChanged = new EventListener();

        public Vector3 position { get => new Vector3(x, y, z); set { x = value.x; y = value.y; z = value.z; } }
        public Vector2 size { get => new Vector2(width, height); set => SetSize(value.x, value.y); }
        public float actualWidth => width * scale.x;
        public virtual string text { get => _text; set => _text = value ?? ""; }
        public virtual string icon { get; set; }
        public bool onStage => this == GRoot.inst || (parent != null && parent.onStage);

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLoader asLoader => this as GLoader;
        public GList asList => this as GList;
        public GProgressBar asProgress => this as GProgressBar;
        public GImage asImage => this as GImage;
        public GGraph asGraph => this as GGraph;
        public GTextField asTextField => this as GTextField;

        public void SetSize(float w, float h) { width = w; height = h; }
        /// <summary>
        /// AddRelation does nothing here; in FairyGUI it keeps this object's size or position
        /// following the target's.
        /// </summary>
        public void AddRelation(GObject target, RelationType type) { }
        public void MakeFullScreen() => SetSize(GRoot.inst.width, GRoot.inst.height);

        /// <summary>
        /// Only the x and y offsets of each ancestor are summed here; FairyGUI's conversion also
        /// applies scale and rotation.
        /// </summary>
        public Vector2 LocalToGlobal(Vector2 p) => parent == null ? p + new Vector2(x, y) : parent.LocalToGlobal(p + new Vector2(x, y));
        public Vector2 GlobalToLocal(Vector2 p) => p - LocalToGlobal(Vector2.zero);
        public Rect TransformRect(Rect rect, GObject targetSpace)
        {
            var p = targetSpace.GlobalToLocal(LocalToGlobal(rect.position));
            return new Rect(p.x, p.y, rect.width, rect.height);
        }

        public GTweener TweenMove(Vector2 end, float duration) =>
            GTween.To(position, end, duration).OnUpdate(t => { x = t.value.x; y = t.value.y; });
        public GTweener TweenScale(Vector2 end, float duration) =>
            GTween.To(scale, end, duration).OnUpdate(t => scale = t.value.vec2);

        public virtual void Dispose()
        {
            parent?.RemoveChild(this);
            isDisposed = true;
        }

        internal virtual string Value => text;
    }

    public class GTextField : GObject { }

    public class GLoader : GObject
    {
        public string url;
        public Color color = Color.white;
        public override string icon { get => url; set => url = value; }
        internal override string Value => url;
    }

    public class GImage : GObject
    {
        public float fillAmount = 1f;
        internal override string Value => fillAmount.ToString("0.###");
    }

    public class GGraph : GObject
    {
        public GoWrapper nativeObject;
        /// <summary>
        /// Only stores the wrapper; FairyGUI also places the wrapped GameObject inside the graph
        /// for display.
        /// </summary>
        public void SetNativeObject(GoWrapper wrapper) => nativeObject = wrapper;
    }

    public class GoWrapper
    {
        public GameObject gameObject;
        public GoWrapper(GameObject go) { gameObject = go; }
    }

    public class Controller
    {
        public string name;
        public int selectedIndex;
    }

    public class Transition
    {
        public string name;
        public float duration = 0.3f;
        public void Play() => Play(null);
        /// <summary>
        /// Play animates nothing here and only waits duration seconds of Host frames before the
        /// callback; FairyGUI runs the transition's keyframes.
        /// </summary>
        public void Play(PlayCompleteCallback onComplete) => GTween.DelayedCall(duration).OnComplete(() => onComplete?.Invoke());
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren => children.Count;
        public GObject GetChildAt(int index) => children[index];
        public GObject GetChild(string childName) => children.FirstOrDefault(c => c.name == childName);
        public Controller GetController(string n) => controllers.FirstOrDefault(c => c.name == n);
        public Transition GetTransition(string n) => transitions.FirstOrDefault(t => t.name == n);

        public GObject AddChild(GObject child)
        {
            child.parent?.RemoveChild(child);
            child.parent = this;
            children.Add(child);
            return child;
        }

        public void RemoveChild(GObject child)
        {
            if (children.Remove(child)) child.parent = null;
        }

        public virtual void ConstructFromXML(Utils.XML xml) { }
        protected virtual void OnUpdate() { }

        internal void Update()
        {
            if (isDisposed) return;
            Host.Guard(OnUpdate);
            foreach (var c in children.OfType<GComponent>().ToList()) c.Update();
        }

        public override void Dispose()
        {
            foreach (var c in children.ToList()) c.Dispose();
            base.Dispose();
        }

        /// <summary>Children in display order: by sortingOrder, then as added.</summary>
        internal IEnumerable<GObject> Ordered => children.Select((c, i) => (c, i)).OrderBy(p => p.c.sortingOrder).ThenBy(p => p.i).Select(p => p.c);
    }

    public class GButton : GComponent
    {
        public bool isCheck, selected;
        private string _icon;
        public string title
        {
            get => base.text;
            set { base.text = value; if (GetChild("title") is GObject t && t != this) t.text = value; }
        }
        public override string text { get => title; set => title = value; }
        public override string icon
        {
            get => _icon;
            set { _icon = value; if (GetChild("icon") is GLoader l) l.url = value; }
        }
        internal override string Value => isCheck ? (selected ? "selected" : "not selected") : title;
    }

    public class GProgressBar : GComponent
    {
        public double max = 100, value;
        internal override string Value => value.ToString("0.##");
    }

    public class GList : GComponent
    {
        internal System.Xml.Linq.XElement template;
        internal string package;
        public ListItemRenderer itemRenderer;
        private int count;

        /// <summary>
        /// SetVirtual does nothing here, so every item is a real child; in FairyGUI it makes the
        /// list virtual and recycles rendered items.
        /// </summary>
        public void SetVirtual() { }
        public int numItems
        {
            get => count;
            set
            {
                count = value;
                while (children.Count > count) children[children.Count - 1].Dispose();
                while (children.Count < count) AddChild(UIPackage.Build(template, package));
                RefreshVirtualList();
            }
        }
        public void RefreshVirtualList()
        {
            for (int i = 0; i < children.Count; i++) itemRenderer?.Invoke(i, children[i]);
        }
    }

    public class Window : GComponent
    {
        private GComponent _contentPane;
        private bool inited;
        public bool isShowing { get; private set; }

        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                AddChild(value);
                SetSize(value.width, value.height);
            }
        }

        public void Show()
        {
            if (isShowing) return;
            GRoot.inst.AddChild(this);
            isShowing = true;
            if (!inited) { inited = true; OnInit(); }
            if (isShowing) OnShown();
        }

        public void Hide()
        {
            if (!isShowing) return;
            GRoot.inst.RemoveChild(this);
            isShowing = false;
            OnHide();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
    }

    public class GRoot : GComponent
    {
        /// <summary>
        /// GRoot keeps a fixed 1080 by 1920 size here; FairyGUI sizes it from the screen and the
        /// content scale factor.
        /// </summary>
        public static readonly GRoot inst = new GRoot { name = "GRoot", width = 1080, height = 1920 };
        /// <summary>
        /// Ignored here; FairyGUI uses it to scale the UI to the design resolution.
        /// </summary>
        public void SetContentScaleFactor(int designWidth, int designHeight, UIContentScaler.ScreenMatchMode mode) { }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth, MatchHeight }
    }

    public class NAudioClip
    {
        public readonly string name;
        public NAudioClip(string name) { this.name = name; }
    }

    public static class UIConfig
    {
        public static NAudioClip buttonSound;
    }
}
