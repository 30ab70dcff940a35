/*
 * Runs the project side of a form designer: it creates, opens, saves and closes a project whose
 * folder holds a .daltedor tree file, one .xml per screen, one .dev per device form, one .ctrl per
 * control-scheme form and a first.form text file. myProjectPath ends in a backslash and is the
 * empty string when no project is open, and each per-form file name is that path plus the form's
 * Text. Screens live in editFormList and hcList, device forms in DeviceFormList and schemes in
 * controlFormlist, while m_editWindow and DevForm mark the current screen and device form. Toolbar
 * buttons click menu items, which pass their caption to PerformAction.
 */
namespace DorteRel
{
    using Basic;
    using Host;
    using JaldaLix;
    using Loader;
    using PropertyGridEx;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using WeifenLuo.WinFormsUI.Docking;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Edits an event property stored as "#kind#content#" or "#kind#content#value#", where kind
        /// maps to the dialog's sComboxContent. The stored string is split into the dialog fields,
        /// the dialog is shown, and on OK the fields are joined back. The returned object is the
        /// property value after the edit. It is the old value whenever parsing fails, the dialog is
        /// cancelled or a required field is missing. For example, "#A#B#" loads kind A, content B
        /// and an empty value.
        /// </summary>
        private object CustomEventItem_OnClick(object sender, EventArgs e)
        {
            PropertyGridEx.CustomProperty gridItem = (PropertyGridEx.CustomProperty) ((PropertyGridEx.CustomProperty.CustomPropertyDescriptor) sender).CustomProperty;
            EventSetupForm eventDialog = new EventSetupForm();
            string unparsed = gridItem.Value.ToString();
            // An empty value opens the dialog with all three fields blank, so a new event can be
            // set up from scratch.
            if (unparsed == "")
            {
                eventDialog.sComboxContent = "";
                eventDialog.sContent = "";
                eventDialog.sValue = "";
            }
            else if (unparsed.Length > 0)
            {
                // The first character must be '#'; anything else is a format error and the
                // property keeps its value.
                int hashIndex = unparsed.IndexOf('#');
                if (hashIndex == 0)
                {
                    unparsed = unparsed.Remove(0, 1);
                    hashIndex = unparsed.IndexOf('#');
                    // hashIndex > 0 rejects an empty kind: in "##B#" the next '#' sits at index 0
                    // once the leading one is removed.
                    if (hashIndex > 0)
                    {
                        eventDialog.sComboxContent = unparsed.Substring(0, hashIndex);
                        unparsed = unparsed.Remove(0, hashIndex + 1);
                    }
                    else
                    {
                        MessageBox.Show("事件字符串格式错误!");
                        eventDialog.Dispose();
                        return gridItem.Value;
                    }
                }
                else
                {
                    MessageBox.Show("事件字符串格式错误!");
                    eventDialog.Dispose();
                    return gridItem.Value;
                }
                // After the kind and its closing '#' are removed, the content runs to the next '#'
                // and must not be empty. With "#A#B#C#", unparsed is now "B#C#", so the content is
                // B and "C#" remains.
                hashIndex = unparsed.IndexOf('#');
                if (hashIndex > 0)
                {
                    eventDialog.sContent = unparsed.Substring(0, hashIndex);
                    unparsed = unparsed.Remove(0, hashIndex + 1);
                }
                else
                {
                    MessageBox.Show("事件字符串格式错误,没有选择事件内容!");
                    eventDialog.Dispose();
                    return gridItem.Value;
                }
                // Nothing left means the three-field form, so the value stays blank.
                if (unparsed != "")
                {
                    hashIndex = unparsed.IndexOf('#');
                    if (hashIndex > 0)
                    {
                        eventDialog.sValue = unparsed.Substring(0, hashIndex);
                        unparsed = unparsed.Remove(0, hashIndex + 1);
                        // Text after the value's closing '#' is reported, but the method does not
                        // return here; the dialog still opens with the fields read so far.
                        if (unparsed != "")
                        {
                            MessageBox.Show("事件字符串格式错误!");
                        }
                    }
                    else
                    {
                        MessageBox.Show("事件字符串格式错误,没有设置变量串!");
                        eventDialog.Dispose();
                        return gridItem.Value;
                    }
                }
                else
                {
                    eventDialog.sValue = "";
                }
            }
            eventDialog.ShowDialog();
            // Only OK writes back; a cancelled dialog leaves the value as it was.
            if (eventDialog.DialogResult == DialogResult.OK)
            {
                // Clearing the kind clears the whole event, whatever content or value the dialog
                // still holds.
                if (eventDialog.sComboxContent == "")
                {
                    gridItem.Value = "";
                }
                else
                {
                    if (eventDialog.sContent == "")
                    {
                        MessageBox.Show("没有选择事件内容!");
                        eventDialog.Dispose();
                        return gridItem.Value;
                    }
                    // Only this one kind carries the fourth field and must have a value string;
                    // every other kind is written without it even if sValue is set.
                    if (eventDialog.sComboxContent == "设置变量值")
                    {
                        if (eventDialog.sValue == "")
                        {
                            MessageBox.Show("没有设定变量串!");
                            eventDialog.Dispose();
                            return gridItem.Value;
                        }
                        // Kind K, content C and value V give "#K#C#V#", which the parsing above
                        // reads back into the same three fields.
                        gridItem.Value = string.Concat(new string[] { "#", eventDialog.sComboxContent, "#", eventDialog.sContent, "#", eventDialog.sValue, "#" });

                    }
                    else
                    {
                        gridItem.Value = string.Concat(new string[] { "#", eventDialog.sComboxContent, "#", eventDialog.sContent, "#" });
                    }
                }
            }
            eventDialog.Dispose();
            return gridItem.Value;
        }

