namespace DorteRel
{
    partial class FBDWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("DI_IN");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("AI_IN");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("DO_OUT");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("AO_OUT");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("DI");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("AI");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("DO");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("AO");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("PI");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("输入输出", new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12});
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("AND");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("OR");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("NOT");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("CMP");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("控制逻辑", new System.Windows.Forms.TreeNode[] {
            treeNode14,
            treeNode15,
            treeNode16,
            treeNode17});
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("ADD");
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("SUB");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("MUL");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("DIV");
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("SIN");
            System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode("COS");
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("ABS");
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("SQR");
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("LOG");
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("POW");
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("数学函数", new System.Windows.Forms.TreeNode[] {
            treeNode19,
            treeNode20,
            treeNode21,
            treeNode22,
            treeNode23,
            treeNode24,
            treeNode25,
            treeNode26,
            treeNode27,
            treeNode28});
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("TIMER");
            System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode("COUNTER");
            System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode("TON");
            System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode("TOF");
            System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode("特殊功能块", new System.Windows.Forms.TreeNode[] {
            treeNode30,
            treeNode31,
            treeNode32,
            treeNode33});
            System.Windows.Forms.TreeNode treeNode35 = new System.Windows.Forms.TreeNode("PID");
            System.Windows.Forms.TreeNode treeNode36 = new System.Windows.Forms.TreeNode("FUZZY");
            System.Windows.Forms.TreeNode treeNode37 = new System.Windows.Forms.TreeNode("高级功能块", new System.Windows.Forms.TreeNode[] {
            treeNode35,
            treeNode36});
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            treeNode4.ImageIndex = 1;
            treeNode4.Name = "节点1";
            treeNode4.Text = "DI_IN";
            treeNode5.ImageKey = "Reference.ico";
            treeNode5.Name = "节点3";
            treeNode5.Text = "AI_IN";
            treeNode6.ImageKey = "Reference.ico";
            treeNode6.Name = "节点4";
            treeNode6.Text = "DO_OUT";
            treeNode7.ImageKey = "Reference.ico";
            treeNode7.Name = "节点5";
            treeNode7.Text = "AO_OUT";
            treeNode8.ImageKey = "Reference.ico";
            treeNode8.Name = "节点6";
            treeNode8.Text = "DI";
            treeNode9.ImageKey = "Reference.ico";
            treeNode9.Name = "节点7";
            treeNode9.Text = "AI";
            treeNode10.ImageKey = "Reference.ico";
            treeNode10.Name = "节点8";
            treeNode10.Text = "DO";
            treeNode11.ImageKey = "Reference.ico";
            treeNode11.Name = "节点9";
            treeNode11.Text = "AO";
            treeNode12.ImageKey = "Reference.ico";
            treeNode12.Name = "节点10";
            treeNode12.Text = "PI";
            treeNode13.Name = "节点0";
            treeNode13.Text = "输入输出";
            treeNode14.ImageKey = "Reference.ico";
            treeNode14.Name = "节点12";
            treeNode14.Text = "AND";
            treeNode15.ImageKey = "Reference.ico";
            treeNode15.Name = "节点13";
            treeNode15.Text = "OR";
            treeNode16.ImageKey = "Reference.ico";
            treeNode16.Name = "节点14";
            treeNode16.Text = "NOT";
            treeNode17.ImageKey = "Reference.ico";
            treeNode17.Name = "节点15";
            treeNode17.Text = "CMP";
            treeNode18.Name = "节点11";
            treeNode18.Text = "控制逻辑";
            treeNode19.ImageKey = "Reference.ico";
            treeNode19.Name = "节点17";
            treeNode19.Text = "ADD";
            treeNode20.ImageKey = "Reference.ico";
            treeNode20.Name = "节点18";
            treeNode20.Text = "SUB";
            treeNode21.ImageKey = "Reference.ico";
            treeNode21.Name = "节点19";
            treeNode21.Text = "MUL";
            treeNode22.ImageKey = "Reference.ico";
            treeNode22.Name = "节点20";
            treeNode22.Text = "DIV";
            treeNode23.ImageKey = "Reference.ico";
            treeNode23.Name = "节点21";
            treeNode23.Text = "SIN";
            treeNode24.ImageKey = "Reference.ico";
            treeNode24.Name = "节点22";
            treeNode24.Text = "COS";
            treeNode25.ImageKey = "Reference.ico";
            treeNode25.Name = "节点23";
            treeNode25.Text = "ABS";
            treeNode26.ImageKey = "Reference.ico";
            treeNode26.Name = "节点24";
            treeNode26.Text = "SQR";
            treeNode27.ImageKey = "Reference.ico";
            treeNode27.Name = "节点25";
            treeNode27.Text = "LOG";
            treeNode28.ImageKey = "Reference.ico";
            treeNode28.Name = "节点26";
            treeNode28.Text = "POW";
            treeNode29.Name = "节点16";
            treeNode29.Text = "数学函数";
            treeNode30.ImageKey = "Reference.ico";
            treeNode30.Name = "节点28";
            treeNode30.Text = "TIMER";
            treeNode31.ImageKey = "Reference.ico";
            treeNode31.Name = "节点29";
            treeNode31.Text = "COUNTER";
            treeNode32.ImageKey = "Reference.ico";
            treeNode32.Name = "节点30";
            treeNode32.Text = "TON";
            treeNode33.ImageKey = "Reference.ico";
            treeNode33.Name = "节点31";
            treeNode33.Text = "TOF";
            treeNode34.Name = "节点27";
            treeNode34.Text = "特殊功能块";
            treeNode35.ImageKey = "Reference.ico";
            treeNode35.Name = "节点33";
            treeNode35.Text = "PID";
            treeNode36.ImageKey = "Reference.ico";
            treeNode36.Name = "节点34";
            treeNode36.Text = "FUZZY";
            treeNode37.Name = "节点32";
            treeNode37.Text = "高级功能块";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode13,
            treeNode18,
            treeNode29,
            treeNode34,
            treeNode37});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(171, 496);
            this.treeView1.TabIndex = 0;
            // 
            // imageList1
            // 
            // The two tree images are blank placeholders.
            this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Contro.bmp");
            this.imageList1.Images.SetKeyName(1, "Reference.ico");
            // 
            // FBDWindow
            // 
            this.ClientSize = new System.Drawing.Size(171, 496);
            this.Controls.Add(this.treeView1);
            this.HideOnClose = true;
            this.Name = "FBDWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.TabText = "控制策略";
            this.Text = "FBDControl";
            this.ToolTipText = "控制策略工具箱";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
    }
}
