/*
 * Drives the designer's MainForm end to end under xUnit, reaching its private fields and handlers
 * by reflection instead of real clicks. Helpers build a MainForm (Start, With, End), make or open
 * a project in a temporary folder, add screens, place toolbox elements, and read back the
 * selection and property pane. Tests must call them in order: a project before NewScreen, and a
 * screen before Place, Root or Select. Get reads the form's live fields such as activeHostControl,
 * so results follow whichever screen was made or focused last. Each dialog answer is armed before
 * the call that opens it, because that call blocks until the timer closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DorteRel;
using Host;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    // The designer's project and screen jobs through MainForm's own handlers; modal dialogs are
    // answered from a timer running in their modal loop.
    public class DesignerTests
    {
        /// <summary>
        /// Covers public and private, instance and static members so Get and Call can reach private
        /// fields and handlers; lookups are by name alone, so an overloaded name makes GetMethod
        /// throw AmbiguousMatchException.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Reads a field, not a property, from the object's runtime type; a missing name gives a
        /// null FieldInfo and a NullReferenceException, and a wrong T gives an
        /// InvalidCastException.
        /// </summary>
        internal static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>
        /// With no arguments it passes (null, EventArgs.Empty), the sender and args pair of a
        /// WinForms handler, so Call(m, "Save_Click") runs the handler as a click would; exceptions
        /// come back wrapped in TargetInvocationException.
        /// </summary>
        internal static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
        }

        // Acts on the first shown form that matches, wait ticks after it is up (in its modal loop).
        internal static void Answer(Func<Form, bool> match, Action<Form> act, int wait = 0)
        {
            // Timer ticks arrive on the UI thread, including inside a dialog's modal loop, which
            // is how the answer runs while the calling test is blocked in that dialog.
            Timer t = new Timer { Interval = 50 };
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                // The countdown only runs once a match is visible: with wait 20, ticks 1 to 20
                // return and the 21st acts, at least a second after the form appears.
                if (f == null || wait-- > 0) return;
                // Stopped before act so the answer runs once and cannot land on a later matching
                // form; if nothing ever matches, the timer keeps polling.
                t.Stop();
                act(f);
            };
            t.Start();
        }

        internal static void AnswerMessage(DialogResult r)
        {
            // Matched by type name because the message box form's type is not referenced here;
            // setting DialogResult on a modal form closes it and returns that result to the
            // caller.
            Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = r);
        }

        // The file dialog: types the path into the file name box and presses Open, or cancels. It
        // is answered once it has listed its folder (Mono's lister fails on a closed dialog).
        static void AnswerFile(string path)
        {
            // Matches any visible form holding a ComboBox, so it must be armed only when the file
            // dialog will be the first such form; 20 ticks of delay give it time to list its
            // folder.
            Answer(f => f.Controls.OfType<ComboBox>().Any(), f =>
            {
                if (path == null) { f.DialogResult = DialogResult.Cancel; return; }
                // Picks the editable combo box of exact type ComboBox, excluding subclasses, as
                // the file name box; First throws if there is none.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = path;
                ((Button)f.AcceptButton).PerformClick();
            }, 20);
        }

        /// <summary>
        /// Field names of the seven dock panes, in the same order as the view menu items in
        /// StartScreenAboutAndViewMenu, which indexes both arrays together.
        /// </summary>
        static readonly string[] Panes = { "m_soluWindow", "m_toolWindow", "m_fbdWindow", "m_propertyWindow", "m_actionWindow", "m_eventWindow", "m_outputWindow" };
        /// <summary>
        /// The expected top-level solution tree texts, space-joined;
        /// NewCreatesProjectFolderAndSolutionFile also expects them as the child element names of a
        /// new solution file.
        /// </summary>
        const string Categories = "画面编辑 控制策略 设备驱动 报警设置 事件设置 实时数据库";

        internal static MainForm Start()
        {
            MainForm m = new MainForm();
            m.Show();
            // Pumps messages once so the shown window's creation and load work are done before a
            // test reads its fields.
            Application.DoEvents();
            return m;
        }

        internal static void With(Action<MainForm> body)
        {
            MainForm m = Start();
            // The form is ended even when an assertion throws, so the next test does not start
            // with a leftover project or window.
            try { body(m); }
            finally { End(m); }
        }

        internal static void End(MainForm m)
        {
            // The project is closed before the form is disposed; the final DoEvents drains
            // messages queued by both.
            m.CloseProject();
            m.Dispose();
            Application.DoEvents();
        }

        /// <summary>
        /// Searches the whole solution tree, not just the top level, so screen and device nodes are
        /// found by their text.
        /// </summary>
        internal static TreeNode Node(MainForm m, string text) { return Node(Get<SolutionWindow>(m, "m_soluWindow").solutionwindow.Nodes, text); }

        static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode n in nodes)
            {
                // Pre-order depth-first: a node is tested before its subtree and its subtree
                // before later siblings, so with duplicate texts the first in tree order wins;
                // returns null when nothing matches.
                TreeNode r = n.Text == text ? n : Node(n.Nodes, text);
                if (r != null) return r;
            }
            return null;
        }

        /// <summary>
        /// A new screen is made from the "画面编辑" node's menu.
        /// </summary>
        internal static void NewScreen(MainForm m) { OnNode(m, "画面编辑", "MenuItemNew_Click"); }

        // A tree node's right-click menu item: selects the node and runs the item's handler.
        internal static void OnNode(MainForm m, string node, string handler)
        {
            // The handler runs with the node selected, as a right-click would leave it; an unknown
            // text selects null.
            Get<SolutionWindow>(m, "m_soluWindow").solutionwindow.SelectedNode = Node(m, node);
            Call(m, handler);
        }

        // New project <temp dir>/<name> through the New button and its dialog.
        internal static string NewProject(MainForm m, string name)
        {
            // A fresh folder per run: "dsg" plus the first eight hex digits of a new GUID, so
            // parallel or repeated runs do not share a project.
            string dir = Path.Combine(Path.GetTempPath(), "dsg" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // Armed before New_Click, which blocks in FormNewProject until the timer presses ok.
            Answer(f => f is FormNewProject, f =>
            {
                f.Controls["txtPath"].Text = dir;
                f.Controls["txtName"].Text = name;
                ((Button)f.Controls["ok"]).PerformClick();
            });
            Call(m, "New_Click");
            // The project folder is <dir>/<name>; tests expect the solution and screen files
            // inside it.
            return Path.Combine(dir, name);
        }

        static XmlDocument Xml(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        [Fact]
        public void StartsToMainWindowWithSevenPanes()
        {
            MainForm main = new MainForm();
            // The splash context is run to completion: the timer closes main only once the context
            // has switched to it and it is visible, then Run returns and main must be disposed.
            SplashFadeAppContext ctx = new SplashFadeAppContext(main, new Splash());
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate { if (ctx.MainForm == main && main.Visible) { t.Stop(); main.Close(); } };
            t.Start();
            Application.Run(ctx);
            Assert.True(main.IsDisposed);
            // A second, plain MainForm is used for the pane and tree checks.
            With(m =>
            {
                foreach (string p in Panes)
                {
                    var pane = Get<DockContent>(m, p);
                    Assert.Same(Get<DockPanel>(m, "dockPanel1"), pane.DockPanel);
                    Assert.False(pane.IsHidden, p);
                    Assert.True(pane.HideOnClose, p);
                }
                Assert.Equal(Categories,
                    string.Join(" ", Get<SolutionWindow>(m, "m_soluWindow").solutionwindow.Nodes.Cast<TreeNode>().Select(n => n.Text)));
                // The component catalogue is read from the form's mXDoc and expected to list 24
                // Component entries.
                Assert.Equal(24, Get<XmlDocument>(m, "mXDoc").SelectNodes("Components/Component").Count);
            });
        }

        [Fact]
        public void NewCreatesProjectFolderAndSolutionFile()
        {
            With(main =>
            {
                string file = Path.Combine(NewProject(main, "P1"), "P1.daltedor");
                Assert.StartsWith("<DALTEDOR>", File.ReadAllText(file));
                Assert.Equal(Categories,
                    string.Join(" ", Xml(file).ChildNodes[0].ChildNodes.Cast<XmlNode>().Select(n => n.Name)));
                // The stored project path keeps a trailing backslash after the project folder
                // name.
                Assert.EndsWith("P1\\", Get<string>(main, "myProjectPath"));
            });
        }

        /// <summary>
        /// Properties that Describe compares and MakeProject fills; each control type only
        /// contributes the names it actually has.
        /// </summary>
        static readonly string[] Kept = { "Text", "xName", "textName", "Format", "FillColorName", "newFillColor", "oldFillColor",
            "ClickEvent", "DoubleEvent", "bHaveAction", "LedName", "angleName", "rotateName", "LinkName", "ScaleName", "FillColor", "LineColor" };

        static string[] Describe(MainForm m)
        {
            // One string per control: name, full type name, bounds, then " Prop=value" for each
            // Kept property present; sorting makes the result independent of the collection's
            // order, so a reopened screen compares equal.
            return Root(m).Controls.Cast<Control>().Select(c => c.Name + " " + c.GetType().FullName + " " + c.Bounds + string.Concat(Kept
                .Select(n => c.GetType().GetProperty(n)).Where(p => p != null).Select(p => " " + p.Name + "=" + p.GetValue(c, null)))).OrderBy(x => x).ToArray();
        }

        // A saved project: a screen holding each toolbox type with its bindings and events, a
        // control scheme and a virtual device. screen describes the screen's controls.
        internal static string MakeProject(MainForm main, out string[] screen)
        {
            // Builds one screen with every toolbox type, a control scheme and a virtual device,
            // then saves; screen is captured before saving so a reopened project can be compared
            // against it.
            string prj = NewProject(main, "P2");
            NewScreen(main);
            int i = 0;
            foreach (ToolboxItem item in Tools(main))
            {
                Control c = Place(main, Short(item));
                // Bounds differ per item: item 0 gets (10,20) at 60x40 and item 3 gets (31,35) at
                // 63x43, so swapped or lost positions show up after a reload.
                c.SetBounds(10 + i * 7, 20 + i * 5, 60 + i, 40 + i);
                // Only the Kept names ending in "Name" or "Event" are set: ClickEvent gets
                // "#打开画面#Form1#", every other one "T" plus the index, e.g. "T3" on the fourth
                // item.
                foreach (PropertyInfo p in Kept.Where(n => n.EndsWith("Name") || n.EndsWith("Event")).Select(n => c.GetType().GetProperty(n)).Where(p => p != null))
                    p.SetValue(c, p.Name == "ClickEvent" ? "#打开画面#Form1#" : "T" + i, null);
                i++;
            }
            // Exactly one Led is expected (Single throws otherwise); giving it blue checks that a
            // colour, not only names, survives the round trip.
            Root(main).Controls.OfType<Library.Led>().Single().newFillColor = Color.Blue;
            screen = Describe(main);
            OnNode(main, "控制策略", "MenuItemNew_Click");
            OnNode(main, "设备驱动", "VirtualMenuItem_Click");
            // Selects the "虚拟驱动" node by its text, so it relies on the previous step having added
            // that node; otherwise Node returns null.
            OnNode(main, "虚拟驱动", "MenuItemNewDevice_Click");
            // Sets the start screen directly; Save is expected to write it to first.form.
            typeof(MainForm).GetField("MainFirstForm", Any).SetValue(main, "Form1");
            Call(main, "Save_Click");
            return prj;
        }

        [Fact]
        public void SaveWritesTheProjectFiles()
        {
            With(main =>
            {
                string prj = MakeProject(main, out _);
                // The screen, control scheme and device are each expected to be saved as a
                // separate file in the project folder.
                foreach (string f in new[] { "Form1.xml", "控制方案1.ctrl", "虚拟设备1.dev" })
                    Assert.True(File.Exists(Path.Combine(prj, f)), f);
                Assert.Equal("Form1", File.ReadAllText(Path.Combine(prj, "first.form")));
                XmlDocument doc = Xml(Path.Combine(prj, "P2.daltedor"));
                Assert.NotNull(doc.SelectSingleNode("DALTEDOR/设备驱动/虚拟驱动/虚拟设备1"));
                Assert.NotNull(doc.SelectSingleNode("DALTEDOR/控制策略/控制方案1"));
            });
        }

        internal static MainForm OpenProject(string prj)
        {
            MainForm main = Start();
            // The solution file is <project>/<folder name>.daltedor, e.g. .../P2/P2.daltedor.
            AnswerFile(Path.Combine(prj, Path.GetFileName(prj) + ".daltedor"));
            Call(main, "Open_Click");
            return main;
        }

        [Fact]
        public void OpenRebuildsTreeAndReopensScreensWithEverything()
        {
            MainForm main = Start();
            string prj = MakeProject(main, out string[] screen);
            // The saving form is ended before a new one opens the project, so every check below
            // comes from what was written to disk.
            End(main);
            main = OpenProject(prj);
            try
            {
                // Backslashes are turned into slashes before comparing, so the check holds
                // whichever separator each side uses; the stored path ends with one separator.
                Assert.Equal(prj + "/", Get<string>(main, "myProjectPath").Replace('\\', '/'));
                Assert.Equal("Form1", Get<string>(main, "MainFirstForm"));
                Assert.Equal("Form1", Node(main, "画面编辑").Nodes[0].Text);
                Assert.Equal("虚拟设备1", Node(main, "虚拟驱动").Nodes[0].Text);
                Assert.Equal("Form1", Get<IList>(main, "editFormList").Cast<Form>().Single().Text);
                Assert.Equal("控制方案1", Get<IList>(main, "controlFormlist").Cast<Form>().Single().Text);
                Assert.Equal("虚拟设备1", Get<IList>(main, "DeviceFormList").Cast<Form>().Single().Text);
                // Every control, with its bounds and bindings, reads back as it was before saving.
                Assert.Equal(screen, Describe(main));
            }
            finally { End(main); }
        }

        [Fact]
        public void ExitSavesTheProject()
        {
            With(main =>
            {
                string prj = NewProject(main, "P3");
                NewScreen(main);
                // Exit both saves and disposes the form; With's End still runs afterwards on the
                // disposed form.
                Call(main, "closeToolStripMenuItem_Click");
                Assert.True(main.IsDisposed);
                Assert.NotNull(Xml(Path.Combine(prj, "P3.daltedor")).SelectSingleNode("DALTEDOR/画面编辑/Form1"));
            });
        }

        // Slip: an Open cancelled after the open project was closed kept the old path, so the next
        // Save wrote the empty tree over the old project.
        [Fact]
        public void CancelledOpenLeavesNoProjectToOverwrite()
        {
            With(main =>
            {
                string file = Path.Combine(NewProject(main, "P4"), "P4.daltedor");
                NewScreen(main);
                Call(main, "Save_Click");
                string saved = File.ReadAllText(file);
                // Both answers are armed before Open: the message box is answered Yes and the file
                // dialog is cancelled, each timer polling for its own kind of form.
                AnswerMessage(DialogResult.Yes);
                AnswerFile(null);
                Call(main, "Open_Click");
                // An empty path stands for no project being open after a cancelled Open.
                Assert.Equal("", Get<string>(main, "myProjectPath"));
                // The closed project's screen is no longer the target of the edit commands.
                AnswerMessage(DialogResult.OK);
                Call(main, "UndoMenuItem_Click");
                Call(main, "Save_Click");
                // The file saved before the cancelled Open must be byte-for-byte unchanged after
                // Undo and Save.
                Assert.Equal(saved, File.ReadAllText(file));
            });
        }

        // ---- screen design ----

        internal static Control Root(MainForm m)
        {
            // The root component of the active designer host, i.e. the surface placed controls
            // become children of; with no active screen this throws.
            return (Control)Get<HostControl>(m, "activeHostControl").DesignerHost.RootComponent;
        }

        static ToolboxItem[] Tools(MainForm m)
        {
            // Toolbox items in the toolbox's own order, which MakeProject's index-based bounds
            // depend on.
            return Get<ToolBoxWindow>(m, "m_toolWindow").ToolBox.GetToolboxItems().Cast<ToolboxItem>().ToArray();
        }

        /// <summary>
        /// The part after the last dot, e.g. "Library.Led" gives "Led"; with no dot, LastIndexOf
        /// gives -1 and the whole name is kept.
        /// </summary>
        static string Short(ToolboxItem t) { return t.TypeName.Substring(t.TypeName.LastIndexOf('.') + 1); }

        // Places a toolbox element on the current screen as a double-click in the toolbox does.
        internal static Control Place(MainForm m, string typeName)
        {
            ToolboxService box = Get<ToolBoxWindow>(m, "m_toolWindow").ToolBox;
            box.SetSelectedToolboxItem(Tools(m).Single(t => Short(t) == typeName));
            // Runs the toolbox's protected OnDoubleClick directly with the wanted item selected.
            Call(box, "OnDoubleClick", EventArgs.Empty);
            // Takes the last control of that type on the root, i.e. the one just added when new
            // controls go to the end of the collection.
            return Root(m).Controls.Cast<Control>().Last(c => c.GetType().Name == typeName);
        }

        internal static void Select(MainForm m, params object[] components)
        {
            // Replaces the current selection with the given components, in the order given.
            Get<HostControl>(m, "activeHostControl").HostSurface._selectionService.SetSelectedComponents(components, System.ComponentModel.Design.SelectionTypes.Replace);
        }

        static Form Current(MainForm m) { return Get<Form>(m, "m_editWindow"); }

        static IEnumerable<object> Selected(MainForm m)
        {
            return Get<HostControl>(m, "activeHostControl").HostSurface._selectionService.GetSelectedComponents().Cast<object>();
        }

        static PropertyDescriptorCollection Shown(MainForm m)
        {
            // The property pane's selected object is read as a custom type descriptor, so these
            // are the properties the pane actually offers, with their display names.
            return ((ICustomTypeDescriptor)Get<PropertyWindow>(m, "m_propertyWindow").property.SelectedObject).GetProperties();
        }

        /// <summary>
        /// Turns both catalogue XmlElements (Name attribute) and PropertyDescriptors (Name) into
        /// one space-joined string so they compare directly; any other item type throws on the
        /// cast.
        /// </summary>
        static string Names(IEnumerable items) { return string.Join(" ", items.Cast<object>().Select(i => i is XmlElement ? ((XmlElement)i).GetAttribute("Name") : ((PropertyDescriptor)i).Name)); }

        // A toolbar button as SetStateOfControls leaves it; its handler clicks the menu item.
        static bool Press(MainForm m, string button)
        {
            // Refreshes the enabled states first so the result reflects the current selection; the
            // handler runs whether or not the button was enabled, and the return says whether a
            // user could have pressed it.
            m.SetStateOfControls();
            bool enabled = Get<ToolStripButton>(m, button).Enabled;
            Call(m, button + "_Click");
            return enabled;
        }

        [Fact]
        public void NewScreenGivesEmptySurfaceAndScreenCommands()
        {
            With(main =>
            {
                NewProject(main, "S1");
                OnNode(main, "控制策略", "MenuItemNew_Click");
                main.SetStateOfControls();
                // With a control scheme active, the run button is enabled; the checks below need
                // it to turn off once a screen is made.
                Assert.True(Get<ToolStripButton>(main, "RunFBD").Enabled);
                NewScreen(main);
                Assert.Equal("Form1", Node(main, "画面编辑").Nodes[0].Text);
                Assert.Empty(Root(main).Controls);
                // A bare screen shows exactly these properties, in this order.
                Assert.Equal("Name Size BackColor BackgroundImage Font ForeColor", Names(Shown(main)));
                // Slip: a screen made while a diagram was active kept the diagram's command set.
                main.SetStateOfControls();
                Assert.False(Get<ToolStripButton>(main, "RunFBD").Enabled);
                Assert.True(Get<ToolStripButton>(main, "HomePage").Enabled);
            });
        }

        [Fact]
        public void EveryToolboxTypeIsPlacedSelectedAndEdited()
        {
            With(main =>
            {
                NewProject(main, "S2");
                NewScreen(main);
                Assert.Equal(23, Tools(main).Length);
                foreach (ToolboxItem item in Tools(main))
                {
                    Control c = Place(main, Short(item));
                    Select(main, c);
                    var shown = Shown(main);
                    // The pane's properties must match, in order, the Property entries listed for
                    // the type in the catalogue.
                    Assert.Equal(Names(Get<XmlDocument>(main, "mXDoc").SelectNodes("Components/Component[@Name='" + Short(item) + "']/Propertys/Property")), Names(shown));
                    Assert.Equal("位置", shown["Location"].DisplayName);
                    // The descriptors are given a null component and are still expected to change
                    // the selected control.
                    shown["Location"].SetValue(null, new Point(33, 44));
                    shown["Size"].SetValue(null, new Size(55, 66));
                    Assert.Equal(new Point(33, 44), c.Location);
                    Assert.Equal(55, c.Width);
                }
                Assert.Equal(23, Root(main).Controls.Count);
                // The property pane's edit reaches the designer: it can be undone.
                var b = Root(main).Controls.OfType<Library.Button>().Single();
                Select(main, b);
                Shown(main)["Text"].SetValue(null, "改");
                Assert.Equal("改", b.Text);
                Press(main, "Undo");
                Assert.NotEqual("改", b.Text);
            });
        }

        // A changed row of the action or event pane, as the grid reports it.
        class Item : GridItem
        {
            /// <summary>
            /// A stand-alone grid row: only Label and Value carry data; the rest return null, 0 or
            /// false.
            /// </summary>
            string label; object value;
            public Item(string label, object value) { this.label = label; this.value = value; }
            public override string Label { get { return label; } }
            public override object Value { get { return value; } }
            public override GridItemCollection GridItems { get { return null; } }
            public override GridItemType GridItemType { get { return 0; } }
            public override GridItem Parent { get { return null; } }
            public override PropertyDescriptor PropertyDescriptor { get { return null; } }
            public override bool Select() { return false; }
        }

        // A pane row's "…" with its dialog (or error message) answered by fill; the returned value
        // goes to the pane's PropertyValueChanged handler.
        static object Edit(MainForm m, PropertyGrid pane, string label, string click, string changed, Action<Form> fill)
        {
            // One answer for whichever dialog the "…" opens: fill runs first, then OK closes it;
            // Var's fill ignores non-VarForm forms, so a message box just gets OK.
            Answer(f => f is VarForm || f is EventSetupForm || f.GetType().Name == "MessageBoxForm", f => { fill(f); f.DialogResult = DialogResult.OK; });
            // The row the grid shows under that label, in its category.
            GridItem root = pane.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            // Rows sit two levels down, under their category; Single throws if the label is
            // missing or appears in two categories.
            GridItem row = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(r => r.Label == label);
            // The "…" handler is called with the row's descriptor as sender; its return is the
            // row's new text.
            object v = Call(m, click, row.PropertyDescriptor, EventArgs.Empty);
            // That text is then reported to the pane's change handler as a row with this label and
            // value, with no old value.
            Call(m, changed, pane, new PropertyValueChangedEventArgs(new Item(label, v), null));
            return v;
        }

        static Action<Form> Var(string expr, Color color)
        {
            return f => { if (f is VarForm) { ((VarForm)f).VarExpress = expr; ((VarForm)f).FillColor = color; } };
        }

        static Action<Form> Ev(string kind, string content, string value)
        {
            // The cast is unchecked, so if a message box opens instead of EventSetupForm this
            // throws inside the timer tick.
            return f => { var e = (EventSetupForm)f; e.sComboxContent = kind; e.sContent = content; e.sValue = value; };
        }

        [Fact]
        public void ActionAndEventBindingsAreEditedAndStoredOnTheControl()
        {
            With(main =>
            {
                NewProject(main, "A1");
                NewScreen(main);
                var b = (Library.Button)Place(main, "Button");
                var led = (Library.Led)Place(main, "Led");
                PropertyGrid pane = Get<ActionWindow>(main, "m_actionWindow").propertyGrid;
                const string click = "CustomActionItem_OnClick", changed = "ActionPropertyGrid_PropertyValueChanged";
                Select(main, b);
                // A position row returns the bare expression.
                Assert.Equal("T1+1", Edit(main, pane, "X位置", click, changed, Var("T1+1", Color.Red)));
                Assert.Equal("T1+1", b.xName);
                Assert.True(b.bHaveAction);
                // A colour row returns "#expression#argb#": Color.Red.ToArgb() is 0xFFFF0000, i.e.
                // -65536 as a signed int, giving "#T2#-65536#".
                Assert.Equal("#T2#-65536#", Edit(main, pane, "填充色", click, changed, Var("T2", Color.Red)));
                Assert.Equal("T2", b.FillColorName);
                Assert.Equal(Color.Red.ToArgb(), b.newFillColor.ToArgb());
                Edit(main, pane, "X位置", click, changed, Var("", Color.Red));
                Assert.True(b.bHaveAction);
                Call(main, changed, pane, new PropertyValueChangedEventArgs(new Item("填充色", ""), null));
                // The control's action flag stays set while any binding remains and clears only
                // once the fill colour binding is emptied as well.
                Assert.False(b.bHaveAction);
                Edit(main, pane, "文本", click, changed, Var("T1", Color.Red));
                Assert.Equal("T1", b.textName);
                // Slip: a bound Led showed its bare name, which its "…" refused as malformed.
                Select(main, led);
                Edit(main, pane, "填充色", click, changed, Var("L1", Color.Lime));
                Assert.Equal("L1", led.LedName);
                Select(main, b);
                // Reselecting b and then the Led reloads the pane from the Led's stored binding.
                Select(main, led);
                // fill does nothing, so the dialog keeps what it was opened with; the Lime case
                // expects "#L1#-16711936#", since Color.Lime.ToArgb() is 0xFF00FF00.
                Assert.Equal("#L1#" + Color.Lime.ToArgb() + "#", Edit(main, pane, "填充色", click, changed, f => { }));
                Assert.True(led.bHaveAction);
                // Mouse events: "#kind#content#", and "#设置变量值#variable#value#".
                Select(main, b);
                var events = Get<EventWindow>(main, "m_eventWindow").propertyGrid;
                Edit(main, events, "鼠标单击", "CustomEventItem_OnClick", "EventPropertyGrid_PropertyValueChanged", Ev("打开画面", "Form2", ""));
                Assert.Equal("#打开画面#Form2#", b.ClickEvent);
                Edit(main, events, "鼠标双击", "CustomEventItem_OnClick", "EventPropertyGrid_PropertyValueChanged", Ev("设置变量值", "T1", "5"));
                Assert.Equal("#设置变量值#T1#5#", b.DoubleEvent);
            });
        }

        [Fact]
        public void EditCommandsWorkFromToolbarAndMenu()
        {
            With(main =>
            {
                NewProject(main, "C1");
                NewScreen(main);
                // a spans x 10 to 90, y 10 to 40; b starts at (50,80) with size 40x20.
                Control a = Place(main, "Button"), b = Place(main, "Lable");
                a.SetBounds(10, 10, 80, 30);
                b.SetBounds(50, 80, 40, 20);
                Select(main, b);
                // With a single control selected, the align buttons are disabled.
                Assert.False(Press(main, "AlignLeft"));
                Select(main, b, a);
                // With b then a selected, b moves to a's left edge (10), so a is the reference
                // here.
                Assert.True(Press(main, "AlignLeft"));
                Assert.Equal(10, b.Left);
                Press(main, "AlignMiddle");
                // Vertical centres are lined up: a's centre is 10 + 30/2 = 25, so b (height 20)
                // gets top 25 - 10 = 15.
                Assert.Equal(15, b.Top);
                int index = Root(main).Controls.GetChildIndex(b);
                Select(main, b);
                Press(main, "BringForward");
                // In WinForms z-order, index 0 is the front, so bringing b forward lowers its
                // child index by one.
                Assert.Equal(index - 1, Root(main).Controls.GetChildIndex(b));
                Assert.False(Press(main, "Paste"));
                // A small script: digit steps assert the control count, other steps press a button
                // that must be enabled; from 2 controls, Copy and Paste give 3, Delete gives 2,
                // Undo 3, Redo 2.
                foreach (var step in new[] { "Copy", "Paste", "3", "Delete", "2", "Undo", "3", "Redo", "2", "SelectAll" })
                    if (char.IsDigit(step[0])) Assert.Equal(int.Parse(step), Root(main).Controls.Count);
                    else Assert.True(Press(main, step), step);
                object[] all = Root(main).Controls.Cast<object>().ToArray();
                Assert.True(all.All(Selected(main).Contains));
                // Select all picks every placed control but not the root surface itself.
                Assert.DoesNotContain(Root(main), Selected(main));
                Assert.True(Press(main, "Cut"));
                Assert.Empty(Root(main).Controls);
                Assert.True(Press(main, "Paste"));
                // The cut controls are still on the clipboard, so pasting brings both back.
                Assert.Equal(2, Root(main).Controls.Count);
            });
        }

        [Fact]
        public void StartScreenAboutAndViewMenu()
        {
            With(main =>
            {
                string prj = NewProject(main, "V1");
                NewScreen(main);
                NewScreen(main);
                main.SetStateOfControls();
                // The start-screen dialog is answered with the second screen, which Save then
                // writes to first.form.
                Answer(f => f is SetupForm, f => { ((SetupForm)f).FirstForm = "Form2"; f.DialogResult = DialogResult.OK; });
                Call(main, "SetStartMenuItem_Click");
                Call(main, "Save_Click");
                Assert.Equal("Form2", File.ReadAllText(Path.Combine(prj, "first.form")));
                bool about = false;
                Answer(f => f is About, f => { about = true; f.DialogResult = DialogResult.OK; });
                Call(main, "AboutMenuItem_Click");
                Assert.True(about);
                // View menu item prefixes, in the same order as Panes.
                string[] items = { "Resource", "ToolBox", "ControlBox", "Property", "Action", "Event", "OutPut" };
                for (int i = 0; i < 7; i++)
                {
                    var pane = Get<DockContent>(main, Panes[i]);
                    // The close button at the right end of the pane's caption.
                    pane.Pane.ActiveContent = pane;
                    Control caption = pane.Pane.Controls.OfType<DockPaneCaptionBase>().Single();
                    // A left press near the caption's right end, at x = width - 10, y = 10, is
                    // sent directly to the caption's mouse handler.
                    Call(caption, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, caption.Width - 10, 10, 0));
                    Assert.True(pane.IsHidden, Panes[i]);
                    // The view menu item must show the hidden pane again.
                    Call(main, items[i] + "MenuItem_Click");
                    Assert.False(pane.IsHidden, Panes[i]);
                }
            });
        }

        // Under Mono DockPanelSuite raises no Activated: a screen whose tab is shown takes the
        // focus (on its root or a placed element) and becomes the current one all the same.
        [Fact]
        public void FocusedScreenBecomesCurrent()
        {
            With(main =>
            {
                NewProject(main, "F1");
                NewScreen(main);
                Form form1 = Current(main);
                Control button = Place(main, "Button");
                NewScreen(main);
                // The second screen becomes current as soon as it is made.
                Assert.NotSame(form1, Current(main));
                ((DockContent)form1).Activate();
                // Focusing the first screen's button and pumping messages is what makes form1
                // current here; the Activate call alone is not relied on.
                button.Focus();
                Application.DoEvents();
                Assert.Same(form1, Current(main));
                // The designer root is now the first screen's surface, the button's parent.
                Assert.Same(button.Parent, Root(main));
            });
        }

        // Slip: a closed or deleted screen stayed the target of the edit commands.
        [Fact]
        public void ClosedLookedUpAndDeletedScreens()
        {
            With(main =>
            {
                string prj = NewProject(main, "D1");
                NewScreen(main);
                Control button = Place(main, "Button");
                Form form1 = Current(main);
                NewScreen(main);
                var form2 = Get<DockContent>(main, "m_editWindow");
                Call(main, "Save_Click");
                Assert.Same(form2, Current(main));
                form2.DockHandler.Hide();
                // Hiding the current screen hands the edit target back to the remaining open
                // screen.
                Assert.Same(form1, Current(main));
                // Looking up Form2 from the tree shows it again and makes it current.
                OnNode(main, "Form2", "MenuItemLookUp_Click");
                Assert.False(form2.IsHidden);
                Assert.Same(form2, Current(main));
                AnswerMessage(DialogResult.Yes);
                OnNode(main, "Form2", "MenuItemDeleteForm_Click");
                // Deleting a screen removes its saved file and its tree node, and makes the other
                // screen current.
                Assert.False(File.Exists(Path.Combine(prj, "Form2.xml")));
                Assert.Null(Node(main, "Form2"));
                Assert.Same(form1, Current(main));
                Assert.True(Press(main, "SelectAll"));
                // Select all now acts on Form1's surface, which holds the button.
                Assert.Contains(button, Selected(main));
                AnswerMessage(DialogResult.Yes);
                OnNode(main, "Form1", "MenuItemDeleteForm_Click");
                // With no screen left there is no current window, and Undo is disabled.
                Assert.Null(Current(main));
                main.SetStateOfControls();
                Assert.False(Get<ToolStripButton>(main, "Undo").Enabled);
            });
        }

    }
}
