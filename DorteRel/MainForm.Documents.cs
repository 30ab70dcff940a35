/*
 * These MainForm handlers manage the project's documents: device tables, picture editors and
 * control-strategy diagrams. Solution-tree menu commands create, open and delete these documents,
 * and deleting one removes its file under myProjectPath (".dev", ".xml" or ".ctrl"). Every device
 * form created here has its grid's MouseDown and MouseDoubleClick and its Activated event wired
 * back to this class, so right-click rows and double-click cell editing come back through the
 * handlers below. State is shared through the current-document fields DevForm, frmControl,
 * m_editWindow and activeDocumentKind, and through the lists DeviceFormList, editFormList and
 * controlFormlist, which the handlers search by window title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Library;
using Value = System.UInt32;
using Handle = System.Int32;
using ErrorCode = System.UInt32;
using Basic;
using DevAge.Drawing;
using DevAge.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Real;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Models;
using SourceGrid.Selection;
using SourceGrid.Conditions;
using WeifenLuo.WinFormsUI.Docking;
using JaldaLix;


namespace DorteRel
{
    public partial class MainForm : Form
    {

        #region 编辑组态设备
        /// <summary>
        /// Shared double-click handler for the grids of all device forms. The text of the header
        /// cell in row 0 of the clicked column chooses the editor, and the position comes from the
        /// grid's MouseDownPosition rather than from the event arguments. A column with an unknown
        /// header gets no editor, but the cells are still auto-sized at the end.
        /// </summary>
        private void virGrid_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            // The cast holds because this handler is only attached to virGrid of a virtualForm in
            // this file.
            SourceGrid.Grid deviceGrid = (Grid)sender;
            int RowIndex = deviceGrid.MouseDownPosition.Row; //当前点击行的行号
            int ColumnIndex = deviceGrid.MouseDownPosition.Column;  //当前点击列的列号
            // Row 0 is the header row; a negative row or column means the mouse was not over a
            // cell. Neither has anything to edit.
            if(RowIndex < 1 || ColumnIndex < 0)//如果该位置为标题行或者列则直接返回
            {
                return;
            }

            // Header texts are compared exactly, so renaming a column header in the device form
            // loaders stops its editor from opening here.
            if (deviceGrid[0, ColumnIndex].DisplayText == "时间或表达式" || deviceGrid[0, ColumnIndex].DisplayText == "存储名称") //如果双击（鼠标左键抬起）的是变量表达式列
            {
                //获得SourceGrid.Cells.ICellVirtual
                SourceGrid.Cells.ICellVirtual cell = deviceGrid.GetCell(RowIndex, ColumnIndex);
                //获得SourceGrid.Position
                SourceGrid.Position pos = new SourceGrid.Position(RowIndex, ColumnIndex);
                //创建SourceGrid CellContext对象
                SourceGrid.CellContext cellContext = new SourceGrid.CellContext(deviceGrid, pos, cell);
                // The expression dialog starts with the cell's current text and receives
                // DeviceFormList. It is called with SetFillColorVisible(false) before being shown
                // modally.
                VarForm frm = new VarForm();
                frm.VarExpress = cellContext.DisplayText;
                frm.actionList(DeviceFormList);
                frm.SetFillColorVisible(false);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    // The cell object is replaced rather than its value set, so the new cell is a
                    // plain string cell. On any result other than OK the old cell stays unchanged.
                    deviceGrid[RowIndex, ColumnIndex] = new SourceGrid.Cells.Cell(frm.VarExpress, typeof(System.String)); //重写介绍
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // explicitly here.
                frm.Dispose();
            }
            else if (deviceGrid[0, ColumnIndex].DisplayText == "OPC地址")
            {
                // The tag-selection dialog gets this main form before it is shown. Only the chosen
                // OPC server name is read back from it.
                SelTag tagDialog = new SelTag();
                tagDialog.SetMainForm(this);

                if(tagDialog.ShowDialog()== DialogResult.OK)
                {
                    // The chosen server and a fixed RefreshTime of 1000 are copied onto every
                    // device of DevForm, not only the clicked row. The grid cell itself is not
                    // rewritten in this branch.
                    OPCServerInfo serverInfo = new OPCServerInfo();
                    serverInfo.OpcServerName = tagDialog.selectedOpcSrv;
                    serverInfo.RefreshTime = 1000;
                    foreach (Basic.DeviceManage dev in DevForm.DeviceList)
                    {
                        dev.DeviceAddr = serverInfo.OpcServerName;
                        dev.RefreshTime = serverInfo.RefreshTime;
                    }

                    // The property window then shows the new server object, so edits there change
                    // serverInfo, not the devices.
                    m_propertyWindow.property.SelectedObject = serverInfo;
                    m_propertyWindow.property.Refresh();
                }
            }
            else if (deviceGrid[0, ColumnIndex].DisplayText == "报警条件") //如果双击（鼠标左键抬起）的是变量表达式列
            {
                //获得SourceGrid.Cells.ICellVirtual
                SourceGrid.Cells.ICellVirtual cell = deviceGrid.GetCell(RowIndex, ColumnIndex);
                //获得SourceGrid.Position
                SourceGrid.Position pos = new SourceGrid.Position(RowIndex, ColumnIndex);
                //创建SourceGrid CellContext对象
                SourceGrid.CellContext cellContext = new SourceGrid.CellContext(deviceGrid, pos, cell);
                // Alarm-condition cells use the same expression dialog and write-back as the
                // expression columns above.
                VarForm frm = new VarForm();
                frm.VarExpress = cellContext.DisplayText;
                frm.actionList(DeviceFormList);
                frm.SetFillColorVisible(false);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    deviceGrid[RowIndex, ColumnIndex] = new SourceGrid.Cells.Cell(frm.VarExpress, typeof(System.String)); //重写介绍
                }
                frm.Dispose();
            }
            else if (deviceGrid[0, ColumnIndex].DisplayText == "事件条件") //如果双击（鼠标左键抬起）的是变量表达式列
            {
                //获得SourceGrid.Cells.ICellVirtual
                SourceGrid.Cells.ICellVirtual cell = deviceGrid.GetCell(RowIndex, ColumnIndex);
                //获得SourceGrid.Position
                SourceGrid.Position pos = new SourceGrid.Position(RowIndex, ColumnIndex);
                //创建SourceGrid CellContext对象
                SourceGrid.CellContext cellContext = new SourceGrid.CellContext(deviceGrid, pos, cell);
                // Event-condition cells use the same expression dialog flow as well.
                VarForm frm = new VarForm();
                frm.VarExpress = cellContext.DisplayText;
                frm.actionList(DeviceFormList);
                frm.SetFillColorVisible(false);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    deviceGrid[RowIndex, ColumnIndex] = new SourceGrid.Cells.Cell(frm.VarExpress, typeof(System.String)); //重写介绍
                }
                frm.Dispose();
            }
            else if (deviceGrid[0, ColumnIndex].DisplayText == "触发时内容" || deviceGrid[0, ColumnIndex].DisplayText == "结束时内容") //如果双击（鼠标左键抬起）的是变量表达式列
            {
                //获得SourceGrid.Cells.ICellVirtual
                SourceGrid.Cells.ICellVirtual cell = deviceGrid.GetCell(RowIndex, ColumnIndex);
                //获得SourceGrid.Position
                SourceGrid.Position pos = new SourceGrid.Position(RowIndex, ColumnIndex);
                //创建SourceGrid CellContext对象
                SourceGrid.CellContext cellContext = new SourceGrid.CellContext(deviceGrid, pos, cell);

                // Trigger and end content cells hold an encoded event string that is split into
                // the dialog's three fields before it opens.
                EventSetupForm frm = new EventSetupForm();
                string unparsed = cellContext.DisplayText;
                // An empty cell or a single space opens the dialog with all three fields blank.
                if(unparsed == "" || unparsed == " ")
                {
                    frm.sComboxContent = "";
                    frm.sContent = "";
                    frm.sValue = "";
                }
                else
                {
                     //语法分析
                    if(unparsed.Length>0)
                    {
                        // The expected text is "#kind#content#" or "#kind#content#value#", and it
                        // must start with '#'. For "#A#B#C#", the leading '#' is removed to give
                        // "A#B#C#", the next '#' is at index 1, and so kind = "A".
                        int hashIndex = unparsed.IndexOf('#');
                        if(hashIndex == 0)
                        {
                            // After kind is cut, "B#C#" remains. An empty kind (a text starting
                            // "##") gives index 0, fails the check and is rejected.
                            unparsed = unparsed.Remove(0,1);
                            hashIndex = unparsed.IndexOf('#');
                            if(hashIndex > 0)
                            {
                                frm.sComboxContent = unparsed.Substring(0,hashIndex);
                                unparsed = unparsed.Remove(0,hashIndex + 1);
                            }
                            else
                            {
                                // On a format error the handler returns before the dialog opens,
                                // and the cell is left as it was.
                                MessageBox.Show("事件字符串格式错误!");
                                return ;
                            }
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误!");
                            return ;
                        }

                        // The content field must be non-empty. In the example, "B#C#" gives
                        // content "B" and leaves "C#".
                        hashIndex = unparsed.IndexOf('#');
                        if(hashIndex > 0)
                        {
                            frm.sContent = unparsed.Substring(0,hashIndex);
                            unparsed = unparsed.Remove(0,hashIndex + 1);
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误,没有选择事件内容!");
                            return ;
                        }

                        // If nothing follows the content field, the text was "#kind#content#" and
                        // the value is blank.
                        if(unparsed != "")
                        {
                            hashIndex = unparsed.IndexOf('#');
                            if(hashIndex > 0)
                            {
                                // In the example the value becomes "C". Any text after the value's
                                // closing '#' only shows a warning, and the dialog still opens
                                // with the parsed fields.
                                frm.sValue = unparsed.Substring(0,hashIndex);
                                unparsed = unparsed.Remove(0,hashIndex + 1);
                                if(unparsed != "")
                                {
                                    MessageBox.Show("事件字符串格式错误!");
                                }
                            }
                            else
                            {
                                MessageBox.Show("事件字符串格式错误,没有设置变量串!");
                                return ;
                            }
                        }
                        else
                        {
                            frm.sValue = "";
                        }
                    }
                }

                // The dialog starts from the parsed fields, and its three fields are read back
                // only on OK.
                frm.ShowDialog();
                if(frm.DialogResult == DialogResult.OK)
                {
                    // An empty kind on OK leaves the cell unchanged.
                    if(frm.sComboxContent == "")
                    {
                    }
                    else
                    {
                        // A kind without content is refused with a message, and the cell keeps its
                        // old value.
                        if (frm.sContent == "")
                        {
                            MessageBox.Show("没有选择事件内容!");
                            frm.Dispose();
                            return ;
                        }

                        // Only the "设置变量值" kind carries a value, and it must not be empty. This
                        // produces the four-field form, e.g. kind "设置变量值", content "B", value "C"
                        // gives "#设置变量值#B#C#".
                        if(frm.sComboxContent == "设置变量值")
                        {
                            if (frm.sValue == "")
                            {
                                MessageBox.Show("没有设定变量串!");
                                frm.Dispose();
                                return ;
                            }
                            string eventString = "#"+frm.sComboxContent +"#" +frm.sContent+"#"+frm.sValue+"#";
                            deviceGrid[RowIndex, ColumnIndex] = new SourceGrid.Cells.Cell(eventString, typeof(System.String)); //重写介绍
                        }
                        else
                        {
                            // Any other kind is saved as "#kind#content#", so a value typed in the
                            // dialog is dropped.
                            string eventString = "#"+frm.sComboxContent +"#" +frm.sContent+"#";
                            deviceGrid[RowIndex, ColumnIndex] = new SourceGrid.Cells.Cell(eventString, typeof(System.String)); //重写介绍
                        }
                    }
                }
                frm.Dispose();
            }
            // This is reached after every branch that did not return early. The early-return error
            // paths above skip the resize.
            deviceGrid.AutoSizeCells(); 
        }

        //右击菜单
        private void virGrid_MouseDown(Object sender, MouseEventArgs e)
        {
            // Only the right button opens the row menu. Other buttons pass through untouched.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The menu acts on DevForm, the current device form, so it is refused while that
                // form is not active.
                if (DevForm.IsActivated == false)
                {
                    MessageBox.Show("控件焦点发生变化，请重新查看该设备或者在Tab标签页选择该该设备!");
                    return;
                }
                Point mousepos = new Point(e.X, e.Y);
                // The shared MenuGridRight strip is shown, so the menu items always raise
                // MenuItemADD_Click and MenuItemDEL_Click.
                MenuGridRight.Show(DevForm, mousepos);
            }
        }

        //增加设备行
        private void MenuItemADD_Click(object sender, EventArgs e)
        {
            // Each activated device form in the list triggers one row insertion into DevForm. The
            // activated form's title chooses which kind of row is added.
            foreach (virtualForm dev in DeviceFormList)
            {
                if (dev.IsActivated == true)//激活窗体
                {
                    // The "虚拟设备" test is a separate if, so the else-if chain below is still
                    // evaluated for the same form.
                    if (dev.Text.Contains("虚拟设备"))
                    {
                        DevForm.addvirrow(this);
                    }
                    if (dev.Text.Contains("OPC设备"))
                    {
                        DevForm.addOPCrow(this);
                    }
                    else if (dev.Text.Contains("报警设备"))
                    {
                        DevForm.addAlarmrow(this);
                    }
                    else if (dev.Text.Contains("事件设备"))
                    {
                        DevForm.addEventrow(this);
                    }
                    else if (dev.Text.Contains("数据库设备"))
                    {
                        DevForm.addDatarow(this);
                    }
                }
            }
        }

        //删除设备行
        private void MenuItemDEL_Click(object sender, EventArgs e)
        {
            // Deletion is the same for every kind of device: deletevirrow runs on DevForm once for
            // each activated form in the list.
            foreach (virtualForm dev in DeviceFormList)
            {
                if (dev.IsActivated == true)//激活窗体
                {
                    DevForm.deletevirrow(this);
                }
            }
        }
        #endregion
 
        #region 管理画面编辑工程
        //
        //查找画面编辑器是否存在
        public bool LookOrCreateForm(String sFormname)
        {
            // A picture editor is looked up by exact title in editFormList. A match becomes
            // m_editWindow and is shown, and the method returns true. Otherwise NewOneForm creates
            // one and the method returns false, so the result tells whether the editor already
            // existed.
            bool bFound = false;
            foreach (EditForm editframe in editFormList)
            {
                if (editframe.Text.Equals(sFormname))
                {
                    m_editWindow = editframe;
                    m_editWindow.Show();
                    bFound = true;
                    break;
                }
            }
            //如果没有找到重新创建画面编辑器
            if (!bFound)
            {
                NewOneForm(sFormname);
                return false;
            }
            else
            {
                return true;

            }
        }
        //选中查看
        private void MenuItemFormLook_Click(object sender, EventArgs e)
        {
            //画面编辑
            if (this.m_soluWindow.solutionwindow.SelectedNode.Parent != null)
            {
                // Only child nodes are handled, and the parent node's text decides the document
                // type. Children of other parents do nothing here.
                String sFormname = this.m_soluWindow.solutionwindow.SelectedNode.Text;
                if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "画面编辑")
                {
                    LookOrCreateForm(sFormname);
                }
                else if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "控制策略")
                {
                    LookOrCreateControl(sFormname);
                }
            }



        }

        //查找控制窗体
        public bool LookOrCreateControl(String sFormname)
        {
            // This follows the same search-or-create pattern as LookOrCreateForm, but over
            // controlFormlist. A match becomes frmControl, otherwise newFBDForm creates the
            // diagram.
            bool bFound = false;
            foreach (FBDForm schemeForm in controlFormlist)
            {
                if (schemeForm.Text.Equals(sFormname))
                {
                    frmControl = schemeForm;
                    frmControl.Show();
                    bFound = true;
                    break;
                }
            }
            //如果没有找到重新创建画面编辑器
            if (!bFound)
            {
                newFBDForm(sFormname);
                return false;
            }
            else
            {
                return true;

            }
        }



        //创建一个控制策略文档
        public void newFBDForm(String name)
        {
            // The new diagram becomes frmControl, joins controlFormlist and is docked in
            // dockPanel1. Text and TabText are both set to the name because frmControl_Activated
            // finds the list entry by comparing Text with the activated form's TabText.
            frmControl = new FBDForm();
            controlFormlist.Add(frmControl);
            frmControl.Text = name;
            frmControl.TabText = name;
            frmControl.Show(dockPanel1);
            // activeDocumentKind = 2 marks a control diagram as the active document type.
            // frmControl_Activated sets it the same way.
            this.activeDocumentKind = 2;
            // Activation keeps frmControl pointing at whichever diagram the user last brought
            // forward. The click handler reads that field.
            frmControl.Activated += new System.EventHandler(this.frmControl_Activated);
            frmControl.ControlDrawArea.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlDrawArea_MouseClick);
        }

        /// <summary>
        /// On a left click, the first selected object of frmControl (the current diagram, not the
        /// sender) decides what the property window shows.
        /// </summary>
        private void ControlDrawArea_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (frmControl.ControlDrawArea.ObjList.SelectionCount > 0)
                {
                    iScadaFBD.DrawObject dobj = frmControl.ControlDrawArea.ObjList.GetSelectedObject(0);
                    // When the first selected object is not a function block, the handler returns
                    // before the property window is refreshed or the area redrawn, so the previous
                    // selection stays displayed.
                    if (dobj.ObjectType != iScadaFBD.GlobalParam.ObjectType.FunctionBlock)
                    {
                        return ;
                    }
                    iScadaFBD.FBObject fobj = (iScadaFBD.FBObject)dobj;
                    // For timer, counter and input/output blocks, the editable settings (the
                    // Owner: variable or constant) live on the first output node, so that node is
                    // shown instead of the block. These block types always have at least one
                    // output node at index 0.
                    if (fobj.FBType == iScadaFBD.GlobalParam.FBType.TIMER
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.TOF
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.TON
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.COUNTER
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.AI || fobj.FBType == iScadaFBD.GlobalParam.FBType.DI
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.AO || fobj.FBType == iScadaFBD.GlobalParam.FBType.DO
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.AI_IN || fobj.FBType == iScadaFBD.GlobalParam.FBType.DI_IN
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.AO_OUT || fobj.FBType == iScadaFBD.GlobalParam.FBType.DO_OUT
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.PI)
                    {
                        iScadaFBD.OutNodeObject firstOut = (iScadaFBD.OutNodeObject)fobj.OutNodeList[0];
                        m_propertyWindow.property.SelectedObject = firstOut;
                    }
                    else  if (fobj.FBType == iScadaFBD.GlobalParam.FBType.SR
                        || fobj.FBType == iScadaFBD.GlobalParam.FBType.RS)
                    {
                        // The set/reset blocks also expose their first output node rather than
                        // the block.
                        iScadaFBD.OutNodeObject outobj = (iScadaFBD.OutNodeObject)fobj.OutNodeList[0];
                        m_propertyWindow.property.SelectedObject = outobj;
                    }

                    else
                    {
                        // All other function-block types are edited through the block object
                        // itself.
                        m_propertyWindow.property.SelectedObject = fobj;
                    }
                }

                else
                {
                    // With nothing selected, the property window is cleared.
                    m_propertyWindow.property.SelectedObject = null;
                }
                m_propertyWindow.property.Refresh();



                // The drawing area is redrawn after the property window changes.
                frmControl.ControlDrawArea.Invalidate();
            }
          
        }

        //激发控制文档
        private void frmControl_Activated(object sender, EventArgs e)
        {
            // The activated form is matched back to its list entry through TabText, which
            // newFBDForm sets equal to Text. A form not created through newFBDForm is reported as
            // not found and does not become frmControl.
            bool bFound = false;
            FBDForm activatedForm = (FBDForm)sender;
            foreach (FBDForm schemeForm in controlFormlist)
            {
                if (schemeForm.Text.Equals(activatedForm.TabText))
                {
                    frmControl = schemeForm;
                    bFound = true;
                    this.activeDocumentKind = 2;

                    break;
                }
            }
            if (!bFound)
            {
                // If no entry matches, frmControl and activeDocumentKind keep their previous
                // values.
                MessageBox.Show("没发现该窗体！");
            }
        }

        //删除一个画面文档
        private bool DeleteForm(String name)
        {
            // The editor with this title is closed, removed from editFormList, and its file
            // myProjectPath + name + ".xml" is deleted. The result is true only when that file
            // existed, so an editor that was never saved is still closed and removed but returns
            // false. No matching editor returns false and touches no file.
            bool bdel = false;
            foreach (EditForm editframe in editFormList)
            {
                if (editframe.Text.Equals(name))
                {
                    m_editWindow = editframe;
                    m_editWindow.Close();
                    // The loop breaks right after Remove, because List<T> throws if enumeration
                    // continues after the list changes.
                    editFormList.Remove(editframe);
                    //删除文件
                    string fullname = myProjectPath + name + ".xml";
                    FileInfo f = new FileInfo(fullname);             
                    if (f.Exists)
                    {
                        bdel = true;
                        f.Delete();
                    }
           
                    break;
                }
            }
            if (!bdel)
            {
                return false;
            }
            else
            {
                return true;

            }
        }

        //删除一个控制文档
        private bool DeleteControlForm(String name)
        {
            // This mirrors DeleteForm for control diagrams: the form is closed, cleared, removed
            // from controlFormlist, and its ".ctrl" file is deleted. It returns true only when
            // that file existed.
            bool bdel = false;
            foreach (FBDForm schemeForm in controlFormlist)
            {
                if (schemeForm.Text.Equals(name))
                {
                    frmControl = schemeForm;
                    frmControl.Close();
                    // The diagram's objects are cleared by selecting all and deleting the
                    // selection. Count() is re-read on each pass.
                    for (int i = 0; i < schemeForm.ControlDrawArea.ObjList.Count(); i++)
                    {
                        schemeForm.ControlDrawArea.ObjList.SelectAll();
                        schemeForm.ControlDrawArea.ObjList.DeleteSelection();
                    }

                    // The form is removed from controlFormlist and the loop then breaks, for the
                    // same enumeration reason as in DeleteForm.
                    controlFormlist.Remove(schemeForm);
                    //删除文件
                    string fullname = myProjectPath + name + ".ctrl";
                    FileInfo f = new FileInfo(fullname);
                    if (f.Exists)
                    {
                        bdel = true;
                        f.Delete();
                    }

                    break;
                }
            }
            if (!bdel)
            {
                return false;
            }
            else
            {
                return true;

            }
        }

        /// <summary>
        /// Deletes the selected picture or control-strategy node after a Yes/No confirmation. The
        /// branch for each parent is the same as in MenuItemDeleteForm_Click.
        /// </summary>
        private void MenuItemFormDel_Click(object sender, EventArgs e)
        {
             if (this.m_soluWindow.solutionwindow.SelectedNode.Parent != null)
            {
                String sname = this.m_soluWindow.solutionwindow.SelectedNode.Text;
                if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "画面编辑")
                {
                    if (sname != "")
                    {
                        if (DialogResult.No == MessageBox.Show("确实要删除该画面吗？", "重要提示", MessageBoxButtons.YesNo))
                        {
                            //取消按钮逻辑.
                            return;
                        }
                        else
                        {
                            //删除数据库文件
                            DeleteForm(sname);
                            // The tree node is removed even when DeleteForm returns false because
                            // no file existed.
                            this.m_soluWindow.solutionwindow.SelectedNode.Remove();

                        }

                    }
                }
                else if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "控制策略")
                {
                    if (sname != "")
                    {
                        if (DialogResult.No == MessageBox.Show("确实要删除该控制方案吗？", "重要提示", MessageBoxButtons.YesNo))
                        {
                            //取消按钮逻辑.
                            return;
                        }
                        else
                        {
                            //删除数据库文件
                            DeleteControlForm(sname);
                            this.m_soluWindow.solutionwindow.SelectedNode.Remove();

                        }

                    }
                }
            }    

        }

        //删除虚拟设备窗体
        private void MenuItemDeleteDriver_Click(object sender, EventArgs e)
        {
            // For a node whose text contains "虚拟驱动" or "OPC驱动", and after confirmation, each child
            // node's device form is closed, its ".dev" file deleted and the form dropped from
            // DeviceFormList. Children with no open form lose no file.
            String sname = this.m_soluWindow.solutionwindow.SelectedNode.Text;
            if (sname.Contains("虚拟驱动") || sname.Contains("OPC驱动"))
            {
                if (DialogResult.No == MessageBox.Show("删除该驱动将导致其下属全部设备驱动被删除，确实要删除吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    //取消按钮逻辑.
                    return;
                }
                //除去设备数据
                foreach (TreeNode dev in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
                {
                    if (dev != null)
                    {
                        // Forms are matched to child nodes by exact title.
                        foreach (virtualForm deviceForm in DeviceFormList)
                        {
                            if (dev.Text == deviceForm.Text)
                            {
                                deviceForm.Close();
                                string fullname = myProjectPath + dev.Text + ".dev";
                                FileInfo f = new FileInfo(fullname);
                                if (f.Exists)
                                {
                                    f.Delete();
                                }
                                // Breaking right after Remove avoids continuing enumeration over
                                // the changed DeviceFormList.
                                DeviceFormList.Remove(deviceForm);
                                break;
                            }
                        }
                    }
                }
            }
            // This line is outside the driver check, so a selected node whose text matches neither
            // driver name is removed from the tree without a prompt.
            this.m_soluWindow.solutionwindow.SelectedNode.Remove();
        }
        #endregion

        #region 新建画面编辑工程
        /// <summary>
        /// The selected node's text is the category. A picture or control-strategy category gets a
        /// new child node and a new document. An alarm, event or database category gets at most one
        /// device child, with its own fixed name.
        /// </summary>
        private void MenuItemNew_Click(object sender, EventArgs e)
        {
            String sname = this.m_soluWindow.solutionwindow.SelectedNode.Text;

            switch (sname)
            {
                case "画面编辑":
                    {
                        // The new document's name comes from CreateFormName for the category and
                        // is used for both the tree node and the window title.
                        String sFormname = CreateFormName("画面编辑");

                        TreeNode itemNode = new TreeNode(sFormname);
                        // The node images are indices 2 and 3 in the tree's image list. Control
                        // nodes use 9 and 3.
                        itemNode.ImageIndex = 2;
                        itemNode.SelectedImageIndex = 3;
                        this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(itemNode);
                        this.m_soluWindow.solutionwindow.ExpandAll();

                        NewOneForm(sFormname);

                    }
                    break;
                case "控制策略":
                    {
                        String sFormname = CreateFormName("控制策略");

                        TreeNode itemNode = new TreeNode(sFormname);
                        itemNode.ImageIndex = 9;
                        itemNode.SelectedImageIndex = 3;
                        this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(itemNode);
                        this.m_soluWindow.solutionwindow.ExpandAll();

                        newFBDForm(sFormname);
                    }
                    break;
                // Only one "报警设备" child is allowed under this category. An existing child stops
                // the command before anything is added.
                case "报警设置":
                    {
                        foreach (TreeNode existingNode in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
                        {
                            if (existingNode.Text == "报警设备")
                            {
                                MessageBox.Show("该设备已经建立!");
                                return;
                            }
                        }

                        //
                        bool bFound = false;
                        // The tree node is added before any form is found or created, so it exists
                        // in both cases.
                        TreeNode itemNode = new TreeNode("报警设备");
                        itemNode.ImageIndex = 6;
                        itemNode.SelectedImageIndex = 6;
                        this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(itemNode);
                        this.m_soluWindow.solutionwindow.ExpandAll();

                        //在已经打开的窗体里面搜索虚拟驱动片窗体
                        foreach (virtualForm deviceForm in DeviceFormList)
                        {
                            if (deviceForm.Text == "报警设备")
                            {
                                deviceForm.Show(dockPanel1);
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            // The new alarm form becomes DevForm and holds one DeviceManage named
                            // like the form. loadAlarmme prepares its grid, and the wiring below
                            // makes its clicks reach the handlers in this file.
                            DevForm = new virtualForm();
                            DeviceFormList.Add(DevForm);
                            Basic.DeviceManage dev = new Basic.DeviceManage();
                            DevForm.DeviceList.Add(dev);
                            dev.DeviceName = "报警设备";
                            DevForm.TabText = "报警设备";
                            DevForm.Text = "报警设备";
                            DevForm.loadAlarmme();
                            DevForm.Show(dockPanel1);
                            DevForm.virGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDown);
                            DevForm.virGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDoubleClick);
                            DevForm.Activated += new System.EventHandler(this.DevForm_Activated);
                        }
                    }
                    break;
                case "事件设置":
                    {
                        // The event category allows only one "事件设备" child and otherwise follows
                        // the alarm flow.
                        foreach (TreeNode existingNode in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
                        {
                            if (existingNode.Text == "事件设备")
                            {
                                MessageBox.Show("该设备已经建立!");
                                return;
                            }
                        }
                        //
                        bool bFound = false;
                        TreeNode itemNode = new TreeNode("事件设备");
                        itemNode.ImageIndex = 7;
                        itemNode.SelectedImageIndex = 7;
                        this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(itemNode);
                        this.m_soluWindow.solutionwindow.ExpandAll();

                        //在已经打开的窗体里面搜索虚拟驱动片窗体
                        foreach (virtualForm deviceForm in DeviceFormList)
                        {
                            if (deviceForm.Text == "事件设备")
                            {
                                deviceForm.Show(dockPanel1);
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            // The new event form is built like the alarm form, but loadEventme
                            // prepares its grid.
                            DevForm = new virtualForm();
                            DeviceFormList.Add(DevForm);
                            Basic.DeviceManage dev = new Basic.DeviceManage();
                            DevForm.DeviceList.Add(dev);
                            dev.DeviceName = "事件设备";
                            DevForm.TabText = "事件设备";
                            DevForm.Text = "事件设备";
                            DevForm.loadEventme();
                            DevForm.Show(dockPanel1);
                            DevForm.virGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDown);
                            DevForm.virGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDoubleClick);
                            DevForm.Activated += new System.EventHandler(this.DevForm_Activated);
                        }
                    }
                    break;
                case "实时数据库":
                    {
                        // The real-time database category allows only one "数据库设备" child.
                        foreach (TreeNode existingNode in this.m_soluWindow.solutionwindow.SelectedNode.Nodes)
                        {
                            if (existingNode.Text == "数据库设备")
                            {
                                MessageBox.Show("该设备已经建立!");
                                return;
                            }
                        }
                        //
                        bool bFound = false;
                        TreeNode itemNode = new TreeNode("数据库设备");
                        itemNode.ImageIndex = 8;
                        itemNode.SelectedImageIndex = 8;
                        this.m_soluWindow.solutionwindow.SelectedNode.Nodes.Add(itemNode);
                        this.m_soluWindow.solutionwindow.ExpandAll();

                        //在已经打开的窗体里面搜索虚拟驱动片窗体
                        foreach (virtualForm deviceForm in DeviceFormList)
                        {
                            if (deviceForm.Text == "数据库设备")
                            {
                                deviceForm.Show(dockPanel1);
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            // The new database form is built like the alarm form, and its single
                            // device's DeviceAddr is also set from a new DataBaseInfo's
                            // ConnectionString.
                            DevForm = new virtualForm();
                            DeviceFormList.Add(DevForm);
                            Basic.DeviceManage dev = new Basic.DeviceManage();
                            DevForm.DeviceList.Add(dev);
                            dev.DeviceName = "数据库设备";
                                // New database tables default to the local MariaDB database.
                                dev.DeviceAddr = new Basic.DataBaseInfo().ConnectionString;
                            DevForm.TabText = "数据库设备";
                            DevForm.Text = "数据库设备";
                            DevForm.loadDatame();
                            DevForm.Show(dockPanel1);
                            DevForm.virGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDown);
                            DevForm.virGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDoubleClick);
                            DevForm.Activated += new System.EventHandler(this.DevForm_Activated);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region 驱动树节点的操作
        /// <summary>
        ///  选中查看
        /// </summary>
        private void MenuItemLookUp_Click(object sender, EventArgs e)
        {
            if (this.m_soluWindow.solutionwindow.SelectedNode.Parent != null)
            {
                // For the five device categories the existing device form is looked up by title.
                // Any other parent is treated as a picture or control document and handled by
                // LookOrCreateForm or LookOrCreateControl.
                if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "虚拟驱动"
                    || this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "报警设置"
                    || this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "事件设置"
                    || this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "实时数据库"
                    || this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "OPC驱动")
                {
                    bool bFound = false;
                    // The node text must equal the form title exactly, since forms are created
                    // with their tree name as Text.
                    String sname = this.m_soluWindow.solutionwindow.SelectedNode.Text;

                    //在已经打开的窗体里面搜索虚拟设备片窗体
                    foreach (virtualForm devform in DeviceFormList)
                    {
                        // The form whose title equals the node text is chosen. If no form
                        // matches, nothing happens.
                        if (devform.Text == sname)
                        {
                            DevForm = devform;
                            DevForm.Show();
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                    }
                }
                else
                {
                    // Under other parents, the node text is the document name used for
                    // search-or-create.
                    String sFormname = this.m_soluWindow.solutionwindow.SelectedNode.Text;

                    if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "画面编辑")
                    {
                        LookOrCreateForm(sFormname);
                    }
                    else if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "控制策略")
                    {
                        LookOrCreateControl(sFormname);
                    }

                }
            }

        }
        //打开一个设备编辑器
        public void OpenDevForm(string sdevname)
        {
            //产生路径
             string fullname = myProjectPath + sdevname + ".dev";
            // A new device form is created and added on every call, without checking
            // DeviceFormList for one already open. The kind comes from keywords in the name. The
            // kind's loader runs before LoadVar reads myProjectPath + name + ".dev". A name
            // containing none of the keywords gets no loader call.
            DevForm = new virtualForm();
            DeviceFormList.Add(DevForm);
            Basic.DeviceManage dev = new Basic.DeviceManage();
            DevForm.DeviceList.Add(dev);
            dev.DeviceName = sdevname;
            DevForm.Text = sdevname;
            DevForm.TabText = sdevname;
            if (sdevname.Contains("虚拟设备"))
            {
                DevForm.loadvirtualme();
            }
            else if (sdevname.Contains("OPC设备"))
            {
                DevForm.loadOPCme();
            }
            else if (sdevname.Contains("报警设备"))
            {
                DevForm.loadAlarmme();
            }
            else if (sdevname.Contains("事件设备"))
            {
                DevForm.loadEventme();
            }
            else if (sdevname.Contains("数据库设备"))
            {
                DevForm.loadDatame();
            }
            //开始填写
            DevForm.LoadVar(fullname);
            DevForm.Show(dockPanel1);
            // These are the same handlers the new-device branches wire, so loaded forms behave
            // like newly created ones.
            DevForm.virGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDown);
            DevForm.virGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.virGrid_MouseDoubleClick);
            DevForm.Activated += new System.EventHandler(this.DevForm_Activated);

        }


        //删除画面，设备窗体
        private void MenuItemDeleteForm_Click(object sender, EventArgs e)
        {
            // Removes the selected picture, control strategy or device after a Yes/No
            // confirmation. Devices are matched by their form title in DeviceFormList.
            if (this.m_soluWindow.solutionwindow.SelectedNode.Parent != null)
            {
                String sname = this.m_soluWindow.solutionwindow.SelectedNode.Text;
                if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "画面编辑")
                {
                    if (sname != "")
                    {
                        if (DialogResult.No == MessageBox.Show("确实要删除该画面吗？", "重要提示", MessageBoxButtons.YesNo))
                        {
                            //取消按钮逻辑.
                            return;
                        }
                        else
                        {
                            //删除数据库文件
                            DeleteForm(sname);
                            this.m_soluWindow.solutionwindow.SelectedNode.Remove();

                        }

                    }
                }
                else if (this.m_soluWindow.solutionwindow.SelectedNode.Parent.Text == "控制策略")
                {
                    if (sname != "")
                    {
                        if (DialogResult.No == MessageBox.Show("确实要删除该控制方案吗？", "重要提示", MessageBoxButtons.YesNo))
                        {
                            //取消按钮逻辑.
                            return;
                        }
                        else
                        {
                            //删除数据库文件
                            DeleteControlForm(sname);
                            this.m_soluWindow.solutionwindow.SelectedNode.Remove();

                        }

                    }
                }
                else
                {
                    foreach (virtualForm deviceForm in DeviceFormList)
                    {
                        if (sname == deviceForm.Text)
                        {
                            // The device prompt appears only when an open form has the node's
                            // title. Without one, nothing is asked or deleted and the node stays
                            // in the tree.
                            if (DialogResult.No == MessageBox.Show("确实要删除该设备吗？", "重要提示", MessageBoxButtons.YesNo))
                            {
                                //取消按钮逻辑.
                                return;
                            }
                            //单调窗体
                            deviceForm.Close();
                            //看文件是否存在
                            string fullname = myProjectPath + sname + ".dev";
                            // The device's file is myProjectPath + name + ".dev", the same path
                            // OpenDevForm reads.
                            FileInfo f = new FileInfo(fullname);
                            if (f.Exists)
                            {
                                f.Delete();
                            }

                            // The form is removed from the list before its node, and the loop ends
                            // at once to avoid enumerating the changed list.
                            DeviceFormList.Remove(deviceForm);
                            this.m_soluWindow.solutionwindow.SelectedNode.Remove();
                            break;
                        }
                    }
                }
            }



        }
        //虚拟设备篇
        private void OnVirDeviceDataChange(bool brun)//所有的虚拟设备都运行，或者都终止
        {
            // Only forms whose title contains "虚拟设备" are affected. When brun is true every
            // variable of their devices is started with its own MTime, and otherwise every such
            // variable is stopped.
            foreach (virtualForm devform in DeviceFormList)
            {
                if (devform.Text.Contains("虚拟设备"))
                {
                    foreach (Basic.DeviceManage dev in devform.DeviceList)
                    {
                        foreach (Basic.Variable var in dev.AllVarList)
                        {
                            if (brun)
                            {
                                var.Start(var.MTime);
                            }
                            else
                            {
                                var.Stop();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 辅助方法
        //Variant变体的VT类型转化为TypeCode类型
        public System.TypeCode VT2TypeCode(VarEnum vevt)
        {
            // Maps a COM VARIANT type tag to the matching .NET TypeCode, e.g. VT_I4 gives Int32
            // and VT_BSTR gives String.
            switch (vevt)
            {
                case VarEnum.VT_I1: return TypeCode.SByte;
                case VarEnum.VT_I2: return TypeCode.Int16;
                case VarEnum.VT_I4: return TypeCode.Int32;
                case VarEnum.VT_I8: return TypeCode.Int64;
                case VarEnum.VT_UI1: return TypeCode.Byte;
                case VarEnum.VT_UI2: return TypeCode.UInt16;
                case VarEnum.VT_UI4: return TypeCode.UInt32;
                case VarEnum.VT_UI8: return TypeCode.UInt64;
                case VarEnum.VT_R4: return TypeCode.Single;
                case VarEnum.VT_R8: return TypeCode.Double;
                case VarEnum.VT_BSTR: return TypeCode.String;
                case VarEnum.VT_BOOL: return TypeCode.Boolean;
                case VarEnum.VT_DATE: return TypeCode.DateTime;
                case VarEnum.VT_DECIMAL: return TypeCode.Decimal;
                // VT_CY is a currency value. It is mapped to Double because TypeCode has no
                // currency member.
                case VarEnum.VT_CY: return TypeCode.Double;
                // Any tag not listed, for example VT_EMPTY or an array flag, falls back to
                // TypeCode.Object.
                default: return TypeCode.Object;
            }

        }
        #endregion

    }
}
