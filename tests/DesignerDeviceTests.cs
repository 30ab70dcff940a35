/*
 * Drives the designer's MainForm end to end, reaching its private fields, handlers and child
 * windows by reflection. It covers virtual, OPC, alarm, event and database device tables,
 * control-strategy diagrams, the run/stop cycle, and deletion from the solution tree. Each test
 * gets a new MainForm shown on screen, a temporary project folder set into myProjectPath and
 * myProjectFullName, and GlobalParam.order reset to 0; Dispose stops a running diagram, closes the
 * project and removes the folder. Tree menus are run by selecting a node and calling the menu
 * item's handler. Answer must be armed before the call that opens a dialog, because that call does
 * not return until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Basic;
using DorteRel;
using iScadaFBD;
using Xunit;

namespace Tests
{
    // The designer's device, control-strategy and simulation jobs through MainForm's own handlers;
    // modal dialogs are answered by a timer ticking inside their message loop.
    public class DesignerDeviceTests : IDisposable
    {
        /// <summary>
        /// Any covers public and non-public instance members; Get also adds Static.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly MainForm main = new MainForm();
        /// <summary>
        /// A new Guid gives each test its own folder. The trailing separator is needed because file
        /// paths are built by plain concatenation, such as dir + "p.daltedor".
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ddt" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public DesignerDeviceTests()
        {
            // GlobalParam.order is static, so it is reset for every test; the ctrl test checks its
            // value after loading.
            GlobalParam.order = 0;
            Directory.CreateDirectory(dir);
            Set("myProjectPath", dir);
            Set("myProjectFullName", dir + "p.daltedor");
            // Showing the form and pumping messages lets its Load handling run before any test
            // step.
            main.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // A running diagram is stopped before the project is closed.
            if ((bool)Get("bFbdIsRun")) Call("StopFBD_Click");
            main.CloseProject();
            main.Dispose();
            Directory.Delete(dir, true);
        }

        object Get(string name) { return typeof(MainForm).GetField(name, Any | BindingFlags.Static).GetValue(main); }
        void Set(string name, object v) { typeof(MainForm).GetField(name, Any).SetValue(main, v); }
        /// <summary>
        /// With no arguments, a handler gets the usual (null, EventArgs.Empty) pair; with
        /// arguments, they are passed as given, as for SetActivedFBType.
        /// </summary>
        void Call(string name, params object[] args) { typeof(MainForm).GetMethod(name, Any).Invoke(main, args.Length > 0 ? args : new object[] { null, EventArgs.Empty }); }
        /// <summary>
        /// Invokes a protected On… method whose only parameter is the event args.
        /// </summary>
        static void Raise(object c, string method, EventArgs e) { c.GetType().GetMethod(method, Any).Invoke(c, new object[] { e }); }
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

        List<virtualForm> Devices { get { return (List<virtualForm>)Get("DeviceFormList"); } }
        List<JaldaLix.FBDForm> Schemes { get { return (List<JaldaLix.FBDForm>)Get("controlFormlist"); } }
        TreeView Tree { get { return Field<SolutionWindow>(main, "m_soluWindow").solutionwindow; } }
        object Shown { get { return Field<PropertyWindow>(main, "m_propertyWindow").property.SelectedObject; } }
        /// <summary>
        /// Last is used because the same name can appear twice after a device is reopened.
        /// </summary>
        virtualForm Dev(string name) { return Devices.Last(f => f.Text == name); }

        /// <summary>
        /// Flattens the tree depth first, each parent before its children.
        /// </summary>
        static IEnumerable<TreeNode> All(TreeNodeCollection c) { return c.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes))); }
        TreeNode Find(string text) { return All(Tree.Nodes).FirstOrDefault(n => n.Text == text); }

        // Selects the tree node, as the right click does, and runs the handler of its menu item.
        void Menu(string node, string handler) { Tree.SelectedNode = Find(node); Call(handler); }

        // Answers the next modal dialog: act gets the dialog and closes it.
        static Timer Answer(Action<Form> act)
        {
            Timer t = new Timer { Interval = 20 };
            t.Tick += delegate
            {
                // Takes any open form that is both modal and visible.
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (d == null) return;
                // The timer stops before act runs, so act runs only once even if it opens another
                // loop.
                t.Stop();
                act(d);
            };
            t.Start();
            // The timer is returned so a caller can stop it when no dialog appears.
            return t;
        }

        // The table's tab is picked and a right click on the table opens its 增加/删除 menu (a table
        // without the focus shows a message instead, closed here); 增加 is then chosen n times.
        void AddRows(virtualForm f, int n)
        {
            f.Pane.ActiveContent = f;
            // Armed in case the grid lacks focus and shows its message; it is stopped at once
            // otherwise, so it cannot close a later dialog.
            Timer refused = Answer(d => d.Close());
            Raise(f.virGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            refused.Stop();
            ContextMenuStrip menu = (ContextMenuStrip)Get("MenuGridRight");
            Assert.True(menu.Visible);
            menu.Close();
            // Each MenuItemADD_Click adds one row to the grid that was right-clicked.
            for (int i = 0; i < n; i++) Call("MenuItemADD_Click");
        }

        /// <summary>
        /// Row 0 is the header, so Row(f, 0) returns the column titles.
        /// </summary>
        static string[] Row(virtualForm f, int r) { return Enumerable.Range(0, f.virGrid.ColumnsCount).Select(c => f.virGrid[r, c].DisplayText).ToArray(); }

        // A click makes the cell current; of the double-click that follows, the first press goes to
        // the grid and the rest to whatever is then under the mouse.
        static void DoubleClick(virtualForm f, int row, int col)
        {
            Rectangle r = ((DataGridView)f.virGrid).GetCellDisplayRectangle(col, row, false);
            // Aims at the centre of the cell's display rectangle.
            Point p = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            for (int i = 0; i < 2; i++) Raise(f.virGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            Control under = f.virGrid.GetChildAtPoint(p) ?? f.virGrid;
            // A clicks-2 MouseDown followed by OnMouseDoubleClick matches the order WinForms
            // raises for a real double click.
            Raise(under, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
            Raise(under, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
        }

        // 新建虚拟驱动 / 新建OPC驱动 once, then 新建设备 on the driver ("虚拟" or "OPC").
        virtualForm NewDevice(string kind)
        {
            // The driver node is created only the first time; later devices go under the same
            // driver.
            if (Find(kind + "驱动") == null) Menu("设备驱动", kind == "OPC" ? "OPCMenuItem_Click" : "VirtualMenuItem_Click");
            Menu(kind + "驱动", "MenuItemNewDevice_Click");
            // The new device's window is the last one in DeviceFormList.
            return Devices.Last();
        }

        // A block dragged from the FBD tree: MainForm picks its type, the canvas takes the drop.
        FBObject Drop(JaldaLix.FBDForm c, string type, int x, int y)
        {
            Call("SetActivedFBType", type);
            // DragEventArgs carries screen coordinates, so the canvas point is converted first.
            Point s = c.ControlDrawArea.PointToScreen(new Point(x, y));
            typeof(DrawArea).GetMethod("DrawArea_DragDrop", Any).Invoke(c.ControlDrawArea, new object[] { c.ControlDrawArea,
                new DragEventArgs(new DataObject(DataFormats.Text, type), 0, s.X, s.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
            // The dropped block is the last object in ObjList.
            return (FBObject)c.ControlDrawArea.ObjList[c.ControlDrawArea.ObjList.Count() - 1];
        }

        // Press at (x, y), release at (x2, y2) on the canvas; a click also raises MouseClick (MainForm fills the pane).
        static void Mouse(JaldaLix.FBDForm c, int x, int y, int x2, int y2, bool click = false)
        {
            // Press at (x, y); move and release at (x2, y2).
            foreach (string ev in new[] { "MouseDown", "MouseMove", "MouseUp" })
                typeof(DrawArea).GetMethod("DrawArea_" + ev, Any).Invoke(c.ControlDrawArea, new object[] { c.ControlDrawArea,
                    new MouseEventArgs(MouseButtons.Left, 1, ev == "MouseDown" ? x : x2, ev == "MouseDown" ? y : y2, 0) });
            if (click) Raise(c.ControlDrawArea, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Drags from 9 px inside a's right edge, 24 px below its top, to 9 px inside b's left edge
        /// at input i; inputs are 16 px apart, so input 2 sits at Top+56.
        /// </summary>
        static void Wire(JaldaLix.FBDForm c, FBObject a, FBObject b, int i) { Mouse(c, a.FBRect.Right - 9, a.FBRect.Top + 24, b.FBRect.Left + 9, b.FBRect.Top + 24 + 16 * i); }

        static OutNodeObject Out(FBObject fb) { return (OutNodeObject)fb.OutNodeList[0]; }

        [Fact]
        public void VirtualDeviceTableIsSavedAsDevAndLoadsBack()
        {
            virtualForm f = NewDevice("虚拟");
            // The header row lists the seven columns of a virtual device table.
            Assert.Equal(new[] { "变量名称", "变量初值", "变量终值", "变化系数", "时间间隔", "变化方式", "变量描述" }, Row(f, 0));
            AddRows(f, 2);
            DataGridView g = f.virGrid;
            // Sets column 1 of row 1 to 2.5 through the cell's editor.
            g.CurrentCell = g[1, 1];
            g.BeginEdit(true);
            g.EditingControl.Text = "2.5";
            g.EndEdit();
            // 变化方式 is picked from the cell's list; the table keeps the focus for its menu.
            Raise(f.virGrid, "OnCellClick", new DataGridViewCellEventArgs(5, 2));
            ComboBox list = f.virGrid.Controls.OfType<ComboBox>().Single();
            list.SelectedItem = "SIN变化";
            list.DroppedDown = false;
            Assert.True(f.IsActivated);
            Tree.Focus(); // a right click on the table takes the focus back
            AddRows(f, 1);
            // Saves, closes, and reopens from the .dev file, so the checks below read what was
            // stored.
            Call("Save_Click");
            main.CloseProject();
            main.OpenDevForm("虚拟设备1");
            virtualForm r = Dev("虚拟设备1");
            // An untouched row keeps its defaults: name _Var2, 1, 500, 1, 1000, no description,
            // with only the mode changed.
            Assert.Equal(new[] { "虚拟设备1_Var2", "1", "500", "1", "1000", "SIN变化", "" }, Row(r, 2));
            Variable v = r.DeviceList[0].AllVarList[0];
            // Row 1's variable keeps the edited 2.5 and the default mode 循环变化; Device is set to
            // the device name.
            Assert.Equal(new object[] { "虚拟设备1_Var1", 2.5f, 500f, 1f, 1000u, "循环变化", "虚拟设备1" },
                new object[] { v.Name, v.Minvalue, v.Maxvalue, v.Step, v.MTime, v.Varway, v.Device });
        }

        [Fact]
        public void OpcAddressOpensSelTagWhoseItemsBecomeRows()
        {
            virtualForm f = NewDevice("OPC");
            AddRows(f, 1);
            // In the item dialog, picks the first and fifth items, adds them, and confirms.
            Answer(d =>
            {
                ListBox items = Field<ListBox>(d, "lstItem");
                items.SetSelected(0, true);
                items.SetSelected(4, true);
                foreach (string b in new[] { "添加 >>", "确定" }) d.Controls.OfType<Button>().First(x => x.Text == b).PerformClick();
            });
            // A double click on the address column of row 1 opens the item dialog.
            DoubleClick(f, 1, 1);
            // Header plus three data rows, with the first added item in row 2.
            Assert.Equal(4, f.virGrid.RowsCount);
            Assert.Equal(new[] { "Device1_Switch1", "Device1.Switch1", "True", "" }, Row(f, 2));
            // Confirming also sets the OPC server name as the device address, and the property
            // pane shows it.
            Assert.Equal("Local.OPCSim.1", f.DeviceList[0].DeviceAddr);
            Assert.Equal("Local.OPCSim.1", Assert.IsType<OPCServerInfo>(Shown).OpcServerName);
        }

        [Fact]
        public void AlarmEventAndDatabaseTablesEditTheirColumnsThroughDialogs()
        {
            // A virtual device with one variable is made first, so the alarm dialog has something
            // to list.
            AddRows(NewDevice("虚拟"), 1);
            foreach (string s in new[] { "报警设置", "事件设置", "实时数据库" }) Menu(s, "MenuItemNew_Click");
            virtualForm a = Dev("报警设备"), e = Dev("事件设备"), db = Dev("数据库设备");
            Assert.Equal(new[] { "存储名称", "存储方式", "时间或表达式", "存储描述" }, Row(db, 0));
            Assert.Equal("Server=localhost;Database=iscada;User ID=iscada;Password=iscada;CharSet=utf8mb4", db.DeviceList[0].DeviceAddr);

            AddRows(a, 1);
            object listed = null;
            // Records the variables the dialog lists, sets an expression, and accepts.
            Answer(d =>
            {
                listed = string.Join(",", Field<ListBox>(d, "lstVar").Items.Cast<string>());
                ((VarForm)d).VarExpress = "虚拟设备1_Var1>10";
                d.DialogResult = DialogResult.OK;
            });
            DoubleClick(a, 1, 2);
            Assert.Equal("虚拟设备1_Var1", listed);
            // The accepted expression is written into the alarm table's cell.
            Assert.Equal("虚拟设备1_Var1>10", a.virGrid[1, 2].DisplayText);

            AddRows(e, 1);
            string[] seen = null;
            // The second pass opens the dialog on the values stored by the first pass, which seen
            // captures.
            foreach (string[] set in new[] { new[] { "设置变量值", "虚拟设备1_Var1", "1" }, new[] { "播放声音", "a.wav", "1" } })
            {
                Answer(d =>
                {
                    EventSetupForm s = (EventSetupForm)d;
                    seen = new[] { s.sComboxContent, s.sContent, s.sValue };
                    s.sComboxContent = set[0];
                    s.sContent = set[1];
                    s.sValue = set[2];
                    d.DialogResult = DialogResult.OK;
                });
                DoubleClick(e, 1, 2);
            }
            Assert.Equal(new[] { "设置变量值", "虚拟设备1_Var1", "1" }, seen);
            // The cell stores the type and content between # marks; the value 1 is not shown.
            Assert.Equal("#播放声音#a.wav#", e.virGrid[1, 2].DisplayText);
        }

        [Fact]
        public void ControlStrategyBlocksShowTheirOwnerAndAreSavedAsCtrl()
        {
            Menu("控制策略", "MenuItemNew_Click");
            JaldaLix.FBDForm c = Schemes.Single();
            FBObject ai = Drop(c, "AI", 10, 10), add = Drop(c, "ADD", 200, 10);
            // Links AI's output to input 0 of ADD.
            Wire(c, ai, add, 0);
            // A click on the AI block puts its output node in the property pane.
            Mouse(c, 30, 30, 30, 30, true);
            Assert.Same(Out(ai), Shown);
            Out(ai).Owner = "虚拟设备1_Var1";
            // A click on ADD shows the block itself.
            Mouse(c, 230, 30, 230, 30, true);
            Assert.Same(add, Shown);

            Call("Save_Click");
            main.CloseProject();
            // Set to 99 to show that opening the diagram sets order from the loaded objects: 2
            // after two drops and one wire.
            GlobalParam.order = 99;
            main.openControlForm("控制方案1");
            DrawArea da = Schemes.Single().ControlDrawArea;
            Assert.Equal(3, da.ObjList.Count());
            Assert.Equal("虚拟设备1_Var1", Out(Enumerable.Range(0, 3).Select(i => da.ObjList[i]).OfType<FBObject>().Single(b => b.FBType == GlobalParam.FBType.AI)).Owner);
            Assert.Equal(2, GlobalParam.order);
        }

        [Fact]
        public void RunComputesDiagramsFromVariablesAndOpcAndStopEndsIt()
        {
            virtualForm f = NewDevice("虚拟");
            AddRows(f, 2);
            // Variable 1 starts at 3, and its 100000 ms interval keeps it at 3 for the whole run.
            f.virGrid[1, 1] = new SourceGrid.Cells.Cell(3f, typeof(float));
            f.virGrid[1, 4] = new SourceGrid.Cells.Cell(100000u, typeof(uint));
            // Variable 2 uses mode 中间变量, so it keeps whatever the DO block writes.
            f.virGrid[2, 5] = new SourceGrid.Cells.Cell("中间变量", typeof(string));
            virtualForm o = NewDevice("OPC");
            main.AddOPCItem("Switch", "Device1.Switch1");
            o.virGrid[1, 2] = new SourceGrid.Cells.CheckBox(null, false);
            // The OPC device is given the server address and a 50 ms refresh.
            o.DeviceList[0].DeviceAddr = "Local.OPCSim.1";
            o.DeviceList[0].RefreshTime = 50;

            // PID(PV = variable 3, SP 10, Kp 1, Ki 0.1, Kd 1); DI_IN 1 to a DO on a variable and one on the OPC item;
            // CMP(1.2, 1.7).
            Menu("控制策略", "MenuItemNew_Click");
            JaldaLix.FBDForm c = Schemes.Single();
            FBObject ai = Drop(c, "AI", 10, 10), pid = Drop(c, "PID", 300, 150), one = Drop(c, "DI_IN", 10, 400),
                dv = Drop(c, "DO", 150, 400), dopc = Drop(c, "DO", 300, 400), lo = Drop(c, "AI_IN", 450, 10), hi = Drop(c, "AI_IN", 450, 80),
                cmp = Drop(c, "CMP", 600, 10);
            Out(ai).Owner = "虚拟设备1_Var1";
            Out(dv).Owner = "虚拟设备1_Var2";
            Out(dopc).Owner = "Switch";
            Out(one).Owner = "1";
            string[] k = { "10", "1", "0.1", "1" };
            for (int i = 0; i < 4; i++)
            {
                FBObject p = Drop(c, "AI_IN", 150, 150 + 60 * i);
                Out(p).Owner = k[i];
                Wire(c, p, pid, i + 1);
            }
            Wire(c, ai, pid, 0);
            Wire(c, one, dv, 0);
            Wire(c, one, dopc, 0);
            Out(lo).Owner = "1.2";
            Out(hi).Owner = "1.7";
            Wire(c, lo, cmp, 0);
            Wire(c, hi, cmp, 1);

            Call("RunFBD_Click");
            Assert.True((bool)Get("bFbdIsRun"));
            Assert.Equal(GlobalParam.RunMode.ONLINE, c.ControlDrawArea.RunMode);
            Assert.Single((System.Collections.IList)Get("OPCList"));
            Variable sw = o.DeviceList[0].AllVarList[0];
            InNodeObject pv = (InNodeObject)pid.InNodeList[0];
            double? derivative = null;
            // Read after the designer's own tick: the derivative term of the first pass whose error (7) equals the pass before.
            ((Timer)Get("FBDTimer")).Tick += delegate { if (derivative == null && pv.PrevError == 7) derivative = Convert.ToDouble(Out(pid).CurrentValue) - 7 - 0.1 * pv.SumError; };
            bool written = false;
            // Runs right after the designer's own DataChanged handler has stored the reported value.
            ((OPCDriver)((System.Collections.IList)Get("OPCList"))[0]).theGrp.DataChanged += delegate { written |= true.Equals(sw.Value); };
            // Waits up to 3 s until the OPC item reports true and SumError has grown past one
            // pass's error of 7.
            for (DateTime end = DateTime.Now.AddSeconds(3); DateTime.Now < end && !(written && pv.SumError > 7); System.Threading.Thread.Sleep(10))
                Application.DoEvents();
            Call("StopFBD_Click");

            Assert.True(written);
            // The DO on a variable stores the string "1".
            Assert.Equal("1", f.DeviceList[0].AllVarList[1].Value);
            // Checks the PID output against Kp·7 + Ki·SumError = 7 + 0.1·SumError.
            Assert.Equal(7 + 0.1 * pv.SumError, Convert.ToDouble(Out(pid).CurrentValue), 6);
            Assert.Equal(0, derivative.Value, 6);
            // The three CMP outputs are strings for inputs 1.2 and 1.7.
            Assert.Equal(new[] { "0", "0", "1" }, cmp.OutNodeList.Cast<OutNodeObject>().Select(n => n.CurrentValue));
            // Stop clears the run flag, disables the timer, returns the canvas to EDIT, and
            // empties OPCList.
            Assert.False((bool)Get("bFbdIsRun"));
            Assert.False(((Timer)Get("FBDTimer")).Enabled);
            Assert.Equal(GlobalParam.RunMode.EDIT, c.ControlDrawArea.RunMode);
            Assert.Empty((System.Collections.IList)Get("OPCList"));

            // An OPC device without a positive refresh time is refused with a message, and no driver is left half made.
            o.DeviceList[0].RefreshTime = 0;
            string refused = null;
            // Reads the message text from the box's msgbox_text field, then closes it.
            Answer(d => { refused = Field<string>(d, "msgbox_text"); d.Close(); });
            Call("RunFBD_Click");
            Assert.Contains("刷新时间", refused);
            Assert.Empty((System.Collections.IList)Get("OPCList"));
        }

        [Fact]
        public void LookUpAndDeleteDevicesAndSchemesFromTheTree()
        {
            NewDevice("虚拟");
            NewDevice("虚拟");
            Menu("控制策略", "MenuItemNew_Click");
            Call("Save_Click");
            // 虚拟设备10, opened before 虚拟设备1, must not answer the look-up of 虚拟设备1.
            File.Copy(dir + "虚拟设备1.dev", dir + "虚拟设备10.dev");
            // The open window is removed from the list so 虚拟设备1 can be reopened from its file.
            Devices.Remove(Dev("虚拟设备1"));
            main.OpenDevForm("虚拟设备10");
            main.OpenDevForm("虚拟设备1");
            Menu("虚拟设备1", "MenuItemLookUp_Click");
            Assert.Equal("虚拟设备1", Field<virtualForm>(main, "DevForm").Text);
            // The copy's window is removed so it does not take part in the deletions.
            Devices.Remove(Dev("虚拟设备10"));

            foreach (string del in new[] { "虚拟设备1", "控制方案1" })
            {
                // Answers Yes to the delete confirmation.
                Answer(d => d.DialogResult = DialogResult.Yes);
                Menu(del, "MenuItemDeleteForm_Click");
                Assert.Null(Find(del));
            }
            // Deleting a node also deletes its .dev or .ctrl file.
            Assert.False(File.Exists(dir + "虚拟设备1.dev") || File.Exists(dir + "控制方案1.ctrl"));
            Assert.Equal(new[] { "虚拟设备2" }, Devices.Select(x => x.Text));
            Assert.Empty(Schemes);
            Answer(d => d.DialogResult = DialogResult.Yes);
            // Deleting the driver removes its remaining device and that device's file.
            Menu("虚拟驱动", "MenuItemDeleteDriver_Click");
            Assert.Null(Find("虚拟驱动"));
            Assert.Empty(Devices);
            Assert.False(File.Exists(dir + "虚拟设备2.dev"));
        }

        [Fact]
        public void DoubleClickOnTheHeaderRowOpensNoDialog()
        {
            Menu("报警设置", "MenuItemNew_Click");
            virtualForm a = Dev("报警设备");
            bool opened = false;
            // Records any dialog that opens; none should appear.
            Timer t = Answer(d => { opened = true; d.DialogResult = DialogResult.Cancel; });
            DoubleClick(a, 0, 2);
            // Pumps messages for about 100 ms so a dialog posted by the double click would have
            // time to show.
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            t.Dispose();
            Assert.False(opened);
            // The header text stays unchanged.
            Assert.Equal("报警条件", a.virGrid[0, 2].DisplayText);
        }

        [Fact]
        public void NewRowAfterADeletionGetsAnUnusedName()
        {
            virtualForm f = NewDevice("虚拟");
            AddRows(f, 3);
            // Deletes row 1 (Var1), leaving Var2 and Var3.
            f.virGrid.Selection.FocusRow(1);
            Call("MenuItemDEL_Click");
            // Naming by row count would give Var3 again, which is already in use; the new row must
            // get Var4.
            Call("MenuItemADD_Click");
            Assert.Equal(new[] { "虚拟设备1_Var2", "虚拟设备1_Var3", "虚拟设备1_Var4" }, Enumerable.Range(1, 3).Select(r => f.virGrid[r, 0].DisplayText));
        }
    }
}
