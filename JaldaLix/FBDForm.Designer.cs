namespace JaldaLix
{
    partial class FBDForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBDForm));
            this.drawArea1 = new iScadaFBD.DrawArea();
            this.SuspendLayout();
            // 
            // drawArea1
            // 
            this.drawArea1.ActivedFBType = (iScadaFBD.GlobalParam.FBType)53;
            this.drawArea1.AllowDrop = true;
            this.drawArea1.AutoScroll = true;
            this.drawArea1.AutoScrollMinSize = new System.Drawing.Size(1024, 1024);
            this.drawArea1.BackColor = System.Drawing.Color.White;
            this.drawArea1.ClipHeight = 500;
            this.drawArea1.ClipWidth = 500;
            this.drawArea1.ConnectEndPoint = new System.Drawing.Point(0, 0);
            this.drawArea1.ConnectStartPoint = new System.Drawing.Point(0, 0);
            this.drawArea1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.drawArea1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawArea1.DrawLine = false;
            this.drawArea1.DrawNetRectangle = false;
            this.drawArea1.GridSize = new System.Drawing.Size(10, 10);
            this.drawArea1.Location = new System.Drawing.Point(0, 0);
            this.drawArea1.M_Scalef = 1F;
            this.drawArea1.Name = "drawArea1";
            this.drawArea1.NetRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.drawArea1.RunMode = (iScadaFBD.GlobalParam.RunMode)0;
            this.drawArea1.ShowGrid = false;
            this.drawArea1.Size = new System.Drawing.Size(343, 284);
            this.drawArea1.StartNodeType = (iScadaFBD.GlobalParam.IO_Type)0;
            this.drawArea1.TabIndex = 0;
            // 
            // FBDForm
            // 
            this.ClientSize = new System.Drawing.Size(343, 284);
            this.Controls.Add(this.drawArea1);
            this.HideOnClose = true;
            this.Name = "FBDForm";
            this.TabText = "控制画面";
            this.Text = "控制画面";
            this.ResumeLayout(false);
        }

        private iScadaFBD.DrawArea drawArea1;
    }
}
