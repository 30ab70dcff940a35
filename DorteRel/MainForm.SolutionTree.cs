/*
 * Part of the main window: it opens screen editors as docked documents, keeps the current editor
 * in step with the user's focus, and drives the solution tree's menus and property display.
 * NewOneForm builds a design host and its EditForm, adds both to hcList and editFormList, and
 * overwrites activeHostControl and m_editWindow. The activation and dock-state handlers later
 * reset those same two fields from editFormList. Clicks on solution tree nodes pick a context menu
 * or fill the property window from the caption and the matching device entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel.Design;
using System.Xml;

using Basic;
using Host;


namespace DorteRel
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region//新建一个窗口
		private void NewOneForm(string FormName)//添加一个form1并且初始化
		{            
            // Each new host has a UserControl root and the loader type of the current menu
            // selection, and the toolbox is pointed at its designer host so dropped items land on
            // this new surface.
            activeHostControl = _hostSurfaceManager.GetNewHost(typeof(System.Windows.Forms.UserControl), CurrentMenuSelectionLoaderType);
			hcList.Add(activeHostControl);
			m_toolWindow.ToolBox.DesignerHost = activeHostControl.DesignerHost;
			//设置MainForm的设计工作区为新建实例
			m_editWindow = new EditForm();
			editFormList.Add(m_editWindow);
			// Tag keeps the loader type this surface was created with.
			m_editWindow.Tag = CurrentMenuSelectionLoaderType;
			activeHostControl.Parent = m_editWindow;
			// The 1024x768 size is replaced by the edit window's client area once DockStyle.Fill
			// takes effect.
			activeHostControl.Width = 1024;
			activeHostControl.Height = 768;
			activeHostControl.Dock = DockStyle.Fill;
			activeHostControl.Invalidate();
			m_editWindow.Text = FormName;
			m_editWindow.TabText = FormName;
                m_editWindow.Show(this.dockPanel1);

			// This runs after Show, and activeDocumentKind 1 is the same value the Activated
			// handler sets for a screen editor.
			_hostSurfaceManager.ActiveDesignSurface = activeHostControl.HostSurface;
			activeDocumentKind = 1;

			// These handlers are attached once per new host and window, so each editor carries its
			// own subscriptions.
			activeHostControl.HostSurface._selectionService.SelectionChanged += new EventHandler(_selectionService_SelectionChanged);
			m_editWindow.Activated += new EventHandler(m_editWindow_Activated);
			m_editWindow.DockStateChanged += new EventHandler(m_editWindow_DockStateChanged);


			// Only a template named exactly "UserControl" is looked up; if mXDoc has no such
			// entry, screenNode is null and the next line throws.
			XmlNode screenNode = mXDoc.SelectSingleNode("Components/Component[@Name=" + '\u0022' + "UserControl" + '\u0022' + "]");


			XmlNodeList propertyNodes = screenNode.SelectNodes("Propertys/Property");
			// The first component of the new surface's container (the root created above) is
			// paired with the template's property nodes, and the result becomes the property
			// window's selection.
			CustomProperty screenProperties = new CustomProperty(activeHostControl.HostSurface.ComponentContainer.Components[0], propertyNodes);

			m_propertyWindow.property.SelectedObject = screenProperties;
			m_propertyWindow.Invalidate();


		}
		#endregion

        private void solutionwindow_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // With no project open, clicks do nothing.
            if (myProjectPath == "") return;
            if (e.Button == MouseButtons.Right)//右击
            {
                System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);//点击的点

                TreeNode myNode = m_soluWindow.solutionwindow.GetNodeAt(p);
                if (myNode != null)
                {
                    // Category nodes get a menu chosen by their exact caption; any other caption
                    // keeps whatever menu it already had.
                    switch (myNode.Text)
                    {
                        case "画面编辑":
                        case "控制策略":
                            myNode.ContextMenuStrip = contextMenuStripNew;
                            break;
                        case "设备驱动":
                            myNode.ContextMenuStrip = MenuDriver;
                            break;
                        case "虚拟驱动":
                        case "OPC驱动":
                            myNode.ContextMenuStrip = MenuDeviceNew;
                            break;
                        case "报警设置":
                        case "事件设置":
                        case "实时数据库":
                            myNode.ContextMenuStrip = contextMenuStripNew;
                            break;
                        default:
                            break;
                    }
                    // The clicked node becomes the selected node, so menu commands act on it
                    // rather than on the earlier selection.
                    m_soluWindow.solutionwindow.SelectedNode = myNode;
                    // A direct child of a listed category gets contextMenuLook, replacing any menu
                    // the switch above gave it.
                    if (myNode.Parent != null)
                    {
                        #region 新建
                        if (myNode.Parent.Text == "画面编辑" || myNode.Parent.Text == "控制策略")
                        {
                            myNode.ContextMenuStrip = contextMenuLook;
                        }
                        if (myNode.Parent.Text == "虚拟驱动" || myNode.Parent.Text == "OPC驱动")
                        {
                            myNode.ContextMenuStrip = contextMenuLook;
                        }
                        if (myNode.Parent.Text == "报警设置" || myNode.Parent.Text == "事件设置" || myNode.Parent.Text == "实时数据库")
                        {
                            myNode.ContextMenuStrip = contextMenuLook;
                        }
                        #endregion
                    }
                }

            }
            if (MouseButtons.Left == e.Button)
            {
                System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);
                TreeNode myNode = m_soluWindow.solutionwindow.GetNodeAt(p);

                if (myNode != null)
                {
                    // Contains, not Equals, so any caption holding this text qualifies. The device
                    // form is matched on its Text, then the device whose DeviceName equals that
                    // same text supplies the server name and refresh time; with no match the
                    // default OPCServerInfo is shown.
                    if (myNode.Text.Contains("OPC设备"))
                    {
                        OPCServerInfo opcServer = new OPCServerInfo();

                        foreach (virtualForm virform in DeviceFormList)
                        {
                            if (virform.Text.Equals(myNode.Text))
                            {
                                foreach (DeviceManage devicemanage in virform.DeviceList)
                                {
                                    if (devicemanage.DeviceName.Equals(virform.Text))
                                    {
                                        opcServer.OpcServerName = devicemanage.DeviceAddr;
                                        opcServer.RefreshTime = devicemanage.RefreshTime;

                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        m_propertyWindow.property.SelectedObject = opcServer;
                    }
                    else if (myNode.Text.Contains("数据库设备"))
                    {
                        DataBaseInfo dataBaseInfo = new DataBaseInfo();

                        foreach (virtualForm virform in DeviceFormList)
                        {
                            if (virform.Text.Equals(myNode.Text))
                            {
                                foreach (DeviceManage devicemanage in virform.DeviceList)
                                {
                                    if (devicemanage.DeviceName.Equals(virform.Text))
                                    {
                                        // An empty stored address is filled from a fresh
                                        // DataBaseInfo's ConnectionString, which writes back into
                                        // the device; otherwise the stored address is copied into
                                        // the info object.
                                        if (devicemanage.DeviceAddr == "")
                                        {
                                            devicemanage.DeviceAddr = dataBaseInfo.ConnectionString;
                                        }
                                        else
                                        {
                                            dataBaseInfo.ConnectionString = devicemanage.DeviceAddr;
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        m_propertyWindow.property.SelectedObject = dataBaseInfo;
                    }
                    else
                    {
                        // Any other node shows only its caption as Name.
                        BasicInfo myProperty = new BasicInfo();
                        myProperty.Name = myNode.Text;
                        m_propertyWindow.property.SelectedObject = myProperty;
                    }
                    m_soluWindow.solutionwindow.SelectedNode = myNode;
                }
                else
                {
                    // Clicking blank space clears the property window.
                    m_propertyWindow.property.SelectedObject = null;
                }
                // Refresh redraws the grid after the selected object is replaced.
                m_propertyWindow.property.Refresh();
            }
        }
        //编辑窗口被选中触发此事件
        private void m_editWindow_Activated(object sender, System.EventArgs e)
        {
            // The editor is looked up by Text, not by reference, so with two editors of the same
            // name the first in editFormList becomes current. The host is read as Controls[0],
            // which holds because NewOneForm parents the host to the window before anything else
            // is added.
            EditForm activatedEditor = (EditForm)sender;
            foreach (EditForm editForm in editFormList)
            {
                if (activatedEditor.Text.Equals(editForm.Text))
                {
                    m_editWindow = editForm;
                    activeHostControl = (HostControl)m_editWindow.Controls[0];
                    activeDocumentKind = 1;
                    break;
                }
            }
        }
        //编辑窗口被关闭或删除时触发此事件
        private void m_editWindow_DockStateChanged(object sender, System.EventArgs e)
        {
            // A closed or deleted screen stops being the current one: the edit commands move to
            // another shown screen, or to none.
            EditForm form = (EditForm)sender;
            // Nothing changes unless the form is the current editor and has just become hidden or
            // unknown.
            if (form != m_editWindow || IsShown(form))
                return;
            // The replacement is the first still-shown editor in creation order; with none left,
            // both fields become null.
            m_editWindow = editFormList.Find(IsShown);
            activeHostControl = m_editWindow == null ? null : (HostControl)m_editWindow.Controls[0];
        }

        /// <summary>
        /// Hidden and Unknown count as not shown; docked, floating and auto-hide states all count
        /// as shown.
        /// </summary>
        private static bool IsShown(EditForm form)
        {
            return form.DockState != DockState.Hidden && form.DockState != DockState.Unknown;
        }
	}
}
