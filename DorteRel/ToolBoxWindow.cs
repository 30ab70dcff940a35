using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DorteRel
{
    /// <summary>
    /// Toolbox pane: lists the placeable screen elements. A chosen element is placed by clicking or
    /// dragging out a rectangle on the design surface, or at once by double-clicking it.
    /// </summary>
    public class ToolBoxWindow : DockContent
    {
        public ToolboxService ToolBox = new ToolboxService();

        public ToolBoxWindow()
        {
            ToolBox.Dock = DockStyle.Fill;
            Controls.Add(ToolBox);
            Text = TabText = "工具箱";
            HideOnClose = true;
            ShowHint = DockState.DockLeft;
        }
    }

    /// <summary>
    /// The designer's IToolboxService: a list whose first entry is the pointer (no element chosen),
    /// followed by one ToolboxItem per screen element type.
    /// </summary>
    public class ToolboxService : ListBox, IToolboxService
    {
        private const string Pointer = "指针";

        /// <summary>Designer host of the screen being edited; double-click places elements on it.</summary>
        public IDesignerHost DesignerHost { get; set; }

        public ToolboxService()
        {
            // The pointer entry must stay at index 0. SetSelectedToolboxItem(null) and
            // SelectedToolboxItemUsed select index 0, and it is a string, so
            // GetSelectedToolboxItem returns null for it.
            Items.Add(Pointer);
            Add(typeof(Library.Button), "按钮"); Add(typeof(Library.Lable), "标签"); Add(typeof(Library.TextBox), "文本框");
            Add(typeof(Library.RichTextBox), "多行文本"); Add(typeof(Library.PictureBox), "图片"); Add(typeof(Library.Ellipse), "椭圆");
            Add(typeof(Library.Rectangles), "矩形"); Add(typeof(Library.Arc), "圆弧"); Add(typeof(Library.Bezier), "贝塞尔曲线");
            Add(typeof(Library.RadioButton), "单选按钮"); Add(typeof(Library.Pie), "扇形"); Add(typeof(Library.Polygon), "多边形");
            Add(typeof(Library.Lines), "直线"); Add(typeof(Library.RotaryImage), "旋转图片"); Add(typeof(Library.AlarmList), "报警列表");
            Add(typeof(Library.Switch), "开关"); Add(typeof(Library.Date), "日期"); Add(typeof(Library.Led), "指示灯");
            Add(typeof(Library.Scale), "刻度"); Add(typeof(Meters.Meter), "仪表"); Add(typeof(Library.Curve), "曲线");
            Add(typeof(Report.Report), "报表"); Add(typeof(Temperature.Temperature), "温度计");
            // Starting on the pointer means a click on the surface selects rather than places
            // until an element is chosen.
            SelectedIndex = 0;
            DoubleClick += delegate
            {
                ToolboxItem tool = SelectedItem as ToolboxItem;
                // With no host, or when the root designer is not an IToolboxUser, a double-click
                // does nothing.
                IToolboxUser user = DesignerHost == null ? null : DesignerHost.GetDesigner(DesignerHost.RootComponent) as IToolboxUser;
                if (tool != null && user != null)
                    user.ToolPicked(tool);
            };
        }

        private void Add(Type type, string name)
        {
            ToolboxItem item = new ToolboxItem(type);
            item.DisplayName = name;
            Items.Add(item);
        }

        /// <summary>
        /// The list holds ToolboxItem objects; this shows their DisplayName. The pointer string is
        /// formatted as usual.
        /// </summary>
        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            ToolboxItem item = e.ListItem as ToolboxItem;
            if (item != null)
                e.Value = item.DisplayName;
            base.OnFormat(e);
        }

        public ToolboxItem GetSelectedToolboxItem() { return SelectedItem as ToolboxItem; }
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) { return GetSelectedToolboxItem(); }
        /// <summary>
        /// Items.IndexOf gives -1 for an item not in the list, which leaves nothing selected rather
        /// than the pointer.
        /// </summary>
        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) { SelectedIndex = toolboxItem == null ? 0 : Items.IndexOf(toolboxItem); }
        /// <summary>
        /// Called by the designer after placing an element; going back to the pointer stops the
        /// next click from placing another one.
        /// </summary>
        public void SelectedToolboxItemUsed() { SelectedIndex = 0; }

        /// <summary>
        /// Returning false for the pointer leaves the designer's own cursor; a chosen element shows
        /// a cross.
        /// </summary>
        public bool SetCursor()
        {
            if (GetSelectedToolboxItem() == null)
                return false;
            Cursor.Current = Cursors.Cross;
            return true;
        }

        public ToolboxItemCollection GetToolboxItems()
        {
            ArrayList list = new ArrayList();
            // The pointer string is skipped, so only real elements are reported.
            foreach (object o in Items)
                if (o is ToolboxItem)
                    list.Add(o);
            return new ToolboxItemCollection((ToolboxItem[])list.ToArray(typeof(ToolboxItem)));
        }
        /// <summary>
        /// Categories and hosts are ignored: every caller gets the same flat list.
        /// </summary>
        public ToolboxItemCollection GetToolboxItems(string category) { return GetToolboxItems(); }
        public ToolboxItemCollection GetToolboxItems(IDesignerHost host) { return GetToolboxItems(); }
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) { return GetToolboxItems(); }

        /// <summary>
        /// DataObject stores the item under its type's full name, so DeserializeToolboxItem finds
        /// it with typeof(ToolboxItem); the items built by Add are of exactly that type.
        /// </summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem) { return new DataObject(toolboxItem); }
        public ToolboxItem DeserializeToolboxItem(object serializedObject)
        {
            IDataObject data = serializedObject as IDataObject;
            return data == null ? null : data.GetData(typeof(ToolboxItem)) as ToolboxItem;
        }
        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) { return DeserializeToolboxItem(serializedObject); }
        public bool IsToolboxItem(object serializedObject) { return DeserializeToolboxItem(serializedObject) != null; }
        public bool IsToolboxItem(object serializedObject, IDesignerHost host) { return IsToolboxItem(serializedObject); }
        public bool IsSupported(object serializedObject, IDesignerHost host) { return IsToolboxItem(serializedObject); }
        /// <summary>
        /// Filter attributes are ignored; any ToolboxItem data counts as supported.
        /// </summary>
        public bool IsSupported(object serializedObject, ICollection filterAttributes) { return IsToolboxItem(serializedObject); }

        public void AddToolboxItem(ToolboxItem toolboxItem) { Items.Add(toolboxItem); }
        public void AddToolboxItem(ToolboxItem toolboxItem, string category) { AddToolboxItem(toolboxItem); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { AddToolboxItem(toolboxItem); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { AddToolboxItem(toolboxItem); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem) { Items.Remove(toolboxItem); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) { RemoveToolboxItem(toolboxItem); }

        /// <summary>
        /// There are no categories, and the creator methods store nothing, so only data holding a
        /// ToolboxItem is recognised.
        /// </summary>
        public CategoryNameCollection CategoryNames { get { return new CategoryNameCollection(new string[0]); } }
        public string SelectedCategory { get { return ""; } set { } }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format) { }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { }
        public void RemoveCreator(string format) { }
        public void RemoveCreator(string format, IDesignerHost host) { }
        /// <summary>
        /// Explicit implementation routed to Control.Refresh, which redraws the list.
        /// </summary>
        void IToolboxService.Refresh() { Refresh(); }
    }
}
