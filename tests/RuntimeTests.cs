/*
 * Runs the runtime's main form (RT) against small projects written to a fresh temporary folder:
 * the project tree, the start screen's name, screen XML, binary device files and a control diagram
 * built from FBD blocks. Most tests show the runtime, which asks for its project through a file
 * dialog; a 30 ms WinForms timer finds that dialog and any message box among the open forms,
 * answers them and records box texts for failure messages. Private state is read and private
 * methods called by reflection, and waits pump the message loop so timers, drivers and the robot
 * run. Some tests need a MySQL database on localhost and an OPC server.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Basic;
using DorteRel;
using iScadaFBD;
using MySqlConnector;
using OPC.Data;
using Xunit;
using L = Library;
using RT = JaldaLix.MainForm;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    // The runtime's jobs on small projects written here, opened through its own file dialog.
    public class RuntimeTests : IDisposable
    {
        /// <summary>
        /// Covers private, public, instance and static members, as the reflection helpers need all
        /// of them.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// The same string is the database device's address in the project and the connection the
        /// test's own queries use, so both see one table.
        /// </summary>
        const string Conn = "Server=localhost;Database=iscada;User ID=iscada;Password=iscada;CharSet=utf8mb4";
        /// <summary>
        /// Project tree XML with two screens and one virtual device; tests append more sections
        /// after it.
        /// </summary>
        const string Tree = "<画面编辑><Form1/><主画面/></画面编辑><虚拟驱动><虚拟设备1/></虚拟驱动>";
        /// <summary>
        /// A fresh folder per test instance, ending in a slash so file names are appended by plain
        /// concatenation.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "rt" + Guid.NewGuid().ToString("N")) + "/";
        /// <summary>
        /// Title and text of every box the robot answered, shown when a wait fails.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// A WinForms timer ticks only while messages are pumped, which happens in Pump and inside
        /// modal dialogs' own loops.
        /// </summary>
        readonly Timer robot = new Timer { Interval = 30 };
        /// <summary>
        /// Never shown; it only owns the blocks B builds and the ObjList that Ctrl saves.
        /// </summary>
        readonly DrawArea da = new DrawArea();
        readonly List<FBObject> blocks = new List<FBObject>();
        /// <summary>
        /// DeviceFormList is static, so it is read with a null instance and outlives each test.
        /// </summary>
        static readonly IList Forms = (IList)typeof(RT).GetField("DeviceFormList", All).GetValue(null);
        RT rt;
        /// <summary>
        /// One counter numbers both screen controls (c1, c2, ...) and diagram blocks (B1, B2, ...),
        /// so names stay unique within a test.
        /// </summary>
        int n;

        public RuntimeTests()
        {
            Directory.CreateDirectory(dir);
            // The static device list would otherwise still hold forms from an earlier test, and
            // Var could find stale variables.
            Forms.Clear();
            // Answers the runtime's dialogs as a user would: picks the project, says OK/Yes to message boxes.
            robot.Tick += delegate
            {
                // The open forms are copied first, as answering a box closes it and changes the
                // collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form whose private owner field holds a FileDialog is that dialog's window;
                    // the project path is typed into it and confirmed.
                    object d = Get(f, "owner");
                    if (d is FileDialog)
                    {
                        ((Control)Get(d, "fileNameComboBox")).Text = dir + "p.daltedor";
                        ((IButtonControl)Get(d, "openSaveButton")).PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm" || f is ThreadExceptionDialog)
                    {
                        // The text is recorded before the answer, since setting DialogResult
                        // closes the modal box.
                        boxes.Add(f.Text + ":" + Get(f, "msgbox_text"));
                        f.DialogResult = DialogResult.Yes;
                    }
                }
            };
            robot.Start();
        }

        public void Dispose()
        {
            robot.Dispose();
            // CloseDriver runs only when a runtime exists and was not already closed, as it is
            // after Alt+Q.
            if (rt != null && !rt.IsDisposed) Call("CloseDriver");
            // Removes the project, the sound script and the marker files in one go.
            Directory.Delete(dir, true);
        }

        static object Get(object o, string name)
        {
            // GetField does not return private fields declared on base types, so the class chain
            // is walked upward; a name found nowhere gives null.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, All) != null) return t.GetField(name, All).GetValue(o);
            return null;
        }

        object F(string name) { return Get(rt, name); }
        /// <summary>
        /// Methods are looked up by name alone; the arguments must match that method's parameters.
        /// </summary>
        object Call(string m, params object[] a) { return typeof(RT).GetMethod(m, All).Invoke(rt, a); }
        static void Raise(Control c, string m, EventArgs e) { c.GetType().GetMethod(m, All).Invoke(c, new object[] { e }); }
        /// <summary>
        /// Calls the protected handler directly at (5, 5), with click count 2 for a double click,
        /// so the control's events fire without real input.
        /// </summary>
        static void Click(Control c, bool dbl = false) { Raise(c, dbl ? "OnMouseDoubleClick" : "OnMouseClick", new MouseEventArgs(MouseButtons.Left, dbl ? 2 : 1, 5, 5, 0)); }

        static bool Pump(Func<bool> until, int ms = 6000)
        {
            // Polls every 5 ms while processing messages and returns the condition's final value;
            // a condition that never holds turns it into a plain timed pump.
            for (Stopwatch sw = Stopwatch.StartNew(); !until() && sw.ElapsedMilliseconds < ms; Thread.Sleep(5)) Application.DoEvents();
            return until();
        }

        /// <summary>
        /// On timeout the assert message lists the recorded box texts.
        /// </summary>
        void Wait(Func<bool> until, int ms = 6000) { Assert.True(Pump(until, ms), "boxes: " + string.Join("; ", boxes)); }

        // Project tree, start screen and screens ("name:controls") as the designer saves them; then the runtime starts and opens it.
        void Open(string tree, string first, params string[] screens)
        {
            // The tree is wrapped in one root element.
            File.WriteAllText(dir + "p.daltedor", "<Any>" + tree + "</Any>");
            // first.form holds only the start screen's name, written as UTF-8 since screen names
            // may be non-ASCII.
            File.WriteAllText(dir + "first.form", first, Encoding.UTF8);
            // Each entry is split at its first colon only, so an entry ending in a colon gives an
            // empty control list and any colons in the controls' XML stay in p[1].
            foreach (string[] p in screens.Select(s => s.Split(new[] { ':' }, 2)))
                File.WriteAllText(dir + p[0] + ".xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Screen><Object type=\"System.Windows.Forms.UserControl\" name=\"" + p[0]
                    + "\"><Property name=\"Size\">400, 300</Property></Object>" + p[1] + "</Screen>");
            // Show starts the runtime; the project is picked through the file dialog the robot
            // answers.
            rt = new RT();
            rt.Show();
        }

        // The usual project: the tree's screens Form1 (holding the controls, shown first) and 主画面, the virtual device, and more.
        void Run(string controls, string tree = "") { Open(Tree + tree, "Form1", "主画面:", "Form1:" + controls); }

        // One control of a screen: "Type", then "Property=value" items separated by '|'; its bindings are on.
        string C(string type, string props = "")
        {
            // A type without a dot is taken from Library; e.g. the first call C("Lable",
            // "xName=V") yields an Object of type Library.Lable named c1.
            string s = "<Object type=\"" + (type.Contains(".") ? type : "Library." + type) + "\" name=\"c" + ++n + "\">";
            // bHaveAction=True goes first; items are split on '|' and each at its first '=' only,
            // with empty items dropped, so an empty props string adds just that property.
            foreach (string[] p in ("bHaveAction=True|" + props).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)))
                s += "<Property name=\"" + p[0] + "\">" + System.Security.SecurityElement.Escape(p[1]) + "</Property>";
            return s + "</Object>";
        }

        /// <summary>
        /// Writes the graphs one after another into one file, each with a new formatter; a reader
        /// must take them back in the same order.
        /// </summary>
        void Save(string file, params object[] graphs)
        {
            using (FileStream fs = File.Create(dir + file))
                foreach (object g in graphs) new BinaryFormatter().Serialize(fs, g);
        }

        /// <summary>
        /// A device file named after the device, holding one DeviceManage with a 50 ms refresh and
        /// the given variables.
        /// </summary>
        void Dev(string name, string addr, params Variable[] vars) { Save(name + ".dev", new List<DeviceManage> { new DeviceManage { DeviceName = name, DeviceAddr = addr, RefreshTime = 50, AllVarList = vars.ToList() } }); }

        // The runtime with the named device files loaded, not started.
        void Load(params string[] devs)
        {
            // Built but not shown, so nothing starts on its own; the project path is set directly
            // in place of the dialog.
            rt = new RT();
            typeof(RT).GetField("myProjectPath", All).SetValue(rt, dir);
            foreach (string d in devs) Call("OpenDevForm", d);
        }

        static Variable V(string name, string way, float min = 0, float max = 0, float step = 0, uint ms = 20, object value = null) { return new Variable { Name = name, Varway = way, Minvalue = min, Maxvalue = max, Step = step, MTime = ms, Value = value }; }
        // An alarm, event or database entry as the designer's tables store it.
        static Variable E(string name, string addr, string way, string type = "", string desc = "") { return new Variable { Name = name, Addr = addr, Varway = way, sType = type, Description = desc }; }

        /// <summary>
        /// Searches every loaded device form's variables and takes the first with that name; none
        /// gives null.
        /// </summary>
        static Variable Var(string name) { return Forms.Cast<virtualForm>().SelectMany(f => f.DeviceList).SelectMany(d => d.AllVarList).FirstOrDefault(v => v.Name == name); }
        /// <summary>
        /// Convert.ToString turns a null value into an empty string.
        /// </summary>
        static string Value(string name) { return Convert.ToString(Var(name).Value); }
        List<EditForm> Screens { get { return (List<EditForm>)F("editFormList"); } }
        /// <summary>
        /// A screen's controls are the children of its first control, the root view; i counts only
        /// among controls of type T.
        /// </summary>
        T Ctl<T>(int i = 0) where T : Control { return Screens.First(f => f.Text == "Form1").Controls[0].Controls.OfType<T>().ElementAt(i); }

        // A block of the diagram with its execution order and its inputs wired in turn from the first output of the blocks given.
        FBObject B<T>(int order, params FBObject[] ins) where T : FBObject
        {
            // Blocks are made through their (Point, DrawArea) constructor at the origin; position
            // plays no part in these tests.
            FBObject b = (FBObject)Activator.CreateInstance(typeof(T), Point.Empty, da);
            b.ExecuteOrder = order;
            b.ObjName = "B" + ++n;
            blocks.Add(b);
            // Input i is wired from output 0 of ins[i]; the wire goes on both blocks and into the
            // ObjList.
            for (int i = 0; i < ins.Length; i++)
            {
                Connection c = new Connection(ins[i], 0, b, i, da);
                ins[i].AttachConnections.Add(c);
                b.AttachConnections.Add(c);
                da.ObjList.AddObject(c);
            }
            return b;
        }

        // Sets the variable or constant of an I/O block.
        static FBObject Own(string owner, FBObject b) { ((OutNodeObject)b.OutNodeList[0]).Owner = owner; return b; }

        // The diagram as the designer saves it, its blocks stored against their execution order.
        void Ctrl()
        {
            // Wires are already in the list; blocks follow newest first, so list position does not
            // follow execution order (e.g. SQR at order 2 lands ahead of the MUL at order 1 it
            // reads), and the runtime has to sort.
            for (int i = blocks.Count - 1; i >= 0; i--) da.ObjList.AddObject(blocks[i]);
            // The block count follows the list in the same file, the way the FBD tests save
            // GlobalParam.order after the list.
            Save("控制方案1.ctrl", da.ObjList, blocks.Count);
        }

        static long Sql(string sql, params string[] args)
        {
            using (MySqlConnection c = new MySqlConnection(Conn))
            {
                c.Open();
                // The '?' markers are positional and filled in order, all with string values.
                MySqlCommand cmd = new MySqlCommand(sql, c);
                cmd.Parameters.AddRange(args.Select(a => new MySqlParameter { Value = a }).ToArray());
                // The first column of the first row as a number; a statement with no result gives
                // 0, as Convert.ToInt64 of null does.
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        static long Rows(string type, string desc, string content) { return Sql("select count(*) from iscada where 类型=? and 描述=? and 内容=?", type, desc, content); }

        [Fact]
        public void Start_ShowsStartScreenFullScreen()
        {
            Dev("虚拟设备1", "", V("M1", "中间变量"));
            // Constant 7 (order 1) feeds an AO block (order 2) that writes M1.
            Own("M1", B<AO_FB>(2, Own("7", B<AINPARAM_FB>(1))));
            Ctrl();
            // Here 主画面 is the start screen although it comes second in the tree.
            Open(Tree + "<控制策略><控制方案1/></控制策略>", "主画面", "Form1:", "主画面:");
            EditForm shown = (EditForm)F("m_editWindow");
            Assert.Empty(boxes);
            // Screens keep the tree's order whichever one is shown first.
            Assert.Equal(new[] { "Form1", "主画面" }, Screens.Select(f => f.Text));
            Assert.True(shown.Text == "主画面" && shown.Visible && shown.TopMost && shown.FormBorderStyle == FormBorderStyle.None);
            Assert.Equal(20, ((Timer)F("FBDTimer")).Interval);
            // After start-up the window reaches full-screen size and the diagram has written 7.
            Wait(() => Value("M1") == "7" && shown.Bounds == System.Windows.Forms.Screen.PrimaryScreen.Bounds);
        }

        [Fact]
        public void LiveScreens_FollowVirtualVariables()
        {
            // V gets range 10 to 100, step 10 and time 100; the test relies only on its changing,
            // while B is only set by hand.
            Dev("虚拟设备1", "", V("V", "正向一周", 10, 100, 10, 100), V("B", "中间变量"));
            Run(C("TextBox", "textName=V") + C("Lable", "xName=V|heightName=V+20") + C("Pie", "angleName=V") + C("RotaryImage", "rotateName=V")
                + C("Meters.Meter", "ScaleName=V") + C("Curve", "ScaleName=V") + C("Temperature.Temperature", "ScaleName=V")
                + C("Rectangles", "visibleName=B|FillColorName=B|newFillColor=Red|FillColor=Blue") + C("Lines", "FillColorName=B|newFillColor=Red"));
            L.TextBox t = Ctl<L.TextBox>();
            float v = 0;
            // The first number shown in the TextBox is the value v that every other binding must
            // show.
            Wait(() => float.TryParse(t.Text, out v));
            // xName moves the label to v, and heightName=V+20 gives height v + 20.
            Assert.Equal(new[] { v, v + 20 }, new float[] { Ctl<L.Lable>().Left, Ctl<L.Lable>().Height });
            Assert.Equal(new[] { v, v, v, v, v }, new[] { Ctl<L.Pie>().SweepAngle, Ctl<L.RotaryImage>().angle, (float)Ctl<Meters.Meter>().Value,
                Ctl<Temperature.Temperature>().Value, ((List<float>)Get(Ctl<L.Curve>(), "points")).Last() });
            Wait(() => t.Text != v.ToString());
            L.Rectangles r = Ctl<L.Rectangles>();
            // B at 0 hides the rectangle and leaves its own FillColor, Blue.
            Var("B").Value = 0;
            Wait(() => !r.isVisible);
            Assert.Equal(Color.Blue, r.FillColor);
            // B at 1 shows it and switches both shapes to the newFillColor, Red.
            Var("B").Value = 1;
            Wait(() => r.isVisible);
            Assert.Equal(new[] { Color.Red, Color.Red }, new[] { r.FillColor, Ctl<L.Lines>().LineColor });
        }

        [Fact]
        public void ClickEvents_RunTheirActions()
        {
            // A sound player on PATH that notes the file it is given.
            File.WriteAllText(dir + "aplay", "#!/bin/sh\necho \"$1\" > " + dir + "played\n");
            Process.Start("chmod", "+x " + dir + "aplay").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder goes first on PATH so a program named aplay is found there; finally puts
            // PATH back.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                Dev("虚拟设备1", "", V("M1", "中间变量"));
                Run(C("Button", "ClickEvent=#打开画面#主画面#") + C("Lable", "ClickEvent=#设置变量值#M1#42#")
                    + C("Ellipse", "ClickEvent=#执行程序#touch " + dir + "ran#") + C("Rectangles", "ClickEvent=#播放声音#" + dir + "aplay#"));
                // Opening a screen takes effect within the click, so no wait is needed.
                Click(Ctl<L.Button>());
                Form w = (Form)F("m_editWindow");
                Assert.True(w.Text == "主画面" && w.Visible);
                // Setting a variable also takes effect within the click.
                Click(Ctl<L.Lable>());
                Assert.Equal("42", Value("M1"));
                // Running a program and playing a sound finish on their own time, so both are
                // waited for.
                Click(Ctl<L.Ellipse>());
                Wait(() => File.Exists(dir + "ran"));
                Click(Ctl<L.Rectangles>());
                // The sound action passes the named file to aplay as its argument.
                Wait(() => File.Exists(dir + "played") && File.ReadAllText(dir + "played").Trim() == dir + "aplay");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void Opc_ItemsUpdateVariablesAndWritesReachServer()
        {
            // The device address is the OPC server's name, and each variable's address is an item
            // ID.
            Dev("OPC设备1", "Local.OPCSim.2", E("O1", "Device2.Count1", ""), E("O2", "Device2.Temperature1", ""));
            Run(C("TextBox", "textName=O1") + C("Button", "ClickEvent=#设置变量值#O2#5.5#"), "<OPC驱动><OPC设备1/></OPC驱动>");
            // Another client of the same stand-in server.
            OpcServer srv = new OpcServer();
            srv.Connect("Local.OPCSim.2");
            // A second client with its own active group at a 20 ms update rate.
            OpcGroup g = srv.AddGroup("probe", true, 20);
            OPCItemResult[] r;
            // Client handles 0 and 1 tell the two items apart in DataChanged.
            g.AddItems(new[] { new OPCItemDef("Device2.Count1", true, 0, VarEnum.VT_EMPTY), new OPCItemDef("Device2.Temperature1", true, 1, VarEnum.VT_EMPTY) }, out r);
            ConcurrentDictionary<int, object> seen = new ConcurrentDictionary<int, object>();
            g.DataChanged += (s, e) => { foreach (OPCItemState st in e.sts) seen[st.HandleClient] = st.DataValue; };
            // A random value keeps a value left on the server from passing the first check.
            int x = new Random().Next(1000, 9999), cancel;
            int[] errors;
            try
            {
                // A write through the probe must show up in the runtime's TextBox bound to O1.
                g.Write(new[] { r[0].HandleServer }, new object[] { x }, 0, out cancel, out errors);
                Wait(() => Ctl<L.TextBox>().Text == x.ToString());
                Click(Ctl<L.Button>());
                // The button's write must reach the server; Equals on 5.5f holds only for a boxed
                // float 5.5.
                Wait(() => seen.ContainsKey(1) && 5.5f.Equals(seen[1]));
            }
            finally
            {
                srv.Disconnect();
            }
        }

        [Fact]
        public void Database_RowsLandInIscada()
        {
            // Starts from an empty table, so the counts come only from this run.
            Sql("delete from iscada");
            // Step 50 takes V through 0, 50 and 100.
            Dev("虚拟设备1", "", V("V", "正向一周", 0, 100, 50), V("B", "BOOL变化"), V("M", "中间变量"));
            // Two timed entries on V, one conditional on V>=50 and one change entry on B.
            Dev("数据库设备", Conn, E("V", "定时存储", "100", "", "定时"), E("V", "定时存储", "50.5", "", "定时"), E("V", "条件存储", "V>=50", "", "条件"), E("B", "变化存储", "", "", "变化"));
            // Event E1 fires on V>=100, with one action when it starts and another when it ends.
            Dev("事件设备", "", E("E1", "#设置变量值#M#1#", "V>=100", "#设置变量值#M#0#", "满"));
            Dev("报警设备", "", E("A1", "7", "V>=100", "超限", "高"));
            Run(C("AlarmList"), "<报警设置><报警设备/></报警设置><事件设置><事件设备/></事件设置><实时数据库><数据库设备/></实时数据库>");
            // Waits up to 8 s until every kind of row appears: repeated timed, conditional and
            // change rows, and start and end rows for both the event and the alarm.
            Wait(() => Rows("1", "定时", "100") > 1 && Rows("1", "定时", "50.5") > 1 && Rows("1", "条件", "V>=50") > 1 && Rows("1", "变化", "") > 1 && Rows("2", "事件发生:满", "#设置变量值#M#1#") > 0
                && Rows("2", "事件消失:满", "#设置变量值#M#0#") > 0 && Rows("3", "报警发生:高", "报警ID7:超限") > 0 && Rows("3", "报警消失:高", "报警ID7:超限") > 0, 8000);
            // With step 50, V meets V>=50 only at 50 and 100, so a conditional row holding any
            // other value fails the test.
            Assert.Equal(0, Sql("select count(*) from iscada where 描述=? and 参数值 not in (?, ?)", "条件", "50", "100"));
        }

        [Fact]
        public void AlarmList_ShowsAlarmStartAndEnd()
        {
            Dev("虚拟设备1", "", V("V", "正向一周", 0, 100, 50));
            Dev("报警设备", "", E("A1", "7", "V>=100", "超限", "高"));
            Run(C("AlarmList"), "<报警设置><报警设备/></报警设置>");
            ListView list = Ctl<L.AlarmList>();
            // One item whose first column is the alarm ID 7 and whose sixth holds the state text.
            Func<string, bool> state = s => list.Items.Count == 1 && list.Items[0].SubItems[0].Text == "7" && list.Items[0].SubItems[5].Text == s;
            // The same item first shows the alarm state, then the recovered one.
            Wait(() => state("报警"));
            Assert.Equal("超限", list.Items[0].SubItems[4].Text);
            Wait(() => state("恢复"));
        }

        [Fact]
        public void ControlLogic_EveryBlockRunsInOrder()
        {
            // X = 8, Y = 1 and Z = 1 are fixed inputs; M1 and M2 receive outputs.
            Dev("虚拟设备1", "", V("X", "", value: 8.0), V("Y", "", value: 1), V("Z", "", value: 1), V("M1", "中间变量"), V("M2", "中间变量"));
            Func<string, FBObject> k = c => Own(c, B<AINPARAM_FB>(0));
            // zero is a digital constant 0; two and t100 are the constants 2 and 100.
            FBObject a = Own("X", B<AI_FB>(0)), d = Own("Y", B<DI_FB>(0)), z = Own("Z", B<DI_FB>(0)), p = Own("X", B<PI_FB>(0)), two = k("2"), zero = Own("0", B<DINPARAM_FB>(0)), t100 = k("100");
            // Most blocks run at order 1 on X and 2; SQR reads MUL at order 2, and the output
            // blocks at order 3 read results from earlier orders.
            FBObject add = B<ADD_FB>(1, a, two), sub = B<SUB_FB>(1, a, two), mul = B<MUL_FB>(1, a, two), div = B<DIV_FB>(1, a, two), pow = B<EXP_FB>(1, a, two),
                log = B<LOG_FB>(1, a, two), cmp = B<CMP_FB>(1, a, two), sqr = B<SQR_FB>(2, mul), abs = B<ABS_FB>(2, B<SUB_FB>(1, two, a)), sin = B<SIN_FB>(1, zero),
                cos = B<COS_FB>(1, zero), and = B<AND_FB>(1, d, zero), or = B<OR_FB>(1, d, zero), not = B<NOT_FB>(1, d), tim = B<TIMER_FB>(1, a, t100),
                cnt = B<COUNTER_FB>(1, d, k("3")), ton = B<TON_FB>(1, d, t100), tof = B<TOF_FB>(1, z, t100), pid = B<PID_FB>(1, a, k("10"), k("1"), k("0.1"), zero),
                aout = B<AOUTPARAM_FB>(3, mul), dsp = B<DOUTPARAM_FB>(3, not),
                cmpFrac = B<CMP_FB>(1, k("1.2"), k("1.7")), pidD = B<PID_FB>(1, a, k("10"), zero, zero, k("1"));
            Own("M1", B<AO_FB>(3, add));
            Own("M2", B<DO_FB>(3, or));
            Ctrl();
            Load("虚拟设备1");
            Call("openControlForm", "控制方案1");
            JaldaLix.FBDForm form = ((List<JaldaLix.FBDForm>)F("controlFormList"))[0];
            // sort arranges the blocks by execution order, and each PLCSIMURUN call runs one scan.
            Call("sort", form);
            Call("PLCSIMURUN");
            // Blocks are looked up by name in the form's order list, because the runtime works on
            // copies loaded from the file, not on the test's objects.
            Func<FBObject, string[]> outs = f => ((FBObject)form.ControlDrawArea.OrderList.Cast<DrawObject>().First(o => o.ObjName == f.ObjName)).OutNodeList.Cast<OutNodeObject>().Select(o => o.CurrentValue).ToArray();
            Func<FBObject, string> o1 = f => outs(f)[0];
            // After one scan: 8+2 = 10, 8−2 = 6, 8×2 = 16, 8÷2 = 4, 2^8 = 256, log of 8 to base 2
            // = 3, √16 = 4, |2−8| = 6, sin 0 = 0, cos 0 = 1; PID with PV 8, SP 10, KP 1 and KI 0.1
            // gives 2 + 0.2 = 2.2.
            Assert.Equal(new[] { "8", "10", "6", "16", "4", "256", "3", "4", "6", "0", "1", "0", "1", "0", "2.2", "16", "0", "0", "0", "0", "1" },
                new[] { p, add, sub, mul, div, pow, log, sqr, abs, sin, cos, and, or, not, pid, aout, dsp, tim, cnt, ton, tof }.Select(o1));
            // CMP has three outputs; 8 against 2 sets only the first.
            Assert.Equal(new[] { "1", "0", "0" }, outs(cmp));
            // 1.2 against 1.7 sets only the third, so fractions are compared, not truncated.
            Assert.Equal(new[] { "0", "0", "1" }, outs(cmpFrac));
            Assert.Equal("2", o1(pidD)); // derivative only: the change from no error to 10 - 8
            // M1 takes ADD's 10 and M2 takes OR's 1.
            Assert.Equal(new[] { "10", "1" }, new[] { Value("M1"), Value("M2") });
            // Z drops to 0, then five more scans follow, six in all.
            Var("Z").Value = 0;
            for (int i = 0; i < 5; i++) Call("PLCSIMURUN");
            Assert.Equal(new[] { "8", "1", "1", "0" }, new[] { tim, cnt, ton, tof }.Select(o1));
            // The integral adds 0.1 × 2 each scan: 2 + 6 × 0.2 = 3.2 after six scans.
            Assert.Equal(3.2, double.Parse(o1(pid)), 6);
        }

        [Fact]
        public void Close_AltQStopsEveryDriver()
        {
            Dev("虚拟设备1", "", V("V", "正向一周", 0, 1000, 1));
            Dev("OPC设备1", "Local.OPCSim.1", E("O1", "Device1.Count1", ""));
            Run(C("TextBox"), "<OPC驱动><OPC设备1/></OPC驱动>");
            // Waits until the virtual driver has produced a value for V and the OPC connection is
            // listed.
            Wait(() => Var("V").Value != null && ((IList)F("OPCList")).Count == 1);
            // Alt+Q on a screen control asks to quit; the robot answers Yes.
            Raise(Ctl<L.TextBox>(), "OnKeyDown", new KeyEventArgs(Keys.Alt | Keys.Q));
            object v = Var("V").Value;
            // 300 ms of pumping would let a still-running driver change V.
            Pump(() => false, 300);
            // Exactly one box, the quit question, was shown; the virtual timer is off and V has
            // not moved.
            Assert.True(boxes.Single().Contains("确定要退出APMC监控程序吗？") && !((Timer)F("virTimer")).Enabled && v.Equals(Var("V").Value));
            Assert.Empty((IList)F("OPCList"));
            Assert.Empty((IList)F("editFormList"));
        }

        [Fact]
        public void Slip_DoubleClickRunsDoubleEvent()
        {
            Dev("虚拟设备1", "", V("M1", "中间变量"), V("M2", "中间变量"));
            Run(C("Lable", "ClickEvent=#设置变量值#M1#1#|DoubleEvent=#设置变量值#M1#2#") + C("Lable", "DoubleEvent=#设置变量值#M2#3#"));
            // A double click on a control with both events must end with the double event's value,
            // 2.
            Click(Ctl<L.Lable>(), true);
            Wait(() => Value("M1") == "2");
            // A control with only a double event also runs it.
            Click(Ctl<L.Lable>(1), true);
            Wait(() => Value("M2") == "3");
        }

        [Fact]
        public void Slip_RotaryImageRunsItsEvents()
        {
            Dev("虚拟设备1", "", V("M1", "中间变量"));
            Run(C("RotaryImage", "ClickEvent=#打开画面#主画面#|DoubleEvent=#设置变量值#M1#5#"));
            // A click opens the screen at once; the double click then runs the DoubleEvent.
            Click(Ctl<L.RotaryImage>());
            Assert.Equal("主画面", ((Form)F("m_editWindow")).Text);
            Click(Ctl<L.RotaryImage>(), true);
            Wait(() => Value("M1") == "5");
        }

        [Fact]
        public void Slip_NoControlLogicWhenDriversFail()
        {
            Dev("虚拟设备1", "", V("M1", "中间变量"));
            // A database device with an empty address cannot connect.
            Dev("数据库设备", "");
            Own("M1", B<AO_FB>(2, Own("7", B<AINPARAM_FB>(1))));
            Ctrl();
            Run("", "<控制策略><控制方案1/></控制策略><实时数据库><数据库设备/></实时数据库>");
            Assert.Contains(boxes, b => b.Contains("数据库连接失败"));
            // The diagram's timer is never created when a driver fails, so the logic does not run.
            Assert.Null(F("FBDTimer"));
        }

        [Fact]
        public void Slip_FailedScreenLeavesTheList()
        {
            // The 30 given to V is the value the surviving screen's TextBox must show.
            Dev("虚拟设备1", "", V("V", "中间变量", 30));
            // A screen whose root is not a view fails after its window was made.
            File.WriteAllText(dir + "Bad.xml", "<Screen><Object type=\"System.Windows.Forms.Form\" name=\"b\"/></Screen>");
            // Bad comes first in the tree, so its failure happens before Form1 loads.
            Open("<画面编辑><Bad/><Form1/></画面编辑><虚拟驱动><虚拟设备1/></虚拟驱动>", "Form1", "Form1:" + C("TextBox", "textName=V"));
            Assert.Contains(boxes, b => b.Contains("载入画面错误!"));
            // The failed screen is dropped from the list, and the later screen still loads and
            // binds.
            Assert.Equal(new[] { "Form1" }, Screens.Select(f => f.Text));
            Wait(() => Ctl<L.TextBox>().Text == "30");
        }

        [Fact]
        public void Slip_ChangeStorageComparesValues()
        {
            Dev("虚拟设备1", "", V("C1", "中间变量"));
            Dev("数据库设备", Conn, E("C1", "变化存储", "", "", "变化"));
            Sql("delete from iscada");
            // Loads both devices without showing the runtime; the database connection is opened by
            // hand.
            Load("虚拟设备1", "数据库设备");
            Assert.True((bool)Call("ConnectDataBase"));
            foreach (string s in new[] { "5", "5", "6", "6" })
            {
                // Each value is a new string, so equal values are never the same reference and the
                // comparison must go by value.
                Var("C1").Value = new string(s.ToCharArray());
                Call("var_OnDataBaseDataChange", Var("C1"));
            }
            // 5, 5, 6, 6 holds two real changes, so two rows.
            Assert.Equal(2, Rows("1", "变化", ""));
        }
    }
}