        /// <summary>
        /// Edits an animation property with VarForm. The property named "填充色" stores
        /// "#expression#argb#", the fill colour's ARGB integer in decimal. Every other property
        /// stores the bare expression, with the dialog's fill-colour controls hidden. The device
        /// forms in DeviceFormList are handed to the dialog before it is shown. The result is the
        /// property value after the edit, unchanged on cancel or on a format error.
        /// </summary>
        private object CustomActionItem_OnClick(object sender, EventArgs e)
        {
            PropertyGridEx.CustomProperty gridItem = (PropertyGridEx.CustomProperty) ((PropertyGridEx.CustomProperty.CustomPropertyDescriptor) sender).CustomProperty;
            VarForm varDialog = new VarForm();
            if (gridItem.Name == "填充色")
            {
                if (gridItem.Value.ToString() != "")
                {
                    string unparsed = gridItem.Value.ToString();
                    // Uses the same '#' walk as the event editor: a leading '#', a non-empty
                    // expression, then the colour up to the next '#'.
                    int hashIndex = unparsed.IndexOf('#');
                    if (hashIndex == 0)
                    {
                        unparsed = unparsed.Remove(0, 1);
                        hashIndex = unparsed.IndexOf('#');
                        if (hashIndex > 0)
                        {
                            varDialog.VarExpress = unparsed.Substring(0, hashIndex);
                            unparsed = unparsed.Remove(0, hashIndex + 1);
                        }
                        else
                        {
                            MessageBox.Show("动画字符串格式错误!");
                            return gridItem.Value;
                        }
                    }
                    else
                    {
                        MessageBox.Show("动画字符串格式错误!");
                        return gridItem.Value;
                    }
                    hashIndex = unparsed.IndexOf('#');
                    if (hashIndex > 0)
                    {
                        // Convert.ToInt32 reads the decimal text and Color.FromArgb turns it into
                        // a colour. For "#X#255#" the expression is X and FillColor is built from
                        // 255.
                        varDialog.FillColor = Color.FromArgb(Convert.ToInt32(unparsed.Substring(0, hashIndex)));
                        unparsed = unparsed.Remove(0, hashIndex + 1);
                        // Anything after the colour's closing '#' rejects the whole string here,
                        // whereas the event editor only warns.
                        if (unparsed != "")
                        {
                            MessageBox.Show("动画字符串格式错误!");
                            return gridItem.Value;
                        }
                    }
                    else
                    {
                        MessageBox.Show("动画字符串格式错误,没有选择动画内容!");
                        return gridItem.Value;
                    }
                    varDialog.actionList(DeviceFormList);
                    varDialog.SetFillColorVisible(true);
                    varDialog.ShowDialog();
                    if (varDialog.DialogResult == DialogResult.OK)
                    {
                        // ToArgb gives back the integer the colour was built from, so expression X
                        // with an unchanged colour writes "#X#255#" again.
                        gridItem.Value = string.Concat(new string[] { "#", varDialog.VarExpress, "#", varDialog.FillColor.ToArgb().ToString(), "#" });
                    }
                }
                else
                {
                    // An empty value starts with a blank expression; FillColor is not set here
                    // before the dialog opens.
                    varDialog.VarExpress = "";
                    varDialog.actionList(DeviceFormList);
                    varDialog.SetFillColorVisible(true);
                    varDialog.ShowDialog();
                    if (varDialog.DialogResult == DialogResult.OK)
                    {
                        gridItem.Value = string.Concat(new string[] { "#", varDialog.VarExpress, "#", varDialog.FillColor.ToArgb().ToString(), "#" });
                    }
                }
            }
            else
            {
                // Other properties pass the raw value as the expression, with no '#' parsing.
                varDialog.VarExpress = gridItem.Value.ToString();
                varDialog.actionList(DeviceFormList);
                varDialog.SetFillColorVisible(false);
                varDialog.ShowDialog();
                if (varDialog.DialogResult == DialogResult.OK)
                {
                    gridItem.Value = varDialog.VarExpress;
                }
            }
            varDialog.Dispose();
            return gridItem.Value;
        }

