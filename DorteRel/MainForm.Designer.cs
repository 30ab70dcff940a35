using System;
using System.Windows.Forms;

namespace DorteRel
{
    partial class MainForm
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 菜单
            this.NewMenuItem = NewItem("新建(&N)", this.NewMenuItem_Click);
            this.OpenMenuItem = NewItem("打开(&O)", this.OpenMenuItem_Click);
            this.saveToolStripMenuItem = NewItem("保存(&S)", this.saveToolStripMenuItem_Click);
            this.closeToolStripMenuItem = NewItem("退出(&X)", this.closeToolStripMenuItem_Click);
            this.fileToolStripMenuItem = NewItem("文件(&F)", null, this.NewMenuItem, this.OpenMenuItem, this.saveToolStripMenuItem, this.closeToolStripMenuItem);
            // PerformAction picks the edit command by the item's Text.
            this.UndoMenuItem = NewItem("撤销(&U)", this.UndoMenuItem_Click);
            this.RedoMenuItem = NewItem("重做(&R)", this.RedoMenuItem_Click);
            this.CutMenuItem = NewItem("剪切(&T)", this.CutMenuItem_Click);
            this.CopyMenuItem = NewItem("复制(&C)", this.CopyMenuItem_Click);
            this.PasteMenuItem = NewItem("粘贴(&P)", this.PasteMenuItem_Click);
            this.DeleteMenuItem = NewItem("删除(&D)", this.DeleteMenuItem_Click);
            this.SelectAllMenuItem = NewItem("全选(&S)", this.SelectAllMenuItem_Click);
            this.editToolStripMenuItem = NewItem("编辑(&E)", null, this.UndoMenuItem, this.RedoMenuItem, this.CutMenuItem,
                this.CopyMenuItem, this.PasteMenuItem, this.DeleteMenuItem, this.SelectAllMenuItem);
            this.leftToolStripMenuItem = NewItem("左对齐(&L)", this.leftToolStripMenuItem_Click);
            this.centerToolStripMenuItem = NewItem("居中对齐(&C)", this.centerToolStripMenuItem_Click);
            this.rightToolStripMenuItem = NewItem("右对齐(&R)", this.rightToolStripMenuItem_Click);
            this.HorizontalAlignMenuItem = NewItem("水平对齐", null, this.leftToolStripMenuItem, this.centerToolStripMenuItem, this.rightToolStripMenuItem);
            this.topToolStripMenuItem = NewItem("顶端对齐(&S)", this.topToolStripMenuItem_Click);
            this.middlesToolStripMenuItem = NewItem("中间对齐(&M)", this.middlesToolStripMenuItem_Click);
            this.bottomsToolStripMenuItem = NewItem("底部对齐(&B)", this.bottomsToolStripMenuItem_Click);
            this.VerticalAlignMenuItem = NewItem("垂直对齐", null, this.topToolStripMenuItem, this.middlesToolStripMenuItem, this.bottomsToolStripMenuItem);
            this.alignToolStripMenuItem = NewItem("对齐", null, this.HorizontalAlignMenuItem, this.VerticalAlignMenuItem);
            this.moveForwardToolStripMenuItem = NewItem("前移一层(&U)", this.moveForwardToolStripMenuItem_Click);
            this.sendBackwardToolStripMenuItem = NewItem("后移一层(&D)", this.sendBackwardToolStripMenuItem_Click);
            this.FormatMenuItem = NewItem("格式(&O)", null, this.alignToolStripMenuItem, this.moveForwardToolStripMenuItem, this.sendBackwardToolStripMenuItem);
            this.ResourceMenuItem = NewItem("资源管理器", this.ResourceMenuItem_Click);
            this.ToolBoxMenuItem = NewItem("工具箱", this.ToolBoxMenuItem_Click);
            this.ControlBoxMenuItem = NewItem("控制策略工具箱", this.ControlBoxMenuItem_Click);
            this.OutPutMenuItem = NewItem("输出", this.OutPutMenuItem_Click);
            this.PropertyMenuItem = NewItem("属性", this.PropertyMenuItem_Click);
            this.ActionMenuItem = NewItem("动作", this.ActionMenuItem_Click);
            this.EventMenuItem = NewItem("事件", this.EventMenuItem_Click);
            this.ViewMenuItem = NewItem("视图(&V)", null, this.ResourceMenuItem, this.ToolBoxMenuItem, this.ControlBoxMenuItem,
                this.OutPutMenuItem, this.PropertyMenuItem, this.ActionMenuItem, this.EventMenuItem);
            this.SetStartMenuItem = NewItem("设置起始画面", this.SetStartMenuItem_Click);
            this.userStripMenuItem = NewItem("用户管理", null);
            this.设置SToolStripMenuItem = NewItem("设置(&S)", null, this.SetStartMenuItem, this.userStripMenuItem);
            this.BuildToolStripMenuItem = NewItem("编译", null);
            this.RunToolStripMenuItem = NewItem("运行", this.RunToolStripMenuItem_Click);
            this.StopToolStripMenuItem = NewItem("停止", this.StopToolStripMenuItem_Click);
            this.OptimizeToolStripMenuItem = NewItem("优化", null);
            this.仿真MToolStripMenuItem = NewItem("仿真(&M)", null, this.BuildToolStripMenuItem, this.RunToolStripMenuItem, this.StopToolStripMenuItem, this.OptimizeToolStripMenuItem);
            this.AboutMenuItem = NewItem("关于", this.AboutMenuItem_Click);
            this.helpToolStripMenuItem = NewItem("帮助(&H)", null, this.AboutMenuItem);
            this.menuStrip1 = new MenuStrip();
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.editToolStripMenuItem, this.FormatMenuItem,
                this.ViewMenuItem, this.设置SToolStripMenuItem, this.仿真MToolStripMenuItem, this.helpToolStripMenuItem });
            // 工具栏
            this.New = NewButton("新建", this.New_Click);
            this.Open = NewButton("打开", this.Open_Click);
            this.Save = NewButton("保存", this.Save_Click);
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.Undo = NewButton("撤销", this.Undo_Click);
            this.Redo = NewButton("重做", this.Redo_Click);
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.Cut = NewButton("剪切", this.Cut_Click);
            this.Copy = NewButton("复制", this.Copy_Click);
            this.Paste = NewButton("粘贴", this.Paste_Click);
            this.Delete = NewButton("删除", this.Delete_Click);
            this.SelectAll = NewButton("全选", this.SelectAll_Click);
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.AlignLeft = NewButton("左对齐", this.AlignLeft_Click);
            this.AlignCenter = NewButton("居中", this.AlignCenter_Click);
            this.AlignRight = NewButton("右对齐", this.AlignRight_Click);
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.AlignTop = NewButton("顶端", this.AlignTop_Click);
            this.AlignMiddle = NewButton("中间", this.AlignMiddle_Click);
            this.AlignBottom = NewButton("底部", this.AlignBottom_Click);
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.BringForward = NewButton("前移", this.BringForward_Click);
            this.SendBackward = NewButton("后移", this.SendBackward_Click);
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.HomePage = NewButton("起始画面", this.HomePage_Click);
            this.Help = NewButton("关于", this.Help_Click);
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.Build = NewButton("编译", null);
            this.RunFBD = NewButton("运行", this.RunFBD_Click);
            this.StopFBD = NewButton("停止", this.StopFBD_Click);
            this.Optimize = NewButton("优化", null);
            this.toolStrip1 = new ToolStrip();
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.New, this.Open, this.Save, this.toolStripSeparator1, this.Undo, this.Redo,
                this.toolStripSeparator2, this.Cut, this.Copy, this.Paste, this.Delete, this.SelectAll, this.toolStripSeparator3,
                this.AlignLeft, this.AlignCenter, this.AlignRight, this.toolStripSeparator4, this.AlignTop, this.AlignMiddle, this.AlignBottom,
                this.toolStripSeparator5, this.BringForward, this.SendBackward, this.toolStripSeparator6, this.HomePage, this.Help,
                this.toolStripSeparator7, this.Build, this.RunFBD, this.StopFBD, this.Optimize });
            // 右键菜单
            this.VirtualMenuItem = NewItem("新建虚拟驱动", this.VirtualMenuItem_Click);
            this.OPCMenuItem = NewItem("新建OPC驱动", this.OPCMenuItem_Click);
            this.MenuDriver = NewMenu(this.components, this.VirtualMenuItem, this.OPCMenuItem);
            this.MenuItemNewDevice = NewItem("新建设备", this.MenuItemNewDevice_Click);
            this.MenuItemDeleteDriver = NewItem("删除驱动", this.MenuItemDeleteDriver_Click);
            this.MenuDeviceNew = NewMenu(this.components, this.MenuItemNewDevice, this.MenuItemDeleteDriver);
            this.MenuItemADD = NewItem("增加", this.MenuItemADD_Click);
            this.MenuItemDEL = NewItem("删除", this.MenuItemDEL_Click);
            this.MenuGridRight = NewMenu(this.components, this.MenuItemADD, this.MenuItemDEL);
            this.MenuItemFormLook = NewItem("查看", this.MenuItemFormLook_Click);
            this.MenuItemFormDel = NewItem("删除", this.MenuItemFormDel_Click);
            this.MenuFormRight = NewMenu(this.components, this.MenuItemFormLook, this.MenuItemFormDel);
            this.MenuItemNew = NewItem("新建", this.MenuItemNew_Click);
            this.contextMenuStripNew = NewMenu(this.components, this.MenuItemNew);
            this.MenuItemLookUp = NewItem("查看", this.MenuItemLookUp_Click);
            this.MenuItemDeleteForm = NewItem("删除", this.MenuItemDeleteForm_Click);
            this.contextMenuLook = NewMenu(this.components, this.MenuItemLookUp, this.MenuItemDeleteForm);
            // dockPanel1
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.dockPanel1.Dock = DockStyle.Fill;
            MonoTheme.Apply(this.dockPanel1);
            // FBDTimer: one simulation step every 20 ms while a diagram runs.
            this.FBDTimer = new Timer(this.components);
            this.FBDTimer.Interval = 20;
            this.FBDTimer.Tick += new EventHandler(this.FBDTimer_Tick);
            // MainForm
            this.ClientSize = new System.Drawing.Size(1240, 900);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "DALTEDOR 组态设计器";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.MainForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private static ToolStripMenuItem NewItem(string text, EventHandler click, params ToolStripItem[] children)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null)
                item.Click += click;
            item.DropDownItems.AddRange(children);
            return item;
        }

        private static ToolStripButton NewButton(string text, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            if (click != null)
                button.Click += click;
            return button;
        }

        private static ContextMenuStrip NewMenu(System.ComponentModel.IContainer container, params ToolStripItem[] items)
        {
            ContextMenuStrip menu = new ContextMenuStrip(container);
            menu.Items.AddRange(items);
            return menu;
        }
    }
}
