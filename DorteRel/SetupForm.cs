using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DorteRel
{
    /// <summary>
    /// Start-screen dialog: picks, from the open screens, the one the runtime shows first.
    /// </summary>
    public class SetupForm : Form
    {
        private ComboBox comboForms = new ComboBox();

        public SetupForm()
        {
            Text = "设置起始画面";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 100);
            Controls.Add(new Label { Text = "起始画面:", Location = new Point(12, 19), AutoSize = true });
            // DropDownList allows only listed names, so FirstForm never returns free text.
            comboForms.DropDownStyle = ComboBoxStyle.DropDownList;
            comboForms.SetBounds(90, 16, 198, 22);
            Controls.Add(comboForms);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(126, 62, 75, 26) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(213, 62, 75, 26) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetFormList(List<string> formList)
        {
            comboForms.Items.Clear();
            // Clearing first makes a second call replace the list rather than append duplicates;
            // it also drops the current choice, so set FirstForm after this.
            comboForms.Items.AddRange(formList.ToArray());
        }

        /// <summary>The chosen start screen; a name not in the list leaves nothing chosen.</summary>
        public string FirstForm
        {
            // Nothing chosen reads back as an empty string, never null.
            get { return comboForms.SelectedItem == null ? "" : comboForms.SelectedItem.ToString(); }
            set { comboForms.SelectedItem = value; }
        }
    }
}
