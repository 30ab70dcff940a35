using System;
using System.Threading;
using System.IO;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using MySqlConnector;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Data.SqlTypes;

using Basic;
using Host;
using iScadaFBD;
using Library;
using OPC.Data;

using Meters;
using Temperature;
using Loader;

using Report;
using DorteRel;

using WeifenLuo.WinFormsUI.Docking;

using Timer = System.Windows.Forms.Timer;
using Button = Library.Button;
using TextBox = Library.TextBox;
using RichTextBox = Library.RichTextBox;
using RadioButton = Library.RadioButton;
using PictureBox = Library.PictureBox;
using Switch = Library.Switch;

namespace JaldaLix
{
    public class MainForm : Form
    {

        //播放声音
        public const int SND_FILENAME = 0x00020000;
        public const int SND_ASYNC = 0x0001;
        [DllImport("winmm.dll")]
        public static extern bool PlaySound(string pszSound, int hmod, int fdwSound);

        //执行程序

        [DllImport("Kernel32.dll")]
        public static extern int WinExec(string lpCmdLine, int nShowCmd);    

        //全屏显示

        public class WinApi
        {
            const int SM_CXSCREEN = 0;     // width   
            const int SM_CYSCREEN = 1;     // height   
            static IntPtr HWND_TOP = IntPtr.Zero;
            const uint SWP_SHOWWINDOW = 0x0040;

            [DllImport("user32.dll")]
            public static extern int GetSystemMetrics(int which);

            [DllImport("user32.dll")]
            public static extern void
                SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter,
                                int X, int Y, int width, int height, uint flags);

            public static int ScreenX
            {
                get { return GetSystemMetrics(SM_CXSCREEN); }
            }
            public static int ScreenY
            {
                get { return GetSystemMetrics(SM_CYSCREEN); }
            }
            public static void SetWinFullScreen(IntPtr hwnd)
            {
                // Places the window at the origin at full primary-screen size and shows it.
                SetWindowPos(hwnd, HWND_TOP, 0, 0, ScreenX, ScreenY, SWP_SHOWWINDOW);
            }
        }
        public class FormState
        {
            private bool IsMaximized = false;
            private FormWindowState winState;
            private FormBorderStyle brdStyle;
            private bool topMost;
            private Rectangle bounds;
           

            public void Maximize(Form targetForm)
            {
                // Maximize runs once. The current state is saved before it is changed, so Restore
                // can return to it.
                if (!IsMaximized)
                {
                    IsMaximized = true;
                    Save(targetForm);
                    targetForm.WindowState = FormWindowState.Maximized;
                    targetForm.FormBorderStyle = FormBorderStyle.None;
                    targetForm.TopMost = true;
                    WinApi.SetWinFullScreen(targetForm.Handle);
                }
            }
            public void Save(Form targetForm)
            {
                winState = targetForm.WindowState;
                brdStyle = targetForm.FormBorderStyle;
                topMost = targetForm.TopMost;
                bounds = targetForm.Bounds;
            }
            public void Restore(Form targetForm)
            {
                targetForm.WindowState = winState;
                targetForm.FormBorderStyle = brdStyle;
                targetForm.TopMost = topMost;
                targetForm.Bounds = bounds;
                IsMaximized = false;
            }
        }


        //Form

        private FBDForm frmControl;
        private virtualForm DevForm;
        private static List<virtualForm> DeviceFormList = new List<virtualForm>();

        private string myProjectPath = "";                                     //保存工程文件的目录  
        private string myProjectFullName = "";                                 //工程文件全称：目录\文件名

        private TreeView treeExplore = new TreeView();
        private EditForm m_editWindow = null;                                  //编辑窗口
        private List<EditForm> editFormList = new List<EditForm>();

        private List<FBDForm> controlFormList = new List<FBDForm>();
        private HostSurfaceManager _hostSurfaceManager = null;
        private Timer FBDTimer;
        
        private MySqlConnection connection = null;
        private AccidenceAnalyzer express;

        private List<OPCDriver> OPCList = new List<OPCDriver>();

        private delegate void DataArrivedMessage(object sender, DataChangeEventArgs e);
        private DataArrivedMessage DataMessage = null;
        private Timer virTimer;

        private Timer countTimer = null;
        private string MainFirstForm = "";
        private uint ncountes =0;
        private ArrayList tempList = new ArrayList();

        private DockPanel dockPanel1;
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {           
            InitializeComponent();

            _hostSurfaceManager = new HostSurfaceManager();
            DataMessage = new DataArrivedMessage(OnDataArrivedMessage);

            countTimer = new Timer();
            countTimer.Interval = 60 * 1000;
            countTimer.Tick += new EventHandler(countTimer_Tick);
            countTimer.Enabled = true;
            countTimer.Start();
        }

        private void countTimer_Tick(object sender, EventArgs e)
        {
            // Ticks every 60 s. After 30 ticks, about 30 minutes, the runtime closes and exits.
            ncountes++;
            if (ncountes >= 30)
            {
                this.Close();
                CloseDriver();
                Application.Exit();
            }
        }

