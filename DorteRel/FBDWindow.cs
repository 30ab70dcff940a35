/*
 * Dockable panel holding the designer-built block tree, expanded at creation and exposed read-only
 * to callers.
 */
using System.Windows.Forms;

namespace DorteRel
{
    public partial class FBDWindow : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        public FBDWindow()
        {
            InitializeComponent();
            this.AllowDrop = true;
            // Runs after InitializeComponent, once the nodes exist.
            treeView1.ExpandAll();
        }

        public TreeView fbTreeView
        {
            get {
                return this.treeView1;
            }
        }
    }
}
