using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorteRel
{
    /// <summary>
    /// New-project dialog: the folder the project goes in (prjPath) and the project's name (prjName).
    /// </summary>
    public class FormNewProject : Form
    {
        public string prjPath = "";
        public string prjName = "";
        private TextBox txtPath = new TextBox();
        private TextBox txtName = new TextBox();

        public FormNewProject()
        {
            Text = "新建工程";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(420, 130);
            Controls.Add(new Label { Text = "工程路径:", Location = new Point(12, 17), AutoSize = true });
            txtPath.Name = "txtPath";
            txtPath.SetBounds(90, 14, 240, 22);
            // The path defaults to the Documents folder, so typing a name is enough to pass the
            // check.
            txtPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            Controls.Add(txtPath);
            Button browse = new Button { Text = "浏览...", Bounds = new Rectangle(336, 13, 72, 24) };
            browse.Click += delegate
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    // Browsing starts from the text in the path box. Cancelling the folder dialog
                    // leaves that text unchanged.
                    dialog.SelectedPath = txtPath.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        txtPath.Text = dialog.SelectedPath;
                }
            };
            Controls.Add(browse);
            Controls.Add(new Label { Text = "工程名称:", Location = new Point(12, 51), AutoSize = true });
            txtName.Name = "txtName";
            txtName.SetBounds(90, 48, 240, 22);
            Controls.Add(txtName);
            Button ok = new Button { Name = "ok", Text = "确定", Bounds = new Rectangle(246, 92, 75, 26) };
            ok.Click += delegate
            {
                // The caller appends the name to the path, so neither may be empty.
                if (txtPath.Text.Trim() == "" || txtName.Text.Trim() == "")
                {
                    MessageBox.Show("请输入工程路径和工程名称!");
                    return;
                }
                prjPath = txtPath.Text.Trim();
                prjName = txtName.Text.Trim();
                // Setting DialogResult closes the modal dialog. prjPath and prjName are written
                // only on this path, so after Cancel they stay empty.
                DialogResult = DialogResult.OK;
            };
            Controls.Add(ok);
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(333, 92, 75, 26) };
            Controls.Add(cancel);
            // Pressing Enter runs the ok handler, so the empty-field check applies to the keyboard
            // too.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
