// Stand-in for the Windows-only ActiveX ribbon controls (AxXtremeCommandBars, XtremeCommandBars):
// the ribbon is a plain ToolStrip of buttons, and members that only set looks or layout do nothing.
using System.ComponentModel;
using System.Windows.Forms;
using XtremeCommandBars;

namespace AxXtremeCommandBars
{
    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);

    public class _DCommandBarsEvents_ExecuteEvent
    {
        public CommandBarControl control;

        public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    public class AxCommandBars : ToolStrip, ISupportInitialize
    {
        private XtremeCommandBars.StatusBar statusBar;

        public AxHost.State OcxState { get; set; }
        public object Icons { get; set; }
        public CommandBarsOptions Options = new CommandBarsOptions();
        public ToolTipContext ToolTipContext = new ToolTipContext();
        public PaintManager PaintManager = new PaintManager();
        public RibbonBar ActiveMenuBar { get; private set; }
        public event _DCommandBarsEvents_ExecuteEventHandler Execute;

        public RibbonBar AddRibbonBar(string name)
        {
            return ActiveMenuBar = new RibbonBar(this);
        }

        /// <summary>
        /// Made on first use as a strip at the bottom of the form, hidden until Visible is set.
        /// </summary>
        public XtremeCommandBars.StatusBar StatusBar
        {
            get
            {
                if (statusBar == null)
                {
                    statusBar = new XtremeCommandBars.StatusBar { Visible = false };
                    Parent.Controls.Add(statusBar);
                }
                return statusBar;
            }
        }

        public void EnableCustomization(bool enable) { }
        public void LoadCommandBars(string profile, string app, string key) { }
        public void RecalcLayout() { }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Adds a button or menu item whose click raises Execute with the returned control.
        /// </summary>
        internal CommandBarControl Add(ToolStripItemCollection items, int id, string caption)
        {
            CommandBarControl control = new CommandBarControl { Id = id };
            items.Add(caption).Click += delegate { Execute?.Invoke(this, new _DCommandBarsEvents_ExecuteEvent(control)); };
            return control;
        }
    }

    public class AxImageManager : Control, ISupportInitialize
    {
        public AxImageManager()
        {
            Visible = false;
        }

        public AxHost.State OcxState { get; set; }
        public object Icons { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace XtremeCommandBars
{
    public enum XTPToolTipStyle { xtpToolTipOffice2007 }
    public enum XTPToolTipIcon { xtpToolTipIconNone }
    public enum XTPToolBarFlags { xtpFlagStretched }
    public enum XTPControlType { xtpControlButton }
    public enum XTPKeyboardCuesShow { xtpKeyboardCuesShowWindowsDefault }

    public class CommandBarGalleryItems { }

    public class CommandBarsOptions
    {
        public bool UseDisabledIcons;
        public XTPKeyboardCuesShow KeyboardCuesShow;
        public void SetIconSize(bool large, int width, int height) { }
    }

    public class ToolTipContext
    {
        public XTPToolTipStyle Style;
        public int MaxTipWidth;
        public void ShowTitleAndDescription(bool show, XTPToolTipIcon icon) { }
        public void SetMargin(int left, int top, int right, int bottom) { }
    }

    public class PaintManager
    {
        public void RefreshMetrics() { }
    }

    public class CommandBarControl
    {
        public int Id;
        public int IconId;
        public int Width;
        public int Height;
        public void SetIconSize(int width, int height) { }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBar CommandBar;
    }

    public class CommandBar
    {
        public CommandBarControls Controls;
    }

    public class CommandBarControls
    {
        private readonly AxXtremeCommandBars.AxCommandBars owner;
        private readonly ToolStripItemCollection items;
        private readonly string defaultCaption;

        internal CommandBarControls(AxXtremeCommandBars.AxCommandBars owner, ToolStripItemCollection items, string defaultCaption)
        {
            this.owner = owner;
            this.items = items;
            this.defaultCaption = defaultCaption;
        }

        public CommandBarControl Add(XTPControlType type, int id, string caption, bool temporary, bool beginGroup)
        {
            // type, temporary and beginGroup are ignored here, so no separator is drawn where the
            // ActiveX control starts a new group for beginGroup.
            return owner.Add(items, id, caption == "" ? defaultCaption : caption);
        }
    }

    /// <summary>
    /// Its buttons stand on the ribbon strip itself, captioned with the group's caption when
    /// their own is empty.
    /// </summary>
    public class RibbonGroup : CommandBarControls
    {
        internal RibbonGroup(AxXtremeCommandBars.AxCommandBars owner, string caption) : base(owner, owner.Items, caption) { }
    }

    public class RibbonGroups
    {
        private readonly AxXtremeCommandBars.AxCommandBars owner;

        internal RibbonGroups(AxXtremeCommandBars.AxCommandBars owner)
        {
            this.owner = owner;
        }

        public RibbonGroup AddGroup(string caption, int id)
        {
            return new RibbonGroup(owner, caption);
        }
    }

    public class RibbonTab
    {
        public int Id;
        public RibbonGroups Groups;
    }

    public class RibbonBar
    {
        private readonly AxXtremeCommandBars.AxCommandBars owner;

        internal RibbonBar(AxXtremeCommandBars.AxCommandBars owner)
        {
            this.owner = owner;
        }

        public void EnableDocking(XTPToolBarFlags flags) { }
        public void EnableFrameTheme() { }

        /// <summary>
        /// A drop-down button at the start of the strip; its controls are the drop-down's items.
        /// </summary>
        public CommandBarPopup AddSystemButton()
        {
            ToolStripDropDownButton button = new ToolStripDropDownButton("File");
            owner.Items.Add(button);
            return new CommandBarPopup { CommandBar = new CommandBar { Controls = new CommandBarControls(owner, button.DropDownItems, "") } };
        }

        /// <summary>
        /// The tab is a label on the strip, followed by the buttons of its groups.
        /// </summary>
        public RibbonTab InsertTab(int index, string caption)
        {
            // index is ignored and the label is appended at the end of the strip, while the
            // ActiveX control inserts the tab at that position.
            owner.Items.Add(new ToolStripLabel(caption));
            return new RibbonTab { Groups = new RibbonGroups(owner) };
        }
    }

    public class StatusBar : StatusStrip
    {
        public void AddPane(int id)
        {
            Items.Add(new ToolStripStatusLabel { Name = id.ToString(), BorderSides = ToolStripStatusLabelBorderSides.All });
        }
    }
}
