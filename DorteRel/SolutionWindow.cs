using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace DorteRel
{
    /// <summary>
    /// Project tree pane. Top-level nodes are the six categories; below them the screens, control
    /// schemes, drivers and devices of the project. The tree is stored in the .daltedor file as XML
    /// whose element names are the node texts.
    /// </summary>
    public class SolutionWindow : DockContent
    {
        public TreeView solutionwindow;
        /// <summary>
        /// Order here is the order of the top-level nodes. Each text becomes an XML element name on
        /// save, so every entry must stay a valid XML name.
        /// </summary>
        private static readonly string[] Categories = { "画面编辑", "控制策略", "设备驱动", "报警设置", "事件设置", "实时数据库" };

        public SolutionWindow()
        {
            // Image indexes: 0/1 category, 2/3 screen, 4 driver, 5 device, 6 alarm, 7 event, 8 database, 9 scheme.
            ImageList images = new ImageList();
            // The position of each colour is its image index, as listed above; reordering changes
            // the icon of every node.
            Color[] colors = { Color.Goldenrod, Color.Gold, Color.SteelBlue, Color.LightSkyBlue, Color.Gray,
                Color.SeaGreen, Color.Red, Color.Orange, Color.Purple, Color.Teal };
            foreach (Color c in colors)
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.FillRectangle(new SolidBrush(c), 3, 3, 10, 10);
                images.Images.Add(bmp);
            }
            solutionwindow = new TreeView();
            solutionwindow.Dock = DockStyle.Fill;
            solutionwindow.ImageList = images;
            solutionwindow.HideSelection = false;
            Controls.Add(solutionwindow);
            Text = TabText = "资源管理器";
            HideOnClose = true;
            ShowHint = DockState.DockLeft;
            initTree();
        }

        public void initTree()
        {
            foreach (string name in Categories)
                solutionwindow.Nodes.Add(new TreeNode(name, 0, 1));
            solutionwindow.ExpandAll();
        }

        /// <summary>
        /// This removes the category nodes too; call initTree again before building a new project.
        /// </summary>
        public void closeTree()
        {
            solutionwindow.Nodes.Clear();
        }

        public void saveTreeSolution(string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DALTEDOR");
            doc.AppendChild(root);
            SaveNodes(solutionwindow.Nodes, root);
            // No declaration: the runtime takes ChildNodes[0] as the root element.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            // UTF-8 without a byte order mark.
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(path, settings))
                doc.Save(writer);
        }

        private static void SaveNodes(TreeNodeCollection nodes, XmlElement parent)
        {
            foreach (TreeNode node in nodes)
            {
                // The node text is used as the element name, so a text that is not a valid XML
                // name (one with a space, or starting with a digit) makes CreateElement throw and
                // the save fails.
                XmlElement element = parent.OwnerDocument.CreateElement(node.Text);
                parent.AppendChild(element);
                SaveNodes(node.Nodes, element);
            }
        }

        /// <summary>
        /// Rebuilds the tree from a .daltedor file and opens every item through the main form:
        /// screens, control schemes and device tables, chosen by the parent node's text.
        /// </summary>
        public void openTreeSolution(string path, MainForm frm)
        {
            solutionwindow.Nodes.Clear();
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // The root element must be the document's first child; saveTreeSolution ensures this
            // by omitting the declaration.
            foreach (XmlNode category in doc.ChildNodes[0].ChildNodes)
                ChildNodes(category, solutionwindow.Nodes.Add(category.Name), frm);
            solutionwindow.ExpandAll();
        }

        private void ChildNodes(XmlNode parentNode, TreeNode tvNode, MainForm frm)
        {
            // A node's icon comes from its parent's text, so an item moved under another category
            // changes icon. An unknown parent gives 0, the category icon.
            tvNode.ImageIndex = tvNode.Parent == null ? 0 : ImageOf(tvNode.Parent.Text);
            // Only screens get a separate selected image (3); other items keep the same image when
            // selected.
            tvNode.SelectedImageIndex = tvNode.Parent == null ? 1 : tvNode.Parent.Text == "画面编辑" ? 3 : tvNode.ImageIndex;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                TreeNode child = tvNode.Nodes.Add(node.Name);
                // Dispatch is by the parent's text. Driver nodes directly under 设备驱动 are not
                // opened; the devices below 虚拟驱动 or OPC驱动 are. Alarm, event and database items all
                // open as device tables.
                switch (tvNode.Text)
                {
                    case "画面编辑":
                        frm.OpenOneForm(node.Name);
                        break;
                    case "控制策略":
                        frm.openControlForm(node.Name);
                        break;
                    case "虚拟驱动":
                    case "OPC驱动":
                    case "报警设置":
                    case "事件设置":
                    case "实时数据库":
                        frm.OpenDevForm(node.Name);
                        break;
                }
                // Recursion runs after the open call, so deeper levels are opened too, by the same
                // rule on their own parent's text.
                ChildNodes(node, child, frm);
            }
        }

        private static int ImageOf(string parent)
        {
            switch (parent)
            {
                case "画面编辑": return 2;
                case "控制策略": return 9;
                case "设备驱动": return 4;
                case "虚拟驱动":
                case "OPC驱动": return 5;
                case "报警设置": return 6;
                case "事件设置": return 7;
                case "实时数据库": return 8;
            }
            return 0;
        }
    }
}
