// Stand-in for FairyGUI: GComponent, GRoot, Window, Controller and Transition.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal List<GObject> children = new List<GObject>();
        internal List<Controller> controllers = new List<Controller>();
        internal List<Transition> transitions = new List<Transition>();

        public int numChildren => children.Count;
        public GObject GetChild(string name) => children.Find(c => c.name == name);
        public GObject GetChildAt(int index) => children[index];
        public Controller GetController(string name) => controllers.Find(c => c.name == name);
        public Transition GetTransition(string name) => transitions.Find(t => t.name == name);

        public GObject AddChild(GObject child) => AddChildAt(child, children.Count);

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child.parent == this) { children.Remove(child); children.Insert(Math.Min(index, children.Count), child); return child; }
            child.RemoveFromParent();
            children.Insert(index, child);
            child.parent = this;
            child.displayObject.SetParent(displayObject);
            return child;
        }

        public GObject RemoveChild(GObject child, bool dispose = false)
        {
            int i = children.IndexOf(child);
            if (i >= 0) RemoveChildAt(i, dispose);
            return child;
        }

        public virtual GObject RemoveChildAt(int index, bool dispose = false)
        {
            var child = children[index];
            children.RemoveAt(index);
            // Only the GObject link is cut in this stub. The child's display object stays under
            // this component's, whereas FairyGUI also takes it out of the container.
            child.parent = null;
            if (dispose) child.Dispose();
            return child;
        }

        protected virtual void OnUpdate() { }
        internal void Update() { OnUpdate(); }

        public override void Dispose()
        {
            if (disposed) return;
            foreach (var t in transitions) t.Stop(false, false);
            foreach (var c in children.ToArray()) { c.parent = null; c.Dispose(); }
            children.Clear();
            base.Dispose();
        }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;
        public static GRoot inst => _inst ??= new GRoot { name = "GRoot" };
        public GObject touchTarget { get; internal set; }

        /// <summary>
        /// The stub only copies the design resolution into width and height and ignores
        /// screenMatchMode. FairyGUI computes a scale factor from the screen size.
        /// </summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            width = designResolutionX;
            height = designResolutionY;
        }

        public void ShowWindow(Window win) { AddChild(win); }
        public void HideWindowImmediately(Window win) { RemoveChild(win); }

        public override GObject AddChildAt(GObject child, int index)
        {
            bool added = child.parent != this;
            base.AddChildAt(child, index);
            if (added && child is Window w) w.Added();
            return child;
        }

        public override GObject RemoveChildAt(int index, bool dispose = false)
        {
            var child = GetChildAt(index);
            base.RemoveChildAt(index, false);
            if (child is Window w) w.Removed();
            if (dispose) child.Dispose();
            return child;
        }
    }

    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;

        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane == value) return;
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value != null) AddChild(value);
            }
        }

        public bool isShowing => parent != null;
        public void Show() { GRoot.inst.ShowWindow(this); }
        public void Hide() { if (isShowing) GRoot.inst.HideWindowImmediately(this); }

        internal void Added()
        {
            if (_inited) { OnShown(); return; }
            _inited = true;
            OnInit();
            if (isShowing) OnShown();
        }

        internal void Removed() { OnHide(); }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
    }

    public class Controller : EventDispatcher
    {
        public string name;
        internal List<string> pages;
        int _selectedIndex;
        EventListener _onChanged;

        public Controller(string name, IEnumerable<string> pages) { this.name = name; this.pages = new List<string>(pages); }

        public EventListener onChanged => _onChanged ??= new EventListener(this, "onChanged");
        public int pageCount => pages.Count;

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                if (value > pages.Count - 1) throw new IndexOutOfRangeException("" + value);
                _selectedIndex = value;
                onChanged.Call();
            }
        }

        public string selectedPage
        {
            get => _selectedIndex < 0 || _selectedIndex >= pages.Count ? null : pages[_selectedIndex];
            set { int i = pages.IndexOf(value); if (i >= 0) selectedIndex = i; }
        }
    }

    public delegate void PlayCompleteCallback();

    public class Transition
    {
        internal static List<Transition> active = new List<Transition>();
        public string name;
        internal float duration;
        float remaining;
        PlayCompleteCallback _onComplete;
        bool playing;

        public Transition(string name, float duration) { this.name = name; this.duration = duration; }

        public void Play() => Play(null);

        public void Play(PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            _onComplete = onComplete;
            remaining = duration;
            playing = true;
            active.Add(this);
        }

        /// <summary>
        /// setToComplete is ignored in this stub because nothing is animated. FairyGUI would jump
        /// the animated items to their final values. Only the callback is handled here.
        /// </summary>
        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!playing) return;
            playing = false;
            active.Remove(this);
            var cb = _onComplete;
            _onComplete = null;
            if (processCallback) cb?.Invoke();
        }

        internal void Step(float dt)
        {
            remaining -= dt;
            if (remaining <= 0) Stop(true, true);
        }
    }
}
