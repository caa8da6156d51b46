// Stand-in for FairyGUI: GObject, its display object and its tweens (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum AlignType { Left, Center }
    public enum VertAlignType { Top, Middle }
    public enum FillType { None, Scale }
    public enum AutoSizeType { None, Both, Height, Shrink }

    public class GObject : EventDispatcher
    {
        static GObject() { EngineHost.OnFrame += StageHost.Tick; }

        public string name = string.Empty;
        public object data;
        public bool draggable, visible = true, touchable = true;
        public float x, y, width = 100, height = 100, alpha = 1, rotation;
        public Vector2 scale = Vector2.one;
        internal bool disposed;
        public GComponent parent { get; internal set; }
        public PackageItem packageItem { get; internal set; }
        public DisplayObject displayObject { get; protected set; }

        public GObject() { displayObject = new DisplayObject(this); }

        public virtual string text { get; set; }
        public string resourceURL => packageItem == null ? null : "ui://" + packageItem.owner.id + packageItem.id;

        public Vector2 xy { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
        public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
        /// <summary>
        /// The z value is dropped in this stub, unlike FairyGUI, which keeps it on the display
        /// object.
        /// </summary>
        public void SetPosition(float xv, float yv, float zv) { x = xv; y = yv; }
        public void SetScale(float sx, float sy) { scale = new Vector2(sx, sy); }
        /// <summary>
        /// Empty in this stub: the pivot is not stored. In FairyGUI it sets the centre used for
        /// scaling and rotation.
        /// </summary>
        public void SetPivot(float px, float py, bool asAnchor) { }

        EventListener L(ref EventListener f, string type) => f ??= new EventListener(this, type);
        EventListener _click, _over, _out, _dragStart, _drop;
        public EventListener onClick => L(ref _click, "onClick");
        public EventListener onRollOver => L(ref _over, "onRollOver");
        public EventListener onRollOut => L(ref _out, "onRollOut");
        public EventListener onDragStart => L(ref _dragStart, "onDragStart");
        public EventListener onDrop => L(ref _drop, "onDrop");

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GTextField asTextField => this as GTextField;
        public GRichTextField asRichTextField => this as GRichTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GLoader asLoader => this as GLoader;
        public GList asList => this as GList;
        public GProgressBar asProgress => this as GProgressBar;
        public GComboBox asComboBox => this as GComboBox;
        public GImage asImage => this as GImage;

        public virtual void ConstructFromXML(FairyGUI.Utils.XML xml) { }

        public void RemoveFromParent() { parent?.RemoveChild(this); }

        public virtual void Dispose()
        {
            if (disposed) return;
            disposed = true;
            RemoveFromParent();
            RemoveEventListeners();
            displayObject.Dispose();
        }

        public GTweener TweenFade(float endValue, float duration) => new GTweener(alpha, endValue, duration, v => alpha = v, this);
        public GTweener TweenMoveX(float endValue, float duration) => new GTweener(x, endValue, duration, v => x = v, this);
    }

    public class DisplayObject
    {
        GameObject _go;
        internal DisplayObject parent;
        readonly GObject owner;

        public DisplayObject(GObject owner) { this.owner = owner; }
        public DisplayObject(GameObject go) { _go = go; }

        public GameObject gameObject
        {
            get
            {
                // The GameObject is made on first access in this stub and named after the GObject.
                // FairyGUI creates it when the display object is constructed.
                if (_go == null)
                {
                    _go = new GameObject(owner.name.Length > 0 ? owner.name : owner.GetType().Name);
                    if (parent != null) _go.transform.SetParent(parent.gameObject.transform, false);
                    else if (owner is GRoot) UnityEngine.Object.DontDestroyOnLoad(_go);
                }
                return _go;
            }
        }

        public Transform cachedTransform => gameObject.transform;
        public void SetScale(float x, float y) { cachedTransform.localScale = new Vector3(x, y, 1); }

        internal void SetParent(DisplayObject p)
        {
            parent = p;
            if (_go != null && p != null) _go.transform.SetParent(p.gameObject.transform, false);
        }

        internal void Dispose()
        {
            if (_go != null && owner != null) UnityEngine.Object.Destroy(_go);
        }
    }

    public class Container : DisplayObject
    {
        public RenderMode renderMode;
        public bool touchable = true;
        public Container(GameObject go) : base(go) { }
    }

    public class GTweener
    {
        internal static List<GTweener> active = new List<GTweener>();
        float from, to, duration, delay, elapsed;
        readonly Action<float> setter;
        readonly GObject target;

        internal GTweener(float from, float to, float duration, Action<float> setter, GObject target)
        {
            this.from = from; this.to = to; this.duration = duration; this.setter = setter; this.target = target;
            active.Add(this);
        }

        public GTweener SetDelay(float value) { delay = value; return this; }

        internal bool Step(float dt)
        {
            if (target.disposed) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            // The value moves linearly in this stub, whereas FairyGUI's tweens use QuadOut easing
            // by default.
            setter(from + (to - from) * t);
            return t >= 1;
        }
    }
}
