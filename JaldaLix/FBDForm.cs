using System;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using iScadaFBD;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace JaldaLix
{    
    public partial class FBDForm : DockContent
    {
        public FBDForm()
        {
            InitializeComponent();
            // DockPanelSuite raises Activated from a Windows focus hook that it leaves out under
            // Mono, where its ActiveContent stays null; there the diagram taking the focus raises it.
            drawArea1.GotFocus += delegate { if (DockPanel != null && DockPanel.ActiveContent == null) OnActivated(EventArgs.Empty); };
        }

        public DrawArea ControlDrawArea
        {
            get { return this.drawArea1; }
        }

        public void OpenControl(string path)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // Only the types a diagram file is written with are read.
                    formatter.Binder = new Basic.ProjectFileBinder();
                    drawArea1.ObjList = (ObjList)formatter.Deserialize(fileStream);
                    GlobalParam.order = (int)formatter.Deserialize(fileStream);
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception:" + e.ToString(), "Load FBD error!");
            }
        }

        // Writes what OpenControl reads: the diagram's ObjList, then GlobalParam.order.
        public void SaveControl(string path)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fileStream, drawArea1.ObjList);
                    formatter.Serialize(fileStream, GlobalParam.order);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception:" + e.ToString(), "Save FBD error!");
            }
        }
    }
}
