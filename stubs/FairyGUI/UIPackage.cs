// Stand-in for FairyGUI's packages, object factory, tweens and stage: views are read from
// Resources/UI/<Package>.xml (plain elements, see the README), tweens are stepped by Host's frames,
// and the stage can be searched, clicked and printed for the player program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public static class UIPackage
    {
        private static readonly Dictionary<string, XElement> packages = new Dictionary<string, XElement>();

        public static void AddPackage(string path)
        {
            var xml = XElement.Parse(Resources.Load<TextAsset>(path).text);
            packages[(string)xml.Attribute("name")] = xml;
        }

        private static XElement Item(string pkg, string item) =>
            packages.TryGetValue(pkg, out var p) ? p.Elements().FirstOrDefault(e => (string)e.Attribute("name") == item) : null;

        public static GObject CreateObject(string pkg, string item) => Item(pkg, item) is XElement e ? Build(e, pkg) : null;

        public static object GetItemAssetByURL(string url)
        {
            var parts = url.Substring("ui://".Length).Split('/');
            return Item(parts[0], parts[1]) is XElement e && e.Name.LocalName == "sound" ? new NAudioClip(parts[1]) : null;
        }

        /// <summary>Builds an element and its children; a top-level item registered as an
        /// extension is made as that class, and ConstructFromXML runs once its children exist.</summary>
        internal static GObject Build(XElement e, string pkg)
        {
            string name = (string)e.Attribute("name") ?? "";
            string url = "ui://" + pkg + "/" + name;
            bool top = e.Parent?.Name.LocalName == "package";
            // Extensions apply only to top-level package items here; FairyGUI also applies them to
            // a component item used as a child of another component.
            GObject obj = top && UIObjectFactory.extensions.TryGetValue(url, out var type) ? (GObject)Activator.CreateInstance(type)
                : e.Name.LocalName switch
                {
                    "button" => new GButton(),
                    "text" => new GTextField(),
                    "image" => new GImage(),
                    "loader" => new GLoader(),
                    "graph" => new GGraph(),
                    "progress" => new GProgressBar(),
                    "list" => new GList { template = Item(pkg, (string)e.Attribute("item")), package = pkg },
                    _ => new GComponent()
                };
            obj.name = name;
            if (top) obj.resourceURL = url;
            obj.width = (float?)e.Attribute("width") ?? obj.width;
            obj.height = (float?)e.Attribute("height") ?? obj.height;
            obj.visible = (string)e.Attribute("visible") != "false";
            if (obj is GButton b) b.isCheck = (string)e.Attribute("mode") == "check";
            if (obj is GComponent com)
            {
                foreach (var c in e.Elements())
                {
                    string cname = (string)c.Attribute("name");
                    if (c.Name.LocalName == "controller") com.controllers.Add(new Controller { name = cname });
                    else if (c.Name.LocalName == "transition") com.transitions.Add(new Transition { name = cname, duration = (float?)c.Attribute("duration") ?? 0.3f });
                    else com.AddChild(Build(c, pkg));
                }
            }
            if ((string)e.Attribute("text") is string text) obj.text = text;
            if (obj is GComponent built) built.ConstructFromXML(new Utils.XML(e));
            return obj;
        }
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();
        public static void SetPackageItemExtension(string url, Type type) => extensions[url] = type;
    }

    public enum EaseType { Linear, BounceOut }
    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);

    public struct TweenValue
    {
        public float x, y, z;
        public Vector2 vec2 => new Vector2(x, y);
    }

    public class GTweener
    {
        private readonly Vector3 start, end;
        private readonly float duration;
        private float elapsed;
        private GTweenCallback onComplete;
        private GTweenCallback1 onUpdate;
        public TweenValue value;

        internal GTweener(Vector3 start, Vector3 end, float duration)
        {
            this.start = start; this.end = end; this.duration = duration;
            value = new TweenValue { x = start.x, y = start.y, z = start.z };
            Host.AddTween(Step);
        }

        public GTweener OnComplete(GTweenCallback callback) { onComplete = callback; return this; }
        public GTweener OnUpdate(GTweenCallback1 callback) { onUpdate = callback; return this; }
        /// <summary>
        /// The ease is ignored, so every tween here is linear; FairyGUI applies the chosen curve.
        /// </summary>
        public GTweener SetEase(EaseType ease) => this;

        private bool Step(float dt)
        {
            elapsed += dt;
            var v = Vector3.Lerp(start, end, duration <= 0 ? 1 : elapsed / duration);
            value = new TweenValue { x = v.x, y = v.y, z = v.z };
            onUpdate?.Invoke(this);
            if (elapsed + 1e-4f < duration) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class GTween
    {
        public static GTweener DelayedCall(float delay) => new GTweener(Vector3.zero, Vector3.zero, delay);
        public static GTweener To(float start, float end, float duration) => new GTweener(new Vector3(start, 0, 0), new Vector3(end, 0, 0), duration);
        public static GTweener To(Vector3 start, Vector3 end, float duration) => new GTweener(start, end, duration);
    }

    /// <summary>
    /// Find, Click and Dump are not part of FairyGUI's Stage.
    /// </summary>
    public class Stage
    {
        public static readonly Stage inst = new Stage();
        public float soundVolume = 1f;

        /// <summary>One frame of the UI: OnUpdate of every component on stage.</summary>
        public static void Update() => GRoot.inst.Update();

        private static IEnumerable<GObject> Visible(GObject o)
        {
            if (!o.visible || o.isDisposed) yield break;
            if (o is GComponent c)
                foreach (var child in c.Ordered.Reverse())
                    foreach (var v in Visible(child)) yield return v;
            yield return o;
        }

        /// <summary>The topmost visible object on stage at a dotted name path; a number under a
        /// list is a row.</summary>
        public static GObject Find(string path)
        {
            var parts = path.Split('.');
            foreach (var first in Visible(GRoot.inst).Where(o => o.name == parts[0]))
            {
                GObject cur = first;
                foreach (var part in parts.Skip(1))
                    cur = cur is GList l && int.TryParse(part, out int row) ? row < l.numChildren ? l.GetChildAt(row) : null
                        : (cur as GComponent)?.GetChild(part) is GObject c && c.visible ? c : null;
                if (cur != null) return cur;
            }
            return null;
        }

        /// <summary>A finger tap: a check button toggles, then onClick runs. False when disabled.</summary>
        public static bool Click(GObject o)
        {
            if (!o.enabled) return false;
            // The button sound is only logged here rather than played as FairyGUI does.
            if (UIConfig.buttonSound != null && inst.soundVolume > 0 && o is GButton) Debug.Log("ui sound " + UIConfig.buttonSound.name);
            if (o is GButton b && b.isCheck) { b.selected = !b.selected; Host.Guard(b.onChanged.Call); }
            Host.Guard(o.onClick.Call);
            return true;
        }

        /// <summary>Every visible object on stage with its text, title or value, one a line.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            void Walk(GObject o, int depth)
            {
                if (!o.visible || o.isDisposed || (o.name == "title" && o.parent is GButton)) return;
                if (o is Window w) { Walk(w.contentPane, depth); return; }
                sb.Append(' ', depth * 2).Append(o.name);
                if (o.resourceURL != null) sb.Append(" <").Append(o.resourceURL).Append('>');
                if (!string.IsNullOrEmpty(o.Value)) sb.Append(" = ").Append(o.Value);
                if (!o.enabled) sb.Append(" (disabled)");
                if (o is GComponent c)
                {
                    foreach (var ctl in c.controllers) sb.Append(" [").Append(ctl.name).Append('=').Append(ctl.selectedIndex).Append(']');
                    sb.Append('\n');
                    foreach (var child in c.Ordered) Walk(child, depth + 1);
                }
                else sb.Append('\n');
            }
            foreach (var child in GRoot.inst.Ordered) Walk(child, 0);
            return sb.ToString();
        }
    }
}