        /// <summary>
        /// Closes and forgets every open document: screens with their host controls, device forms
        /// after emptying each device's AllVarList, and control-scheme forms. Nothing is saved
        /// here, so a caller that wants the data kept must save first, as New_Click does.
        /// m_editWindow and activeHostControl end up null. DevForm and frmControl still refer to
        /// the last form closed.
        /// </summary>
        public void CloseProject()
        {
            if (this.editFormList.Count > 0)
            {
                // Each editor is first assigned to m_editWindow; no editor is current afterwards.
                foreach (EditForm screenEditor in this.editFormList)
                {
                    this.m_editWindow = screenEditor;
                    this.m_editWindow.Close();
                }
                this.editFormList.Clear();
                // Hosts are disposed only inside this branch. OpenOneForm adds one host and one
                // editor per screen, so the two lists normally have the same count.
                foreach (HostControl screenHost in this.hcList)
                {
                    this.activeHostControl = screenHost;
                    this.activeHostControl.Dispose();
                }
                this.hcList.Clear();
                this.m_editWindow = null;
                this.activeHostControl = null;
            }
            if (DeviceFormList.Count > 0)
            {
                foreach (virtualForm deviceForm in DeviceFormList)
                {
                    this.DevForm = deviceForm;
                    // Each device's variable list is emptied before its form is closed.
                    foreach (DeviceManage manage in this.DevForm.DeviceList)
                    {
                        if (manage.AllVarList.Count > 0)
                        {
                            manage.AllVarList.Clear();
                        }
                    }
                    this.DevForm.Close();
                }
                DeviceFormList.Clear();
            }
            if (this.controlFormlist.Count > 0)
            {
                foreach (FBDForm schemeForm in this.controlFormlist)
                {
                    this.frmControl = schemeForm;
                    this.frmControl.Close();
                }
                this.controlFormlist.Clear();
            }
        }

