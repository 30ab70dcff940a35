/*
 * Exercises the FBD canvas end to end: each test shows an 800x600 form holding a docked DrawArea,
 * adds blocks through the canvas's private drop handler and feeds mouse and key events to its
 * private handlers by reflection. The tests then check the object list, node links, wires,
 * execution order, names, binary serialization and painting. GlobalParam.order is static and
 * counts execution order across drops, so the constructor zeroes it; xUnit builds a new instance
 * per test, so each test starts with an empty canvas. Node positions come from fixed offsets off a
 * block's FBRect and must match where the canvas draws its nodes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using iScadaFBD;
using Xunit;

namespace Tests
{
    // Drives the canvas as a host does: a Form holding a DrawArea, blocks dropped through the drop
    // handler, the mouse and keys fed to the canvas's own handlers.
    public class FbdTests : IDisposable
    {
        // Every block of the designer's FBD tree that has a library class (FUZZY has none).
        static readonly string[] TreeTypes = { "DI_IN", "AI_IN", "DO_OUT", "AO_OUT", "DI", "AI", "DO", "AO", "PI",
            "AND", "OR", "NOT", "CMP", "ADD", "SUB", "MUL", "DIV", "SIN", "COS", "ABS", "SQR", "LOG", "POW",
            "TIMER", "COUNTER", "TON", "TOF", "PID" };

        /// <summary>
        /// The tests' drop points lie inside this client area; the scroll test later shrinks it to
        /// 400x300 so a block near the bottom needs scrolling.
        /// </summary>
        readonly Form form = new Form { ClientSize = new Size(800, 600) };
        readonly DrawArea da = new DrawArea { Dock = DockStyle.Fill };

        public FbdTests()
        {
            // Every drop takes the next value of this static counter as its ExecuteOrder (the
            // first test expects 1, 2, 3, ...), so without the reset a test run after another
            // would see numbers carried over.
            GlobalParam.order = 0;
            form.Controls.Add(da);
            // The form is shown so the canvas has a window and its docked size before the
            // handlers, PointToScreen and DrawToBitmap are used.
            form.Show();
        }

        public void Dispose() { form.Dispose(); }

        void Call(string handler, EventArgs e)
        {
            // The handlers are private, so they are found by name; a wrong name leaves GetMethod
            // returning null and the call fails with NullReferenceException. The canvas itself is
            // passed as sender.
            typeof(DrawArea).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(da, new object[] { da, e });
        }

        FBObject Drop(string type, int x, int y)
        {
            // The block type is set on the canvas as well as carried in the drag data; after the
            // drop the canvas falls back to POINTER, as the first test checks. Enum.Parse throws
            // for a name that is not an FBType member.
            da.ActivedFBType = (GlobalParam.FBType)Enum.Parse(typeof(GlobalParam.FBType), type);
            // DragEventArgs carry screen coordinates, so the canvas point is converted; the first
            // test checks that the block's top-left lands back at (x, y).
            Point s = da.PointToScreen(new Point(x, y));
            Call("DrawArea_DragDrop", new DragEventArgs(new DataObject(DataFormats.Text, type), 0, s.X, s.Y,
                DragDropEffects.Copy, DragDropEffects.Copy));
            // The block just dropped is the last entry of ObjList.
            return (FBObject)da.ObjList[da.ObjList.Count() - 1];
        }

        void Drag(Point from, Point to)
        {
            // One press, a single move and a release at the target; with from equal to to this
            // acts as a plain click, which later tests use to select a block.
            Call("DrawArea_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Call("DrawArea_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Call("DrawArea_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>
        /// Output node i sits 9 px in from the right edge, on rows starting 24 px below the top and
        /// 16 px apart; for a block at (300, 20), row 1 is at y = 20 + 24 + 16 = 60.
        /// </summary>
        static Point OutAt(FBObject fb, int i) { return new Point(fb.FBRect.Right - 9, fb.FBRect.Top + 24 + 16 * i); }
        /// <summary>
        /// Input node i mirrors this, 9 px in from the left edge; e.g. node 1 of the ADD block at
        /// (300, 20) is at (309, 60).
        /// </summary>
        static Point InAt(FBObject fb, int i) { return new Point(fb.FBRect.Left + 9, fb.FBRect.Top + 24 + 16 * i); }
        static InNodeObject In(FBObject fb, int i) { return (InNodeObject)fb.InNodeList[i]; }
        static OutNodeObject Out(FBObject fb, int i) { return (OutNodeObject)fb.OutNodeList[i]; }
        /// <summary>
        /// ObjList is read by index up to Count(), and wires are picked out by type in list order,
        /// so w[0] is the first wire made.
        /// </summary>
        Connection[] Wires() { return Enumerable.Range(0, da.ObjList.Count()).Select(i => da.ObjList[i]).OfType<Connection>().ToArray(); }

        [Fact]
        public void DropPlacesEveryTreeBlock()
        {
            // Blocks go on a 7-column grid, 110 px apart across and 140 px down; e.g. i = 8 lands
            // at (120, 150).
            for (int i = 0; i < TreeTypes.Length; i++)
            {
                FBObject fb = Drop(TreeTypes[i], 10 + 110 * (i % 7), 10 + 140 * (i / 7));
                Assert.Equal(i + 1, da.ObjList.Count());
                Assert.Equal(TreeTypes[i], fb.FBType.ToString());
                // Each type appears once here, so every name gets suffix 1 while ExecuteOrder
                // keeps rising with i.
                Assert.Equal(TreeTypes[i] + "1", fb.ObjName);
                Assert.Equal(new Point(10 + 110 * (i % 7), 10 + 140 * (i / 7)), fb.FBRect.Location);
                Assert.Equal(i + 1, fb.ExecuteOrder);
                // A drop leaves exactly the new block selected.
                Assert.Equal(1, da.ObjList.SelectionCount);
                Assert.True(fb.Selected);
                Assert.Equal(GlobalParam.FBType.POINTER, da.ActivedFBType);
                // Each input node's own link point matches the one its block reports for that
                // index.
                for (int n = 0; n < fb.InNodeList.Count; n++)
                    Assert.Equal(fb.LinkInPoint(n), In(fb, n).LinkPoint());
            }
            // PID is the last entry of TreeTypes, so it is the last block dropped.
            FBObject pid = (FBObject)da.ObjList[da.ObjList.Count() - 1];
            Assert.Equal(new[] { "PV", "SP", "KP", "KI", "KD" }, pid.InNodeList.Cast<InNodeObject>().Select(n => n.NodeName));
            Assert.Single(pid.OutNodeList);
            Assert.True(pid.InNodeList.Cast<InNodeObject>().All(n => n.CurrentValue == ""));
        }

        [Fact]
        public void MouseWiresOutputToInputBothWays()
        {
            FBObject ai = Drop("AI", 20, 20), add = Drop("ADD", 300, 20), di = Drop("DI", 20, 200);
            // Output-to-input drag: AI's output 0 goes to ADD's input 0.
            Drag(OutAt(ai, 0), InAt(add, 0));
            // Starting on an input and releasing on an output still gives a wire from DI's output
            // to ADD's input 1, so the wire direction follows the node kinds, not the drag
            // direction.
            Drag(InAt(add, 1), OutAt(di, 0));
            Connection[] w = Wires();
            Assert.Equal(2, w.Length);
            Assert.Same(ai, w[0].AttachFromFB); Assert.Same(add, w[0].AttachToFB); Assert.Equal(0, w[0].AttachToNode);
            Assert.Same(di, w[1].AttachFromFB); Assert.Same(add, w[1].AttachToFB); Assert.Equal(1, w[1].AttachToNode);
            // Only one wire leaves AI's output, and that wire is registered on both blocks it
            // joins.
            Assert.Equal(1, Out(ai, 0).ConnectionCount);
            Assert.True(ai.AttachConnections.Contains(w[0]) && add.AttachConnections.Contains(w[0]));
            // Paints once so the checks below run after a paint.
            da.Refresh();
            // Linked is stored, not recomputed by painting; the wire ends where the input's link point is.
            Assert.True(In(add, 0).Linked && In(add, 1).Linked);
            Assert.Equal(In(add, 0).LinkPoint(), w[0].GetEndPoint(add, 0));
            // A release away from any node makes no wire.
            Drag(OutAt(ai, 0), new Point(600, 500));
            Assert.Equal(2, Wires().Length);
        }

        [Fact]
        public void DragAndKeysMoveBlockAndWireFollows()
        {
            FBObject ai = Drop("AI", 20, 20), not = Drop("NOT", 300, 20);
            Drag(OutAt(ai, 0), InAt(not, 0));
            // The press at (350, 30) falls inside NOT (dropped at 300, 20) but not on a node, so
            // the drag moves it by (30, 50) to (330, 70); the wired AI stays put.
            Drag(new Point(350, 30), new Point(380, 80));
            Assert.Equal(new Point(330, 70), not.FBRect.Location);
            Assert.Equal(new Point(20, 20), ai.FBRect.Location);
            // With NOT still selected, D and S each nudge it one pixel, right then down: (330, 70)
            // becomes (331, 71).
            Call("DrawArea_KeyDown", new KeyEventArgs(Keys.D));
            Call("DrawArea_KeyDown", new KeyEventArgs(Keys.S));
            Assert.Equal(new Point(331, 71), not.FBRect.Location);
            // The wire's end follows the moved input node.
            Assert.Equal(In(not, 0).LinkPoint(), Wires()[0].GetEndPoint(not, 0));
        }

        [Fact]
        public void DeleteRemovesBlockWiresAndRenumbers()
        {
            // AND feeds OR and OR feeds NOT, so deleting OR, the middle block, must cut both
            // wires.
            FBObject and = Drop("AND", 20, 20), or = Drop("OR", 300, 20), not = Drop("NOT", 20, 250);
            Drag(OutAt(and, 0), InAt(or, 0));
            Drag(OutAt(or, 0), InAt(not, 0));
            // A zero-length drag clicks inside OR, making it the selection that Delete removes.
            Drag(new Point(350, 30), new Point(350, 30));
            Call("DrawArea_KeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Equal(2, da.ObjList.Count());
            Assert.Empty(Wires());
            // NOT drops from order 3 to 2 to close the gap, and the static counter follows, so the
            // next drop would get 3.
            Assert.Equal(new[] { 1, 2 }, new[] { and.ExecuteOrder, not.ExecuteOrder });
            Assert.Equal(2, GlobalParam.order);
            // Both surviving ends lose their links: AND's output count, NOT's input flag and AND's
            // wire list are all cleared.
            Assert.Equal(0, Out(and, 0).ConnectionCount);
            Assert.False(In(not, 0).Linked);
            Assert.Empty(and.AttachConnections);
            // The freed input takes a new wire.
            Drag(OutAt(and, 0), InAt(not, 0));
            Assert.Single(Wires());
        }

        [Fact]
        public void SaveAndLoadRoundTrip()
        {
            // The 28 tree blocks plus one more AI make 29 blocks, so the counter ends at 29 and
            // the extra AI is named AI2.
            for (int i = 0; i < TreeTypes.Length; i++)
                Drop(TreeTypes[i], 10 + 110 * (i % 7), 10 + 140 * (i / 7));
            // The PID block is found by type, not by its position in the list.
            FBObject pv = Drop("AI", 10, 600), pid = Enumerable.Range(0, da.ObjList.Count())
                .Select(i => (FBObject)da.ObjList[i]).First(f => f.FBType == GlobalParam.FBType.PID);
            Drag(OutAt(pv, 0), InAt(pid, 0));
            // A non-default SumError on the wired input shows that node state survives the round
            // trip.
            In(pid, 0).SumError = 1.5;
            var ms = new MemoryStream();
            var bf = new BinaryFormatter();
            // The list and then the counter go into one stream and must be read back in that
            // order.
            bf.Serialize(ms, da.ObjList);
            bf.Serialize(ms, GlobalParam.order);
            int count = da.ObjList.Count();
            // Zeroing the counter first means the 29 asserted below can only come from the stream.
            GlobalParam.order = 0;
            ms.Position = 0;
            // Assigning ObjList replaces everything the canvas holds with the deserialized copies.
            da.ObjList = (ObjList)bf.Deserialize(ms);
            GlobalParam.order = (int)bf.Deserialize(ms);
            Assert.Equal(count, da.ObjList.Count());
            Assert.Equal(29, GlobalParam.order);
            var fbs = Enumerable.Range(0, count).Select(i => da.ObjList[i]).OfType<FBObject>().ToList();
            // Types are compared sorted, so the check does not rest on list order.
            Assert.Equal(TreeTypes.Concat(new[] { "AI" }).OrderBy(s => s), fbs.Select(f => f.FBType.ToString()).OrderBy(s => s));
            Connection w = Wires().Single();
            FBObject pid2 = w.AttachToFB;
            Assert.Equal("PID1", pid2.ObjName);
            Assert.Equal("AI2", w.AttachFromFB.ObjName);
            // The wire's source is the same object as a block in the loaded list, so links between
            // wires and blocks come back as shared references.
            Assert.Contains(w.AttachFromFB, fbs);
            Assert.True(In(pid2, 0).Linked);
            Assert.False(In(pid2, 1).Linked);
            Assert.Equal(1.5, In(pid2, 0).SumError);
            // The loaded list must paint without error.
            da.Refresh();
            // A new drop continues the loaded order.
            Assert.Equal(30, Drop("SUB", 700, 600).ExecuteOrder);
        }

        [Fact]
        public void NamesStayUniqueWhateverTheListOrder()
        {
            FBObject and1 = Drop("AND", 20, 20);
            Drop("AND", 300, 20);
            Drag(new Point(70, 30), new Point(70, 30)); // selecting AND1 paints it last: [AND2, AND1]
            Assert.Same(and1, da.ObjList[1]);
            // The name still comes out AND3 with AND1 in last place, so the number is not read
            // from the last entry alone.
            Assert.Equal("AND3", Drop("AND", 20, 250).ObjName);
        }

        [Fact]
        public void PaintFollowsScrollLikeHitTesting()
        {
            // At 400x300 a block dropped at y 250 reaches past the bottom, so the canvas can
            // scroll.
            form.ClientSize = new Size(400, 300);
            FBObject and = Drop("AND", 200, 250);
            // AutoScrollPosition is set with a positive offset but read back negated, as WinForms
            // does.
            da.AutoScrollPosition = new Point(0, 100);
            Assert.Equal(-100, da.AutoScrollPosition.Y);
            var bmp = new Bitmap(da.Width, da.Height);
            // The canvas is painted into a bitmap of its own size, so pixel positions are client
            // coordinates.
            da.DrawToBitmap(bmp, new Rectangle(0, 0, da.Width, da.Height));
            // The block is painted 100 px higher, where a click selects it.
            Assert.Equal(Color.FromArgb(208, 208, 208).ToArgb(), bmp.GetPixel(250, 170).ToArgb());
            // y 270 is 20 px below the block's unscrolled top of 250, so it would be grey if
            // painting ignored the scroll.
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(250, 270).ToArgb());
            // Clearing the selection first means only the click below can select the block.
            da.ObjList.UnselectAll();
            // A click at the same client point as the grey pixel must hit the block.
            Drag(new Point(250, 170), new Point(250, 170));
            Assert.True(and.Selected);
        }

        [Fact]
        public void WireBetweenAlignedEdgesIsRouted()
        {
            FBObject ai = Drop("AI", 20, 20), not = Drop("NOT", 120, 200);
            Drag(OutAt(ai, 0), InAt(not, 0));
            Connection w = Wires().Single();
            // The route values are read after a paint.
            da.Refresh();
            Assert.Equal(new[] { 135, 105 }, new[] { w.Mid0, w.Mid2 });
            Assert.InRange(w.Mid1, 20, 220);
        }
    }
}
