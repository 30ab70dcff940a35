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

        public void OpenControl(string s)
        {
            try
            {
                using (FileStream Myfs = new FileStream(s, FileMode.Open))
                {
                    BinaryFormatter Mmt = new BinaryFormatter();
                    // Only the types a diagram file is written with are read.
                    Mmt.Binder = new Basic.ProjectFileBinder();
                    drawArea1.ObjList = (ObjList)Mmt.Deserialize(Myfs);
                    GlobalParam.order = (int)Mmt.Deserialize(Myfs);
                    Myfs.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception:" + e.ToString(), "Load FBD error!");
            }
        }

        // Writes what OpenControl reads: the diagram's ObjList, then GlobalParam.order.
        public void SaveControl(string s)
        {
            try
            {
                using (FileStream Myfs = new FileStream(s, FileMode.Create))
                {
                    BinaryFormatter Mmt = new BinaryFormatter();
                    Mmt.Serialize(Myfs, drawArea1.ObjList);
                    Mmt.Serialize(Myfs, GlobalParam.order);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception:" + e.ToString(), "Save FBD error!");
            }
        }
    }
}