        /// <summary>
        /// Starts a new project. If a project is already open, the user must confirm. The old
        /// project is then saved through the Save button while myProjectPath is still set, and only
        /// afterwards closed and its path cleared. Cancelling FormNewProject after that leaves no
        /// project open.
        /// </summary>
        private void New_Click(object sender, EventArgs e)
        {
            if (this.myProjectPath != "")
            {
                if (System.Windows.Forms.DialogResult.No == MessageBox.Show("工程已经存在，确实要新建吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                else
                {
                    this.bDirty = true;
                    // This must run before myProjectPath is cleared, because Save_Click returns at
                    // once when the path is empty.
                    this.Save.PerformClick();
                    this.CloseProject();
                    this.m_soluWindow.closeTree();
                    this.m_soluWindow.initTree();
                    this.myProjectPath = "";
                }
            }
            FormNewProject newProjectDialog = new FormNewProject();
            if (newProjectDialog.ShowDialog() == DialogResult.OK)
            {
                string chosenPath = newProjectDialog.prjPath;
                string chosenName = newProjectDialog.prjName;
                // The project folder is the chosen path plus the project name, with a single
                // backslash between them. For example, "D:\Proj" and "P1" give folder
                // "D:\Proj\P1\" and file "D:\Proj\P1\P1.daltedor". A path that already ends in "\"
                // gets no second one.
                string lastChar = chosenPath.Substring(chosenPath.Length - 1, 1);
                if (lastChar == @"\")
                {
                    this.myProjectPath = chosenPath + chosenName + @"\";
                    this.myProjectFullName = this.myProjectPath + chosenName + ".daltedor";
                }
                else
                {
                    this.myProjectPath = chosenPath + @"\" + chosenName + @"\";
                    this.myProjectFullName = this.myProjectPath + chosenName + ".daltedor";
                }
                // DirectoryInfo.Create makes the folder and any missing parents and does nothing
                // if it already exists, so reusing a name writes into the existing folder.
                DirectoryInfo projectDir = new DirectoryInfo(this.myProjectPath);
                projectDir.Create();
                // The tree file is written at once, so the new project exists on disk before any
                // screen is added.
                this.m_soluWindow.saveTreeSolution(this.myProjectFullName);
                this.bDirty = true;
            }
        }

        /// <summary>
        /// Gets the current screen's host control, taken as the first child control of
        /// m_editWindow, where OpenOneForm parents it. It is null when no screen is current.
        /// Save_Click repoints m_editWindow to reach each screen's host through this property.
        /// </summary>
        private HostControl CurrentDocumentsHostControl
        {
            get
            {
                if (this.m_editWindow != null)
                {
                    return (HostControl) this.m_editWindow.Controls[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the whole project into myProjectPath in this order: the tree file, each screen,
        /// each device form and each scheme form under its Text, then the start-screen name.
        /// Without an open project it returns at once. Forms of one kind that share a Text map to
        /// the same file name, so the one later in its list is what stays on disk.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            if (this.myProjectPath == "")
                return;
            this.m_soluWindow.saveTreeSolution(this.myProjectFullName);
            EditForm current = this.m_editWindow;
            foreach (EditForm screenEditor in this.editFormList)
            {
                this.m_editWindow = screenEditor;
                // A screen titled Main in "D:\Proj\P1\" goes to "D:\Proj\P1\Main.xml", the same
                // name OpenOneForm reads back.
                string screenFile = this.myProjectPath + screenEditor.Text + ".xml";
                HostControl screenHost = this.CurrentDocumentsHostControl;
                ((BasicHostLoader) screenHost.HostSurface.Loader).Save(screenFile);
            }
            // The edit commands stay with the screen that was current before saving.
            this.m_editWindow = current;
            foreach (virtualForm deviceForm in DeviceFormList)
            {
                string devFile = this.myProjectPath + deviceForm.Text + ".dev";
                deviceForm.SaveVar(devFile);
            }
            foreach (FBDForm schemeForm in this.controlFormlist)
            {
                string ctrlFile = this.myProjectPath + schemeForm.Text + ".ctrl";
                schemeForm.SaveControl(ctrlFile);
            }
            try
            {
                string firstFormFile = this.myProjectPath + "first.form";
                // FileMode.Create truncates an existing first.form, so the file holds only the
                // current MainFirstForm text, written as UTF-8.
                using (FileStream fileStream = new FileStream(firstFormFile, FileMode.Create))
                {
                    if (fileStream != null)
                    {
                        StreamWriter writer = new StreamWriter(fileStream, Encoding.UTF8);
                        writer.Write(this.MainFirstForm);
                        writer.Flush();
                        fileStream.Close();
                    }
                }
            }
            catch (Exception saveError)
            {
                MessageBox.Show("Exception:" + saveError.ToString(), " 载入启动画面错误!");
            }

        }

        /// <summary>
        /// Replaces the open project with one chosen from disk. After confirmation the current
        /// project is closed without being saved. The chosen .daltedor file's folder becomes
        /// myProjectPath, openTreeSolution rebuilds the solution tree from that file, and
        /// first.form supplies MainFirstForm. A missing or unreadable first.form is reported, but
        /// the project stays open.
        /// </summary>
        private void Open_Click(object sender, EventArgs e)
        {
            if (this.myProjectPath != "")
            {
                if (System.Windows.Forms.DialogResult.No == MessageBox.Show("工程已经存在，确实要新打开这个工程吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                else
                {
                    this.CloseProject();
                    this.m_soluWindow.closeTree();
                    this.m_soluWindow.initTree();
                    this.bDirty = true;
                    this.myProjectPath = "";
                }
            }
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "DALTEDOR Files (*.daltedor)|*.daltedor";
            openDialog.InitialDirectory = "";
            openDialog.Title = "打开工程文件";
            openDialog.FileName = "";
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                string projectFile = openDialog.FileName;
                this.myProjectFullName = projectFile;
                // The project folder is the directory of the chosen .daltedor file, with a trailing
                // backslash so that file names can be appended directly.
                this.myProjectPath = new FileInfo(projectFile).DirectoryName;
                this.myProjectPath = this.myProjectPath + @"\";
                // myProjectPath is already set when the tree is opened, and OpenOneForm and
                // openControlForm build their file names from it.
                this.m_soluWindow.openTreeSolution(projectFile, this);
                try
                {
                    string firstFormFile = this.myProjectPath + "first.form";
                    // FileMode.Open throws when first.form is absent; the catch then leaves
                    // MainFirstForm as it was before this open, since CloseProject does not reset
                    // it.
                    using (FileStream fileStream = new FileStream(firstFormFile, FileMode.Open))
                    {
                        StreamReader reader = new StreamReader(fileStream, Encoding.UTF8);
                        this.MainFirstForm = reader.ReadToEnd();
                        fileStream.Close();
                    }
                }
                catch (Exception loadError)
                {
                    MessageBox.Show("Exception:" + loadError.ToString(), "载入启动画面错误!");
                }
                this.bDirty = true;
            }
        }

        /// <summary>
        /// Opens a control-scheme form by name. newFBDForm(name) runs first, then
        /// "&lt;myProjectPath&gt;&lt;name&gt;.ctrl" is loaded into whatever frmControl refers to at
        /// that point. Its drawing area is then invalidated so the loaded scheme is repainted.
        /// </summary>
        public void openControlForm(string name)
        {
            this.newFBDForm(name);
            string ctrlFile = this.myProjectPath + name + ".ctrl";
            this.frmControl.OpenControl(ctrlFile);
            this.frmControl.ControlDrawArea.Invalidate();
        }

        /// <summary>
        /// Loads "&lt;myProjectPath&gt;&lt;name&gt;.xml" into a new design host and wraps it in a
        /// new EditForm docked in dockPanel1. That screen becomes the current screen, the toolbox
        /// target, the active design surface and the property-grid subject. The host and the editor
        /// are appended to hcList and editFormList in turn. Any exception is caught and reported;
        /// steps already done before it are not undone.
        /// </summary>
        public void OpenOneForm(string name)
        {
            try
            {
                string screenFile = this.myProjectPath + name + ".xml";
                this.activeHostControl = this._hostSurfaceManager.GetNewHost(screenFile);
                this.m_toolWindow.ToolBox.DesignerHost = this.activeHostControl.DesignerHost;
                this.hcList.Add(this.activeHostControl);
                this.m_editWindow = new EditForm();
                this.editFormList.Add(this.m_editWindow);
                this.m_editWindow.Tag = this.CurrentMenuSelectionLoaderType;
                this.activeHostControl.Parent = this.m_editWindow;
                // The 1024 x 768 size is set before Dock = Fill, which then sizes the host to the
                // editor's client area.
                this.activeHostControl.Width = 1024;
                this.activeHostControl.Height = 768;
                this.activeHostControl.Dock = DockStyle.Fill;
                this.activeHostControl.Refresh();
                // Text must equal name, since Save_Click writes the screen to "<Text>.xml" and
                // HomePage_Click lists screens by Text.
                this.m_editWindow.Text = name;
                this.m_editWindow.TabText = name;
                this.m_editWindow.Show(this.dockPanel1);
                this._hostSurfaceManager.ActiveDesignSurface = this.activeHostControl.HostSurface;
                // 1 is the document kind for a screen; DevForm_Activated sets 3 for device forms.
                this.activeDocumentKind = 1;
                // Selection, activation and dock-state handlers are attached per editor, so each
                // opened screen adds its own set.
                this.activeHostControl.HostSurface._selectionService.SelectionChanged += new EventHandler(this._selectionService_SelectionChanged);
                this.m_editWindow.Activated += new EventHandler(this.m_editWindow_Activated);
                this.m_editWindow.DockStateChanged += new EventHandler(this.m_editWindow_DockStateChanged);
                // The property definitions come from the element in mXDoc whose Name attribute is
                // "UserControl". If it is missing, screenNode is null and the next line throws
                // into the catch.
                XmlNode screenNode = this.mXDoc.SelectSingleNode("Components/Component[@Name=\"UserControl\"]");
                XmlNodeList propertyNodes = screenNode.SelectNodes("Propertys/Property");
                // Components[0] is taken as the screen's root component. The grid shows it through
                // a CustomProperty wrapper built from those definitions.
                CustomProperty screenProperties = new CustomProperty(this.activeHostControl.HostSurface.ComponentContainer.Components[0], propertyNodes);
                this.m_propertyWindow.property.SelectedObject = screenProperties;
                this.m_propertyWindow.Invalidate();

            }
            catch
            {
                MessageBox.Show("创建画面实例错误", "DALTEDOR Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void UndoMenuItem_Click(object sender, EventArgs e)
        {
            if (this.CurrentDocumentsHostControl == null)
            {
                MessageBox.Show("当前画面实例为空!");
            }
            else
            {
                // The UndoEngine service is cast with as; if the registered engine is not an
                // UndoEngineExt, undoEngine is null and the call throws.
                UndoEngineExt undoEngine = this.CurrentDocumentsHostControl.HostSurface.GetService(typeof(UndoEngine)) as UndoEngineExt;
                undoEngine.Undo();
            }
        }

        private void RedoMenuItem_Click(object sender, EventArgs e)
        {
            if (this.CurrentDocumentsHostControl == null)
            {
                MessageBox.Show("当前画面实例为空!");
            }
            else
            {
                UndoEngineExt undoEngine = this.CurrentDocumentsHostControl.HostSurface.GetService(typeof(UndoEngine)) as UndoEngineExt;
                undoEngine.Redo();
            }
        }

        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            // bPaste is set by copy and cut, not by paste itself.
            this.bPaste = true;
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void SelectAllMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        /// <summary>
        /// Runs a standard designer command on the current screen, chosen by the exact caption of
        /// the clicked menu item, mnemonic included. Renaming a menu item's text makes its command
        /// stop matching without any message. Unknown captions do nothing, and any exception from
        /// the command service, including one from a null service, is swallowed by the empty catch.
        /// </summary>
        private void PerformAction(string text)
        {
            if (this.CurrentDocumentsHostControl == null)
            {
                MessageBox.Show("当前画面实例为空!");
            }
            else
            {
                IMenuCommandService menuCommands = this.CurrentDocumentsHostControl.HostSurface.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                try
                {
                    // Only the full caption selects a command: "居中对齐(&C)" and "复制(&C)" share a
                    // mnemonic letter but map to different commands.
                    switch (text)
                    {
                        case "剪切(&T)":
                            menuCommands.GlobalInvoke(StandardCommands.Cut);
                            break;

                        case "复制(&C)":
                            menuCommands.GlobalInvoke(StandardCommands.Copy);
                            break;

                        case "粘贴(&P)":
                            menuCommands.GlobalInvoke(StandardCommands.Paste);
                            break;

                        case "删除(&D)":
                            menuCommands.GlobalInvoke(StandardCommands.Delete);
                            break;

                        case "全选(&S)":
                            menuCommands.GlobalInvoke(StandardCommands.SelectAll);
                            break;

                        case "左对齐(&L)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignLeft);
                            break;

                        case "居中对齐(&C)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignHorizontalCenters);
                            break;

                        case "右对齐(&R)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignRight);
                            break;

                        case "顶端对齐(&S)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignTop);
                            break;

                        case "中间对齐(&M)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignVerticalCenters);
                            break;

                        case "底部对齐(&B)":
                            menuCommands.GlobalInvoke(StandardCommands.AlignBottom);
                            break;

                        case "置于顶层(&B)":
                            menuCommands.GlobalInvoke(StandardCommands.BringToFront);
                            break;

                        case "置于底层(&S)":
                            menuCommands.GlobalInvoke(StandardCommands.SendToBack);
                            break;

                        case "前移一层(&U)":
                            menuCommands.GlobalInvoke(StandardCommands.BringForward);
                            break;

                        case "后移一层(&D)":
                            menuCommands.GlobalInvoke(StandardCommands.SendBackward);
                            break;
                    }
                }
                catch
                {
                }
            }
        }

        private void CutMenuItem_Click(object sender, EventArgs e)
        {
            this.bPaste = true;
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void moveForwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void sendBackwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void leftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void centerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void rightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void middlesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        private void bottomsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PerformAction((sender as ToolStripMenuItem).Text);
        }

        /// <summary>
        /// Toolbar buttons do not reach the designer themselves; each clicks its menu item, so the
        /// menu handler and that item's caption decide what runs.
        /// </summary>
        private void Undo_Click(object sender, EventArgs e)
        {
            this.UndoMenuItem.PerformClick();
        }

        private void Redo_Click(object sender, EventArgs e)
        {
            this.RedoMenuItem.PerformClick();
        }

        private void Cut_Click(object sender, EventArgs e)
        {
            // This repeats what CutMenuItem_Click does, so bPaste is set however the cut is
            // started.
            this.bPaste = true;
            this.CutMenuItem.PerformClick();
        }

        private void Copy_Click(object sender, EventArgs e)
        {
            this.bPaste = true;
            this.CopyMenuItem.PerformClick();
        }

        private void Paste_Click(object sender, EventArgs e)
        {
            this.PasteMenuItem.PerformClick();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            this.DeleteMenuItem.PerformClick();
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            this.SelectAllMenuItem.PerformClick();
        }

        private void AlignLeft_Click(object sender, EventArgs e)
        {
            this.leftToolStripMenuItem.PerformClick();
        }

        private void AlignCenter_Click(object sender, EventArgs e)
        {
            this.centerToolStripMenuItem.PerformClick();
        }

        private void AlignRight_Click(object sender, EventArgs e)
        {
            this.rightToolStripMenuItem.PerformClick();
        }

        private void AlignTop_Click(object sender, EventArgs e)
        {
            this.topToolStripMenuItem.PerformClick();
        }

        private void AlignMiddle_Click(object sender, EventArgs e)
        {
            this.middlesToolStripMenuItem.PerformClick();
        }

        private void AlignBottom_Click(object sender, EventArgs e)
        {
            this.bottomsToolStripMenuItem.PerformClick();
        }

        private void BringForward_Click(object sender, EventArgs e)
        {
            this.moveForwardToolStripMenuItem.PerformClick();
        }

        private void SendBackward_Click(object sender, EventArgs e)
        {
            this.sendBackwardToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// Lets the user pick the start screen from the titles of the open screens; with no screen
        /// open nothing happens. The choice goes to MainFirstForm, which Save_Click writes to
        /// first.form and Open_Click reads back.
        /// </summary>
        private void HomePage_Click(object sender, EventArgs e)
        {
            if (this.editFormList.Count > 0)
            {
                List<string> formList = new List<string>();
                foreach (EditForm screenEditor in this.editFormList)
                {
                    formList.Add(screenEditor.Text);
                }
                SetupForm setupDialog = new SetupForm();
                setupDialog.SetFormList(formList);
                setupDialog.FirstForm = this.MainFirstForm;
                if (setupDialog.ShowDialog() == DialogResult.OK)
                {
                    this.MainFirstForm = setupDialog.FirstForm;
                }
            }
        }

        private void Help_Click(object sender, EventArgs e)
        {
            new About().ShowDialog();
        }
        /// <summary>
        /// Adds one "虚拟驱动" driver node under the selected tree node and refuses a second child with
        /// exactly that text. A selected node is required. Driver nodes use image index 4, and the
        /// device nodes created under them use 5.
        /// </summary>
        private void VirtualMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode existingDriver in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
            {
                if (existingDriver.Text == "虚拟驱动")
                {
                    MessageBox.Show("该设备已经建立!");
                    return;
                }
            }
            TreeNode driverNode = new TreeNode("虚拟驱动");
            driverNode.ImageIndex = 4;
            driverNode.SelectedImageIndex = 4;
            this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(driverNode);
            this.m_soluWindow.solutionwindow.ExpandAll();
        }
        /// <summary>
        /// Does the same as the virtual driver item, for an "OPC驱动" node.
        /// </summary>
        private void OPCMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode existingDriver in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
            {
                if (existingDriver.Text == "OPC驱动")
                {
                    MessageBox.Show("该设备已经建立!");
                    return;
                }
            }
            TreeNode driverNode = new TreeNode("OPC驱动");
            driverNode.ImageIndex = 4;
            driverNode.SelectedImageIndex = 4;
            this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(driverNode);
            this.m_soluWindow.solutionwindow.ExpandAll();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates a device under the selected driver node. The driver kind is found by substring
        /// in the node text, with the virtual check first. Both branches build a tree node and a
        /// virtualForm in DeviceFormList holding one DeviceManage, and show the form in the dock
        /// panel. They differ only in loadvirtualme versus loadOPCme. Any other node does nothing.
        /// </summary>
        private void MenuItemNewDevice_Click(object sender, EventArgs e)
        {
            string driverName = this.m_soluWindow.solutionwindow.SelectedNode.Text;
            if (driverName.Contains("虚拟驱动"))
            {
                // The generated name is used for the tree node, the DeviceManage and the form's
                // Text and TabText, so ShowDevForm's lookup and Save_Click's "<Text>.dev" file
                // both key on it.
                string deviceName = this.CreateFormName(driverName);
                TreeNode deviceNode = new TreeNode(deviceName);
                deviceNode.ImageIndex = 5;
                deviceNode.SelectedImageIndex = 5;
                this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(deviceNode);
                this.m_soluWindow.solutionwindow.ExpandAll();
                // DevForm becomes the new form, so AddOPCItem targets it until another device form
                // is activated or found.
                this.DevForm = new virtualForm();
                DeviceFormList.Add(this.DevForm);
                DeviceManage newDevice = new DeviceManage();
                this.DevForm.DeviceList.Add(newDevice);
                newDevice.DeviceName = deviceName;
                this.DevForm.Text = deviceName;
                this.DevForm.TabText = deviceName;
                this.DevForm.loadvirtualme();
                this.DevForm.Show(this.dockPanel1);

                // Activation goes to DevForm_Activated, which keeps DevForm in step with the
                // device form the user is on.
                this.DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                this.DevForm.virGrid.MouseDoubleClick += new MouseEventHandler(this.virGrid_MouseDoubleClick);

                this.DevForm.Activated += new EventHandler(this.DevForm_Activated);

            }
            else if (driverName.Contains("OPC驱动"))
            {
                string deviceName = this.CreateFormName(driverName);
                TreeNode deviceNode = new TreeNode(deviceName);
                deviceNode.ImageIndex = 5;
                deviceNode.SelectedImageIndex = 5;
                this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(deviceNode);
                this.m_soluWindow.solutionwindow.ExpandAll();
                this.DevForm = new virtualForm();
                DeviceFormList.Add(this.DevForm);
                DeviceManage newDevice = new DeviceManage();
                this.DevForm.DeviceList.Add(newDevice);
                newDevice.DeviceName = deviceName;
                this.DevForm.Text = deviceName;
                this.DevForm.TabText = deviceName;
                this.DevForm.loadOPCme();
                this.DevForm.Show(this.dockPanel1);

                this.DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                this.DevForm.virGrid.MouseDoubleClick += new MouseEventHandler(this.virGrid_MouseDoubleClick);

                this.DevForm.Activated += new EventHandler(this.DevForm_Activated);

            }
        }

        /// <summary>
        /// Makes the first device form whose Text matches exactly the current DevForm and returns
        /// true. With no match, DevForm is left unchanged and false is returned.
        /// </summary>
        public bool ShowDevForm(string sFormname)
        {
            foreach (virtualForm deviceForm in DeviceFormList)
            {
                if (deviceForm.Text == sFormname)
                {
                    this.DevForm = deviceForm;
                    return true;
                }
            }
            return false;
        }

        private void DevForm_Activated(object sender,EventArgs e)
        {
            // The form is looked up by Text rather than used directly, so DevForm changes only
            // when a form with that Text is in DeviceFormList.
            virtualForm activatedForm = (virtualForm) sender;
            bool deviceFound = this.ShowDevForm(activatedForm.Text);
            // activeDocumentKind is set to 3 even when no matching form is found.
            this.activeDocumentKind = 3;
            if (!deviceFound)
            {
                MessageBox.Show("没发现该设备窗体！");
            }
        }
        /// <summary>
        /// Adds every row of the list to the current DevForm, taking subitem 0 as the item name and
        /// subitem 1 as its tag, so each row needs at least two subitems. An empty list adds
        /// nothing.
        /// </summary>
        public void AddALLOPCItem(ListView list)
        {
            int itemCount = list.Items.Count;
            for (int itemRow = 0; itemRow < itemCount; itemRow++)
            {
                string itemName = list.Items[itemRow].SubItems[0].Text;
                string itemTag = list.Items[itemRow].SubItems[1].Text;
                this.AddOPCItem(itemName, itemTag);
            }
        }

        /// <summary>
        /// The target is whichever form DevForm refers to now: the device form last created,
        /// activated or found by ShowDevForm.
        /// </summary>
        public void AddOPCItem(string sname, string sTag)
        {
            this.DevForm.addOPCItemrow(sname, sTag);
        }

        /// <summary>
        /// Sets sServer as the address of every device in each device form whose IsActivated is
        /// true and whose Text contains "OPC设备". Other forms keep their addresses, and with no
        /// match nothing changes.
        /// </summary>
        public void AddOPCServer(string sServer)
        {
            foreach (virtualForm deviceForm in DeviceFormList)
            {
                if (deviceForm.IsActivated && deviceForm.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage device in deviceForm.DeviceList)
                        device.DeviceAddr = sServer;
                }
            }
        }
    }
}
