using System;
using System.Windows.Forms;

namespace DorteRel
{
    static class Program
    {
        /// <summary>
        /// Starts the designer: the splash shows first, then the context swaps in the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SplashFadeAppContext(new MainForm(), new Splash()));
        }
    }

    /// <summary>
    /// Borderless start-up window showing the product name while the designer starts.
    /// </summary>
    public class Splash : Form
    {
        public Splash()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(400, 200);
            this.BackColor = System.Drawing.Color.SteelBlue;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.ForeColor = System.Drawing.Color.White;
            label.Font = new System.Drawing.Font(this.Font.FontFamily, 20F);
            label.Text = "DALTEDOR 组态设计器";
            this.Controls.Add(label);
        }
    }
}
