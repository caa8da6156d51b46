// Stand-in for FairyGUI: text fields, buttons, loaders, lists, progress bars and other widgets (nothing is drawn).
using System.Collections.Generic;

namespace FairyGUI
{
    public class TextFormat
    {
        public string font;
        public int size = 12;
    }

    public class GTextField : GObject
    {
        string _text = string.Empty;
        public override string text { get => _text; set => _text = value ?? string.Empty; }
        public TextFormat textFormat { get; set; } = new TextFormat { font = UIConfig.defaultFont };
        public AutoSizeType autoSize;
        public AlignType align;
    }

    public class GRichTextField : GTextField { }

    public class GTextInput : GTextField
    {
        EventListener _onChanged;
        public EventListener onChanged => _onChanged ??= new EventListener(this, "onChanged");
    }

    public class GImage : GObject { }

    public class GLoader : GObject
    {
        public string url { get; set; }
        public AlignType align;
        public VertAlignType verticalAlign;
        public FillType fill;
        public bool autoSize;
    }

    public class GButton : GComponent
    {
        public string title { get; set; }
        public override string text { get => title; set => title = value; }
        public string icon { get; set; }
        // Set in the editor: a click switches the parent's controller to this page (pages are known by name here).
        public Controller relatedController;
        public string relatedPageId;
        public GButton() { onClick.Add(() => { if (relatedController != null) relatedController.selectedPage = relatedPageId; }); }
    }

    public class GComboBox : GComponent
    {
        public int selectedIndex { get; set; }
    }

    public class GProgressBar : GComponent
    {
        public double value { get; set; }
    }

    public class GList : GComponent
    {
        public string defaultItem;
        public int lineCount, columnCount;
        Dictionary<string, Stack<GObject>> pool = new Dictionary<string, Stack<GObject>>();
        EventListener _onClickItem;
        ScrollPane _scrollPane;

        public EventListener onClickItem => _onClickItem ??= new EventListener(this, "onClickItem");
        public ScrollPane scrollPane => _scrollPane ??= new ScrollPane(this);

        public GObject AddItemFromPool() => AddItemFromPool(null);

        public GObject AddItemFromPool(string url)
        {
            url ??= defaultItem;
            return AddChild(pool.TryGetValue(url, out var s) && s.Count > 0 ? s.Pop() : UIPackage.CreateObjectFromURL(url));
        }

        public void RemoveChildToPoolAt(int index)
        {
            var child = RemoveChildAt(index);
            if (!pool.TryGetValue(child.resourceURL, out var s)) pool[child.resourceURL] = s = new Stack<GObject>();
            s.Push(child);
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0) RemoveChildToPoolAt(numChildren - 1);
        }

        public int numItems
        {
            get => numChildren;
            // Items are only added from the pool or pooled away, and no item renderer is called;
            // in FairyGUI, setting numItems calls itemRenderer for each index.
            set
            {
                while (numChildren < value) AddItemFromPool();
                while (numChildren > value) RemoveChildToPoolAt(numChildren - 1);
            }
        }

        void ClickItem(EventContext context) { onClickItem.Call(context.sender); }

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            child.onClick.Add(ClickItem);
            return child;
        }

        public override GObject RemoveChildAt(int index, bool dispose = false)
        {
            GetChildAt(index).onClick.Remove(ClickItem);
            return base.RemoveChildAt(index, dispose);
        }

        public override void Dispose()
        {
            foreach (var s in pool.Values) foreach (var o in s) o.Dispose();
            pool.Clear();
            base.Dispose();
        }
    }

    public class ScrollPane : EventDispatcher
    {
        readonly GList owner;
        int _pageX;
        EventListener _onScroll;

        public ScrollPane(GList owner) { this.owner = owner; }

        public EventListener onScroll => _onScroll ??= new EventListener(this, "onScroll");

        int perPage => System.Math.Max(1, owner.lineCount) * System.Math.Max(1, owner.columnCount);
        /// <summary>
        /// Pages are counted from items rather than from content and view sizes as in FairyGUI;
        /// e.g. 7 items with lineCount 2 and columnCount 3 give 6 per page and (7 + 5) / 6 = 2
        /// pages.
        /// </summary>
        public int pageCount => System.Math.Max(1, (owner.numItems + perPage - 1) / perPage);

        public int currentPageX
        {
            get => _pageX;
            set
            {
                value = System.Math.Clamp(value, 0, pageCount - 1);
                if (value == _pageX) return;
                _pageX = value;
                onScroll.Call();
            }
        }
    }
}
