/*
 * Shows and edits the variable table of one device as a docked grid, and reads and writes the
 * whole device list as a binary stream. The form's Text picks both the device kind, by the marker
 * it contains, and the device, by exact match with DeviceName. A caller first lays out the header
 * row with one of the layout methods, then LoadVar appends one row per Variable of the matching
 * device. The add methods append rows with defaults, deletevirrow removes the selected rows, and
 * SaveVar rebuilds that device's AllVarList from row 1 onward before serializing the whole
 * DeviceList. For each kind, the column order is shared by the layout method, LoadVar, SaveVar and
 * the add method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid;
using WeifenLuo.WinFormsUI.Docking;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Basic;

namespace DorteRel
{
    /// <summary>
    /// A dockable document holding one grid. HideOnClose is set in InitializeComponent, so closing
    /// the tab hides it and the grid rows and DeviceList stay with the instance.
    /// </summary>
    public class virtualForm : DockContent
    {
        

        /// <summary>
        /// The device list shared by loading and saving. LoadVar replaces it with what it reads,
        /// and SaveVar writes all of it back, but rebuilds only the entry whose DeviceName equals
        /// Text.
        /// </summary>
        private List<DeviceManage> devicelist;
        /// <summary>
        /// The single table: row 0 is the header placed by a layout method, and each later row is
        /// one variable.
        /// </summary>
        private Grid grid1;
        private System.ComponentModel.IContainer components = null;


        public virtualForm()
        {            
            // Must run first, because it creates grid1, which the focus hook below and every other
            // method use.
            InitializeComponent();
            // Starting with an empty list means that if the first load fails, LoadVar's fill loops
            // run over nothing.
            DeviceList = new List<DeviceManage>();  
            // DockPanelSuite marks the activated content and raises Activated from a Windows focus
            // hook that it leaves out under Mono, where its ActiveContent stays null; there the
            // table taking the focus raises Activated, and holding it counts as activated.
            grid1.GotFocus += delegate { if (DockPanel != null && DockPanel.ActiveContent == null) OnActivated(EventArgs.Empty); };
        }

        /// <summary>
        /// Declared with new, so only code that holds a virtualForm reference gets this fallback;
        /// calls made through a DockContent reference reach the base property.
        /// </summary>
        public new bool IsActivated
        {
            get { return base.IsActivated || (DockPanel != null && DockPanel.ActiveContent == null && ContainsFocus); }
        }
        /// <summary>
        /// The setter swaps in the given reference without copying, so the caller and this form
        /// then share one list object, which SaveVar changes in place.
        /// </summary>
        public List<DeviceManage> DeviceList
        {
            get { return devicelist; }
            set { devicelist = value; }
        }

        /// <summary>
        /// Hands out the grid itself, so outside code can read or change its rows directly.
        /// </summary>
        public Grid virGrid
        {
            get { return grid1; }
        }

        public void loadOPCme()
        {
            // Four columns, which LoadVar and SaveVar map to Name, Addr, mbUse (as a check box)
            // and Description. Each call inserts another row at index 0, so call it once, on an
            // empty grid, before LoadVar.
            grid1.ColumnsCount = 4;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("变量名称");
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("OPC地址");
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("只读属性");
            grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("变量描述");
            grid1.AutoSizeCells();
        }
        public void loadDatame()
        {
            // Four columns mapped to Name, Addr (chosen from three storage modes), Varway and
            // Description.
            grid1.ColumnsCount = 4;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("存储名称");
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("存储方式");
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("时间或表达式");
            grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("存储描述");
            grid1.AutoSizeCells();
        }
        public void loadEventme()
        {
            // Five columns. For this kind, Varway sits in column 1 and Addr in column 2, the
            // reverse of the alarm layout, and LoadVar and SaveVar both follow that order.
            grid1.ColumnsCount = 5;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("事件名称");
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("事件条件");
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("触发时内容");
            grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("结束时内容");
            grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("事件描述");
            grid1.AutoSizeCells();
        }
        public void loadAlarmme()
        {
            // Five columns mapped to Name, Addr, Varway, sType and Description; addAlarmrow fills
            // column 1 with the row's index.
            grid1.ColumnsCount = 5;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("报警名称");
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("报警ID");
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("报警条件");
            grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("报警内容");
            grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("报警描述");
            grid1.AutoSizeCells();
        }
        public void loadvirtualme()
        {
            // Seven columns mapped to Name, Minvalue, Maxvalue, Step, MTime, Varway and
            // Description; the Varway column gets a drop-down of seven change modes.
            grid1.ColumnsCount = 7;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("变量名称");
            grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("变量初值");
            grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("变量终值");
            grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("变化系数");
            grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("时间间隔");
            grid1[0, 5] = new SourceGrid.Cells.ColumnHeader("变化方式");
            grid1[0, 6] = new SourceGrid.Cells.ColumnHeader("变量描述");
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Reads the device list from pathname, then appends a row for each Variable of the device
        /// named exactly like Text. Existing rows are kept, so loading twice repeats the variables.
        /// </summary>
        public void LoadVar(string pathname)
        {            
            
            try
            {
                // FileMode.Open throws if the file is missing; the catch below reports it, and
                // DeviceList keeps its earlier list.
                using (FileStream fs = new FileStream(pathname, FileMode.Open))//被序列化的对象存储的位置
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Only the types a device file is written with are read.
                    bf.Binder = new ProjectFileBinder();
                    // The cast expects the stream's root object to be a List<DeviceManage>; any
                    // other root type throws InvalidCastException, which the same catch reports.
                    this.DeviceList = (List<DeviceManage>)bf.Deserialize(fs);            
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // A failure only shows a message; the grid fill below still runs over whatever
                // DeviceList holds.
                MessageBox.Show("Exception:" + ex.ToString(), "Load Error：");
            }
                      
            // The first marker found in Text picks the layout, so the order of these checks
            // decides the outcome for a title that contains more than one marker. Each branch then
            // fills only the device whose DeviceName equals the whole Text.
            if (this.Text.Contains("虚拟设备"))
            {
                foreach(DeviceManage a in this.DeviceList)
                {
                    if(a.DeviceName==this.Text)
                    {
                        // The same seven change modes that addvirrow offers for new rows.
                        string[] items = new string[]{"循环变化","正向一周","BOOL变化","X^2变化","SIN变化","随机变化","中间变量"};

                        foreach(Variable v in a.AllVarList)
                        {
                            // Appending at RowsCount puts each variable after the header and any
                            // rows already present; with only the header in place, the first
                            // variable goes to row 1.
                            int k = this.grid1.RowsCount;
                            
                            this.grid1.Rows.Insert(k);
                            this.grid1[k, 0] = new SourceGrid.Cells.Cell(v.Name, typeof(string));
                            this.grid1[k, 1] = new SourceGrid.Cells.Cell(v.Minvalue, typeof(float));
                            this.grid1[k, 2] = new SourceGrid.Cells.Cell(v.Maxvalue, typeof(float));
                            this.grid1[k, 3] = new SourceGrid.Cells.Cell(v.Step, typeof(float));
                            this.grid1[k, 4] = new SourceGrid.Cells.Cell(v.MTime, typeof(uint));
                            
                            // Each row gets its own editor, and MaxLength caps typed text at 10
                            // characters.
                            SourceGrid.Cells.Editors.ComboBox comboOptions = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
                            comboOptions.Control.MaxLength = 10;
                            this.grid1[k, 5] = new SourceGrid.Cells.Cell(v.Varway, comboOptions);

                            this.grid1[k, 6] = new SourceGrid.Cells.Cell(v.Description, typeof(string));

                        }


                    }
                }
            }
            else if (this.Text.Contains("OPC设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        foreach (Variable v in a.AllVarList)
                        {
                            int k = this.grid1.RowsCount;
                            this.grid1.Rows.Insert(k);
                            this.grid1[k, 0] = new SourceGrid.Cells.Cell(v.Name, typeof(string));
                            this.grid1[k, 1] = new SourceGrid.Cells.Cell(v.Addr, typeof(string));
                            // mbUse sets the check box; SaveVar turns the box's DisplayText back
                            // into a bool.
                            this.grid1[k, 2] = new SourceGrid.Cells.CheckBox(null, v.mbUse);
                            this.grid1[k, 3] = new SourceGrid.Cells.Cell(v.Description, typeof(string));

                        }


                    }
                }


            }
            else if (this.Text.Contains("报警设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        foreach (Variable v in a.AllVarList)
                        {
                            int k = this.grid1.RowsCount;
                            this.grid1.Rows.Insert(k);
                            this.grid1[k, 0] = new SourceGrid.Cells.Cell(v.Name, typeof(string));
                            this.grid1[k, 1] = new SourceGrid.Cells.Cell(v.Addr, typeof(string));                            
                            this.grid1[k, 2] = new SourceGrid.Cells.Cell(v.Varway, typeof(string));
                            this.grid1[k, 3] = new SourceGrid.Cells.Cell(v.sType, typeof(string));
                            this.grid1[k, 4] = new SourceGrid.Cells.Cell(v.Description, typeof(string));
                        }
                    }
                }
            }
            else if (this.Text.Contains("事件设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        foreach (Variable v in a.AllVarList)
                        {
                            int k = this.grid1.RowsCount;
                            this.grid1.Rows.Insert(k);
                            this.grid1[k, 0] = new SourceGrid.Cells.Cell(v.Name, typeof(string));
                            // Addr goes to column 2 and Varway to column 1, matching loadEventme's
                            // headers and the reads in SaveVar.
                            this.grid1[k, 2] = new SourceGrid.Cells.Cell(v.Addr, typeof(string));
                            this.grid1[k, 1] = new SourceGrid.Cells.Cell(v.Varway, typeof(string));
                            this.grid1[k, 3] = new SourceGrid.Cells.Cell(v.sType, typeof(string));
                            this.grid1[k, 4] = new SourceGrid.Cells.Cell(v.Description, typeof(string));
                        }
                    }
                }
            }
            else if (this.Text.Contains("数据库设备"))
            {
                // Storage modes offered in column 1, which holds Addr for this kind.
                string[] items = new string[] { "定时存储", "条件存储", "变化存储" };
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        foreach (Variable v in a.AllVarList)
                        {
                            int k = this.grid1.RowsCount;
                            this.grid1.Rows.Insert(k);
                            this.grid1[k, 0] = new SourceGrid.Cells.Cell(v.Name, typeof(string));
                            SourceGrid.Cells.Editors.ComboBox comboOptions = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
                            comboOptions.Control.MaxLength = 10;
                            this.grid1[k, 1] = new SourceGrid.Cells.Cell(v.Addr, comboOptions);
                            this.grid1[k, 2] = new SourceGrid.Cells.Cell(v.Varway, typeof(string));
                            this.grid1[k, 3] = new SourceGrid.Cells.Cell(v.Description, typeof(string));   
                        }
                    }
                }
            }
            // Resizes once after all rows are in, instead of after each row.
            this.grid1.AutoSizeCells();
        }
        /// <summary>
        /// Rebuilds the matching device's AllVarList from the cells' DisplayText, then serializes
        /// the whole DeviceList to pathname. If Text matches no device, every list stays unchanged,
        /// but the file is still written.
        /// </summary>
        public void SaveVar(string pathname)
        {
            if (this.Text.Contains("虚拟设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        // Clearing first makes the grid the only source, so rows removed in the
                        // grid also disappear from the list.
                        a.AllVarList.Clear();
                        // Row 0 is the header, so data starts at row 1.
                        for (int i = 1; i < this.grid1.Rows.Count; i++)
                        {
                            // A CellContext pairs each cell with its position, so that DisplayText
                            // gives the formatted text the user sees.
                            SourceGrid.CellContext[] cells = new SourceGrid.CellContext[this.grid1.Columns.Count];
                            for (int j = 0; j < this.grid1.Columns.Count; j++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = this.grid1.GetCell(i, j);
                                SourceGrid.Position pos = new Position(i, j);
                                cells[j] = new CellContext(this.grid1, pos, cell);
                            }
                            Basic.Variable var = new Variable();
                            var.Device = this.Text;
                            var.Name = cells[0].DisplayText;
                            // Convert.ToSingle parses by the current culture and throws
                            // FormatException on text that is not a number. These conversions sit
                            // outside the try below, so such an exception leaves SaveVar before
                            // the file is written.
                            var.Minvalue = Convert.ToSingle(cells[1].DisplayText);
                            var.Maxvalue = Convert.ToSingle(cells[2].DisplayText);
                            var.Step = Convert.ToSingle(cells[3].DisplayText);
                            // Convert.ToUInt32 also rejects negative numbers, with
                            // OverflowException.
                            var.MTime = Convert.ToUInt32(cells[4].DisplayText);
                            var.Varway = cells[5].DisplayText;
                            var.Description = cells[6].DisplayText;
                            a.AllVarList.Add(var);

                        }

                    }
                    else
                    {
                        continue;
                    }
                }

            }
            else if (this.Text.Contains("OPC设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        a.AllVarList.Clear();
                        for (int i = 1; i < this.grid1.Rows.Count; i++)
                        {
                            SourceGrid.CellContext[] cells = new SourceGrid.CellContext[this.grid1.Columns.Count];
                            for (int j = 0; j < this.grid1.Columns.Count; j++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = this.grid1.GetCell(i, j);
                                SourceGrid.Position pos = new Position(i, j);
                                cells[j] = new CellContext(this.grid1, pos, cell);
                            }
                            Basic.Variable var = new Variable();
                            var.Device = this.Text;
                            var.Name = cells[0].DisplayText;
                            var.Addr = cells[1].DisplayText;
                            // Convert.ToBoolean accepts only "True" or "False", in any case and
                            // with surrounding spaces; any other text throws FormatException.
                            var.mbUse = Convert.ToBoolean(cells[2].DisplayText);
                            var.Description = cells[3].DisplayText;
                            a.AllVarList.Add(var);
                        }

                    }
                }

            }
            else if (this.Text.Contains("报警设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        a.AllVarList.Clear();
                        for (int i = 1; i < this.grid1.Rows.Count; i++)
                        {
                            SourceGrid.CellContext[] cells = new SourceGrid.CellContext[this.grid1.Columns.Count];
                            for (int j = 0; j < this.grid1.Columns.Count; j++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = this.grid1.GetCell(i, j);
                                SourceGrid.Position pos = new Position(i, j);
                                cells[j] = new CellContext(this.grid1, pos, cell);
                            }
                            Basic.Variable var = new Variable();
                            var.Device = this.Text;
                            var.Name = cells[0].DisplayText;
                            var.Addr = cells[1].DisplayText;
                            var.Varway = cells[2].DisplayText;
                            var.sType = cells[3].DisplayText;
                            var.Description = cells[4].DisplayText;
                            // Alarm entries are saved as in use, because the grid has no column
                            // for this value.
                            var.mbUse = true;
                            a.AllVarList.Add(var);
                        }

                    }
                    else
                    {
                        continue;
                    }
                }

            }
            else if (this.Text.Contains("事件设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        a.AllVarList.Clear();
                        for (int i = 1; i < this.grid1.Rows.Count; i++)
                        {
                            SourceGrid.CellContext[] cells = new SourceGrid.CellContext[this.grid1.Columns.Count];
                            for (int j = 0; j < this.grid1.Columns.Count; j++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = this.grid1.GetCell(i, j);
                                SourceGrid.Position pos = new Position(i, j);
                                cells[j] = new CellContext(this.grid1, pos, cell);
                            }
                            Basic.Variable var = new Variable();
                            var.Device = this.Text;
                            var.Name = cells[0].DisplayText;
                            // Read back crosswise to match LoadVar: column 2 is Addr and column 1
                            // is Varway.
                            var.Addr = cells[2].DisplayText;
                            var.Varway = cells[1].DisplayText;
                            var.sType = cells[3].DisplayText;
                            var.Description = cells[4].DisplayText;
                            a.AllVarList.Add(var);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            else if (this.Text.Contains("数据库设备"))
            {
                foreach (DeviceManage a in this.DeviceList)
                {
                    if (a.DeviceName == this.Text)
                    {
                        a.AllVarList.Clear();
                        for (int i = 1; i < this.grid1.Rows.Count; i++)
                        {
                            SourceGrid.CellContext[] cells = new SourceGrid.CellContext[this.grid1.Columns.Count];
                            for (int j = 0; j < this.grid1.Columns.Count; j++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = this.grid1.GetCell(i, j);
                                SourceGrid.Position pos = new Position(i, j);
                                cells[j] = new CellContext(this.grid1, pos, cell);
                            }
                            Basic.Variable var = new Variable();
                            var.Device = this.Text;
                            var.Name = cells[0].DisplayText;
                            var.Addr = cells[1].DisplayText;
                            var.Varway = cells[2].DisplayText;
                            var.Description = cells[3].DisplayText;
                            a.AllVarList.Add(var);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            try
            {
                // FileMode.Create replaces any existing file at pathname.
                FileStream fs = new FileStream(pathname, FileMode.Create);
                BinaryFormatter bf = new BinaryFormatter();
                // The whole list is written, including devices this form does not show, so it must
                // hold every device the file should keep.
                bf.Serialize(fs, DeviceList);
                fs.Close();
            }
            catch (Exception ex)
            {
                // A failure only shows a message, and the caller gets no sign of it.
                MessageBox.Show("Exception:" + ex.ToString(), "Save Error:");
            }
        }
        // The name s+n for the first n from k up that no other row's column 0 holds, so that
        // a row added after a deletion does not repeat an existing name.
        private string NewRowName(string s, int k)
        {
            // Scans rows from 1 onward, comparing column 0 with s+k. On a hit, k grows and i = 0
            // restarts the scan (the loop's i++ brings it back to 1), because a row already
            // checked may hold the new candidate. For example, with rows holding V3 and V4, s =
            // "V" and k = 3: V3 hits, so k becomes 4 and the scan restarts; V4 hits, so k becomes
            // 5; the next scan finds nothing, giving "V5".
            for (int i = 1; i < this.grid1.RowsCount; i++)
            {
                if (this.grid1[i, 0].DisplayText == s + k.ToString())
                {
                    k++;
                    i = 0;
                }
            }
            return s + k.ToString();
        }

        //数据库
        public void addDatarow(Form frm)
        {
            // Appends a storage row: a placeholder name made unique by NewRowName, the first
            // storage mode preselected in column 1, and empty Varway and description cells.
            string[] items = new string[] { "定时存储", "条件存储", "变化存储" };
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);
            // The user-facing placeholder text; NewRowName adds a number to it so that repeated
            // adds stay distinct.
            string s = "双击选择变量名";
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(NewRowName(s, k), typeof(string));
                    
            SourceGrid.Cells.Editors.ComboBox comboOptions = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
            comboOptions.Control.MaxLength = 10;
            this.grid1[k, 1] = new SourceGrid.Cells.Cell(items[0], comboOptions);

            this.grid1[k, 2] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 3] = new SourceGrid.Cells.Cell("", typeof(string));                                   
            this.grid1.AutoSizeCells();            
        }
        //事件
        public void addEventrow(Form frm)
        {
            // Appends an event row named Text + "_Var" + a number that starts at the new row's
            // index; for example, the first row after the header gets "_Var1" when that name is
            // free.
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);
            string s = this.Text+"_Var";
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(NewRowName(s, k), typeof(string));                        
            this.grid1[k, 1] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 2] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 3] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 4] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1.AutoSizeCells();
        }

        //报警
        public void addAlarmrow(Form frm)
        {
            // Like addEventrow, except that column 1 (saved as Addr) starts as the new row's index
            // in text form, for example "3" when two data rows already exist.
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);
            string s = this.Text+"_Var";
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(NewRowName(s, k), typeof(string));
            this.grid1[k, 1] = new SourceGrid.Cells.Cell(k.ToString(), typeof(string));
            this.grid1[k, 2] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 3] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 4] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1.AutoSizeCells();
        }

        /// <summary>
        /// Appends an OPC row from a name and tag supplied by the caller, with no uniqueness check
        /// and the box checked. It does not call AutoSizeCells, so the columns keep their widths
        /// until a later resize.
        /// </summary>
        public void addOPCItemrow(string sname,string stag)
        {
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);            
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(sname, typeof(string));
            this.grid1[k, 1] = new SourceGrid.Cells.Cell(stag, typeof(string));
            this.grid1[k, 2] = new SourceGrid.Cells.CheckBox(null, true);
            this.grid1[k, 3] = new SourceGrid.Cells.Cell("", typeof(string)); 
        }

        //OPC
        public void addOPCrow(Form frm)
        {
            // Like addOPCItemrow, but with a generated unique name and an empty address.
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);
            string s = this.Text+"_Var";
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(NewRowName(s, k), typeof(string));
            this.grid1[k, 1] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1[k, 2] = new SourceGrid.Cells.CheckBox(null, true);
            this.grid1[k, 3] = new SourceGrid.Cells.Cell("", typeof(string));           
            this.grid1.AutoSizeCells();
        }
        
        //虚拟
        public void addvirrow(Form frm)
        {
            // Defaults for a new simulated variable: values from 1.0 to 500.0 in steps of 1.0, an
            // interval of 1000, and the first change mode.
            string[] items = new string[] { "循环变化", "正向一周", "BOOL变化", "X^2变化", "SIN变化", "随机变化", "中间变量" };
            int k = this.grid1.RowsCount;
            this.grid1.Rows.Insert(k);
            string s = this.Text+"_Var";
            this.grid1[k, 0] = new SourceGrid.Cells.Cell(NewRowName(s, k), typeof(string));
            this.grid1[k, 1] = new SourceGrid.Cells.Cell(1.0, typeof(float));
            this.grid1[k, 2] = new SourceGrid.Cells.Cell(500.0, typeof(float));
            this.grid1[k, 3] = new SourceGrid.Cells.Cell(1.0, typeof(float));
            this.grid1[k, 4] = new SourceGrid.Cells.Cell(1000, typeof(uint));

            SourceGrid.Cells.Editors.ComboBox comboOptions = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
            comboOptions.Control.MaxLength = 10;
            this.grid1[k, 5] = new SourceGrid.Cells.Cell(items[0], comboOptions);
            this.grid1[k, 6] = new SourceGrid.Cells.Cell("", typeof(string));
            this.grid1.AutoSizeCells();
        }

        /// <summary>
        /// Removes every selected row and returns true in all cases.
        /// </summary>
        public  bool deletevirrow(Form frm)
        {
            // Row selection mode, set in InitializeComponent, makes the selection region whole
            // rows; the indexes are captured before anything is removed.
            int[] rows = this.grid1.Selection.GetSelectionRegion().GetRowsIndex();
            SourceGrid.RowInfo[] rowArray = new SourceGrid.RowInfo[rows.Length];
            for (int k = 0; k < rowArray.Length; k++)
            {
                // Holding RowInfo objects instead of indexes matters, because each removal shifts
                // the later rows up, and r.Index reads the row's position at the moment of
                // removal. For example, with rows 2 and 4 selected: after row 2 is removed, the
                // old row 4 sits at 3, and its RowInfo reports 3.
                rowArray[k] = this.grid1.Rows[rows[k]];
            }
            foreach (SourceGrid.RowInfo r in rowArray)
            {
                this.grid1.Rows.Remove(r.Index);
            }
            // Moves the focus to the first data row, if any remain, instead of to the header.
            if (grid1.RowsCount > 1) grid1.Selection.FocusRow(1);     
            return true;
        }


        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components only when called from Dispose() and not from a
            // finalizer, then lets DockContent release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid to fill the form, with row selection, which deletevirrow relies on to
        /// remove whole rows. Text starts as the virtual-device marker, so LoadVar and SaveVar
        /// treat an untitled form as that kind.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid1 = new SourceGrid.Grid();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new System.Drawing.Size(354, 321);
            this.grid1.TabIndex = 0;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // virtualForm
            // 
            this.ClientSize = new System.Drawing.Size(354, 321);
            this.Controls.Add(this.grid1);
            this.HideOnClose = true;
            this.Name = "virtualForm";
            this.TabText = "虚拟设备";
            this.Text = "虚拟设备";
            this.ResumeLayout(false);

        }
      


        #endregion
    }
}
