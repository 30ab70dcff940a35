using System.Drawing;
using System.Windows.Forms;

namespace DorteRel
{
    /// <summary>About box of the designer.</summary>
    public class About : Form
    {
        public About()
        {
            Text = "关于";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 130);
            Controls.Add(new Label
            {
                Text = "DALTEDOR 组态设计器\r\n\r\n画面、设备、报警、事件、数据库与控制策略的组态工具。",
                Bounds = new Rectangle(12, 12, 296, 70)
            });
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(233, 92, 75, 26) };
            Controls.Add(ok);
            // The same button serves Enter and Esc, so both close the dialog with OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