        private void OnDataArrivedMessage(object sender, DataChangeEventArgs e)
        {
            OpcGroup myGroup = (OpcGroup)sender;

            //find the  OPCDriver by myServer.
            foreach (OPCDriver driver in OPCList)
            {
                if (driver.DriverName == myGroup.Name)
                {
                    // The latest transaction ID is kept per driver so that WriteToOPC can pass it
                    // to Group.Write.
                    driver.transactionID = e.transactionID;                    
                    break;
                }
            }

            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        if (dev.DeviceName == myGroup.Name)
                        {
                            foreach (OPCItemState opcItem in e.sts)
                            {
                                if (OPC.Common.HRESULTS.Succeeded(opcItem.Error))
                                {
                                    foreach (Variable v in dev.AllVarList)
                                    {
                                        // HandleClient is the index given in ConnectOPCServer, so
                                        // this finds the variable that was registered at that
                                        // position.
                                        if (v.nCounter == opcItem.HandleClient)
                                        {
                                            v.Value = opcItem.DataValue;
                                            v.DateStamp = DateTime.FromFileTime(opcItem.TimeStamp);
                                            //Write to SCADA
                                            var_OnVirDataChanged(v);
                                            var_OnVirEventDataChange(v);
                                            var_OnDataBaseDataChange(v);
                                            break;
                                        }
                                    }
                                }
                            }
                            // Only the first device whose name matches the group is updated. Other
                            // forms are not searched.
                            return;
                        }
                    }
                }
            }
        }

        //打开画面文件
        public void OpenOneForm(string name)
        {
            try
            {
                string spath;
                spath = myProjectPath + name + ".xml";
                _hostSurfaceManager.LoadNewHost(spath);//调用加载窗口，Host类
                m_editWindow = new EditForm();
                editFormList.Add(m_editWindow);
                m_editWindow.Text = name;
                m_editWindow.TabText = name;

                UserControl control = new UserControl();

                // Component 0 is the screen's root view, and the loop below starts at 1 for the
                // controls on it. Each control is rebuilt as a new instance of the same type, with
                // its designer properties and bindings copied across.
                UserControl view = (UserControl)_hostSurfaceManager.basicHostLoader.mComponents[0];
                control.BackColor = view.BackColor;
                control.BackgroundImage = view.BackgroundImage;
                control.BackgroundImageLayout = view.BackgroundImageLayout;
                control.BorderStyle = view.BorderStyle;
                control.Font = view.Font;
                control.ForeColor = view.ForeColor;
                control.Size = view.Size;
                control.Location = new Point(0, 0);
                control.Name = view.Name;

                //every control
                int i =1;
                for (;i<_hostSurfaceManager.basicHostLoader.mComponents.Count; i++)
                {
                    Type type = _hostSurfaceManager.basicHostLoader.mComponents[i].GetType();

                    if (type.Name.Equals("Button"))
                    {
                        Button newButton = (Button)Activator.CreateInstance(type);
                        Button loadedButton = (Button)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newButton.BackColor = loadedButton.BackColor;
                        newButton.Image = loadedButton.Image;
                        newButton.ImageAlign = loadedButton.ImageAlign;
                        newButton.Font = loadedButton.Font;
                        newButton.ForeColor = loadedButton.ForeColor;
                        newButton.FlatStyle = loadedButton.FlatStyle;
                        newButton.Text = loadedButton.Text;
                        newButton.TextAlign = loadedButton.TextAlign;
                        newButton.TextImageRelation = loadedButton.TextImageRelation;
                        newButton.Size = loadedButton.Size;
                        newButton.Location = loadedButton.Location;
                        newButton.Name = loadedButton.Name;

                        //侦察
                        newButton.isRuntime = true;
                        newButton.isVisible = loadedButton.isVisible;
                        //属性绑定
                        newButton.bHaveAction = loadedButton.bHaveAction;
                        newButton.Format = loadedButton.Format;
                        newButton.textName = loadedButton.textName;
                        newButton.xName = loadedButton.xName;
                        newButton.yName = loadedButton.yName;
                        newButton.widthName = loadedButton.widthName;
                        newButton.heightName = loadedButton.heightName;
                        newButton.visibleName = loadedButton.visibleName;

                        newButton.FillColorName = loadedButton.FillColorName;
                        newButton.newFillColor = loadedButton.newFillColor;
                        newButton.oldFillColor = loadedButton.oldFillColor;
                        // The "off" colour is always the control's designed colour, so the copied
                        // oldFillColor is replaced.
                        newButton.oldFillColor = newButton.BackColor;

                        //事件绑定
                        newButton.ClickEvent = loadedButton.ClickEvent;
                        newButton.DoubleEvent = loadedButton.DoubleEvent;
                        if (newButton.ClickEvent != null)
                        {
                            newButton.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newButton.DoubleEvent != null)
                        {
                            newButton.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newButton.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newButton);
                    }
                    else if (type.Name.Equals("Lable"))
                    {
                        Lable newLable = (Lable)Activator.CreateInstance(type);
                        Lable loadedLable = (Lable)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newLable.BackColor = loadedLable.BackColor;
                        newLable.BorderStyle = loadedLable.BorderStyle;
                        newLable.Font = loadedLable.Font;
                        newLable.ForeColor = loadedLable.ForeColor;
                        newLable.Image = loadedLable.Image;
                        newLable.ImageAlign = loadedLable.ImageAlign;
                        newLable.Text = loadedLable.Text;
                        newLable.TextAlign = loadedLable.TextAlign;
                        newLable.Size = loadedLable.Size;
                        newLable.Location = loadedLable.Location;
                        newLable.Name = loadedLable.Name;

                        //侦察
                        newLable.isRuntime = true;
                        newLable.isVisible = loadedLable.isVisible;
                        //属性绑定
                        newLable.bHaveAction = loadedLable.bHaveAction;
                        newLable.Format = loadedLable.Format;
                        newLable.textName = loadedLable.textName;
                        newLable.xName = loadedLable.xName;
                        newLable.yName = loadedLable.yName;
                        newLable.widthName = loadedLable.widthName;
                        newLable.heightName = loadedLable.heightName;
                        newLable.visibleName = loadedLable.visibleName;

                        newLable.FillColorName = loadedLable.FillColorName;
                        newLable.newFillColor = loadedLable.newFillColor;
                        newLable.oldFillColor = loadedLable.oldFillColor;
                        newLable.oldFillColor = newLable.BackColor;

                        //事件绑定
                        newLable.ClickEvent = loadedLable.ClickEvent;
                        newLable.DoubleEvent = loadedLable.DoubleEvent;
                        if (newLable.ClickEvent != null)
                        {
                            newLable.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newLable.DoubleEvent != null)
                        {
                            newLable.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newLable.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newLable);
                    }
                    else if (type.Name.Equals("PictureBox"))
                    {
                        PictureBox newPicture = (PictureBox)Activator.CreateInstance(type);
                        PictureBox loadedPicture = (PictureBox)_hostSurfaceManager.basicHostLoader.mComponents[i];
                        newPicture.BackColor = loadedPicture.BackColor;
                        newPicture.BorderStyle = loadedPicture.BorderStyle;
                        newPicture.Image = loadedPicture.Image;
                        newPicture.SizeMode = loadedPicture.SizeMode;
                        newPicture.Size = loadedPicture.Size;
                        newPicture.Location = loadedPicture.Location;
                        newPicture.Name = loadedPicture.Name;

                        //侦察
                        newPicture.isRuntime = true;
                        newPicture.isVisible = loadedPicture.isVisible;
                        //属性绑定
                        newPicture.bHaveAction = loadedPicture.bHaveAction;
                        newPicture.xName = loadedPicture.xName;
                        newPicture.yName = loadedPicture.yName;
                        newPicture.widthName = loadedPicture.widthName;
                        newPicture.heightName = loadedPicture.heightName;
                        newPicture.visibleName = loadedPicture.visibleName;

                        //事件绑定
                        newPicture.ClickEvent = loadedPicture.ClickEvent;
                        newPicture.DoubleEvent = loadedPicture.DoubleEvent;
                        if (newPicture.ClickEvent != null)
                        {
                            newPicture.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newPicture.DoubleEvent != null)
                        {
                            newPicture.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newPicture.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newPicture);
                    }
                    else if (type.Name.Equals("RadioButton"))
                    {
                        RadioButton newRadio = (RadioButton)Activator.CreateInstance(type);
                        RadioButton loadedRadio = (RadioButton)_hostSurfaceManager.basicHostLoader.mComponents[i];
                        newRadio.BackColor = loadedRadio.BackColor;
                        newRadio.CheckAlign = loadedRadio.CheckAlign;
                        newRadio.Checked = loadedRadio.Checked;
                        newRadio.FlatStyle = loadedRadio.FlatStyle;
                        newRadio.Font = loadedRadio.Font;
                        newRadio.ForeColor = loadedRadio.ForeColor;
                        newRadio.Text = loadedRadio.Text;
                        newRadio.RightToLeft = loadedRadio.RightToLeft;
                        newRadio.Size = loadedRadio.Size;
                        newRadio.Location = loadedRadio.Location;
                        newRadio.Name = loadedRadio.Name;

                        //事件绑定
                        newRadio.ClickEvent = loadedRadio.ClickEvent;
                        newRadio.DoubleEvent = loadedRadio.DoubleEvent;
                        if (newRadio.ClickEvent != null)
                        {
                            newRadio.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newRadio.DoubleEvent != null)
                        {
                            newRadio.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newRadio.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newRadio);
                    }
                    else if (type.Name.Equals("TextBox"))
                    {
                        TextBox newTextBox = (TextBox)Activator.CreateInstance(type);
                        TextBox loadedTextBox = (TextBox)_hostSurfaceManager.basicHostLoader.mComponents[i];
                        newTextBox.BackColor = loadedTextBox.BackColor;
                        newTextBox.BorderStyle = loadedTextBox.BorderStyle;
                        newTextBox.Font = loadedTextBox.Font;
                        newTextBox.ForeColor = loadedTextBox.ForeColor;
                        newTextBox.Text = loadedTextBox.Text;
                        newTextBox.TextAlign = loadedTextBox.TextAlign;
                        newTextBox.Size = loadedTextBox.Size;
                        newTextBox.Location = loadedTextBox.Location;
                        newTextBox.Name = loadedTextBox.Name;

                        //侦察
                        newTextBox.isRuntime = true;
                        newTextBox.isVisible = loadedTextBox.isVisible;
                        //属性绑定
                        newTextBox.bHaveAction = loadedTextBox.bHaveAction;
                        newTextBox.Format = loadedTextBox.Format;
                        newTextBox.textName = loadedTextBox.textName;
                        newTextBox.xName = loadedTextBox.xName;
                        newTextBox.yName = loadedTextBox.yName;
                        newTextBox.widthName = loadedTextBox.widthName;
                        newTextBox.heightName = loadedTextBox.heightName;
                        newTextBox.visibleName = loadedTextBox.visibleName;

                        newTextBox.FillColorName = loadedTextBox.FillColorName;
                        newTextBox.newFillColor = loadedTextBox.newFillColor;
                        newTextBox.oldFillColor = loadedTextBox.oldFillColor;
                        newTextBox.oldFillColor = newTextBox.BackColor;

                        //事件绑定
                        newTextBox.ClickEvent = loadedTextBox.ClickEvent;
                        newTextBox.DoubleEvent = loadedTextBox.DoubleEvent;
                        if (newTextBox.ClickEvent != null)
                        {
                            newTextBox.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newTextBox.DoubleEvent != null)
                        {
                            newTextBox.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newTextBox.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newTextBox);
                    }
                    else if (type.Name.Equals("RichTextBox"))
                    {
                        RichTextBox newRichTextBox = (RichTextBox)Activator.CreateInstance(type);
                        RichTextBox loadedRichTextBox = (RichTextBox)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newRichTextBox.BackColor = loadedRichTextBox.BackColor;
                        newRichTextBox.BorderStyle = loadedRichTextBox.BorderStyle;
                        newRichTextBox.Font = loadedRichTextBox.Font;
                        newRichTextBox.ForeColor = loadedRichTextBox.ForeColor;
                        newRichTextBox.Text = loadedRichTextBox.Text;
                        newRichTextBox.Size = loadedRichTextBox.Size;
                        newRichTextBox.Location = loadedRichTextBox.Location;
                        newRichTextBox.Name = loadedRichTextBox.Name;

                        //侦察
                        newRichTextBox.isRuntime = true;
                        newRichTextBox.isVisible = loadedRichTextBox.isVisible;
                        //属性绑定
                        newRichTextBox.bHaveAction = loadedRichTextBox.bHaveAction;
                        newRichTextBox.Format = loadedRichTextBox.Format;
                        newRichTextBox.textName = loadedRichTextBox.textName;
                        newRichTextBox.xName = loadedRichTextBox.xName;
                        newRichTextBox.yName = loadedRichTextBox.yName;
                        newRichTextBox.widthName = loadedRichTextBox.widthName;
                        newRichTextBox.heightName = loadedRichTextBox.heightName;
                        newRichTextBox.visibleName = loadedRichTextBox.visibleName;

                        newRichTextBox.FillColorName = loadedRichTextBox.FillColorName;
                        newRichTextBox.newFillColor = loadedRichTextBox.newFillColor;
                        newRichTextBox.oldFillColor = loadedRichTextBox.oldFillColor;
                        newRichTextBox.oldFillColor = newRichTextBox.BackColor;

                        //事件绑定
                        newRichTextBox.ClickEvent = loadedRichTextBox.ClickEvent;
                        newRichTextBox.DoubleEvent = loadedRichTextBox.DoubleEvent;
                        if (newRichTextBox.ClickEvent != null)
                        {
                            newRichTextBox.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newRichTextBox.DoubleEvent != null)
                        {
                            newRichTextBox.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newRichTextBox.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newRichTextBox);
                    }
                    else if (type.Name.Equals("Lines"))
                    {
                        Lines newLines = (Lines)Activator.CreateInstance(type);
                        Lines loadedLines = (Lines)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newLines.LineColor = loadedLines.LineColor;
                        newLines.LineWidth = loadedLines.LineWidth;
                        newLines.DashStyle = loadedLines.DashStyle;
                        newLines.LineAlpha = loadedLines.LineAlpha;
                        newLines.LinePattern = loadedLines.LinePattern;
                        newLines.Size = loadedLines.Size;
                        newLines.Location = loadedLines.Location;
                        newLines.Name = loadedLines.Name;

                        //侦察
                        newLines.isRuntime = true;
                        newLines.isVisible = loadedLines.isVisible;
                        //属性绑定
                        newLines.bHaveAction = loadedLines.bHaveAction;
                        newLines.xName = loadedLines.xName;
                        newLines.yName = loadedLines.yName;
                        newLines.widthName = loadedLines.widthName;
                        newLines.heightName = loadedLines.heightName;
                        newLines.visibleName = loadedLines.visibleName;

                        newLines.FillColorName = loadedLines.FillColorName;
                        newLines.newFillColor = loadedLines.newFillColor;
                        newLines.oldFillColor = loadedLines.oldFillColor;
                        newLines.oldFillColor = newLines.LineColor;

                        //事件绑定
                        newLines.ClickEvent = loadedLines.ClickEvent;
                        newLines.DoubleEvent = loadedLines.DoubleEvent;
                        if (newLines.ClickEvent != null)
                        {
                            newLines.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newLines.DoubleEvent != null)
                        {
                            newLines.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newLines.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newLines);
                    }
                    else if (type.Name.Equals("Bezier"))
                    {
                        Bezier newBezier = (Bezier)Activator.CreateInstance(type);
                        Bezier loadedBezier = (Bezier)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newBezier.LineColor = loadedBezier.LineColor;
                        newBezier.LineWidth = loadedBezier.LineWidth;
                        newBezier.DashStyle = loadedBezier.DashStyle;
                        newBezier.LineAlpha = loadedBezier.LineAlpha;
                        newBezier.Size = loadedBezier.Size;
                        newBezier.Location = loadedBezier.Location;
                        newBezier.Name = loadedBezier.Name;

                        newBezier.p1 = loadedBezier.p1;
                        newBezier.p2 = loadedBezier.p2;
                        newBezier.p3 = loadedBezier.p3;
                        newBezier.p4 = loadedBezier.p4;

                        //侦察
                        newBezier.isRuntime = true;
                        newBezier.isVisible = loadedBezier.isVisible;
                        //属性绑定
                        newBezier.bHaveAction = loadedBezier.bHaveAction;
                        newBezier.xName = loadedBezier.xName;
                        newBezier.yName = loadedBezier.yName;
                        newBezier.widthName = loadedBezier.widthName;
                        newBezier.heightName = loadedBezier.heightName;
                        newBezier.visibleName = loadedBezier.visibleName;

                        newBezier.FillColorName = loadedBezier.FillColorName;
                        newBezier.newFillColor = loadedBezier.newFillColor;
                        newBezier.oldFillColor = loadedBezier.oldFillColor;
                        newBezier.oldFillColor = newBezier.LineColor;

                        //事件绑定
                        newBezier.ClickEvent = loadedBezier.ClickEvent;
                        newBezier.DoubleEvent = loadedBezier.DoubleEvent;
                        if (newBezier.ClickEvent != null)
                        {
                            newBezier.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newBezier.DoubleEvent != null)
                        {
                            newBezier.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newBezier.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newBezier);
                    }
                    else if (type.Name.Equals("Arc"))
                    {

                        Arc newArc = (Arc)Activator.CreateInstance(type);
                        Arc loadedArc = (Arc)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newArc.LineColor = loadedArc.LineColor;
                        newArc.LineWidth = loadedArc.LineWidth;
                        newArc.DashStyle = loadedArc.DashStyle;
                        newArc.LineAlpha = loadedArc.LineAlpha;
                        newArc.Size = loadedArc.Size;
                        newArc.Location = loadedArc.Location;
                        newArc.Name = loadedArc.Name;

                        newArc.StartAngle = loadedArc.StartAngle;
                        newArc.SweepAngle = loadedArc.SweepAngle;

                        //侦察
                        newArc.isRuntime = true;
                        newArc.isVisible = loadedArc.isVisible;
                        //属性绑定
                        newArc.bHaveAction = loadedArc.bHaveAction;
                        newArc.xName = loadedArc.xName;
                        newArc.yName = loadedArc.yName;
                        newArc.widthName = loadedArc.widthName;
                        newArc.heightName = loadedArc.heightName;
                        newArc.visibleName = loadedArc.visibleName;

                        newArc.FillColorName = loadedArc.FillColorName;
                        newArc.newFillColor = loadedArc.newFillColor;
                        newArc.oldFillColor = loadedArc.oldFillColor;
                        newArc.oldFillColor = newArc.LineColor;

                        //事件绑定
                        newArc.ClickEvent = loadedArc.ClickEvent;
                        newArc.DoubleEvent = loadedArc.DoubleEvent;
                        if (newArc.ClickEvent != null)
                        {
                            newArc.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newArc.DoubleEvent != null)
                        {
                            newArc.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newArc.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newArc);
                    }
                    else if (type.Name.Equals("Polygon"))
                    {
                        Polygon newPolygon = (Polygon)Activator.CreateInstance(type);
                        Polygon loadedPolygon = (Polygon)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newPolygon.FillPattern = loadedPolygon.FillPattern;
                        newPolygon.FillColor = loadedPolygon.FillColor;
                        newPolygon.HatchStyle = loadedPolygon.HatchStyle;

                        newPolygon.LineColor = loadedPolygon.LineColor;
                        newPolygon.LineWidth = loadedPolygon.LineWidth;
                        newPolygon.DashStyle = loadedPolygon.DashStyle;
                        newPolygon.LineAlpha = loadedPolygon.LineAlpha;

                        newPolygon.isVisible = loadedPolygon.isVisible;
                        newPolygon.Size = loadedPolygon.Size;
                        newPolygon.Location = loadedPolygon.Location;
                        newPolygon.Name = loadedPolygon.Name;

                        newPolygon.p1 = loadedPolygon.p1;
                        newPolygon.p2 = loadedPolygon.p2;
                        newPolygon.p3 = loadedPolygon.p3;
                        newPolygon.p4 = loadedPolygon.p4;
                        newPolygon.p5 = loadedPolygon.p5;
                        newPolygon.p6 = loadedPolygon.p6;

                        //侦察
                        newPolygon.isRuntime = true;
                        newPolygon.isVisible = loadedPolygon.isVisible;
                        //属性绑定
                        newPolygon.bHaveAction = loadedPolygon.bHaveAction;
                        newPolygon.xName = loadedPolygon.xName;
                        newPolygon.yName = loadedPolygon.yName;
                        newPolygon.widthName = loadedPolygon.widthName;
                        newPolygon.heightName = loadedPolygon.heightName;
                        newPolygon.visibleName = loadedPolygon.visibleName;

                        newPolygon.FillColorName = loadedPolygon.FillColorName;
                        newPolygon.newFillColor = loadedPolygon.newFillColor;
                        newPolygon.oldFillColor = loadedPolygon.oldFillColor;
                        newPolygon.oldFillColor = newPolygon.FillColor;

                        //事件绑定
                        newPolygon.ClickEvent = loadedPolygon.ClickEvent;
                        newPolygon.DoubleEvent = loadedPolygon.DoubleEvent;
                        if (newPolygon.ClickEvent != null)
                        {
                            newPolygon.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newPolygon.DoubleEvent != null)
                        {
                            newPolygon.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newPolygon.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newPolygon);
                    }
                    else if (type.Name.Equals("Pie"))
                    {
                        Pie newPie = (Pie)Activator.CreateInstance(type);
                        Pie loadedPie = (Pie)_hostSurfaceManager.basicHostLoader.mComponents[i];
                        newPie.FillPattern = loadedPie.FillPattern;
                        newPie.FillColor = loadedPie.FillColor;
                        newPie.HatchStyle = loadedPie.HatchStyle;

                        newPie.LineColor = loadedPie.LineColor;
                        newPie.LineWidth = loadedPie.LineWidth;
                        newPie.DashStyle = loadedPie.DashStyle;
                        newPie.LineAlpha = loadedPie.LineAlpha;

                        newPie.isVisible = loadedPie.isVisible;
                        newPie.Size = loadedPie.Size;
                        newPie.Location = loadedPie.Location;
                        newPie.Name = loadedPie.Name;

                        newPie.StartAngle = loadedPie.StartAngle;
                        newPie.SweepAngle = loadedPie.SweepAngle;

                        //侦察
                        newPie.isRuntime = true;
                        newPie.isVisible = loadedPie.isVisible;
                        //属性绑定
                        newPie.bHaveAction = loadedPie.bHaveAction;
                        newPie.xName = loadedPie.xName;
                        newPie.yName = loadedPie.yName;
                        newPie.widthName = loadedPie.widthName;
                        newPie.heightName = loadedPie.heightName;
                        newPie.visibleName = loadedPie.visibleName;

                        newPie.FillColorName = loadedPie.FillColorName;
                        newPie.newFillColor = loadedPie.newFillColor;
                        newPie.oldFillColor = loadedPie.oldFillColor;

                        newPie.angleName = loadedPie.angleName;

                        newPie.oldFillColor = newPie.FillColor;

                        //事件绑定

                        newPie.ClickEvent = loadedPie.ClickEvent;
                        newPie.DoubleEvent = loadedPie.DoubleEvent;
                        if (newPie.ClickEvent != null)
                        {
                            newPie.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newPie.DoubleEvent != null)
                        {
                            newPie.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newPie.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newPie);
                    }
                    else if (type.Name.Equals("Ellipse"))
                    {
                        Ellipse newEllipse = (Ellipse)Activator.CreateInstance(type);
                        Ellipse loadedEllipse = (Ellipse)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newEllipse.FillPattern = loadedEllipse.FillPattern;
                        newEllipse.FillColor = loadedEllipse.FillColor;
                        newEllipse.HatchStyle = loadedEllipse.HatchStyle;

                        newEllipse.LineColor = loadedEllipse.LineColor;
                        newEllipse.LineWidth = loadedEllipse.LineWidth;
                        newEllipse.DashStyle = loadedEllipse.DashStyle;
                        newEllipse.LineAlpha = loadedEllipse.LineAlpha;

                        newEllipse.isVisible = loadedEllipse.isVisible;
                        newEllipse.Size = loadedEllipse.Size;
                        newEllipse.Location = loadedEllipse.Location;
                        newEllipse.Name = loadedEllipse.Name;

                        //侦察
                        newEllipse.isRuntime = true;
                        newEllipse.isVisible = loadedEllipse.isVisible;
                        //属性绑定
                        newEllipse.bHaveAction = loadedEllipse.bHaveAction;
                        newEllipse.xName = loadedEllipse.xName;
                        newEllipse.yName = loadedEllipse.yName;
                        newEllipse.widthName = loadedEllipse.widthName;
                        newEllipse.heightName = loadedEllipse.heightName;
                        newEllipse.visibleName = loadedEllipse.visibleName;

                        newEllipse.FillColorName = loadedEllipse.FillColorName;
                        newEllipse.newFillColor = loadedEllipse.newFillColor;
                        newEllipse.oldFillColor = loadedEllipse.oldFillColor;
                        newEllipse.oldFillColor = newEllipse.FillColor;

                        //事件绑定
                        newEllipse.ClickEvent = loadedEllipse.ClickEvent;
                        newEllipse.DoubleEvent = loadedEllipse.DoubleEvent;
                        if (newEllipse.ClickEvent != null)
                        {
                            newEllipse.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newEllipse.DoubleEvent != null)
                        {
                            newEllipse.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newEllipse.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newEllipse);
                    }
                    else if (type.Name.Equals("Rectangles"))
                    {
                        Rectangles newRectangles = (Rectangles)Activator.CreateInstance(type);
                        Rectangles loadedRectangles = (Rectangles)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newRectangles.FillPattern = loadedRectangles.FillPattern;
                        newRectangles.FillColor = loadedRectangles.FillColor;
                        newRectangles.HatchStyle = loadedRectangles.HatchStyle;

                        newRectangles.LineColor = loadedRectangles.LineColor;
                        newRectangles.LineWidth = loadedRectangles.LineWidth;
                        newRectangles.DashStyle = loadedRectangles.DashStyle;
                        newRectangles.LineAlpha = loadedRectangles.LineAlpha;

                        newRectangles.isVisible = loadedRectangles.isVisible;
                        newRectangles.Size = loadedRectangles.Size;
                        newRectangles.Location = loadedRectangles.Location;
                        newRectangles.Name = loadedRectangles.Name;

                        //侦察
                        newRectangles.isRuntime = true;
                        newRectangles.isVisible = loadedRectangles.isVisible;
                        //属性绑定
                        newRectangles.bHaveAction = loadedRectangles.bHaveAction;
                        newRectangles.xName = loadedRectangles.xName;
                        newRectangles.yName = loadedRectangles.yName;
                        newRectangles.widthName = loadedRectangles.widthName;
                        newRectangles.heightName = loadedRectangles.heightName;
                        newRectangles.visibleName = loadedRectangles.visibleName;

                        newRectangles.FillColorName = loadedRectangles.FillColorName;
                        newRectangles.newFillColor = loadedRectangles.newFillColor;
                        newRectangles.oldFillColor = loadedRectangles.oldFillColor;
                        newRectangles.oldFillColor = newRectangles.FillColor;

                        //事件绑定
                        newRectangles.ClickEvent = loadedRectangles.ClickEvent;
                        newRectangles.DoubleEvent = loadedRectangles.DoubleEvent;
                        if (newRectangles.ClickEvent != null)
                        {
                            newRectangles.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newRectangles.DoubleEvent != null)
                        {
                            newRectangles.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newRectangles.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newRectangles);
                    }
                    else if (type.Name.Equals("RotaryImage"))
                    {
                        RotaryImage newRotaryImage = (RotaryImage)Activator.CreateInstance(type);
                        RotaryImage loadedRotaryImage = (RotaryImage)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newRotaryImage.bHavePic = loadedRotaryImage.bHavePic;
                        newRotaryImage.angle = loadedRotaryImage.angle;
                        newRotaryImage.Rect = loadedRotaryImage.Rect;
                        newRotaryImage.Path = loadedRotaryImage.Path;
                        newRotaryImage.Size = loadedRotaryImage.Size;
                        newRotaryImage.Location = loadedRotaryImage.Location;
                        newRotaryImage.Name = loadedRotaryImage.Name;

                        //侦察
                        newRotaryImage.bHaveAction = loadedRotaryImage.bHaveAction;
                        newRotaryImage.rotateName = loadedRotaryImage.rotateName;

                        //事件绑定
                        newRotaryImage.ClickEvent = loadedRotaryImage.ClickEvent;
                        newRotaryImage.DoubleEvent = loadedRotaryImage.DoubleEvent;
                        if (newRotaryImage.ClickEvent != null)
                        {
                            newRotaryImage.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newRotaryImage.DoubleEvent != null)
                        {
                            newRotaryImage.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newRotaryImage.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newRotaryImage);
                    }
                    else if (type.Name.Equals("Switch"))
                    {
                        Switch newSwitch = (Switch)Activator.CreateInstance(type);
                        Switch loadedSwitch = (Switch)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newSwitch.bHavePic1 = loadedSwitch.bHavePic1;
                        newSwitch.bHavePic2 = loadedSwitch.bHavePic2;
                        newSwitch.value1 = loadedSwitch.value1;
                        newSwitch.value2 = loadedSwitch.value2;
                        newSwitch.Rect = loadedSwitch.Rect;
                        newSwitch.Path1 = loadedSwitch.Path1;
                        newSwitch.Path2 = loadedSwitch.Path2;
                        newSwitch.Size = loadedSwitch.Size;
                        newSwitch.Location = loadedSwitch.Location;
                        newSwitch.Name = loadedSwitch.Name;

                        //侦察
                        newSwitch.bHaveAction = loadedSwitch.bHaveAction;
                        newSwitch.LinkName = loadedSwitch.LinkName;

                        //事件绑定
                        newSwitch.ClickEvent = loadedSwitch.ClickEvent;
                        newSwitch.DoubleEvent = loadedSwitch.DoubleEvent;
                        if (newSwitch.ClickEvent != null)
                        {
                            newSwitch.MouseClick += new MouseEventHandler(control_MouseClick);
                        }
                        if (newSwitch.DoubleEvent != null)
                        {
                            newSwitch.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
                        }
                        newSwitch.KeyDown += new KeyEventHandler(control_KeyDown);

                        control.Controls.Add(newSwitch);
                    }
                    else if (type.Name.Equals("Date"))
                    {
                        Date newDate = (Date)Activator.CreateInstance(type);
                        Date loadedDate = (Date)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newDate.BackColor = loadedDate.BackColor;
                        newDate.BorderStyle = loadedDate.BorderStyle;
                        newDate.Size = loadedDate.Size;
                        newDate.Location = loadedDate.Location;
                        newDate.Name = loadedDate.Name;

                        newDate.Font = loadedDate.Font;
                        newDate.ForeColor = loadedDate.ForeColor;
                        newDate.Text = loadedDate.Text;
                        newDate.TextAlign = loadedDate.TextAlign;
                        newDate.Image = loadedDate.Image;
                        newDate.ImageAlign = loadedDate.ImageAlign;

                        control.Controls.Add(newDate);

                        newDate.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("AlarmList"))
                    {
                        AlarmList newAlarmList = (AlarmList)Activator.CreateInstance(type);
                        AlarmList loadedAlarmList = (AlarmList)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newAlarmList.AlarmBackColor = loadedAlarmList.AlarmBackColor;
                        newAlarmList.BorderStyle = loadedAlarmList.BorderStyle;
                        newAlarmList.Size = loadedAlarmList.Size;
                        newAlarmList.Location = loadedAlarmList.Location;
                        newAlarmList.Name = loadedAlarmList.Name;
                        newAlarmList.Font = loadedAlarmList.Font;

                        control.Controls.Add(newAlarmList);

                        newAlarmList.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Led"))
                    {
                        Led newLed = (Led)Activator.CreateInstance(type);
                        Led loadedLed = (Led)_hostSurfaceManager.basicHostLoader.mComponents[i];
                        newLed.FillColor = loadedLed.FillColor;
                        newLed.CenterColor = loadedLed.CenterColor;
                        newLed.Size = loadedLed.Size;
                        newLed.Location = loadedLed.Location;
                        newLed.Name = loadedLed.Name;

                        newLed.LedName = loadedLed.LedName;
                        newLed.bHaveAction = loadedLed.bHaveAction;
                        newLed.newFillColor = loadedLed.newFillColor;
                        newLed.oldFillColor = loadedLed.oldFillColor;
                        newLed.oldFillColor = newLed.FillColor;

                        control.Controls.Add(newLed);

                        newLed.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Scale"))
                    {
                        Scale newScale = (Scale)Activator.CreateInstance(type);
                        Scale loadedScale = (Scale)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newScale.ScaleRange = loadedScale.ScaleRange;
                        newScale.LargeTicksCount = loadedScale.LargeTicksCount;
                        newScale.LargeTicksLength = loadedScale.LargeTicksLength;

                        newScale.SmallTickCount = loadedScale.SmallTickCount;
                        newScale.SmallTickLength = loadedScale.SmallTickLength;
                        newScale.ShadowEnabled = loadedScale.ShadowEnabled;
                        newScale.ShadowColor = loadedScale.ShadowColor;
                        newScale.NeedleColor = loadedScale.NeedleColor;
                        newScale.Orientation = loadedScale.Orientation;
                        newScale.Size = loadedScale.Size;
                        newScale.Location = loadedScale.Location;
                        newScale.Name = loadedScale.Name;

                        newScale.Value = loadedScale.Value;
                        newScale.ScaleName = loadedScale.ScaleName;
                        newScale.bHaveAction = loadedScale.bHaveAction;

                        control.Controls.Add(newScale);
                        newScale.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Meter"))
                    {
                        Meter newMeter = (Meter)Activator.CreateInstance(type);
                        Meter loadedMeter = (Meter)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newMeter.BodyColor = loadedMeter.BodyColor;
                        newMeter.NeedleColor = loadedMeter.NeedleColor;
                        newMeter.ViewGlass = loadedMeter.ViewGlass;
                        newMeter.ScaleColor = loadedMeter.ScaleColor;
                        newMeter.MinValue = loadedMeter.MinValue;
                        newMeter.MaxValue = loadedMeter.MaxValue;
                        newMeter.ScaleDivisions = loadedMeter.ScaleDivisions;

                        newMeter.NeedleColor = loadedMeter.NeedleColor;
                        newMeter.ScaleSubDivisions = loadedMeter.ScaleSubDivisions;
                        newMeter.Size = loadedMeter.Size;
                        newMeter.Location = loadedMeter.Location;
                        newMeter.Name = loadedMeter.Name;

                        newMeter.Value = loadedMeter.Value;
                        newMeter.ScaleName = loadedMeter.ScaleName;
                        newMeter.bHaveAction = loadedMeter.bHaveAction;

                        control.Controls.Add(newMeter);
                        newMeter.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Curve"))
                    {
                        Curve newCurve = (Curve)Activator.CreateInstance(type);
                        Curve loadedCurve = (Curve)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newCurve.MaxValue = loadedCurve.MaxValue;
                        newCurve.sName = loadedCurve.sName;
                        newCurve.Title = loadedCurve.Title;

                        newCurve.TextColor = loadedCurve.TextColor;
                        newCurve.AxisColor = loadedCurve.AxisColor;
                        newCurve.CurveColor = loadedCurve.CurveColor;
                        newCurve.DashStyle = loadedCurve.DashStyle;
                        newCurve.LineStyle = loadedCurve.LineStyle;
                        newCurve.FontSize = loadedCurve.FontSize;
                        newCurve.Font = loadedCurve.Font;

                        newCurve.CurveSize = loadedCurve.CurveSize;
                        newCurve.LineColor = loadedCurve.LineColor;
                        newCurve.LineWidth = loadedCurve.LineWidth;
                        newCurve.LineAlpha = loadedCurve.LineAlpha;

                        newCurve.Size = loadedCurve.Size;
                        newCurve.Location = loadedCurve.Location;
                        newCurve.Name = loadedCurve.Name;

                        newCurve.CurrentValue = loadedCurve.CurrentValue;
                        newCurve.ScaleName = loadedCurve.ScaleName;
                        newCurve.bHaveAction = loadedCurve.bHaveAction;

                        control.Controls.Add(newCurve);

                        newCurve.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Report"))
                    {
                        Report.Report newReport = (Report.Report)Activator.CreateInstance(type);
                        Report.Report loadedReport = (Report.Report)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newReport.BorderStyle = loadedReport.BorderStyle; 
                        newReport.Font = loadedReport.Font;
                        newReport.ForeColor = loadedReport.ForeColor;
                        newReport.Size = loadedReport.Size;
                        newReport.Location = loadedReport.Location;
                        newReport.Name = loadedReport.Name;

                        control.Controls.Add(newReport);

                        newReport.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    else if (type.Name.Equals("Temperature"))
                    {
                        Temperature.Temperature newTemperature = (Temperature.Temperature)Activator.CreateInstance(type);
                        Temperature.Temperature loadedTemperature = (Temperature.Temperature)_hostSurfaceManager.basicHostLoader.mComponents[i];

                        newTemperature.BorderStyle = loadedTemperature.BorderStyle;
                        newTemperature.BackgroundImage = loadedTemperature.BackgroundImage;
                        newTemperature.BackgroundImageLayout = loadedTemperature.BackgroundImageLayout;
                        newTemperature.Size = loadedTemperature.Size;
                        newTemperature.Location = loadedTemperature.Location;
                        newTemperature.Name = loadedTemperature.Name;

                        newTemperature.Value = loadedTemperature.Value;
                        newTemperature.bRun = loadedTemperature.bRun;
                        // The thermometer is always set running at runtime, whatever was saved.
                        newTemperature.bRun = true;
                        newTemperature.ScaleName = loadedTemperature.ScaleName;
                        newTemperature.bHaveAction = loadedTemperature.bHaveAction;

                        control.Controls.Add(newTemperature);

                        newTemperature.KeyDown += new KeyEventHandler(control_KeyDown);
                    }
                    
                }

                FormState state = new FormState();
                // The main form is hidden while the screen is maximized so it does not show over
                // it.
                this.SetVisibleCore(false);                
                state.Maximize(m_editWindow);
                this.SetVisibleCore(true);               
                m_editWindow.Controls.Add(control);
                // Alt+Q/Alt+E also works when focus is on the screen's background.
                control.KeyDown += new KeyEventHandler(screen_KeyDown);
            }
            catch 
            {
                // A screen that failed to build holds no view: it leaves the list, so later updates still run.
                if (m_editWindow != null && m_editWindow.Controls.Count == 0) editFormList.Remove(m_editWindow);
                MessageBox.Show("载入画面错误!", "DALTEDOR Load Error Message",
                       System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        //支持Alt+Q退出
        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+Q or Alt+E asks to stop monitoring, closes the drivers and exits.
            if (e.Alt && (e.KeyCode == Keys.Q ||e.KeyCode == Keys.E))
            {
                if (MessageBox.Show("确定要退出APMC监控程序吗？", "重要提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    CloseDriver();
                    Application.Exit();
                }
            }
        }
        //支持Alt+Q退出
        private void screen_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && (e.KeyCode == Keys.Q || e.KeyCode == Keys.E))
            {
                if (MessageBox.Show("确定要退出APMC监控程序吗？", "重要提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    CloseDriver();
                    Application.Exit();
                }
            }
        }

        private void ExcEvent(object sender, bool dbl)
        {
            Type type = sender.GetType();

            if (type.Name.Equals("Button"))
            {
                Button clickedControl = (Button)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Lable"))
            {
                Lable clickedControl = (Lable)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("TextBox"))
            {
                TextBox clickedControl = (TextBox)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("RichTextBox"))
            {
                RichTextBox clickedControl = (RichTextBox)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("RadioButton"))
            {
                RadioButton clickedControl = (RadioButton)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("PictureBox"))
            {
                PictureBox clickedControl = (PictureBox)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Lines"))
            {
                Lines clickedControl = (Lines)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Arc"))
            {
                Arc clickedControl = (Arc)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Bezier"))
            {
                Bezier clickedControl = (Bezier)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Pie"))
            {
                Pie clickedControl = (Pie)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Polygon"))
            {
                Polygon clickedControl = (Polygon)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Ellipse"))
            {
                Ellipse clickedControl = (Ellipse)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Rectangles"))
            {
                Rectangles clickedControl = (Rectangles)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }            
            else if (type.Name.Equals("RotaryImage"))
            {
                RotaryImage clickedControl = (RotaryImage)sender;
                DealEvent(dbl ? clickedControl.DoubleEvent : clickedControl.ClickEvent);
            }
            else if (type.Name.Equals("Switch"))
            {
                Switch clickedControl = (Switch)sender;
                // A Switch toggles its displayed picture on click. It does not run an event
                // string.
                clickedControl.infront = !clickedControl.infront;
            }
        }

        private void control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ExcEvent(sender, true);
        }
        private void control_MouseClick(object sender, MouseEventArgs e)
        {
            ExcEvent(sender, false);
        }
        

        public void newFBDForm(string name)
        {
            frmControl = new FBDForm();
            controlFormList.Add(frmControl);
            frmControl.Text = name;
            frmControl.TabText = name;
        }

        public void openControlForm(string name)
        {
            newFBDForm(name);
            string spath;
            spath = myProjectPath + name + ".ctrl";
            frmControl.OpenControl(spath);//调用加载窗口，Host类

            frmControl.ControlDrawArea.Invalidate();           
        }

        private void OpenDevForm(string devName)
        {
            string devPath;
            devPath = myProjectPath + devName + ".dev";

            // Each .dev file gets its own form with a single device named after the tree node.
            // Later code finds device kinds by searching the form text for fixed words.
            DevForm = new virtualForm();
            DeviceFormList.Add(DevForm);
            DeviceManage dev = new DeviceManage();
            DevForm.DeviceList.Add(dev);
            dev.DeviceName = devName;
            DevForm.Text = devName;
            DevForm.TabText = devName;

            DevForm.LoadVar(devPath);
        }

        private void ChildNodes(XmlNode ParentNode, System.Windows.Forms.TreeNode tvNode)
        {
            TreeNode childtvNode;
            //循环遍历子节点
            foreach (XmlNode Node in ParentNode.ChildNodes)
            {
                childtvNode = tvNode.Nodes.Add(Node.Name);
                // The parent node's text in the project file decides how a child is loaded: as a
                // screen (.xml), as control logic (.ctrl), or as a device file (.dev) for all
                // device kinds.
                if (childtvNode.Parent.Text.Equals("画面编辑"))
                {
                    OpenOneForm(Node.Name);
                }               
                if (childtvNode.Parent.Text.Equals("控制策略"))
                {
                    openControlForm(Node.Name);
                }
                if (childtvNode.Parent.Text.Equals("虚拟驱动"))
                {
                    OpenDevForm(Node.Name);
                }
                if (childtvNode.Parent.Text.Equals("OPC驱动"))
                {
                    OpenDevForm(Node.Name);
                }
                if (childtvNode.Parent.Text.Equals("报警设置"))
                {
                    OpenDevForm(Node.Name);
                }
                if (childtvNode.Parent.Text.Equals("事件设置"))
                {
                    OpenDevForm(Node.Name);
                }
                if (childtvNode.Parent.Text.Equals("实时数据库"))
                {
                    OpenDevForm(Node.Name);
                }
                if (Node.ChildNodes != null)
                {
                    ChildNodes(Node, childtvNode);//递归调用自定义函数
                }
            }
        }

        private void openTreeSolution(String path)
        {
            treeExplore.Nodes.Clear();
            XmlDocument xmldoc = new XmlDataDocument();
            //加载XML文档
            xmldoc.Load(path);


            //遍历所有的节点
            TreeNode tvNode;
            // The document element is skipped, so its children become the tree's top-level nodes.
            foreach (XmlNode ParentNode in xmldoc.ChildNodes[0].ChildNodes)
            {
                tvNode = treeExplore.Nodes.Add(ParentNode.Name);
                if (ParentNode.ChildNodes != null)
                {
                    ChildNodes(ParentNode, tvNode);//调用自定义函数
                }
            }
        }

        // define function of calling back in expression evaluation library.
        // called back when accidency event occur.
        private static bool express_OnAccidenceAnalysis(ref Operand opd)
        { 
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("虚拟设备")||service.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                            if (v.Name.Equals(opd.Value.ToString()))
                            {
                                // Variables referenced in expressions are always reported as Bool,
                                // whatever their type. Unknown names evaluate to 0 and return
                                // false.
                                opd.Type =Basic.OperandType.Bool;
                                opd.Value = v.Value;
                                return true;
                            }
                        }
                    }
                }
            }
            opd.Type = Basic.OperandType.Bool;
            opd.Value =0;
            return false;

        }

        private static object express_OnCallBack(string funcName, object[] param, ref bool isOk)
        {
            isOk = true;
            string upperName = funcName.ToUpper();

            if (upperName.Equals("SIN"))
            {
                return Math.Sin(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("COS"))
            {
                return Math.Cos(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("LOG10"))
            {
                return Math.Log10(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("EXP"))
            {
                return Math.Exp(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("ASIN"))
            {
                return Math.Asin(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("ACOS"))
            {
                return Math.Acos(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("ABS"))
            {
                // ABS uses decimal, so very large or non-finite doubles throw here.
                return Math.Abs(Convert.ToDecimal(param[0]));
            }
            else if (upperName.Equals("ATAN"))
            {
                return Math.Atan(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("CEILING"))
            {
                return Math.Ceiling(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("COSH"))
            {
                return Math.Cosh(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("FLOOR"))
            {
                return Math.Floor(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("SINH"))
            {
                return Math.Sinh(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("SQRT"))
            {
                return Math.Sqrt(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("TAN"))
            {
                return Math.Tan(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("TANH"))
            {
                return Math.Tanh(Convert.ToDouble(param[0]));
            }
            else if (upperName.Equals("TRUNCATE"))
            {
                return Math.Truncate(Convert.ToDouble(param[0]));
            }
            else
            {
                // Unknown function names report failure to the evaluator and return 0.
                isOk = false;
                return 0;
            }
        }


        //连接数据库
        private bool ConnectDataBase()
        {
            bool hasDatabaseDevice=false;
            string sConnect="";
            //找到虚拟设备下的设备属性信息
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("数据库设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        sConnect = dev.DeviceAddr;

                        hasDatabaseDevice = true;
                        break;
                    }
                    break;
                }
            }
            // A database device with an empty connection string fails. A project with no database
            // device at all passes.
            if (sConnect != "")
            {
                try
                {
                    connection = new MySqlConnection(sConnect);
                    connection.Open();

                }
                catch(Exception ex)
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                    MessageBox.Show(ex.ToString());
                    return false;
                }
            }
            if (hasDatabaseDevice)
            {
                if (sConnect == "")
                {
                    MessageBox.Show("数据库的连接串为空，请在开发环境中实时数据库项的属性栏中设置!");
                    return false;
                }
            }
            return true;
        }

        //需要启动虚拟设备中已经运行中的变量
        private void OnVirDeviceDataChange(bool brun)
        {
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("虚拟设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                            if (brun)
                            {
                                v.Start(v.MTime);
                            }
                            else 
                            {
                                v.Stop();
                            }
                        }
                    }
                }
            }
        }

        //关闭驱动
        private bool CloseDriver()
        {
            // Timers stop before drivers and the database close, so no tick runs against a
            // released server or connection.
            if (FBDTimer != null)
            {
                FBDTimer.Stop();
            }
            if (virTimer != null)
            {
                virTimer.Stop();
            }
            OnVirDeviceDataChange(false);

             CloseOPCServer();
            CloseDataBase();

            foreach (EditForm f in editFormList)
            {
                    f.Close();                
            }
            editFormList.Clear();

            foreach (FBDForm f in controlFormList)
            {
                f.Close();
            }
            controlFormList.Clear();

            return true;
        }
        private void CloseDataBase()
        {
            if (connection != null)
            {
                try
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                }
                catch
                {
                }
            }
        }
        private bool CloseOPCServer()
        {
            int[] errors;//错误

            if (OPCList.Count > 0)
            {
                foreach (OPCDriver driver in OPCList)
                {
                    try
                    {
                        // Unsubscribe before removing items and the group, so no further callbacks
                        // arrive for a group that is being torn down.
                        driver.theGrp.DataChanged -= new DataChangeEventHandler(theGrp_DataChanged);
                        // The server handles collected at connect time are the ones released here.
                        driver.theGrp.RemoveItems(driver.handlesSrv, out errors);
                        driver.theGrp.Remove(false);//移除组

                        driver.theSrv.Disconnect();	//断开连接
                        driver.theGrp = null;
                        driver.theSrv = null;
                    }
                    catch
                    {
                    }
                }
                OPCList.Clear();
            }
            return true;
        }
        private bool ConnectDriver()
        {

            // The database connects first. If it fails, no variables, timers or OPC connections
            // are started.
            bool dbConnected = ConnectDataBase();
            if (!dbConnected)
            {
                MessageBox.Show("数据库连接失败，监控未启动，请按要求修改错误!");
                return false;
            }

            express = new AccidenceAnalyzer();
            express.OnAccidenceAnalysis += new AccidenceAnalyzer.AccidenceAnalysis(express_OnAccidenceAnalysis);
            express.OnCallBack += new AccidenceAnalyzer.CallBack(express_OnCallBack);
            //启动变量
            OnVirDeviceDataChange(true);
            virTimer = new Timer();
            virTimer.Interval = 10;	//每10ms轮询一次变量
            virTimer.Tick += new EventHandler(virTimer_Tick);
            virTimer.Start();

            // Virtual variables and their 10 ms timer are already running if the OPC connection
            // fails.
            bool opcConnected = ConnectOPCServer();

            if (!opcConnected)
            {
                MessageBox.Show("OPC服务器连接错误!");
                return false;
            }

                return true; 
        }
        //连接OPC服务器

        private bool ConnectOPCServer()
        {
            //底层函数
            OPCItemDef[] itemDefs;    //添加
            OPCItemResult[] results;  //结果
            try
            {
                OPCList.Clear();
                foreach (virtualForm service in DeviceFormList)
                {
                    if (service.Text.Contains("OPC设备"))
                    {
                        foreach (DeviceManage dev in service.DeviceList)
                        {
                            string serverProgId = dev.DeviceAddr;
                            int nodeRefTime = dev.RefreshTime;

                            OPCDriver driver = new OPCDriver();
                            OPCList.Add(driver);
                            driver.DriverName = dev.DeviceName;
                            driver.theSrv = new OpcServer();
                            driver.theSrv.Connect(serverProgId);     //连接opc服务器
                            // A fixed 500 ms pause after connecting to each server, before its
                            // group is created.
                            Thread.Sleep(500);
                            // The group is only created when RefreshTime is positive. With 0 or
                            // less, theGrp stays null and the AddItems call below throws, which
                            // lands in the catch.
                            if (nodeRefTime > 0)
                            {
                                driver.theGrp = driver.theSrv.AddGroup(driver.DriverName, true, nodeRefTime);	//创建组
                            }
                            int i = 0;
                            int varCount = dev.AllVarList.Count;
                            if (varCount >0)
                            {
                                itemDefs = new OPCItemDef[varCount];
                                driver.handlesSrv = new int[varCount];
                            }
                            else
                            {
                                // A device with no variables aborts the whole connection step,
                                // including any devices after it.
                                MessageBox.Show("OPC服务器下未添加数据项!");
                                return false;
                            }

                            foreach (Variable v in dev.AllVarList)
                            {
                                // nCounter doubles as the OPC client handle. It is the item's
                                // index in itemDefs and in results. OnDataArrivedMessage matches
                                // HandleClient against it, and WriteToOPC uses it to index
                                // handlesSrv. Variables in other lists use nCounter differently:
                                // as a tick count, or as the 0/99 and 0/66 latch state.
                                v.nCounter =(uint) i;

                                OPCItemDef itemDef = new OPCItemDef(v.Addr, true, i, VarEnum.VT_EMPTY);
                                itemDefs[i] = itemDef;
                                //实体化一个itemDef
                                i++;
                            }
                            driver.theGrp.AddItems(itemDefs, out results);

                            if (results == null)
                            {
                                MessageBox.Show("OPC添加项错误1!");
                                return false;
                            }
                            foreach (Variable v in dev.AllVarList)
                            {
                                // results is in the same order as itemDefs, so nCounter indexes
                                // both the result and handlesSrv.
                                if (OPC.Common.HRESULTS.Failed(results[v.nCounter].Error))
                                {
                                    MessageBox.Show("OPC添加项错误2!");
                                    driver.theGrp.Remove(true);//移除组
                                    driver.theSrv.Disconnect();	//断开连接
                                    return false;
                                }
                                // The canonical type reported by the server sets Valuetype.
                                // Valuetype decides later whether a value is read as bool or as a
                                // number.
                                v.Valuetype = VT2TypeCode(results[v.nCounter].CanonicalDataType);
                                driver.handlesSrv[v.nCounter] = results[v.nCounter].HandleServer;
                            }

                            driver.theGrp.DataChanged += new DataChangeEventHandler(theGrp_DataChanged);//new一个datachanged事件到某方法
                        }
                    }
                }
                return true;
            }
            catch
            {
                MessageBox.Show("连接OPC驱动过程中发生错误!");
                return false;
            } 
        }

        private void theGrp_DataChanged(object sender, DataChangeEventArgs e)
        {
            // The OPC wrapper raises DataChanged off the UI thread. BeginInvoke queues the handler
            // onto the form's thread, where controls and the shared lists are touched.
            BeginInvoke(DataMessage, new object[] { sender, e });
        }

        // insert at my sql database.
        private void insert2DataBase(Variable var, Variable storeRule)
        {
            string sSQL = "insert into iscada(名称,参数值,时间,内容,描述,类型)values(?,?,?,?,?,?);";
            MySqlParameter[] sqlParameters = new MySqlParameter[6];
            sqlParameters[0] = new MySqlParameter("@名称", MySqlDbType.VarChar, 255);
            sqlParameters[0].Value = var.Name;
            sqlParameters[1] = new MySqlParameter("@参数值", MySqlDbType.VarChar, 50);
            if (var.Valuetype == TypeCode.Boolean)
            {
                // Boolean values are stored as 1 or 0 in the text column.
                if ( Convert.ToBoolean(var.Value))
                {
                    sqlParameters[1].Value = 1;
                }
                else
                {
                    sqlParameters[1].Value = 0;
                }
            }
            else
            {
                sqlParameters[1].Value = var.Value.ToString();
            }
            sqlParameters[2] = new MySqlParameter("@时间", MySqlDbType.VarChar, 50);
            sqlParameters[2].Value = var.DateStamp.ToString();

            sqlParameters[3] = new MySqlParameter("@内容", MySqlDbType.VarChar,255);
            sqlParameters[3].Value = storeRule.Varway;

            sqlParameters[4] = new MySqlParameter("@描述", MySqlDbType.VarChar, 255);
            sqlParameters[4].Value = storeRule.Description;

            sqlParameters[5] = new MySqlParameter("@类型", MySqlDbType.VarChar, 50);
            // Record type "1" marks a value row. Events use "2" and alarms "3", all in the same
            // iscada table.
            sqlParameters[5].Value = "1";

            MySqlCommand myCommand;

            try
            {
                if (connection.State == ConnectionState.Open)
                {
                    myCommand = new MySqlCommand(sSQL, connection);
                    myCommand.Parameters.AddRange(sqlParameters);
                    myCommand.ExecuteNonQuery();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 通过接受数据库驱动变量改变事件，存储相应数据
        /// </summary>
        /// <param name="var"></param>
        private void var_OnDataBaseDataChange(Variable var)
        {
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("数据库设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                            // Database variables whose name contains the changed variable's name
                            // and whose Addr marks conditional storage store a row when their
                            // expression is true or nonzero.
                            if (v.Addr.Contains("条件存储"))
                            {
                                if (v.Name.Contains(var.Name))
                                {
                                    bool isParsed = express.Parse(v.Varway);

                                    if (isParsed)
                                    {
                                        bool isEvaluated = false;
                                        
                                        object exprResult = express.Evaluate(out isEvaluated);
                                        if (isEvaluated)
                                        {
                                            if (exprResult is bool)
                                            {
                                                if (Convert.ToBoolean(exprResult))
                                                {
                                                    insert2DataBase(var, v);
                                                }                                
                                            }
                                            else
                                            {
                                                decimal d;

                                                if (decimal.TryParse(Convert.ToString(exprResult), out d))
                                                {
                                                    if (Convert.ToDecimal(exprResult) != 0)
                                                    {
                                                        insert2DataBase(var, v);
                                                    }
                                                }         
                                            }
                                        }
                                    }
                                }
                            }
                            else if (v.Addr.Contains("变化存储"))
                            {
                                if (v.Name.Contains(var.Name))
                                {
                                    if (v.Varway == "" || v.Varway == " ")
                                    {
                                        // Only changes are stored. OldValue is updated just before
                                        // inserting, so the next comparison is against the last
                                        // stored value.
                                        if (!object.Equals(var.OldValue, var.Value))
                                        {
                                            var.OldValue = var.Value;
                                            insert2DataBase(var, v);

                                        }
                                    }
                                    //增加阀值
                                    else
                                    {

                                        Regex rex = new Regex("^[-+]?[0-9]+[.]?[0-9]*([eE][-+]?[0-9]+)?$");
                                        Match ma = rex.Match(v.Varway);
                                        if (ma.Success)
                                        {
                                            // Threshold storage. With Varway "0.5", a change from
                                            // 10 to 10.6 is stored, but 10 to 10.4 is not. The
                                            // comparison is always against the last stored value,
                                            // not the previous sample.
                                            if (Math.Abs(Convert.ToSingle(var.Value) - Convert.ToSingle(var.OldValue)) > Convert.ToSingle(v.Varway))
                                            {
                                                var.OldValue = var.Value;
                                                insert2DataBase(var, v);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
          
        }
        private bool DealEvent(string sEvent)
        {
            // Event strings take the form "#type#content#value#" or "#type#content#". For example,
            // "#设置变量值#Tank1#5#" sets Tank1 to "5". Any text after the last '#' makes the string
            // invalid and returns false.
            string unparsed = sEvent;
            if (unparsed == "") return false;
            sEventType = "";
            sEventContent = "";
            sEventValue = "";

            int nPos;
            if (unparsed.Length > 0)
            {
                nPos = unparsed.IndexOf('#');
                // The string must start with '#'. Otherwise it is rejected.
                if (nPos == 0)
                {
                    unparsed = unparsed.Remove(0, 1);
                    nPos = unparsed.IndexOf('#');
                    if (nPos > 0)
                    {
                        sEventType = unparsed.Substring(0, nPos);
                        unparsed = unparsed.Remove(0, nPos + 1);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                nPos = unparsed.IndexOf('#');
                if (nPos > 0)
                {
                    sEventContent = unparsed.Substring(0, nPos);
                    unparsed = unparsed.Remove(0, nPos + 1);
                }
                else
                {
                    return false;
                }

                // An empty remainder means the event has no value part.
                if (unparsed != "")
                {
                    nPos = unparsed.IndexOf('#');
                    if (nPos > 0)
                    {
                        sEventValue = unparsed.Substring(0, nPos);
                        unparsed = unparsed.Remove(0, nPos + 1);
                        if (unparsed != "")
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    sEventValue = "";
                }
            }

            // The copy of this event that Event_Thread works on.
            string[] ev = new string[] { sEventType, sEventContent, sEventValue };
            switch (sEventType)
            {
                case "打开画面":

                    foreach (EditForm f in editFormList)
                    {
                        if (sEventContent.Equals(f.Text))
                        {
                            m_editWindow = f;
                            m_editWindow.Show();
                            m_editWindow.BringToFront();

                            break;
                        }
                    }

                    break;
                case "设置变量值":

                    // Launching and playing run on a separate thread so the UI thread does not
                    // wait. Opening a screen and setting a variable stay on the UI thread: the one
                    // shows a form, the other writes the variables and the OPC group that the
                    // timers and the DataChanged handler use there.
                    Event_Thread(ev);
                    break;

                case "执行程序":

                    Thread threadapp = new Thread(new ParameterizedThreadStart(Event_Thread));
                    threadapp.Start(ev);
                    break;

                case "播放声音":

                    Thread thsound = new Thread(new ParameterizedThreadStart(Event_Thread));
                    thsound.Start(ev);
                    break;
            }
            return true;
        }
        /// <summary>
        /// The event DealEvent parsed last. Event_Thread is handed its own copy of them, so a
        /// second DealEvent call does not change what an earlier thread acts on.
        /// </summary>
        private string sEventType = "";
        private string sEventContent = "";
        private string sEventValue = "";

        //执行事件处理函数线程
        private void Event_Thread(object state)
        {
            // The event's type, content and value as DealEvent parsed them.
            string[] ev = (string[])state;
            string sEventType = ev[0], sEventContent = ev[1], sEventValue = ev[2];
            switch (sEventType)
            {
                case "打开画面":

                    break;
                case "设置变量值":

                    //在专案区寻找该变量
                    foreach (virtualForm service in DeviceFormList)
                    {
                        foreach (DeviceManage dev in service.DeviceList)
                        {
                            foreach (Variable v in dev.AllVarList)
                            {
                                if (v.Name.Equals(sEventContent))
                                {
                                    if (sEventValue != "")
                                    {
                                        // The value is stored as a string and also written to the
                                        // server when the device's name marks it as an OPC device.
                                        // The search stops at the first matching variable that has
                                        // a value to write.
                                        v.Value = sEventValue;
                                        if (dev.DeviceName.Contains("OPC设备"))
                                        {
                                            WriteToOPC(v, dev, sEventValue);
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case "执行程序":
                    if (sEventContent != "")
                    {
                        // nShowCmd 1 opens the launched program's window normally.
                        WinExec(sEventContent, 1);
                    }
                    break;

                case "播放声音":
                    if (sEventContent != "")
                    {
                        // SND_FILENAME with SND_ASYNC: the content is a file
                        // path, and the call returns without waiting for playback.
                        PlaySound(sEventContent, 0, SND_FILENAME | SND_ASYNC);
                    }
                    break;
            }
        } 


        // write to OPC server
        private bool WriteToOPC(Variable v, DeviceManage dev, string newValue)
        {
            int WriteCount;
            int[] errors;

            // A variable with mbUse set is never written to the server.
            if (v.mbUse)
                return false;
            
                foreach (OPCDriver driver in OPCList)
                {
                    if (driver.DriverName == dev.DeviceName)
                    {
                        object[] values = new object[1];//new一个写入的值的数据
                        values[0] = newValue; //给数据赋值      
                        int[] serverHandles = new int[1];
                        // Server handle for this item, looked up by the client index stored in
                        // nCounter.
                        serverHandles[0] = driver.handlesSrv[v.nCounter];

                        return driver.theGrp.Write(serverHandles, values, driver.transactionID, out WriteCount, out errors);
                    }
                    
                }
                
            return false;
        }

        // inset or delete the event and alarm dataBase record.
        private void var_OnEventDataBaseChange(Variable var,bool hasOccurred)
        {
            string sSQL ;

            MySqlParameter[] sqlParameters;

            MySqlCommand myCommand;

            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("数据库设备"))
                {
                    sSQL = "insert into iscada(名称,参数值,时间,内容,描述,类型)values(?,?,?,?,?,?);";
                    sqlParameters = new MySqlParameter[6];
                    sqlParameters[0] = new MySqlParameter("@名称", MySqlDbType.VarChar, 255);
                    sqlParameters[0].Value = var.Name;
                    sqlParameters[1] = new MySqlParameter("@参数值", MySqlDbType.VarChar, 50);
                    sqlParameters[1].Value = var.Varway;
                    sqlParameters[2] = new MySqlParameter("@时间", MySqlDbType.VarChar, 50);
                    sqlParameters[2].Value = var.DateStamp.ToString();

                    if (hasOccurred)
                    {
                        sqlParameters[3] = new MySqlParameter("@内容", MySqlDbType.VarChar, 255);
                        sqlParameters[3].Value = var.Addr;
                    }
                    else
                    {
                        sqlParameters[3] = new MySqlParameter("@内容", MySqlDbType.VarChar, 255);
                        sqlParameters[3].Value = var.sType;
                    }

                    if (hasOccurred)
                    {
                        sqlParameters[4] = new MySqlParameter("@描述", MySqlDbType.VarChar, 255);
                        sqlParameters[4].Value = "事件发生:" + var.Description;
                    }
                    else
                    {
                        sqlParameters[4] = new MySqlParameter("@描述", MySqlDbType.VarChar, 255);
                        sqlParameters[4].Value = "事件消失:" + var.Description;
                    }

                    sqlParameters[5] = new MySqlParameter("@类型", MySqlDbType.VarChar, 50);
                    sqlParameters[5].Value = "2";

                    try
                    {
                        if (connection.State == ConnectionState.Open)
                        {
                            myCommand = new MySqlCommand(sSQL, connection);
                            myCommand.Parameters.AddRange(sqlParameters);
                            myCommand.ExecuteNonQuery();

                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        private void var_OnVirEventDataChange(Variable var)
        {
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("事件设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                            // Only event definitions whose expression text contains the changed
                            // variable's name are re-evaluated.
                            if (v.Varway.Contains(var.Name))
                            {
                                bool isParsed = express.Parse(v.Varway);

                                if (isParsed)
                                {
                                    bool isEvaluated = false;
                                    object exprResult = express.Evaluate(out isEvaluated);
                                    if (isEvaluated)
                                    {
                                        if (exprResult is bool)
                                        {
                                            if (Convert.ToBoolean(exprResult))
                                            {
                                                // nCounter latches the event state. 0 means inactive
                                                // and 99 means active. The Addr action fires only on
                                                // the false→true edge, and the sType action only on
                                                // true→false. Repeated evaluations with the same
                                                // result therefore do not fire again.
                                                if (v.nCounter == 0)
                                                {
                                                    DealEvent(v.Addr);
                                                    v.nCounter = 99;
                                                    v.Value = exprResult;
                                                    v.DateStamp = DateTime.Now;
                                                    var_OnEventDataBaseChange(v, true);
                                                }
                                            }

                                            else
                                            {
                                                if (v.nCounter == 99)
                                                {
                                                    v.nCounter = 0;
                                                    DealEvent(v.sType);
                                                    v.Value = exprResult;
                                                    v.DateStamp = DateTime.Now;
                                                    var_OnEventDataBaseChange(v, false);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            decimal dr;
                                            if (decimal.TryParse(Convert.ToString(exprResult), out dr))
                                            {
                                                if (Convert.ToDecimal(exprResult) != 0)
                                                {
                                                    if (v.nCounter == 0)
                                                    {
                                                        DealEvent(v.Addr);
                                                        v.nCounter = 99;
                                                        v.Value = exprResult;
                                                        v.DateStamp = DateTime.Now;
                                                        var_OnEventDataBaseChange(v, true);
                                                    }
                                                }
                                                else
                                                {
                                                    if (v.nCounter == 99)
                                                    {
                                                        v.nCounter = 0;

                                                        DealEvent(v.sType);
                                                        v.Value = exprResult;
                                                        v.DateStamp = DateTime.Now;
                                                        var_OnEventDataBaseChange(v, false);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// 通过接受驱动变量改变事件，改变显示屏中相应图素的属性
        /// 当变量的数值有改变时，判断显示屏中有哪些屏幕元素引用了这个变量,有引用该变量的图素则相应更改
        /// </summary>
        /// <param name="var"></param>
        private void var_OnVirDataChanged(Variable var)
        {
            // Locks on the variable object so that two updates of the same variable do not
            // interleave. A conversion error skips only the control it happened on, so the
            // remaining controls and alarm rows still get this change.
            Monitor.Enter(var);

            try
            {
   
            foreach (EditForm f in editFormList)
            {
                //逐屏幕存放多组值
                int nPanelCount = f.Controls[0].Controls.Count;
                for (int t = 0; t < nPanelCount; t++)
                {
                    Control ctrl = f.Controls[0].Controls[t];
                    Type type = ctrl.GetType();
                    try
                    {
                    switch (type.Name)
                    {
                        case "TextBox":
                            TextBox tb = (TextBox)ctrl;
                            if (tb.bHaveAction)
                            {
                                //用户添加扩展属性表中的属性
                                if (tb.textName != null)
                                {
                                    if (tb.textName.Equals(var.Name))
                                    {
                                        // Values with no '.' in their text go through the
                                        // control's Format string. Values with a decimal point are
                                        // shown as they are, so Format only shapes integers and
                                        // other non-decimal text.
                                        if (var.Value.ToString().IndexOf('.') < 0)
                                        {
                                            tb.Text = string.Format(tb.Format, var.Value);
                                        }
                                        else
                                        {
                                            tb.Text = var.Value.ToString();
                                        }
                                    }
                                    else if (tb.textName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.textName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                tb.Text = exprValue.ToString();
                                            }
                                            else
                                            {
                                                if (exprValue.ToString().IndexOf('.') < 0)
                                                {
                                                    tb.Text = string.Format(tb.Format, exprValue);
                                                }
                                                else
                                                {
                                                    tb.Text = exprValue.ToString();
                                                }
                                            }
                                        }
                                    }
                                }

                                if (tb.xName != null)
                                {
                                    if (tb.xName.Equals(var.Name))
                                    {
                                        tb.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (tb.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.xName);
                                        if (exprValue != null)
                                        {
                                            // Boolean results are ignored for position and size.
                                            // Only numeric results move or resize the control.
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                tb.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (tb.yName != null)
                                {
                                    if (tb.yName.Equals(var.Name))
                                    {
                                        tb.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (tb.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                tb.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (tb.widthName != null)
                                {
                                    if (tb.widthName.Equals(var.Name))
                                    {
                                        tb.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (tb.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                tb.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (tb.heightName != null)
                                {
                                    if (tb.heightName.Equals(var.Name))
                                    {
                                        tb.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (tb.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                tb.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (tb.visibleName != null)
                                {
                                    //因为visiblename是布尔型表达式
                                    if (tb.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            tb.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            // Non-boolean values count as true when nonzero.
                                            // Convert.ToDecimal throws on non-numeric text, which
                                            // ends the update through the catch.
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            tb.isVisible = isOn;
                                        }

                                    }
                                    else if (tb.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                tb.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                tb.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (tb.FillColorName != null)
                                {
                                    if (tb.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            // True shows newFillColor. False returns to
                                            // oldFillColor, which OpenOneForm sets to the
                                            // control's designed colour.
                                            if (isOn)
                                            {
                                                tb.BackColor = tb.newFillColor;
                                            }
                                            else
                                            {
                                                tb.BackColor = tb.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                tb.BackColor = tb.newFillColor;
                                            }
                                            else
                                            {
                                                tb.BackColor = tb.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (tb.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tb.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    tb.BackColor = tb.newFillColor;
                                                }
                                                else
                                                {
                                                    tb.BackColor = tb.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    tb.BackColor = tb.newFillColor;
                                                }
                                                else
                                                {
                                                    tb.BackColor = tb.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "RichTextBox":
                            RichTextBox rtb = (RichTextBox)ctrl;
                            if (rtb.bHaveAction)
                            {
                                if (rtb.textName != null)
                                {
                                    if (rtb.textName.Equals(var.Name))
                                    {
                                        if (var.Value.ToString().IndexOf('.') < 0)
                                        {
                                            rtb.Text = string.Format(rtb.Format, var.Value);
                                        }
                                        else
                                        {
                                            rtb.Text = var.Value.ToString();
                                        }
                                    }
                                    else if (rtb.textName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.textName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                rtb.Text = exprValue.ToString();
                                            }
                                            else
                                            {
                                                if (exprValue.ToString().IndexOf('.') < 0)
                                                {
                                                    rtb.Text = string.Format(rtb.Format, exprValue);
                                                }
                                                else
                                                {
                                                    rtb.Text = exprValue.ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                                if (rtb.xName != null)
                                {
                                    if (rtb.xName.Equals(var.Name))
                                    {
                                        rtb.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (rtb.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rtb.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (rtb.yName != null)
                                {
                                    if (rtb.yName.Equals(var.Name))
                                    {
                                        rtb.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (rtb.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rtb.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (rtb.widthName != null)
                                {
                                    if (rtb.widthName.Equals(var.Name))
                                    {
                                        rtb.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (rtb.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rtb.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (rtb.heightName != null)
                                {
                                    if (rtb.heightName.Equals(var.Name))
                                    {
                                        rtb.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (rtb.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rtb.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (rtb.visibleName != null)
                                {
                                    //因为visiblename是布尔型表达式
                                    if (rtb.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            rtb.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            rtb.isVisible = isOn;
                                        }

                                    }
                                    else if (rtb.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                rtb.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                rtb.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (rtb.FillColorName != null)
                                {
                                    if (rtb.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                rtb.BackColor = rtb.newFillColor;
                                            }
                                            else
                                            {
                                                rtb.BackColor = rtb.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                rtb.BackColor = rtb.newFillColor;
                                            }
                                            else
                                            {
                                                rtb.BackColor = rtb.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (rtb.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rtb.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    rtb.BackColor = rtb.newFillColor;
                                                }
                                                else
                                                {
                                                    rtb.BackColor = rtb.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    rtb.BackColor = rtb.newFillColor;
                                                }
                                                else
                                                {
                                                    rtb.BackColor = rtb.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Button":
                            Button btn = (Button)ctrl;
                            if (btn.bHaveAction)
                            {
                                if (btn.textName != null)
                                {
                                    if (btn.textName.Equals(var.Name))
                                    {
                                        if (var.Value.ToString().IndexOf('.') < 0)
                                        {
                                            btn.Text = string.Format(btn.Format, var.Value);
                                        }
                                        else
                                        {
                                            btn.Text = var.Value.ToString();
                                        }
                                    }
                                    else if (btn.textName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.textName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                btn.Text = exprValue.ToString();
                                            }
                                            else
                                            {
                                                if (exprValue.ToString().IndexOf('.') < 0)
                                                {
                                                    btn.Text = string.Format(btn.Format, exprValue);
                                                }
                                                else
                                                {
                                                    btn.Text = exprValue.ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                                if (btn.xName != null)
                                {
                                    if (btn.xName.Equals(var.Name))
                                    {
                                        btn.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (btn.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                btn.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (btn.yName != null)
                                {
                                    if (btn.yName.Equals(var.Name))
                                    {
                                        btn.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (btn.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                btn.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (btn.widthName != null)
                                {
                                    if (btn.widthName.Equals(var.Name))
                                    {
                                        btn.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (btn.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                btn.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (btn.heightName != null)
                                {
                                    if (btn.heightName.Equals(var.Name))
                                    {
                                        btn.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (btn.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                btn.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (btn.visibleName != null)
                                {
                                    if (btn.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            btn.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            btn.isVisible = isOn;
                                        }

                                    }
                                    else if (btn.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                btn.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                btn.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (btn.FillColorName != null)
                                {
                                    if (btn.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                btn.BackColor = btn.newFillColor;
                                            }
                                            else
                                            {
                                                btn.BackColor = btn.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                btn.BackColor = btn.newFillColor;
                                            }
                                            else
                                            {
                                                btn.BackColor = btn.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (btn.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(btn.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    btn.BackColor = btn.newFillColor;
                                                }
                                                else
                                                {
                                                    btn.BackColor = btn.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    btn.BackColor = btn.newFillColor;
                                                }
                                                else
                                                {
                                                    btn.BackColor = btn.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            break;

                        case "Lable":
                            Lable lb = (Lable)ctrl;
                            if (lb.bHaveAction)
                            {
                                if (lb.textName != null)
                                {
                                    if (lb.textName.Equals(var.Name))
                                    {
                                        if (var.Value.ToString().IndexOf('.') < 0)
                                        {
                                            lb.Text = string.Format(lb.Format, var.Value);
                                        }
                                        else
                                        {
                                            lb.Text = var.Value.ToString();
                                        }
                                    }
                                    else if (lb.textName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.textName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                lb.Text = exprValue.ToString();
                                            }
                                            else
                                            {
                                                if (exprValue.ToString().IndexOf('.') < 0)
                                                {
                                                    lb.Text = string.Format(lb.Format, exprValue);
                                                }
                                                else
                                                {
                                                    lb.Text = exprValue.ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                                if (lb.xName != null)
                                {
                                    if (lb.xName.Equals(var.Name))
                                    {
                                        lb.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (lb.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lb.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (lb.yName != null)
                                {
                                    if (lb.yName.Equals(var.Name))
                                    {
                                        lb.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (lb.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lb.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (lb.widthName != null)
                                {
                                    if (lb.widthName.Equals(var.Name))
                                    {
                                        lb.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (lb.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lb.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (lb.heightName != null)
                                {
                                    if (lb.heightName.Equals(var.Name))
                                    {
                                        lb.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (lb.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lb.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (lb.visibleName != null)
                                {
                                    if (lb.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            lb.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            lb.isVisible = isOn;
                                        }

                                    }
                                    else if (lb.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                lb.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                lb.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (lb.FillColorName != null)
                                {
                                    if (lb.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                lb.BackColor = lb.newFillColor;
                                            }
                                            else
                                            {
                                                lb.BackColor = lb.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                lb.BackColor = lb.newFillColor;
                                            }
                                            else
                                            {
                                                lb.BackColor = lb.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (lb.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lb.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    lb.BackColor = lb.newFillColor;
                                                }
                                                else
                                                {
                                                    lb.BackColor = lb.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    lb.BackColor = lb.newFillColor;
                                                }
                                                else
                                                {
                                                    lb.BackColor = lb.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "PictureBox":
                            PictureBox pb = (PictureBox)ctrl;
                            if (pb.bHaveAction)
                            {
                                if (pb.xName != null)
                                {
                                    if (pb.xName.Equals(var.Name))
                                    {
                                        pb.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (pb.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pb.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pb.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (pb.yName != null)
                                {
                                    if (pb.yName.Equals(var.Name))
                                    {
                                        pb.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (pb.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pb.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pb.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (pb.widthName != null)
                                {
                                    if (pb.widthName.Equals(var.Name))
                                    {
                                        pb.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (pb.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pb.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pb.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (pb.heightName != null)
                                {
                                    if (pb.heightName.Equals(var.Name))
                                    {
                                        pb.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (pb.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pb.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pb.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (pb.visibleName != null)
                                {
                                    if (pb.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            pb.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            pb.isVisible = isOn;
                                        }

                                    }
                                    else if (pb.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pb.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                pb.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                pb.isVisible = isOn;
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Lines":
                            Lines lin = (Lines)ctrl;
                            if (lin.bHaveAction)
                            {
                                if (lin.xName != null)
                                {
                                    if (lin.xName.Equals(var.Name))
                                    {
                                        lin.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (lin.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lin.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (lin.yName != null)
                                {
                                    if (lin.yName.Equals(var.Name))
                                    {
                                        lin.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (lin.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lin.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (lin.widthName != null)
                                {
                                    if (lin.widthName.Equals(var.Name))
                                    {
                                        lin.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (lin.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lin.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    //改变大小要重载
                                    lin.Invalidate();
                                }
                                if (lin.heightName != null)
                                {
                                    if (lin.heightName.Equals(var.Name))
                                    {
                                        lin.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (lin.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                lin.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    //改变大小要重载
                                    lin.Invalidate();
                                }

                                if (lin.visibleName != null)
                                {
                                    if (lin.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            lin.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            lin.isVisible = isOn;
                                        }

                                    }
                                    else if (lin.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                lin.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                lin.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (lin.FillColorName != null)
                                {
                                    if (lin.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                lin.LineColor = lin.newFillColor;
                                            }
                                            else
                                            {
                                                lin.LineColor = lin.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                lin.LineColor = lin.newFillColor;
                                            }
                                            else
                                            {
                                                lin.LineColor = lin.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (lin.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(lin.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    lin.LineColor = lin.newFillColor;
                                                }
                                                else
                                                {
                                                    lin.LineColor = lin.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    lin.LineColor = lin.newFillColor;
                                                }
                                                else
                                                {
                                                    lin.LineColor = lin.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Bezier":
                            Bezier bez = (Bezier)ctrl;
                            if (bez.bHaveAction)
                            {
                                if (bez.xName != null)
                                {
                                    if (bez.xName.Equals(var.Name))
                                    {
                                        bez.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (bez.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                bez.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (bez.yName != null)
                                {
                                    if (bez.yName.Equals(var.Name))
                                    {
                                        bez.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (bez.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                bez.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (bez.widthName != null)
                                {
                                    if (bez.widthName.Equals(var.Name))
                                    {
                                        bez.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (bez.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                bez.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    bez.Invalidate();
                                }
                                if (bez.heightName != null)
                                {
                                    if (bez.heightName.Equals(var.Name))
                                    {
                                        bez.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (bez.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                bez.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    bez.Invalidate();
                                }

                                if (bez.visibleName != null)
                                {
                                    if (bez.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bez.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            bez.isVisible = isOn;
                                        }

                                    }
                                    else if (bez.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bez.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                bez.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (bez.FillColorName != null)
                                {
                                    if (bez.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                bez.LineColor = bez.newFillColor;
                                            }
                                            else
                                            {
                                                bez.LineColor = bez.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                bez.LineColor = bez.newFillColor;
                                            }
                                            else
                                            {
                                                bez.LineColor = bez.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (bez.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(bez.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    bez.LineColor = bez.newFillColor;
                                                }
                                                else
                                                {
                                                    bez.LineColor = bez.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    bez.LineColor = bez.newFillColor;
                                                }
                                                else
                                                {
                                                    bez.LineColor = bez.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Arc":
                            Arc arc = (Arc)ctrl;
                            if (arc.bHaveAction)
                            {
                                if (arc.xName != null)
                                {
                                    if (arc.xName.Equals(var.Name))
                                    {
                                        arc.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (arc.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                arc.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (arc.yName != null)
                                {
                                    if (arc.yName.Equals(var.Name))
                                    {
                                        arc.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (arc.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                arc.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (arc.widthName != null)
                                {
                                    if (arc.widthName.Equals(var.Name))
                                    {
                                        arc.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (arc.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                arc.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    arc.Invalidate();
                                }
                                if (arc.heightName != null)
                                {
                                    if (arc.heightName.Equals(var.Name))
                                    {
                                        arc.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (arc.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                arc.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    arc.Invalidate();
                                }

                                if (arc.visibleName != null)
                                {
                                    if (arc.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            arc.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            arc.isVisible = isOn;
                                        }

                                    }
                                    else if (arc.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                arc.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                arc.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (arc.FillColorName != null)
                                {
                                    if (arc.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                arc.LineColor = arc.newFillColor;
                                            }
                                            else
                                            {
                                                arc.LineColor = arc.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                arc.LineColor = arc.newFillColor;
                                            }
                                            else
                                            {
                                                arc.LineColor = arc.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (arc.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(arc.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    arc.LineColor = arc.newFillColor;
                                                }
                                                else
                                                {
                                                    arc.LineColor = arc.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    arc.LineColor = arc.newFillColor;
                                                }
                                                else
                                                {
                                                    arc.LineColor = arc.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            break;
                        case "Pie":
                            Pie pie = (Pie)ctrl;
                            if (pie.bHaveAction)
                            {
                                if (pie.xName != null)
                                {
                                    if (pie.xName.Equals(var.Name))
                                    {
                                        pie.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (pie.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pie.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (pie.yName != null)
                                {
                                    if (pie.yName.Equals(var.Name))
                                    {
                                        pie.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (pie.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pie.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (pie.widthName != null)
                                {
                                    if (pie.widthName.Equals(var.Name))
                                    {
                                        pie.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (pie.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pie.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    pie.Invalidate();
                                }
                                if (pie.heightName != null)
                                {
                                    if (pie.heightName.Equals(var.Name))
                                    {
                                        pie.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (pie.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pie.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    pie.Invalidate();
                                }

                                if (pie.visibleName != null)
                                {
                                    if (pie.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            pie.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            pie.isVisible = isOn;
                                        }

                                    }
                                    else if (pie.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                pie.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                pie.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (pie.angleName != null)
                                {
                                    if (pie.angleName.Equals(var.Name))
                                    {
                                        // SweepAngle follows the variable in degrees, so a value
                                        // of 90 draws a quarter pie.
                                        pie.SweepAngle = Convert.ToSingle(var.Value);
                                    }
                                    else if (pie.angleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.angleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pie.SweepAngle = Convert.ToSingle(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (pie.FillColorName != null)
                                {
                                    if (pie.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                pie.FillColor = pie.newFillColor;
                                            }
                                            else
                                            {
                                                pie.FillColor = pie.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                pie.FillColor = pie.newFillColor;
                                            }
                                            else
                                            {
                                                pie.FillColor = pie.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (pie.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pie.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    pie.FillColor = pie.newFillColor;
                                                }
                                                else
                                                {
                                                    pie.FillColor = pie.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    pie.FillColor = pie.newFillColor;
                                                }
                                                else
                                                {
                                                    pie.FillColor = pie.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            break;

                        case "Polygon":
                            Polygon pol = (Polygon)ctrl;
                            if (pol.bHaveAction)
                            {
                                if (pol.xName != null)
                                {
                                    if (pol.xName.Equals(var.Name))
                                    {
                                        pol.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (pol.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pol.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (pol.yName != null)
                                {
                                    if (pol.yName.Equals(var.Name))
                                    {
                                        pol.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (pol.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pol.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (pol.widthName != null)
                                {
                                    if (pol.widthName.Equals(var.Name))
                                    {
                                        pol.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (pol.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pol.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    pol.Invalidate();
                                }
                                if (pol.heightName != null)
                                {
                                    if (pol.heightName.Equals(var.Name))
                                    {
                                        pol.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (pol.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                pol.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    pol.Invalidate();
                                }

                                if (pol.visibleName != null)
                                {
                                    if (pol.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            pol.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            pol.isVisible = isOn;
                                        }

                                    }
                                    else if (pol.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                pol.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                pol.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (pol.FillColorName != null)
                                {
                                    if (pol.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                pol.FillColor = pol.newFillColor;
                                            }
                                            else
                                            {
                                                pol.FillColor = pol.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                pol.FillColor = pol.newFillColor;
                                            }
                                            else
                                            {
                                                pol.FillColor = pol.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (pol.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(pol.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    pol.FillColor = pol.newFillColor;
                                                }
                                                else
                                                {
                                                    pol.FillColor = pol.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    pol.FillColor = pol.newFillColor;
                                                }
                                                else
                                                {
                                                    pol.FillColor = pol.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Ellipse":
                            Ellipse ell = (Ellipse)ctrl;
                            if (ell.bHaveAction)
                            {
                                if (ell.xName != null)
                                {
                                    if (ell.xName.Equals(var.Name))
                                    {
                                        ell.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (ell.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                ell.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (ell.yName != null)
                                {
                                    if (ell.yName.Equals(var.Name))
                                    {
                                        ell.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (ell.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                ell.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (ell.widthName != null)
                                {
                                    if (ell.widthName.Equals(var.Name))
                                    {
                                        ell.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (ell.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                ell.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    ell.Invalidate();
                                }
                                if (ell.heightName != null)
                                {
                                    if (ell.heightName.Equals(var.Name))
                                    {
                                        ell.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (ell.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                ell.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    ell.Invalidate();
                                }

                                if (ell.visibleName != null)
                                {
                                    if (ell.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            ell.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            ell.isVisible = isOn;
                                        }

                                    }
                                    else if (ell.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                ell.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                ell.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (ell.FillColorName != null)
                                {
                                    if (ell.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                ell.FillColor = ell.newFillColor;
                                            }
                                            else
                                            {
                                                ell.FillColor = ell.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                ell.FillColor = ell.newFillColor;
                                            }
                                            else
                                            {
                                                ell.FillColor = ell.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (ell.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(ell.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    ell.FillColor = ell.newFillColor;
                                                }
                                                else
                                                {
                                                    ell.FillColor = ell.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    ell.FillColor = ell.newFillColor;
                                                }
                                                else
                                                {
                                                    ell.FillColor = ell.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Rectangles":
                            Rectangles rec = (Rectangles)ctrl;
                            if (rec.bHaveAction)
                            {
                                if (rec.xName != null)
                                {
                                    if (rec.xName.Equals(var.Name))
                                    {
                                        rec.Left = Convert.ToInt32(var.Value);
                                    }
                                    else if (rec.xName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.xName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rec.Left = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }
                                if (rec.yName != null)
                                {
                                    if (rec.yName.Equals(var.Name))
                                    {
                                        rec.Top = Convert.ToInt32(var.Value);
                                    }
                                    else if (rec.yName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.yName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rec.Top = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                }

                                if (rec.widthName != null)
                                {
                                    if (rec.widthName.Equals(var.Name))
                                    {
                                        rec.Width = Convert.ToInt32(var.Value);
                                    }
                                    else if (rec.widthName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.widthName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rec.Width = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    rec.Invalidate();
                                }
                                if (rec.heightName != null)
                                {
                                    if (rec.heightName.Equals(var.Name))
                                    {
                                        rec.Height = Convert.ToInt32(var.Value);
                                    }
                                    else if (rec.heightName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.heightName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rec.Height = Convert.ToInt32(exprValue);
                                            }
                                        }
                                    }
                                    rec.Invalidate();
                                }

                                if (rec.visibleName != null)
                                {
                                    if (rec.visibleName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            rec.isVisible = Convert.ToBoolean(var.Value);
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            rec.isVisible = isOn;
                                        }

                                    }
                                    else if (rec.visibleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.visibleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                rec.isVisible = Convert.ToBoolean(exprValue);
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                rec.isVisible = isOn;
                                            }
                                        }
                                    }
                                }

                                if (rec.FillColorName != null)
                                {
                                    if (rec.FillColorName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                rec.FillColor = rec.newFillColor;
                                            }
                                            else
                                            {
                                                rec.FillColor = rec.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                rec.FillColor = rec.newFillColor;
                                            }
                                            else
                                            {
                                                rec.FillColor = rec.oldFillColor;
                                            }
                                        }

                                    }
                                    else if (rec.FillColorName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rec.FillColorName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    rec.FillColor = rec.newFillColor;
                                                }
                                                else
                                                {
                                                    rec.FillColor = rec.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    rec.FillColor = rec.newFillColor;
                                                }
                                                else
                                                {
                                                    rec.FillColor = rec.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "RotaryImage":
                            RotaryImage rio = (RotaryImage)ctrl;                          
                            if (rio.bHaveAction)
                            {
                                if (rio.rotateName != null)
                                {
                                    if (rio.rotateName.Equals(var.Name))
                                    {
                                        // The bound value sets the rotation angle.
                                        rio.angle = Convert.ToSingle(var.Value);
                                    }
                                    else if (rio.rotateName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(rio.rotateName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                rio.angle = Convert.ToSingle(exprValue);
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case "Switch":
                            Switch sw = (Switch)ctrl;
                            if (sw.bHaveAction)
                            {
                                if (sw.LinkName != null)
                                {

                                }
                            }

                            break;

                        case "Led":
                            Led led = (Led)ctrl;
                            if (led.bHaveAction)
                            {
                                if (led.LedName != null)
                                {
                                    if (led.LedName.Equals(var.Name))
                                    {
                                        if (var.Valuetype == TypeCode.Boolean)
                                        {
                                            bool isOn = Convert.ToBoolean(var.Value);
                                            if (isOn)
                                            {
                                                led.FillColor = led.newFillColor;
                                            }
                                            else
                                            {
                                                led.FillColor = led.oldFillColor;
                                            }
                                        }
                                        else
                                        {
                                            bool isOn = Convert.ToDecimal(var.Value) == 0 ? false : true;
                                            if (isOn)
                                            {
                                                led.FillColor = led.newFillColor;
                                            }
                                            else
                                            {
                                                led.FillColor = led.oldFillColor;
                                            }
                                        }
                                    }
                                    else if (led.LedName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(led.LedName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {
                                                bool isOn = Convert.ToBoolean(exprValue);
                                                if (isOn)
                                                {
                                                    led.FillColor = led.newFillColor;
                                                }
                                                else
                                                {
                                                    led.FillColor = led.oldFillColor;
                                                }
                                            }
                                            else
                                            {
                                                bool isOn = Convert.ToDecimal(exprValue) == 0 ? false : true;
                                                if (isOn)
                                                {
                                                    led.FillColor = led.newFillColor;
                                                }
                                                else
                                                {
                                                    led.FillColor = led.oldFillColor;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "Scale":
                            Scale scale = (Scale)ctrl;
                            if (scale.bHaveAction)
                            {
                                if (scale.ScaleName != null)
                                {
                                    if (scale.ScaleName.Equals(var.Name))
                                    {
                                        // Gauges ignore boolean values. They only take numbers.
                                        if (var.Value is bool)
                                        {
                                        }
                                        else
                                        {
                                            scale.Value = Convert.ToDouble(var.Value);
                                        }
                                    }
                                    else if (scale.ScaleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(scale.ScaleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                scale.Value = Convert.ToDouble(exprValue);
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "Meter":
                            Meter mer = (Meter)ctrl;
                            if (mer.bHaveAction)
                            {
                                if (mer.ScaleName != null)
                                {
                                    if (mer.ScaleName.Equals(var.Name))
                                    {
                                        if( var.Value is bool )
                                        {
                                        }
                                        else
                                        {
                                            mer.Value = Convert.ToDouble(var.Value);
                                        }
                                    }
                                    else if (mer.ScaleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(mer.ScaleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                mer.Value = Convert.ToDouble(exprValue);
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "Curve":
                            Curve curv = (Curve)ctrl;

                            if (curv.bHaveAction)
                            {
                                if (curv.ScaleName != null)
                                {
                                    if (curv.ScaleName.Equals(var.Name))
                                    {
                                        if (var.Value is bool)
                                        {
                                        }
                                        else
                                        {
                                            // Each change adds one point to the curve, so the
                                            // curve's spacing follows the update rate, not
                                            // wall-clock time.
                                            curv.AddPoint(Convert.ToSingle(var.Value));
                                        }
                                    }
                                    else if (curv.ScaleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(curv.ScaleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                curv.AddPoint(Convert.ToSingle(exprValue));
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "Temperature":
                            Temperature.Temperature tem = (Temperature.Temperature)ctrl;

                            if (tem.bHaveAction)
                            {
                                if (tem.ScaleName != null)
                                {
                                    if (tem.ScaleName.Equals(var.Name))
                                    {
                                        if (var.Value is bool)
                                        {
                                        }
                                        else
                                        {
                                            tem.Value = Convert.ToSingle(var.Value);
                                        }
                                    }
                                    else if (tem.ScaleName.Contains(var.Name))
                                    {
                                        object exprValue = ExpressValue(tem.ScaleName);
                                        if (exprValue != null)
                                        {
                                            if ((exprValue is bool))
                                            {

                                            }
                                            else
                                            {
                                                tem.Value = Convert.ToSingle(exprValue);
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "AlarmList":
                            AlarmList ala = (AlarmList)ctrl;
                            foreach (virtualForm service in DeviceFormList)
                            {
                                if (service.Text.Contains("报警设备"))
                                {
                                    foreach (DeviceManage dev in service.DeviceList)
                                    {
                                        foreach (Variable v in dev.AllVarList)
                                        {
                                            // Alarms are evaluated while the screens are updated,
                                            // once for every AlarmList control. With two AlarmList
                                            // controls, the alarm expressions are evaluated twice
                                            // per change, but the 0/66 latch still writes one row
                                            // per edge.
                                            if (v.Varway.Contains(var.Name))
                                            {
                                                bool isParsed = express.Parse(v.Varway);

                                                if (isParsed)
                                                {
                                                    bool isEvaluated = false;
                                                    object exprResult = express.Evaluate(out isEvaluated);
                                                    if (isEvaluated)
                                                    {
                                                        if (exprResult is bool)
                                                        {
                                                            bool isOn = Convert.ToBoolean(exprResult);
                                                            v.DateStamp = DateTime.Now;
                                                            // The alarm list gets an entry on every evaluation.
                                                            // The database row is written only on edges, with
                                                            // nCounter 0 = clear and 66 = active.
                                                            ala.AddToList(v.Addr,v.Name, v.DateStamp.ToString(), v.Description, v.sType, isOn);
                                                            if (isOn)
                                                            {
                                                                if (v.nCounter == 0)
                                                                {
                                                                    v.nCounter = 66;
                                                                    var_OnAlarmDataBaseChange(v, isOn);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (v.nCounter == 66)
                                                                {
                                                                    v.nCounter = 0;
                                                                    var_OnAlarmDataBaseChange(v, isOn);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            decimal dr;
                                                            if (decimal.TryParse(Convert.ToString(exprResult), out dr))
                                                            {
                                                                bool isOn = Convert.ToDecimal(exprResult) == 0 ? false : true;

                                                                v.DateStamp = DateTime.Now;
                                                                ala.AddToList(v.Addr, v.Name, v.DateStamp.ToString(), v.Description, v.sType, isOn);
                                                                if (isOn)
                                                                {
                                                                    if (v.nCounter == 0)
                                                                    {
                                                                        v.nCounter = 66;
                                                                        var_OnAlarmDataBaseChange(v, isOn);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (v.nCounter == 66)
                                                                    {
                                                                        v.nCounter = 0;
                                                                        var_OnAlarmDataBaseChange(v, isOn);
                                                                    }
                                                                }

                                                            }
                                                        }

                                                    }
                                                }

                                            }

                                        }
                                    }

                                }
                            }

                            break;

                         default:
                            break;
                         }//end switch
                    }
                    catch
                    {
                    }

                     }

               }     

            }
            catch
            {
                
            }
            Monitor.Exit(var);
        }
        public System.TypeCode VT2TypeCode(System.Runtime.InteropServices.VarEnum vevt)
        {
            switch (vevt)
            {
                case VarEnum.VT_I1: return System.TypeCode.SByte;
                case VarEnum.VT_I2: return System.TypeCode.Int16;
                case VarEnum.VT_I4: return System.TypeCode.Int32;
                case VarEnum.VT_I8: return System.TypeCode.Int64;
                case VarEnum.VT_UI1: return System.TypeCode.Byte;
                case VarEnum.VT_UI2: return System.TypeCode.UInt16;
                case VarEnum.VT_UI4: return System.TypeCode.UInt32;
                case VarEnum.VT_UI8: return System.TypeCode.UInt64;
                case VarEnum.VT_R4: return System.TypeCode.Single;
                case VarEnum.VT_R8: return System.TypeCode.Double;
                case VarEnum.VT_BSTR: return System.TypeCode.String;
                case VarEnum.VT_BOOL: return System.TypeCode.Boolean;
                case VarEnum.VT_DATE: return System.TypeCode.DateTime;
                case VarEnum.VT_DECIMAL: return System.TypeCode.Decimal;
                // Currency values are mapped to Double.
                case VarEnum.VT_CY: return System.TypeCode.Double;
                default: return System.TypeCode.Object;
            }
        }

        // inset or delete the alarm dataBase record.
        private void var_OnAlarmDataBaseChange(Variable var, bool hasOccurred)
        {
            string sSQL ;

            MySqlParameter[] sqlParameters;

            MySqlCommand myCommand;

            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("数据库设备"))
                {
                    sSQL = "insert into iscada(名称,参数值,时间,内容,描述,类型)values(?,?,?,?,?,?);";
                    sqlParameters = new MySqlParameter[6];
                    sqlParameters[0] = new MySqlParameter("@名称", MySqlDbType.VarChar, 255);
                    sqlParameters[0].Value = var.Name;
                    sqlParameters[1] = new MySqlParameter("@参数值", MySqlDbType.VarChar, 50);
                    sqlParameters[1].Value = var.Varway;
                    sqlParameters[2] = new MySqlParameter("@时间", MySqlDbType.VarChar, 50);
                    sqlParameters[2].Value = var.DateStamp.ToString();

                    sqlParameters[3] = new MySqlParameter("@内容", MySqlDbType.VarChar, 255);
                    // The alarm ID and type are stored together in one text field.
                    sqlParameters[3].Value = "报警ID" + var.Addr + ":" + var.sType;

                    if (hasOccurred)
                    {
                        sqlParameters[4] = new MySqlParameter("@描述", MySqlDbType.VarChar, 255);
                        sqlParameters[4].Value = "报警发生:" + var.Description;
                    }
                    else
                    {
                        sqlParameters[4] = new MySqlParameter("@描述", MySqlDbType.VarChar, 255);
                        sqlParameters[4].Value = "报警消失:" + var.Description;
                    }

                    sqlParameters[5] = new MySqlParameter("@类型", MySqlDbType.VarChar, 50);
                    sqlParameters[5].Value = "3";

                    try
                    {
                        if (connection.State == ConnectionState.Open)
                        {
                            myCommand = new MySqlCommand(sSQL, connection);
                            myCommand.Parameters.AddRange(sqlParameters);
                            myCommand.ExecuteNonQuery();

                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        //inset or delete the dataBase record by timer.
        private void var_OnDataBaseTimerChange(Variable var)
        {
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("数据库设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                            
                            if (v.Addr.Contains("定时存储"))
                            {
                                if (v.Name.Contains(var.Name))
                                {
                                    if (v.Varway == "" || v.Varway == " ")
                                    {
                                        v.Varway = "1000";
                                      
                                    }
                                    else
                                    {

                                        Regex rex = new Regex("^[-+]?[0-9]+[.]?[0-9]*([eE][-+]?[0-9]+)?$");
                                        Match ma = rex.Match(v.Varway);
                                        if (ma.Success)
                                        {
                                            double time = Convert.ToDouble(v.Varway);
                                            v.nCounter++;
                                            // Timed storage counts 10 ms virTimer ticks, and
                                            // Varway holds the period in milliseconds. With Varway
                                            // "1000", a row is written on the 100th tick (100 × 10
                                            // ≥ 1000), about once a second. A decimal period that
                                            // passed the regex, such as "500.5", is read as well.
                                            if (v.nCounter * 10 >= time)
                                            {
                                                v.nCounter = 0;
                                                insert2DataBase(var, v);
                                            }

                                        }
                                    }
                                }                            
                            }
                        }
                    }
                }
            }
        }

        //虚拟设备的监控器
        private void virTimer_Tick(object sender, EventArgs e)
        {
            foreach (virtualForm service in DeviceFormList)
            {
                if (service.Text.Contains("虚拟设备")||service.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        foreach (Variable v in dev.AllVarList)
                        {
                           
                            // Timed storage is checked on every tick for both virtual and OPC
                            // variables, before the OPC skip below. Periodic logging therefore
                            // works for OPC tags too.
                            var_OnDataBaseTimerChange(v);
                            if (service.Text.Contains("OPC设备"))
                            {
                                continue;
                            }
                            v.nCounter++;
                            // MTime is in milliseconds and each tick is 10 ms. With MTime 500, the
                            // variable refreshes screens, events and storage on every 50th tick.
                            // OPC variables skip this step because their updates come from the
                            // server's DataChanged callback.
                            if ( v.nCounter*10 >= v.MTime)
                            {
                                v.nCounter = 0;
                                var_OnVirDataChanged(v);
                                var_OnVirEventDataChange(v);
                                var_OnDataBaseDataChange(v);
                            }

                        }
                    }
                }
            }
        }


        
        private void OpenSolution()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = "打开工程文件";
            fileDialog.InitialDirectory = "";
            fileDialog.FileName = "";
            fileDialog.Filter = "DALTEDOR Files (*.daltedor)|*.daltedor";//打开的工程文件以".daltedor"结尾

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)//选择是否是当前要打开的工程，true则是
            {
                String fileNameAndPath = fileDialog.FileName; //工程的绝对路径是完全路径
                myProjectFullName = fileNameAndPath;//myProjectFullName是全项目的工程名
                myProjectPath = new FileInfo(fileNameAndPath).DirectoryName;    //先截取fileNameAndPath的目录名称，再截取文件名 
                // The trailing separator lets screen, control and device file names be appended
                // directly.
                myProjectPath += "\\";  //在myProjectPath后加上"\\"，方便读取文件
                String projectName = new FileInfo(fileNameAndPath).Name; //截取projectName，截取fileNameAndPath的文件名称
                string _projectName = "";
                if (projectName.Contains(".daltedor"))//projectName里包含".daltedor"则执行截取
                {
                    // Removes the five characters of ".daltedor".
                    _projectName = projectName.Substring(0, projectName.Length - 5);//截取工程名，截掉".daltedor"
                    openTreeSolution(fileNameAndPath);

                    try//该try..catch，目的是读取启动画面名称    
                    {
                        string fileName = myProjectPath + "first.form";//从根目录下读取first.form的form文件内容
                        using (FileStream fs = new FileStream(fileName, FileMode.Open))//实例化fs
                        {
                            // The designer writes the start screen name as UTF-8 text.
                            StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8);
                            MainFirstForm = sr.ReadToEnd();//MainFirstForm是启动画面的名称
                            fs.Close();//fs关闭
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Exception:" + ex.ToString(), "载入启动画面错误!");
                        return;
                    }
                    // If the named start screen is not found, the first loaded screen is shown
                    // instead.
                    if (editFormList.Count > 0)
                    {
                        bool bFind = false;

                        foreach (EditForm f in editFormList)
                        {
                            if (f.Text.Equals(MainFirstForm))
                            {
                                bFind = true;
                                m_editWindow = f;
                                break;
                            }
                        }
                        if (bFind)
                        {
                            m_editWindow.Show();                            
                            m_editWindow.BringToFront();
                            // Drivers only start once a screen is shown. If there are no screens,
                            // the method returns first and nothing connects; if connecting fails,
                            // the control logic does not start.
                            if (!ConnectDriver()) return;
                        }
                        else
                        {
                            if (editFormList.Count > 0)
                            {
                                m_editWindow = editFormList[0];
                                    m_editWindow.Show();
                                    m_editWindow.BringToFront();
                             
                                if (!ConnectDriver()) return;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Exception:没有监控画面", "没有发现监控画面错误!");
                        return;
                    }
                    // Each control form is ordered once before the 20 ms timer starts running
                    // them.
                    if (controlFormList.Count > 0)
                    {
                        foreach (FBDForm f in controlFormList)
                        {
                            sort(f);
                        }

                        FBDTimer = new Timer();
                        FBDTimer.Interval = 20; //每20ms循环运行控制策略
                        FBDTimer.Enabled = true;
                        FBDTimer.Tick += new EventHandler(FBDTimer_Tick);
                        FBDTimer.Start();
                    }
                }
                else
                {
                    MessageBox.Show("没有发现工程文件");
                }
            }
            else
            {
                // Cancelling the file dialog disposes the main form.
                base.Dispose();
            }
            fileDialog.Dispose();//释放fileDialog对象
        }

        //Cfg
        private void sort(FBDForm SelectedFBD)
        {
            int count = 0;
            tempList.Clear();
            SelectedFBD.ControlDrawArea.OrderList.Clear();
            count = SelectedFBD.ControlDrawArea.ObjList.Count();
            for (int i = 0; i < count; i++)
            {
                if (SelectedFBD.ControlDrawArea.ObjList[i].ObjectType == GlobalParam.ObjectType.FunctionBlock)
                {
                    FBObject temp = (FBObject)SelectedFBD.ControlDrawArea.ObjList[i];
                    SelectedFBD.ControlDrawArea.OrderList.Add(temp);
                }
                else if (SelectedFBD.ControlDrawArea.ObjList[i].ObjectType == GlobalParam.ObjectType.Connection)
                {
                    Connection t = (Connection)SelectedFBD.ControlDrawArea.ObjList[i];
                    tempList.Add(t);
                }
            }

            int m, n;
            object tempObject;
            bool noSwap = false;
            n = 1;
            // noSwap stays true after a pass with no swap, which ends the sort early. Each pass n
            // leaves the n largest ExecuteOrder values at the end.
            while (n < SelectedFBD.ControlDrawArea.OrderList.Count && !noSwap)
            {
                noSwap = true;
                for (m = 0; m < SelectedFBD.ControlDrawArea.OrderList.Count - n; m++)
                {
                    if (((FBObject)SelectedFBD.ControlDrawArea.OrderList[m]).ExecuteOrder > ((FBObject)SelectedFBD.ControlDrawArea.OrderList[m + 1]).ExecuteOrder)
                    {
                        noSwap = false;
                        tempObject = SelectedFBD.ControlDrawArea.OrderList[m];
                        SelectedFBD.ControlDrawArea.OrderList[m] = SelectedFBD.ControlDrawArea.OrderList[m + 1];
                        SelectedFBD.ControlDrawArea.OrderList[m + 1] = tempObject;
                    }
                }
                n++;
            }

            for (int i = 0; i < tempList.Count; i++)
            {
                SelectedFBD.ControlDrawArea.OrderList.Add(tempList[i]);
            }
            // ObjList is cleared and refilled so that PLCSIMURUN, which indexes OrderList by
            // ObjList's count, sees both lists in the same order.
            SelectedFBD.ControlDrawArea.ObjList.RemoveAll();

            for (int i = 0; i < SelectedFBD.ControlDrawArea.OrderList.Count; i++)
            {
                SelectedFBD.ControlDrawArea.ObjList.AddObject((DrawObject)SelectedFBD.ControlDrawArea.OrderList[i]);
            }

        }

        //Cfg
        //运行控制器
        private void FBDTimer_Tick(object sender, EventArgs e)
        {
            PLCSIMURUN();
        }


        private object ExpressValue(string sExpress)
        {
            bool isParsed = express.Parse(sExpress);

            if (isParsed)
            {
                bool isEvaluated = false;
                object exprResult = express.Evaluate(out isEvaluated);
                if (isEvaluated)
                {
                    return exprResult;                    
                }
            }        
            return null;
        }

        //根据变量对象，获值
        private object GetValueByName(string name)
        {
            //按表达式查找
            foreach (virtualForm service in DeviceFormList)
            {
                foreach (DeviceManage dev in service.DeviceList)
                {
                    // Alarm, event and database devices are not process variables and are left out
                    // of name lookup.
                    if (dev.DeviceName.Contains("报警设备") || dev.DeviceName.Contains("事件设备") || dev.DeviceName.Contains("数据库设备"))
                    {
                        continue;
                    }
                    foreach (Variable v in dev.AllVarList)
                    {
                        if (v.Name.Equals(name))
                        {
                            return v.Value;
                        }
                        else if (name.Contains(v.Name))
                        {
                            object exprValue = ExpressValue(name);
                            if (exprValue != null)
                            {
                                if ((exprValue is bool))
                                {
                                    if (Convert.ToBoolean(exprValue))
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return 0;
                                    }
                                }
                                else
                                {
                                    return exprValue;
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
            }                
            return null;
        }
        
        //Cfg
        private void PLCSIMURUN()
        {
            //函数块系统计算
            foreach (FBDForm f in controlFormList)
            {
                int count = f.ControlDrawArea.ObjList.Count();
                for (int i = 0; i < count; i++)
                {
                    // The loop bound comes from ObjList, but indexing is into OrderList. This
                    // depends on sort having rebuilt ObjList from OrderList, so both lists have
                    // the same length and order.
                    if (((iScadaFBD.DrawObject)f.ControlDrawArea.OrderList[i]).ObjectType == GlobalParam.ObjectType.FunctionBlock) //ObjectType==0 为FBObject函数对象,ObjectType==1 为Connections对象
                    {
                        //函数块
                        //模拟处理
                            iScadaFBD.FBObject o = (FBObject)f.ControlDrawArea.OrderList[i];

                            //读值函数
                            //Cfg
                        if (o.FBType == GlobalParam.FBType.AI || o.FBType == GlobalParam.FBType.DI || o.FBType == GlobalParam.FBType.PI)
                        {
                            //变量赋值
                            iScadaFBD.OutNodeObject outNodeRead = (OutNodeObject)o.OutNodeList[0];
                            //Cfg
                            object readValue = GetValueByName(outNodeRead.Owner);
                            if (readValue != null)
                            {
                                outNodeRead.CurrentValue = readValue.ToString();
                            }
                        }
                        //常数
                        //Cfg
                        if (o.FBType == GlobalParam.FBType.DI_IN || o.FBType == GlobalParam.FBType.AI_IN)
                        {
                            iScadaFBD.OutNodeObject outPutStr = (OutNodeObject)o.OutNodeList[0];
                            if (outPutStr.Owner != "")
                            {
                                // A constant's value is the text in Owner. A numeric literal such
                                // as "-1.5e3" is used as is. Any other text makes the output "0".
                                // The continue skips the rest of the loop body for numeric
                                // constants.
                                Regex rex = new Regex("^[-+]?[0-9]+[.]?[0-9]*([eE][-+]?[0-9]+)?$");
                                Match ma = rex.Match(outPutStr.Owner);
                                if (ma.Success)
                                {
                                    outPutStr.CurrentValue = outPutStr.Owner;
                                    continue;
                                }                                
                                outPutStr.CurrentValue ="0";
                            }
                        }
                        else //写值函数
                        {
                            //Cfg
                            int ConCount = o.AttachConnections.Count;
                            for (int j = 0; j < ConCount; j++)
                            {
                                iScadaFBD.Connection t = (Connection)o.AttachConnections[j];
                                iScadaFBD.FBObject From = t.AttachFromFB;
                                iScadaFBD.FBObject To = t.AttachToFB;
                                //同一个FNC内部链接
                                if (From.ObjName == o.ObjName)
                                {
                                    continue;
                                }
                                iScadaFBD.OutNodeObject sourceNode = (OutNodeObject)From.OutNodeList[t.AttachFromNode];
                                iScadaFBD.InNodeObject targetNode = (InNodeObject)To.InNodeList[t.AttachToNode];
                                // Values move as strings. Each block parses them again with
                                // Convert, so a non-numeric string from a variable makes the
                                // Convert call throw on this timer tick.
                                targetNode.CurrentValue = sourceNode.CurrentValue;
                            }

                            switch (o.FBType)
                            {
                                //Cfg
                                case GlobalParam.FBType.AND: //与
                                    iScadaFBD.InNodeObject in1C = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject in2C = (InNodeObject)o.InNodeList[1];
                                    // An input counts as unset while its CurrentValue is empty.
                                    // Until both inputs have a value, the output keeps whatever it
                                    // had before.
                                    if (in1C.CurrentValue != "" && in2C.CurrentValue != "")
                                    {
                                        int Cv1 = Convert.ToInt32(in1C.CurrentValue);
                                        int Cv2 = Convert.ToInt32(in2C.CurrentValue);
                                        int Cvalue = Cv1 & Cv2;
                                        iScadaFBD.OutNodeObject outputC = (OutNodeObject)o.OutNodeList[0];
                                        outputC.CurrentValue = Cvalue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.ADD: //加
                                    iScadaFBD.InNodeObject innAddC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmAddC = (InNodeObject)o.InNodeList[1];
                                    if (innAddC.CurrentValue != "" && inmAddC.CurrentValue != "")
                                    {
                                        double Addtemp = Convert.ToDouble(innAddC.CurrentValue);
                                        double Addresult = Convert.ToDouble(inmAddC.CurrentValue);
                                        double AddValue = Addtemp + Addresult;
                                        iScadaFBD.OutNodeObject outputAdd = (OutNodeObject)o.OutNodeList[0];
                                        outputAdd.CurrentValue = AddValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.SUB: //减
                                    iScadaFBD.InNodeObject innSubC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmSubC = (InNodeObject)o.InNodeList[1];
                                    if (innSubC.CurrentValue != "" && inmSubC.CurrentValue != "")
                                    {
                                        double Subtemp = Convert.ToDouble(innSubC.CurrentValue);
                                        double Subresult = Convert.ToDouble(inmSubC.CurrentValue);
                                        double SubValue = Subtemp - Subresult;
                                        iScadaFBD.OutNodeObject outputSub = (OutNodeObject)o.OutNodeList[0];
                                        outputSub.CurrentValue = SubValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.MUL: //乘
                                    iScadaFBD.InNodeObject innMulC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmMulC = (InNodeObject)o.InNodeList[1];
                                    if (innMulC.CurrentValue != "" && inmMulC.CurrentValue != "")
                                    {
                                        double Multemp = Convert.ToDouble(innMulC.CurrentValue);
                                        double Mulresult = Convert.ToDouble(inmMulC.CurrentValue);
                                        double MulValue = Multemp * Mulresult;
                                        iScadaFBD.OutNodeObject outputMul = (OutNodeObject)o.OutNodeList[0];
                                        outputMul.CurrentValue = MulValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.DIV: //除
                                    iScadaFBD.InNodeObject innDivC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmDivC = (InNodeObject)o.InNodeList[1];
                                    if (innDivC.CurrentValue != "" && inmDivC.CurrentValue != "")
                                    {
                                        double Divtemp = Convert.ToDouble(innDivC.CurrentValue);
                                        double Divresult = Convert.ToDouble(inmDivC.CurrentValue);
                                        double DivValue = 0;
                                        // A zero divisor yields 0 instead of infinity.
                                        if (Divresult != 0)
                                            DivValue = Divtemp / Divresult;
                                        iScadaFBD.OutNodeObject outputDiv = (OutNodeObject)o.OutNodeList[0];
                                        outputDiv.CurrentValue = DivValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.NOT: //非
                                    iScadaFBD.InNodeObject in1A0 = (InNodeObject)o.InNodeList[0];
                                    if (in1A0.CurrentValue != "")
                                    {
                                        int in1Value = Convert.ToInt32(in1A0.CurrentValue);
                                        int NotValue = 0;
                                        if (in1Value == 0)
                                            NotValue = 1;
                                        else NotValue = 0;
                                        iScadaFBD.OutNodeObject outputA0 = (OutNodeObject)o.OutNodeList[0];
                                        outputA0.CurrentValue = NotValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.OR: //或
                                    iScadaFBD.InNodeObject in1A1 = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject in1A2 = (InNodeObject)o.InNodeList[1];
                                    if (in1A1.CurrentValue != "" && in1A2.CurrentValue != "")
                                    {
                                        int in1Value = Convert.ToInt32(in1A1.CurrentValue);
                                        int in2Value = Convert.ToInt32(in1A2.CurrentValue);
                                        int OrValue = in1Value | in2Value;
                                        iScadaFBD.OutNodeObject outputOr = (OutNodeObject)o.OutNodeList[0];
                                        outputOr.CurrentValue = OrValue.ToString();
                                    }
                                    break;
                                    //Cfg
                                case GlobalParam.FBType.CMP: //比较
                                    iScadaFBD.InNodeObject in1 = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject in2 = (InNodeObject)o.InNodeList[1];
                                    if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                    {
                                        double in1Value = Convert.ToDouble(in1.CurrentValue);
                                        double in2Value = Convert.ToDouble(in2.CurrentValue);
                                        if (in1Value > in2Value)
                                        {
                                            iScadaFBD.OutNodeObject outputA0 = (OutNodeObject)o.OutNodeList[0];
                                            outputA0.CurrentValue = "1";
                                            iScadaFBD.OutNodeObject outputA1 = (OutNodeObject)o.OutNodeList[1];
                                            outputA1.CurrentValue = "0";
                                            iScadaFBD.OutNodeObject outputA2 = (OutNodeObject)o.OutNodeList[2];
                                            outputA2.CurrentValue = "0";
                                        }
                                        if (in1Value < in2Value)
                                        {
                                            iScadaFBD.OutNodeObject outputA0 = (OutNodeObject)o.OutNodeList[0];
                                            outputA0.CurrentValue = "0";
                                            iScadaFBD.OutNodeObject outputA1 = (OutNodeObject)o.OutNodeList[1];
                                            outputA1.CurrentValue = "0";
                                            iScadaFBD.OutNodeObject outputA2 = (OutNodeObject)o.OutNodeList[2];
                                            outputA2.CurrentValue = "1";
                                        }
                                        // The equality test compares the values themselves, so
                                        // 1.2 and 1.7 keep the "less" pattern and only equal
                                        // values, such as 2.0 and 2.0, get this one.
                                        if (in1Value == in2Value)
                                        {
                                            iScadaFBD.OutNodeObject outputA0 = (OutNodeObject)o.OutNodeList[0];
                                            outputA0.CurrentValue = "0";
                                            iScadaFBD.OutNodeObject outputA1 = (OutNodeObject)o.OutNodeList[1];
                                            outputA1.CurrentValue = "1";
                                            iScadaFBD.OutNodeObject outputA2 = (OutNodeObject)o.OutNodeList[2];
                                            outputA2.CurrentValue = "0";
                                        }
                                    }
                                    break;

                                case GlobalParam.FBType.POW: //修正
                                    iScadaFBD.InNodeObject innAltC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmAltC = (InNodeObject)o.InNodeList[1];
                                    if (innAltC.CurrentValue != "" && inmAltC.CurrentValue != "")
                                    {
                                        double Alt = Convert.ToDouble(innAltC.CurrentValue);
                                        double Alter = Convert.ToDouble(inmAltC.CurrentValue);
                                        // Math.Pow(in2, in1), so the second input is the base.
                                        // With in1=2 and in2=3 the output is 9.
                                        double AltValue = Math.Pow(Alter, Alt);
                                        iScadaFBD.OutNodeObject outputAlt = (OutNodeObject)o.OutNodeList[0];
                                        outputAlt.CurrentValue = AltValue.ToString();
                                    }
                                    break;
                                case GlobalParam.FBType.LOG: //处理
                                    iScadaFBD.InNodeObject innProC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmProC = (InNodeObject)o.InNodeList[1];
                                    if (innProC.CurrentValue != "" && inmProC.CurrentValue != "")
                                    {
                                        double LogNumber = Convert.ToDouble(innProC.CurrentValue);
                                        double LogBase = Convert.ToDouble(inmProC.CurrentValue);
                                        // Math.Log(in1, in2): in1 is the value and in2 the base.
                                        // With 8 and 2 the output is 3.
                                        double LogValue = Math.Log(LogNumber, LogBase);
                                        iScadaFBD.OutNodeObject outputLog = (OutNodeObject)o.OutNodeList[0];
                                        outputLog.CurrentValue = LogValue.ToString();
                                    }
                                    break;


                                case GlobalParam.FBType.SQR: //平方根
                                    iScadaFBD.InNodeObject innSqrC = (InNodeObject)o.InNodeList[0];
                                    if (innSqrC.CurrentValue != "")
                                    {
                                        double Sqr = Convert.ToDouble(innSqrC.CurrentValue);
                                        double SqrValue;
                                        // A negative input leaves the previous output unchanged.
                                        if (Sqr >= 0)
                                        {
                                            SqrValue = Math.Sqrt(Sqr);
                                            iScadaFBD.OutNodeObject outputSqr = (OutNodeObject)o.OutNodeList[0];
                                            outputSqr.CurrentValue = SqrValue.ToString();
                                        }
                                    }
                                    break;
                                case GlobalParam.FBType.ABS: //绝对值
                                    iScadaFBD.InNodeObject innAbsC = (InNodeObject)o.InNodeList[0];
                                    if (innAbsC.CurrentValue != "")
                                    {
                                        double Abs = Convert.ToDouble(innAbsC.CurrentValue);
                                        double AbsValue;
                                        AbsValue = Math.Abs(Abs);
                                        iScadaFBD.OutNodeObject outputAbs = (OutNodeObject)o.OutNodeList[0];
                                        outputAbs.CurrentValue = AbsValue.ToString();
                                    }
                                    break;
                                case GlobalParam.FBType.SIN: //正弦
                                    iScadaFBD.InNodeObject innSinC = (InNodeObject)o.InNodeList[0];
                                    if (innSinC.CurrentValue != "")
                                    {
                                        double Sin = Convert.ToDouble(innSinC.CurrentValue);
                                        double SinValue;
                                        SinValue = Math.Sin(Sin);
                                        iScadaFBD.OutNodeObject outputSin = (OutNodeObject)o.OutNodeList[0];
                                        outputSin.CurrentValue = SinValue.ToString();
                                    }
                                    break;
                                case GlobalParam.FBType.COS: //余弦
                                    iScadaFBD.InNodeObject innCosC = (InNodeObject)o.InNodeList[0];
                                    if (innCosC.CurrentValue != "")
                                    {
                                        double Cos = Convert.ToDouble(innCosC.CurrentValue);
                                        double CosValue;
                                        CosValue = Math.Cos(Cos);
                                        iScadaFBD.OutNodeObject outputCos = (OutNodeObject)o.OutNodeList[0];
                                        outputCos.CurrentValue = CosValue.ToString();
                                    }
                                    break;
                                case GlobalParam.FBType.TIMER: //上升
                                        iScadaFBD.InNodeObject innUpC = (InNodeObject)o.InNodeList[0];
                                        iScadaFBD.InNodeObject inmUpPC = (InNodeObject)o.InNodeList[1];
                                        if (innUpC.CurrentValue != "" && inmUpPC.CurrentValue != "")
                                        {
                                            decimal UpTemp = Convert.ToDecimal(innUpC.CurrentValue);
                                            int UpTimes = Convert.ToInt32(inmUpPC.CurrentValue);
                                            if (UpTimes > 0)
                                            {
                                                innUpC.UpStream ++;
                                                // UpStream counts 20 ms FBD ticks, and the second
                                                // input is the delay in milliseconds. With 100 ms,
                                                // the first input is copied to the output on every
                                                // 5th tick. A delay of 0 or less resets the count
                                                // and leaves the output unchanged.
                                                if (innUpC.UpStream *20 >= UpTimes)
                                                {
                                                    innUpC.UpStream = 0;
                                                    iScadaFBD.OutNodeObject outputTimer = (OutNodeObject)o.OutNodeList[0];
                                                    outputTimer.CurrentValue = UpTemp.ToString();
                                                }
                                            }
                                            else
                                            {
                                                innUpC.UpStream = 0;
                                            }
                                        }
                                    break;
                                case GlobalParam.FBType.COUNTER: //上升脉冲
                                        iScadaFBD.InNodeObject innPuC = (InNodeObject)o.InNodeList[0];
                                        iScadaFBD.InNodeObject inmPuC = (InNodeObject)o.InNodeList[1];
                                        if (innPuC.CurrentValue != "" && inmPuC.CurrentValue != "")
                                        {
                                            int PuTemp = Convert.ToInt32(innPuC.CurrentValue);
                                            int PuTimes = Convert.ToInt32(inmPuC.CurrentValue);
                                            if (PuTemp > 0 && PuTimes > 0)
                                            {
                                                innPuC.UpStream ++;
                                                // COUNTER compares UpStream directly with the second
                                                // input, so that input is a number of 20 ms ticks,
                                                // not milliseconds. With 5, the output goes to "1"
                                                // after 5 ticks of positive input. Once "1", it is
                                                // only set back to "0" when the input or the count
                                                // drops to 0 or below.
                                                if (innPuC.UpStream >= PuTimes)
                                                {
                                                    innPuC.UpStream = 0;
                                                    iScadaFBD.OutNodeObject outputCounter = (OutNodeObject)o.OutNodeList[0];
                                                    outputCounter.CurrentValue = "1";
                                                }
                                            }
                                            else
                                            {
                                                innPuC.UpStream = 0;
                                                iScadaFBD.OutNodeObject outputCounter = (OutNodeObject)o.OutNodeList[0];
                                                outputCounter.CurrentValue = "0";
                                            }
                                        }
                                    break;
                                case GlobalParam.FBType.TON: //延时上升
                                    iScadaFBD.InNodeObject innCtiC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmCtiC = (InNodeObject)o.InNodeList[1];
                                    if (innCtiC.CurrentValue != "" && inmCtiC.CurrentValue != "")
                                    {
                                        int Ctitemp = Convert.ToInt32(innCtiC.CurrentValue);
                                        int Ctiresult = Convert.ToInt32(inmCtiC.CurrentValue);
                                        if (Ctitemp > 0 && Ctiresult > 0)
                                        {
                                            innCtiC.UpStream ++;
                                            // With a delay of 100 ms, the output becomes "1" on
                                            // the 5th tick of positive input. UpStream is not
                                            // reset while the input stays positive, so it keeps
                                            // counting and the output stays "1".
                                            if (innCtiC.UpStream*20 >= Ctiresult)
                                            {
                                                iScadaFBD.OutNodeObject outputTon = (OutNodeObject)o.OutNodeList[0];
                                                outputTon.CurrentValue = "1";
                                            }
                                        }
                                        else
                                        {
                                            innCtiC.UpStream = 0;
                                            iScadaFBD.OutNodeObject outputTon = (OutNodeObject)o.OutNodeList[0];
                                            outputTon.CurrentValue = "0";
                                        }
                                    }
                                    break;
                                case GlobalParam.FBType.TOF: //延时下降
                                    iScadaFBD.InNodeObject innCtdC = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject inmCtdC = (InNodeObject)o.InNodeList[1];
                                    if (innCtdC.CurrentValue != "" && inmCtdC.CurrentValue != "")
                                    {
                                        int Ctdtemp = Convert.ToInt32(innCtdC.CurrentValue);
                                        int Ctdresult = Convert.ToInt32(inmCtdC.CurrentValue);
                                        // The inverse of TON. The output is "1" while the input is
                                        // positive. It drops to "0" once the input has been 0 or
                                        // less for the delay, for example 5 ticks for 100 ms.
                                        if (Ctdtemp <= 0 && Ctdresult > 0)
                                        {
                                            innCtdC.UpStream ++;
                                            if (innCtdC.UpStream*20 >= Ctdresult)
                                            {
                                                iScadaFBD.OutNodeObject outputTof = (OutNodeObject)o.OutNodeList[0];
                                                outputTof.CurrentValue = "0";
                                            }
                                        }
                                        else
                                        {
                                            innCtdC.UpStream = 0;
                                            iScadaFBD.OutNodeObject outputTof = (OutNodeObject)o.OutNodeList[0];
                                            outputTof.CurrentValue = "1";
                                        }
                                    }
                                    break;

                                case GlobalParam.FBType.PID: //PID控制器
                                    iScadaFBD.InNodeObject PIn1 = (InNodeObject)o.InNodeList[0];
                                    iScadaFBD.InNodeObject PIn2 = (InNodeObject)o.InNodeList[1];
                                    iScadaFBD.InNodeObject PIn3 = (InNodeObject)o.InNodeList[2];
                                    iScadaFBD.InNodeObject PIn4 = (InNodeObject)o.InNodeList[3];
                                    iScadaFBD.InNodeObject PIn5 = (InNodeObject)o.InNodeList[4];
                                    if (PIn1.CurrentValue != "" && PIn2.CurrentValue != "" && PIn3.CurrentValue != "" && PIn4.CurrentValue != "" && PIn5.CurrentValue != "")
                                    {
                                        double pv = Convert.ToDouble(PIn1.CurrentValue);
                                        double sp = Convert.ToDouble(PIn2.CurrentValue);
                                        //比例
                                        double kp = Convert.ToDouble(PIn3.CurrentValue);
                                        //积分
                                        double ki = Convert.ToDouble(PIn4.CurrentValue);
                                        //微分
                                        double kd = Convert.ToDouble(PIn5.CurrentValue);
                                        double errorChange = 0;//误差，用于微分
                                        double pidError = 0;
                                        pidError = sp - pv;
                                        // SumError only grows and is never reset here, so the
                                        // integral term keeps state for as long as the runtime
                                        // runs.
                                        PIn1.SumError = PIn1.SumError + pidError;
                                        // Change from the previous error to this one, taken before
                                        // this error becomes LastError.
                                        errorChange = pidError - PIn1.LastError;
                                        PIn1.PrevError = PIn1.LastError;
                                        PIn1.LastError = pidError;
                                        // PID output = Kp·e + Ki·Σe + Kd·(e − LastError),
                                        // with e = in2 − in1. With Kp=1,
                                        // Ki=0.1, Kd=0, setpoint 10 and measured 8, the first tick
                                        // gives e=2, Σe=2 and output 2.2.
                                        double pidOutput = kp * pidError + ki * PIn1.SumError + kd * errorChange;
                                        iScadaFBD.OutNodeObject outputPid = (OutNodeObject)o.OutNodeList[0];
                                        outputPid.CurrentValue = pidOutput.ToString();
                                    }
                                    break;

                                default:
                                    break;
                            }

                            //写值函数
                            //变量赋值
                            //Cfg
                            if (o.FBType == GlobalParam.FBType.AO || o.FBType == GlobalParam.FBType.DO)
                            {
                                iScadaFBD.InNodeObject inputStr = (InNodeObject)o.InNodeList[0];
                                iScadaFBD.OutNodeObject outputStr = (OutNodeObject)o.OutNodeList[0];
                                outputStr.CurrentValue = inputStr.CurrentValue;

                                // AO/DO blocks pass their input straight through and then write it
                                // to the named variable. Variables on OPC devices are also written
                                // to the server.
                                WriteValueByName(outputStr.Owner, outputStr.CurrentValue);
                            }
                            //Cfg
                            if (o.FBType == GlobalParam.FBType.DO_OUT || o.FBType == GlobalParam.FBType.AO_OUT)
                            {
                                iScadaFBD.InNodeObject inputStr = (InNodeObject)o.InNodeList[0];
                                iScadaFBD.OutNodeObject outputStr = (OutNodeObject)o.OutNodeList[0];
                                outputStr.CurrentValue = inputStr.CurrentValue;
                            }                                
                        }
                    }
                }
            }

        }

        //Cfg
        //写变量赋值函数
        private bool WriteValueByName(string name,string newValue)
        {
            //按变量名查找
            if (name.IndexOf('.') < 0)
            {
                foreach (virtualForm service in DeviceFormList)
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        if (dev.DeviceName.Contains("报警设备") || dev.DeviceName.Contains("事件设备") || dev.DeviceName.Contains("数据库设备"))
                        {
                            continue;
                        }
                        foreach (Variable v in dev.AllVarList)
                        {
                            if (v.Name.Equals(name))
                            {
                                v.Value = newValue;
                                if (dev.DeviceName.Contains("OPC设备"))
                                {
                                    WriteToOPC(v, dev, newValue);
                                }

                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                //按表达式查找
                foreach (virtualForm service in DeviceFormList)
                {
                    foreach (DeviceManage dev in service.DeviceList)
                    {
                        if (dev.DeviceName.Contains("报警设备") || dev.DeviceName.Contains("事件设备") || dev.DeviceName.Contains("数据库设备"))
                        {
                            continue;
                        }
                        foreach (Variable v in dev.AllVarList)
                        {
                            if (v.Name.Equals(name))
                            {
                                v.Value = newValue;
                                if (dev.DeviceName.Contains("OPC设备"))
                                {
                                    WriteToOPC(v, dev, newValue);
                                }
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
          
        private void MainForm_Load(object sender, EventArgs e)
        {
            OpenSolution();         
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseDriver();
        }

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
            this.dockPanel1 = new DockPanel();
            this.SuspendLayout();
            // 
            // dockPanel1
            // 
            this.dockPanel1.ActiveAutoHideContent = null;
            this.dockPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.dockPanel1.Location = new System.Drawing.Point(0, 0);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Size = new System.Drawing.Size(700, 434);
            this.dockPanel1.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 434);
            this.Controls.Add(this.dockPanel1);
            this.IsMdiContainer = true;
            this.Name = "MainForm";
            this.Text = "MainRun";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }
    }
}
