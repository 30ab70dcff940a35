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
    }
}
