/*
 * Holds the designer window's shared state, builds its docked tool panes, and keeps the enabled
 * state of toolbar buttons and menu items in step with that state. The constructor creates the
 * panes and routes their property grids and block tree to this form. It then registers an
 * Application.Idle handler, so SetStateOfControls re-reads the flags on each idle pass: bDirty,
 * bPaste, the two selection flags, activeDocumentKind, bFbdIsRun and the edit-form list. An edit
 * in the main property grid writes connection, server or refresh settings into a device of the
 * static DeviceFormList, matched by the node selected in the solution tree. An edit in the event
 * grid writes click and double-click bindings into the single selected component. Dragging a node
 * from the block tree first sets the drawing area's active block type, then starts a drag that
 * carries the block name.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Host;
using WeifenLuo.WinFormsUI.Docking;
using Basic;
using JaldaLix;

namespace DorteRel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private HostSurfaceManager _hostSurfaceManager = null;
        /// <summary>
        /// The designer tab whose selection service the event-grid handler reads. It must be set
        /// before an event-grid edit arrives, because EventPropertyGrid_PropertyValueChanged
        /// reaches its HostSurface directly.
        /// </summary>
        private HostControl activeHostControl = null;
        private List<HostControl> hcList = new List<HostControl>();
        /// <summary>
        /// Open screen editors. SetStateOfControls only checks whether this list is empty to decide
        /// whether any editing commands can be on.
        /// </summary>
        private List<EditForm> editFormList = new List<EditForm>();
        private List<FBDForm> controlFormlist = new List<FBDForm>();
        private string myProjectPath = "";
        private string myProjectFullName = "";
        /// <summary>
        /// Component property configuration read from Components.xml in the constructor. If that
        /// load fails, this stays an empty document and the form still opens.
        /// </summary>
        private XmlDocument mXDoc = new XmlDocument();
        private List<OPCDriver> OPCList = new List<OPCDriver>();
        /// <summary>
        /// Static, so one list of device windows is shared by every MainForm instance. The property
        /// handler finds an entry by comparing its Text with the text of the selected solution-tree
        /// node.
        /// </summary>
        private static List<virtualForm> DeviceFormList = new List<virtualForm>();
        /// <summary>
        /// Save and its menu item are enabled exactly while this is true, on the next idle pass
        /// after it changes.
        /// </summary>
        private bool bDirty = false;
        /// <summary>
        /// Enables Paste and its menu item, but only while activeDocumentKind is 1; kinds 2 and 3
        /// force both off whatever this holds.
        /// </summary>
        private bool bPaste = false;
        /// <summary>
        /// In the screen designer this flag alone gates cut, copy, delete, bring forward and send
        /// backward, on the toolbar and in the menus.
        /// </summary>
        private bool bMoreComponentSelected = false;
        /// <summary>
        /// Starts true, so the six align commands and their six menu items begin disabled until
        /// this is set false.
        /// </summary>
        private bool bOneComponentSelected = true;
        /// <summary>
        /// Chooses which command set SetStateOfControls applies, 1, 2 or 3; the default 1 is the
        /// screen designer.
        /// </summary>
        private int activeDocumentKind = 1;
        private string MainFirstForm = "";
        private ArrayList tempList = new ArrayList();
        /// <summary>
        /// While true in kind 2, Run is disabled and Stop enabled, so only one of the pair is
        /// offered at a time.
        /// </summary>
        private bool bFbdIsRun = false;

        /// <summary>
        /// Builds the seven dock panes in a fixed order, wires their grids and trees to this form's
        /// handlers, then hooks idle-time refreshes and loads the component file.
        /// InitializeComponent must run first, because dockPanel1 and the toolbar items it creates
        /// are used straight after.
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_soluWindow = new SolutionWindow();
            m_soluWindow.Show(dockPanel1);
            
            m_toolWindow = new ToolBoxWindow();
            m_toolWindow.Show(dockPanel1);

            m_fbdWindow = new FBDWindow();
            // The drag and mouse-down handlers are attached before the block pane is shown, so the
            // first use of its tree is already routed to this form.
            this.m_fbdWindow.fbTreeView.ItemDrag += new ItemDragEventHandler(this.fbTreeView_ItemDrag);
            this.m_fbdWindow.fbTreeView.MouseDown += new MouseEventHandler(this.fbTreeView_MouseDown);
            m_fbdWindow.Show(dockPanel1);

            m_propertyWindow = new PropertyWindow();
            m_propertyWindow.Show(dockPanel1);

            m_actionWindow = new ActionWindow();
            m_actionWindow.Show(dockPanel1);

            m_eventWindow = new EventWindow();
            m_eventWindow.Show(dockPanel1);

            m_outputWindow = new OutputWindow();
            m_outputWindow.Show(dockPanel1);
            // Each of the three property grids feeds its own handler: the main grid edits device
            // settings, the event grid edits click bindings and the action grid goes to
            // ActionPropertyGrid_PropertyValueChanged. Clicks in the solution tree are also
            // handled here.
            this.m_propertyWindow.property.PropertyValueChanged += new PropertyValueChangedEventHandler(this.property_PropertyValueChanged);
            this.m_eventWindow.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.EventPropertyGrid_PropertyValueChanged);
            this.m_actionWindow.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ActionPropertyGrid_PropertyValueChanged);
            this.m_soluWindow.solutionwindow.MouseClick += new MouseEventHandler(this.solutionwindow_MouseClick);
            CustomInitialize();

            // SetStateOfControls runs on every Application.Idle pass, so enablement is recomputed
            // after each burst of input rather than at every place a flag changes; a flag change
            // shows up on the next idle pass. No reference to this anonymous handler is kept, so
            // it cannot be detached later.
            Application.Idle += delegate(object o, EventArgs a)
            {
                SetStateOfControls();
            };


            // The file is read from the executable's folder. Any exception is caught and reported
            // in a message box, so a missing or malformed file leaves mXDoc empty instead of
            // stopping startup.
            try
            {
                mXDoc.Load(Application.StartupPath + "\\Components.xml");

            }
            catch
            {
                MessageBox.Show("载入图元属性配置文件错误!");
            }

            // The solution and property panes are shown a second time, after every other pane has
            // been docked and the file load has run.
            m_soluWindow.Show(dockPanel1);
            m_propertyWindow.Show(dockPanel1);

            
        }

        #region 界面设置控制
        /// <summary>
        /// Recomputes the enabled state of each toolbar button and its menu twin from the form's
        /// flags. Later blocks overwrite earlier ones: the document-kind block runs after the
        /// edit-form block, so for kinds 2 and 3 Undo, Redo and Select All end up off even while an
        /// editor is open. Example: editFormList holds one form that has controls and
        /// activeDocumentKind is 2; Undo is first set true, then false.
        /// </summary>
        public void SetStateOfControls()
        {
            // Save and its menu item simply mirror bDirty.
            if (bDirty == true)
            {
                Save.Enabled = true;
                saveToolStripMenuItem.Enabled = true;
            }
            else
            {
                Save.Enabled = false;
                saveToolStripMenuItem.Enabled = false;
            }
            if (editFormList.Count > 0)  //when the EditForm is opened
            {
                // The editor surface is found by walking the first child three levels down from
                // the current edit window, if there is one. This only works while that nesting holds and each level has at
                // least one child; otherwise the indexer throws. The count of controls at that
                // depth decides whether the editing commands are offered.
                if (m_editWindow != null && m_editWindow.Controls[0].Controls[0].Controls[0].Controls.Count > 0) //when there are controls on the EditForm
                {
                    Undo.Enabled = true;
                    Redo.Enabled = true;
                    SelectAll.Enabled = true;
                    UndoMenuItem.Enabled = true;
                    RedoMenuItem.Enabled = true;
                    SelectAllMenuItem.Enabled = true;
                }
                else // when there is no control on the EditForm
                {
                    Undo.Enabled = false;
                    Redo.Enabled = false;
                    SelectAll.Enabled = false;
                    UndoMenuItem.Enabled = false;
                    RedoMenuItem.Enabled = false;
                    SelectAllMenuItem.Enabled = false;
                }
                // Home Page and Set Start depend only on an editor being open; the document-kind
                // block below never touches them.
                HomePage.Enabled = true;
                SetStartMenuItem.Enabled = true;
            }
            else   //when the EditForm is not opened
            {
                Undo.Enabled = false;
                Redo.Enabled = false;
                SelectAll.Enabled = false;
                UndoMenuItem.Enabled = false;
                RedoMenuItem.Enabled = false;
                SelectAllMenuItem.Enabled = false;
                HomePage.Enabled = false;
                SetStartMenuItem.Enabled = false;
            }

            #region 按钮使能设置
            // activeDocumentKind selects the command set: 1 for the screen designer, 2 for the logic
            // diagram editor, and 3 for a view where both sets are switched off. Any other value
            // leaves the toolbar and menus exactly as the last pass set them.
            if (activeDocumentKind == 1)
            {
                if (bOneComponentSelected == true)      //if only one component is selected
                {
                    AlignLeft.Enabled = false;
                    AlignCenter.Enabled = false;
                    AlignRight.Enabled = false;
                    AlignTop.Enabled = false;
                    AlignMiddle.Enabled = false;
                    AlignBottom.Enabled = false;
                    leftToolStripMenuItem.Enabled = false;
                    centerToolStripMenuItem.Enabled = false;
                    rightToolStripMenuItem.Enabled = false;
                    topToolStripMenuItem.Enabled = false;
                    middlesToolStripMenuItem.Enabled = false;
                    bottomsToolStripMenuItem.Enabled = false;
                    
                }
                else  // if more components are selected
                {
                    AlignLeft.Enabled = true;
                    AlignCenter.Enabled = true;
                    AlignRight.Enabled = true;
                    AlignTop.Enabled = true;
                    AlignMiddle.Enabled = true;
                    AlignBottom.Enabled = true;
                    leftToolStripMenuItem.Enabled = true;
                    centerToolStripMenuItem.Enabled = true;
                    rightToolStripMenuItem.Enabled = true;
                    topToolStripMenuItem.Enabled = true;
                    middlesToolStripMenuItem.Enabled = true;
                    bottomsToolStripMenuItem.Enabled = true;
                }
                // The Paste button and the Paste menu item share one flag, so they are always
                // enabled or disabled together.
                if (bPaste==true)
                {
                    Paste.Enabled = true;
                    PasteMenuItem.Enabled=true;
                }
                else
                {
                    Paste.Enabled = false;
                    PasteMenuItem.Enabled = false;
                }
                if (bMoreComponentSelected == true)     //when more than one component is selected
                {
                    Cut.Enabled = true;
                    Copy.Enabled = true;
                    Delete.Enabled = true;
                    BringForward.Enabled = true;
                    SendBackward.Enabled = true;
                    CutMenuItem.Enabled = true;
                    CopyMenuItem.Enabled = true;
                    DeleteMenuItem.Enabled = true;
                    moveForwardToolStripMenuItem.Enabled = true;
                    sendBackwardToolStripMenuItem.Enabled = true;
                }
                else
                {
                    Cut.Enabled = false;
                    Copy.Enabled = false;
                    Delete.Enabled = false;
                    BringForward.Enabled = false;
                    SendBackward.Enabled = false;
                    CutMenuItem.Enabled = false;
                    CopyMenuItem.Enabled = false;
                    DeleteMenuItem.Enabled = false;
                    moveForwardToolStripMenuItem.Enabled = false;
                    sendBackwardToolStripMenuItem.Enabled = false;
                }
                // The screen designer has no logic program, so build, optimize, run and stop are
                // all off in kind 1. Undo, Redo and Select All are not touched here and keep the
                // values set by the edit-form block.
                Build.Enabled = false;
                Optimize.Enabled = false;
                StopFBD.Enabled = false;
                RunFBD.Enabled = false;
                BuildToolStripMenuItem.Enabled = false;
                OptimizeToolStripMenuItem.Enabled = false;
                RunToolStripMenuItem.Enabled = false;
                StopToolStripMenuItem.Enabled = false;
            }
            else if (activeDocumentKind == 2)
            {
                // In the logic editor, build and optimize are always on. Run or stop is then
                // chosen by bFbdIsRun just below; these defaults assume nothing is running.
                Build.Enabled = true;
                Optimize.Enabled = true;
                StopFBD.Enabled = false;
                RunFBD.Enabled = true;
                BuildToolStripMenuItem.Enabled = true;
                OptimizeToolStripMenuItem.Enabled = true;
                RunToolStripMenuItem.Enabled = true;
                StopToolStripMenuItem.Enabled = false;

                // Example: with bFbdIsRun true, RunFBD and its menu item are off and StopFBD and
                // its item are on; with false, the opposite pair set above stays.
                if (bFbdIsRun == true)
                {
                    RunFBD.Enabled = false;
                    StopFBD.Enabled = true;
                    RunToolStripMenuItem.Enabled = false;
                    StopToolStripMenuItem.Enabled = true;
                }

                // Every screen-editing command is forced off in the logic editor, overriding the
                // Undo, Redo and Select All values from the edit-form block.
                AlignLeft.Enabled = false;
                AlignCenter.Enabled = false;
                AlignRight.Enabled = false;
                AlignTop.Enabled = false;
                AlignMiddle.Enabled = false;
                AlignBottom.Enabled = false;
                leftToolStripMenuItem.Enabled = false;
                centerToolStripMenuItem.Enabled = false;
                rightToolStripMenuItem.Enabled = false;
                topToolStripMenuItem.Enabled = false;
                middlesToolStripMenuItem.Enabled = false;
                bottomsToolStripMenuItem.Enabled = false;
                Undo.Enabled = false;
                Redo.Enabled = false;
                Cut.Enabled = false;
                Copy.Enabled = false;
                Paste.Enabled = false;
                SelectAll.Enabled = false;
                Delete.Enabled = false;
                BringForward.Enabled = false;
                SendBackward.Enabled = false;
                CutMenuItem.Enabled = false;
                CopyMenuItem.Enabled = false;
                SelectAllMenuItem.Enabled = false;
                DeleteMenuItem.Enabled = false;
                moveForwardToolStripMenuItem.Enabled = false;
                sendBackwardToolStripMenuItem.Enabled = false;
                PasteMenuItem.Enabled = false;
            }
            else if (activeDocumentKind == 3)
            {
                // Kind 3 turns off both the logic commands and the screen-editing commands. Only
                // Save, Home Page and Set Start still follow their own conditions.
                Build.Enabled = false;
                Optimize.Enabled = false;
                StopFBD.Enabled = false;
                RunFBD.Enabled = false;
                BuildToolStripMenuItem.Enabled = false;
                OptimizeToolStripMenuItem.Enabled = false;
                RunToolStripMenuItem.Enabled = false;
                StopToolStripMenuItem.Enabled = false;

                AlignLeft.Enabled = false;
                AlignCenter.Enabled = false;
                AlignRight.Enabled = false;
                AlignTop.Enabled = false;
                AlignMiddle.Enabled = false;
                AlignBottom.Enabled = false;
                leftToolStripMenuItem.Enabled = false;
                centerToolStripMenuItem.Enabled = false;
                rightToolStripMenuItem.Enabled = false;
                topToolStripMenuItem.Enabled = false;
                middlesToolStripMenuItem.Enabled = false;
                bottomsToolStripMenuItem.Enabled = false;
                Undo.Enabled = false;
                Redo.Enabled = false;
                Cut.Enabled = false;
                Copy.Enabled = false;
                Paste.Enabled = false;
                SelectAll.Enabled = false;
                Delete.Enabled = false;
                BringForward.Enabled = false;
                SendBackward.Enabled = false;
                CutMenuItem.Enabled = false;
                CopyMenuItem.Enabled = false;
                SelectAllMenuItem.Enabled = false;
                DeleteMenuItem.Enabled = false;
                moveForwardToolStripMenuItem.Enabled = false;
                sendBackwardToolStripMenuItem.Enabled = false;
                PasteMenuItem.Enabled = false;
            }          
            #endregion
            // Blocks the UI thread for about a millisecond at the end of each pass. Because this
            // method runs on every idle event, the pause repeats with each idle cycle.
            System.Threading.Thread.Sleep(1);
        }
        // 控件属性值改变时的响应
        private void property_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Dispatches on the grid's display label for the edited property; labels other than
            // the three below are ignored. Each case needs a node selected in the solution tree,
            // since that node's text is read to find the device window.
            string label = e.ChangedItem.Label.ToString();

            switch (label)
            {
                // Finds the first device window whose Text equals the selected node, then the
                // first device in it whose DeviceName equals that same text. It stores the new
                // value as that device's address and leaves both loops. If either search finds
                // nothing, no device changes.
                case "ConnectionString":
                    foreach (virtualForm vf in DeviceFormList)
                    {
                        if (vf.Text.Equals(m_soluWindow.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage dev in vf.DeviceList)
                            {
                                if (dev.DeviceName.Equals(vf.Text))
                                {
                                    dev.DeviceAddr = e.ChangedItem.Value.ToString();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                // Handled exactly like ConnectionString: the server name goes into the same
                // DeviceAddr field, so whichever of the two was edited last is what the device
                // keeps.
                case "OpcServerName":
                    foreach (virtualForm vf in DeviceFormList)
                    {
                        if (vf.Text.Equals(m_soluWindow.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage dev in vf.DeviceList)
                            {
                                if (dev.DeviceName.Equals(vf.Text))
                                {
                                    dev.DeviceAddr = e.ChangedItem.Value.ToString();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                // Same two-level lookup as above, but the value is converted to an integer number
                // of milliseconds before it is stored.
                case "RefreshTime":  //设置控件的刷新周期
                    foreach (virtualForm vf in DeviceFormList)
                    {
                        if (vf.Text.Equals(m_soluWindow.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage dev in vf.DeviceList)
                            {
                                if (dev.DeviceName.Equals(vf.Text))
                                {
                                    // Zero or negative values are refused with a message and
                                    // replaced by 1000, and Convert.ToInt32 of a null value gives
                                    // 0, so null takes this branch too. Example: -5 becomes 1000
                                    // and 250 is stored as 250. A value that cannot be converted
                                    // throws out of the handler.
                                    if (Convert.ToInt32(e.ChangedItem.Value) <= 0)
                                    {
                                        MessageBox.Show(" 刷新时间不能小于0ms");
                                        dev.RefreshTime = 1000;
                                    }
                                    else
                                    {
                                        dev.RefreshTime = Convert.ToInt32(e.ChangedItem.Value);
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// This maps a block name from the logic tree onto the block type that the drawing area
        /// will place next. The name must match exactly, including case. A name with no match
        /// leaves the previous type in place. Null resets the type to POINTER.
        /// </summary>
        protected void SetActivedFBType(string s)
        {
            // Nothing changes when no logic editor is active, because the drawing area being
            // updated belongs to frmControl.
            if (frmControl == null)
                return;
            else
            {
                // The comparisons are separate if statements, so all of them are evaluated. Each
                // tests a different literal or the same type, so one call assigns at most one
                // distinct block type.
                if (s == null)
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.POINTER;
                if (s == "CMP")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.CMP;//CMP
                if (s == "AND")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.AND;//AND
                if (s == "NOT")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.NOT;//NOT
                if (s == "CND")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.CND;//CND
                if (s == "OR")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.OR;//OR
                
                if (s == "DC")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DC;//DC
                if (s == "RS")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.RS;//DC RS
                if (s == "SR")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.SR;//DC SR
                if (s == "TP")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.TP;//DC TP

                // Each literal maps to the FBType member spelled the same way. A new block type
                // needs both a tree node with that exact text and a matching line here, because
                // the drag handler passes the node text unchanged.
                if (s == "BFI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.BFI;//BFI
                if (s == "BFO")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.BFO;//BFO
                if (s == "PEG")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.PEG;//PEG
                if (s == "NEG")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.NEG;//NEG

                if (s == "TON")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.TON;//TON
                if (s == "TOF")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.TOF;//TOF
                if (s == "AI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.AI;//AI
                if (s == "AO")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.AO;//AO
                if (s == "DI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DI;//DI
                if (s == "DO")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DO;//DO

                if (s == "CALC")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.CALC;//CALC
                if (s == "PID")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.PID;//PID
                if (s == "XFR")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.XFR;//XFR
                if (s == "ADD")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.ADD;//ADD
                if (s == "SUB")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.SUB;//SUB
                if (s == "MUL")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MUL;//MUL
                if (s == "DIV")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DIV;//DIV

                if (s == "MAI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MAI;//MAI
                if (s == "MAO")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MAO;//MAO
                if (s == "MDI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MDI;//MDI
                if (s == "MDO")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MDO;//MDO

                if (s == "SIN")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.SIN;//SIN
                if (s == "COS")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.COS;//COS
                if (s == "TAN")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.TAN;//TAN
                if (s == "COT")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.COT;//COT
                if (s == "POW")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.POW;//POW
                if (s == "LOG")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.LOG;//LOG
                if (s == "COUNTER")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.COUNTER;//COUNTER
                if (s == "TIMER")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.TIMER;//TIMER

                if (s == "PID")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.PID;//PID
                if (s == "GPC")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.GPC;//GPC
                if (s == "MPC")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.MPC;//MPC
                if (s == "FUZZY")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.FUZZY;//FUZZY
                if (s == "NNET")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.NNET;//NNET
                if (s == "ABS")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.ABS;//ABS
                if (s == "SQR")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.SQR;//SQR
                if (s == "PI")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.PI;//PI
                if (s == "AI_IN")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.AI_IN;//AI_IN
                if (s == "AO_OUT")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.AO_OUT;//AO_OUT
                if (s == "DI_IN")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DI_IN;//DI_IN
                if (s == "DO_OUT")
                    frmControl.ControlDrawArea.ActivedFBType = iScadaFBD.GlobalParam.FBType.DO_OUT;//DO_OUT
            }

        }

        #region 添加固定FBD类函数
        /// <summary>
        /// A left click selects the node under the pointer at once. The ItemDrag handler, which
        /// reads SelectedNode, then sees the node being dragged rather than the one selected
        /// before. A click on empty space leaves the selection as it was.
        /// </summary>
        private void fbTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = new Point(e.X, e.Y);
                TreeNode nodeSelected = m_fbdWindow.fbTreeView.GetNodeAt(point);
                if (nodeSelected != null)
                {
                    m_fbdWindow.fbTreeView.SelectedNode = nodeSelected;
                }
            }
        }

        private void fbTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Right-button drags are ignored.
            if (e.Button == MouseButtons.Right)
                return;

            // Top-level nodes cannot be dragged; only nodes with a parent name a block.
            // SelectedNode must already be set, which the mouse-down handler arranges for left
            // clicks on a node.
            if (m_fbdWindow.fbTreeView.SelectedNode.Parent == null)
                return;
            string strFBType = m_fbdWindow.fbTreeView.SelectedNode.Text;

            // An empty node text would match no block type, so no drag is started.
            if (strFBType == "")
                return;

            // The active type is set before the drag starts. DoDragDrop blocks until the drop
            // completes, so the drawing area already knows which block to place when the drop
            // reaches it.
            SetActivedFBType(strFBType);

            // The drag carries the node text as a plain string and allows either a move or a copy.
            m_fbdWindow.fbTreeView.DoDragDrop(strFBType,
                DragDropEffects.Move | DragDropEffects.Copy);
        }

        /// <summary>
        /// Copies a click or double-click binding edited in the event grid onto the single selected
        /// component of the active designer. The component's runtime type name picks a Library
        /// class and the component is cast to it. The grid label then picks ClickEvent or
        /// DoubleEvent, and the value is stored as its string form.
        /// </summary>
        private void EventPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // activeHostControl must already be set; only its selection service is checked for
            // null.
            if (activeHostControl.HostSurface._selectionService != null)
            {
                ICollection selectedComponents = activeHostControl.HostSurface._selectionService.GetSelectedComponents();
                int selCnt = selectedComponents.Count;
                // Zero or several selected components are ignored, so a binding is never spread
                // across a multi-selection.
                if (selCnt != 1)
                    return;

                // Get an array of the selected components
                int selIndex = 0;
                // ICollection has no indexer, so the selection is copied into an array to reach
                // its only element at index 0.
                object[] aSelectedComponent = new object[selCnt];
                foreach (object selectedComponent in selectedComponents)
                {
                    aSelectedComponent[selIndex] = selectedComponent;
                    selIndex++;
                }

                // Only the short type name is compared, not the namespace, and the cast below
                // expects that name to belong to the matching Library class.
                Type componentType = aSelectedComponent[0].GetType();
                string label = e.ChangedItem.Label.ToString();
                // The two labels are compared as exact strings: the first sets ClickEvent and the
                // second sets DoubleEvent. Any other label leaves the component unchanged.
                if (componentType.Name.Equals("Button"))
                {
                    Library.Button objButton = (Library.Button)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objButton.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objButton.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Lable"))
                {
                    // Every remaining type follows the same pattern. Lable, Lines and Rectangles
                    // are matched by those exact spellings, so a type with any other spelling
                    // falls through all branches.
                    Library.Lable objLable = (Library.Lable)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objLable.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objLable.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("PictureBox"))
                {
                    Library.PictureBox objPicture = (Library.PictureBox)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objPicture.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objPicture.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("RadioButton"))
                {
                    Library.RadioButton objRadioButton = (Library.RadioButton)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objRadioButton.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objRadioButton.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("TextBox"))
                {
                    Library.TextBox objTextBox = (Library.TextBox)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objTextBox.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objTextBox.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("RichTextBox"))
                {
                    Library.RichTextBox objRichTextBox = (Library.RichTextBox)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objRichTextBox.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objRichTextBox.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Lines"))
                {
                    // From here the drawing shapes get the same two bindings as the form controls
                    // above, through the same two fields on each class.
                    Library.Lines objLine = (Library.Lines)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objLine.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objLine.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Bezier"))
                {
                    Library.Bezier objBezier = (Library.Bezier)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objBezier.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objBezier.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Arc"))
                {
                    Library.Arc objArc = (Library.Arc)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objArc.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objArc.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Polygon"))
                {
                    Library.Polygon objPolygon = (Library.Polygon)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objPolygon.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objPolygon.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Ellipse"))
                {
                    Library.Ellipse objEllipse = (Library.Ellipse)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objEllipse.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objEllipse.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Rectangles"))
                {
                    Library.Rectangles objRectangles = (Library.Rectangles)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objRectangles.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objRectangles.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Pie"))
                {
                    Library.Pie objPie = (Library.Pie)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objPie.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objPie.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("RotaryImage"))
                {
                    Library.RotaryImage objRotaryImage = (Library.RotaryImage)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objRotaryImage.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objRotaryImage.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
                else if (componentType.Name.Equals("Switch"))
                {
                    // Switch is the last type tested. A selected component whose type name is not
                    // one of the names listed here is left unchanged, and the grid edit has no
                    // effect on it.
                    Library.Switch objSwitch = (Library.Switch)aSelectedComponent[0];
                    switch (label)
                    {
                        case "鼠标单击":
                            objSwitch.ClickEvent = e.ChangedItem.Value.ToString();
                            break;
                        case "鼠标双击":
                            objSwitch.DoubleEvent = e.ChangedItem.Value.ToString();
                            break;
                    }
                }
            }
        }
        #endregion

    }
}
