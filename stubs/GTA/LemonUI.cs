// Stand-in for the LemonUI menu library: menus in a pool, navigated by the world model's menu input and drawn through it.
using System;
using System.Collections.Generic;
using System.Text;
using GTA;

namespace LemonUI
{
    using LemonUI.Menus;

    public class ObjectPool
    {
        private readonly List<NativeMenu> _menus = new List<NativeMenu>();

        public bool AreAnyVisible => _menus.Exists(m => m.Visible);

        public void Add(NativeMenu menu) => _menus.Add(menu);

        public void HideAll() => _menus.ForEach(m => m.Visible = false);

        /// <summary>Called each tick: the first open menu takes the waiting input, then the open menus are drawn.</summary>
        public void Process()
        {
            var open = _menus.Find(m => m.Visible);
            // Takes one queued input per tick from the world model, where LemonUI reads the game's
            // controls itself.
            if (open != null && WorldModel.MenuInputs.Count > 0) open.Handle(WorldModel.MenuInputs.Dequeue());
            foreach (var menu in _menus)
            {
                // Drawing only appends text for the world model's DrawnMenu, unlike LemonUI, which
                // draws the menu on screen.
                if (menu.Visible) WorldModel.DrawMenu(menu.Draw());
            }
        }
    }
}

namespace LemonUI.Menus
{
    public class NativeItem
    {
        public NativeItem(string title, string description = "")
        {
            Title = title;
            Description = description;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler Activated;

        internal virtual void Activate()
        {
            if (Enabled) Activated?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void Step(int direction)
        {
        }

        internal virtual string Text => Enabled ? Title : $"({Title})";
    }

    public class NativeSliderItem : NativeItem
    {
        private int _value;

        public NativeSliderItem(string title, int maximum, int value) : base(title)
        {
            Maximum = maximum;
            _value = value;
        }

        public int Maximum { get; }
        public event EventHandler ValueChanged;

        public int Value
        {
            get => _value;
            set
            {
                int clamped = System.Math.Max(0, System.Math.Min(Maximum, value));
                if (clamped == _value) return;
                _value = clamped;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override void Step(int direction) => Value += direction;

        internal override string Text => $"{Title} <{Value}/{Maximum}>";
    }

    public class NativeSubmenuItem : NativeItem
    {
        private readonly NativeMenu _menu;
        private readonly NativeMenu _parent;

        public NativeSubmenuItem(NativeMenu menu, NativeMenu parent) : base(menu.Title, menu.Subtitle)
        {
            _menu = menu;
            _parent = parent;
        }

        internal override void Activate()
        {
            base.Activate();
            _parent.Visible = false;
            _menu.Visible = true;
        }

        internal override string Text => Title + " >";
    }

    public class NativeMenu
    {
        public NativeMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public string Title { get; }
        public string Subtitle { get; }
        public bool Visible { get; set; }
        public List<NativeItem> Items { get; } = new List<NativeItem>();
        public int SelectedIndex { get; private set; }
        public NativeMenu Parent { get; private set; }

        public void Add(NativeItem item) => Items.Add(item);

        public NativeSubmenuItem AddSubMenu(NativeMenu menu)
        {
            var item = new NativeSubmenuItem(menu, this);
            menu.Parent = this;
            Items.Add(item);
            return item;
        }

        public void Clear()
        {
            Items.Clear();
            SelectedIndex = 0;
        }

        internal void Handle(MenuControl control)
        {
            var selected = SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
            switch (control)
            {
                case MenuControl.Up:
                case MenuControl.Down:
                    if (Items.Count > 0) SelectedIndex = (SelectedIndex + (control == MenuControl.Up ? Items.Count - 1 : 1)) % Items.Count;
                    break;
                case MenuControl.Left:
                    selected?.Step(-1);
                    break;
                case MenuControl.Right:
                    selected?.Step(1);
                    break;
                case MenuControl.Enter:
                    selected?.Activate();
                    break;
                case MenuControl.Back:
                    Visible = false;
                    if (Parent != null) Parent.Visible = true;
                    break;
            }
        }

        internal string Draw()
        {
            var text = new StringBuilder($"[{Title}] {Subtitle}\n");
            for (int i = 0; i < Items.Count; i++)
            {
                text.Append(i == SelectedIndex ? " > " : "   ").Append(Items[i].Text).Append('\n');
            }
            return text.ToString();
        }
    }
}
