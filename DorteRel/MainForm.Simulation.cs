/*
 * Runs a function block diagram simulation against device variables and OPC servers. RunFBD_Click
 * saves the device tables, builds the expression analyzer and connects each OPC device as a server
 * with one group. In that group, each item's client handle is its variable's nCounter index. It
 * then puts every diagram online and starts FBDTimer, and each tick runs FBinterp once over every
 * diagram. Input blocks pull values through GetValueByName, which may hand text to the analyzer
 * and its two static callbacks, while output blocks push values through WriteValueByName and
 * WriteToOPC. OPC data change events write into the same Variable objects the diagrams read, and
 * record the transaction ID that later writes reuse; StopFBD_Click stops the timer before
 * CloseOPCServer tears the connections down.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using System.Linq;
using Basic;
using iScadaFBD;
using System.Collections.Generic;
using OPC.Data;
using OPC.Common;
using JaldaLix;
using System.Runtime.InteropServices;


namespace DorteRel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one OPCDriver per device found on the OPC device forms. It returns false at the
        /// first device with a nonpositive refresh time, no variables or an item the server
        /// rejects, so devices after that one are not connected. Exceptions from the OPC library
        /// are not caught here; RunFBD_Click catches them around the call.
        /// </summary>
        private bool ConnectOPCServer()
        {
            // Clearing first means a second run starts only with the drivers built by this call.
            OPCList.Clear();
            string Addr;
            int Rate;
            foreach (virtualForm frm in DeviceFormList)
            {
                // Forms are matched by a substring of their caption; the driver and group are named
                // after the device, which is what updates and writes look them up by.
                if (frm.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage o in frm.DeviceList)
                    {
                        Addr = o.DeviceAddr;
                        Rate = o.RefreshTime;
                        // A device without a positive refresh time gets no group, so it is not
                        // connected and the connection stops here, as for the other errors below.
                        if (Rate <= 0)
                        {
                            MessageBox.Show(" 刷新时间不能小于0ms");
                            return false;
                        }
                        OPCDriver opcdriver = new OPCDriver();
                        // The driver is listed before its server and group exist, so an early
                        // return below leaves it in OPCList with whatever parts were already set
                        // up, and CloseOPCServer later walks it too.
                        OPCList.Add(opcdriver);

                        // DriverName doubles as the group name. theGrp_DataChanged finds the
                        // driver by the group name and WriteToOPC by the device name, and both
                        // take the first match, so two devices with the same name resolve to one
                        // driver.
                        opcdriver.DriverName = o.DeviceName;
                        opcdriver.theSrv = new OpcServer();
                        opcdriver.theSrv.Connect(Addr);
                        // The half-second pause is taken once per OPC device, so connecting three
                        // devices waits at least 1.5 s before the run starts.
                        System.Threading.Thread.Sleep(500);
                        // The group is only created when the refresh time is positive, which the
                        // check above ensures before AddItems below uses theGrp.
                        if (Rate > 0)
                        {
                            opcdriver.theGrp = opcdriver.theSrv.AddGroup(opcdriver.DriverName, true, Rate);
                        }
                        // ncount is the variable's position in AllVarList and becomes its client
                        // handle and its index in itemDefs and handlesSrv.
                        int ncount = 0;
                        int allitemcount = o.AllVarList.Count;
                        if (allitemcount > 0)
                        {
                            // Both arrays are sized to the variable count, so valid indexes run
                            // from 0 to allitemcount - 1, exactly the nCounter values assigned
                            // below.
                            opcdriver.itemDefs = new OPCItemDef[allitemcount];
                            opcdriver.handlesSrv = new int[allitemcount];
                        }
                        else
                        {
                            MessageBox.Show("OPC服务器下未添加数据项!");
                            return false;
                        }
                        foreach (Variable v in o.AllVarList)
                        {
                            // Each variable remembers its index: with variables A, B and C they
                            // get nCounter 0, 1 and 2, and C's server handle later lands in
                            // handlesSrv[2]. theGrp_DataChanged matches HandleClient against
                            // nCounter and WriteToOPC reads handlesSrv[nCounter], so both depend
                            // on this numbering staying unchanged while connected.
                            v.nCounter = (uint)ncount;
                            // VT_EMPTY requests no particular type, so the server answers with its
                            // own canonical type per item, which is read back below into
                            // Valuetype.
                            opcdriver.itemDefs[ncount] = new OPCItemDef(v.Addr, true, ncount, VarEnum.VT_EMPTY);
                            ncount++;
                        }
                        OPCItemResult[] daItemResult = null;
                        // AddItems returns one result per definition in the same order, so
                        // daItemResult[i] belongs to the variable whose nCounter is i.
                        opcdriver.theGrp.AddItems(opcdriver.itemDefs, out daItemResult);
                        if (daItemResult == null)
                        {
                            MessageBox.Show("OPC添加项错误1!");
                            return false;
                        }
                        foreach (Variable v in o.AllVarList)
                        {
                            // One rejected item fails the whole device: its group is removed and
                            // its server disconnected before returning false.
                            if (OPC.Common.HRESULTS.Failed(daItemResult[v.nCounter].Error))
                            {
                                MessageBox.Show("OPC添加项错误2!");
                                opcdriver.theGrp.Remove(true);
                                opcdriver.theSrv.Disconnect();
                                return false;
                            }
                            // Valuetype takes the type the server reports for the item rather than
                            // a type configured on the variable.
                            v.Valuetype = VT2TypeCode(daItemResult[v.nCounter].CanonicalDataType);   //获取数据类型
                            opcdriver.handlesSrv[v.nCounter] = daItemResult[v.nCounter].HandleServer;
                        }
                        // The handler is attached last, once every item has a server handle;
                        // CloseOPCServer detaches it again.
                        opcdriver.theGrp.DataChanged += new OPC.Data.DataChangeEventHandler(theGrp_DataChanged);
                    }
                }
            }
            // True when every OPC device connected, and also when there are no OPC forms or
            // devices at all.
            return true;
        }

        /// <summary>
        /// Handles change notifications for any group. First the driver with the group's name
        /// stores the notification's transaction ID for WriteToOPC. Then the values of successful
        /// items are copied into the matching device's variables, matched by client handle, so an
        /// item with HandleClient 2 updates the variable whose nCounter is 2.
        /// </summary>
        private void theGrp_DataChanged(object sender, OPC.Data.DataChangeEventArgs e)
        {

            OPC.Data.OpcGroup grp = (OPC.Data.OpcGroup)sender;
            //更新传输ID，用于下回写出时使用
            foreach (OPCDriver o in OPCList)
            {
                // The group name equals DriverName because ConnectOPCServer created the group with
                // that name; only the first matching driver is updated.
                if (o.DriverName == grp.Name)
                {
                    o.transactionID = e.transactionID;
                    break;
                }
            }
            foreach (virtualForm frm in DeviceFormList)
            {
                // Only forms whose caption contains the OPC device marker are searched, the same
                // test ConnectOPCServer used to pick devices.
                if (frm.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage o in frm.DeviceList)
                    {
                        if (o.DeviceName == grp.Name)
                        {
                            foreach (OPCItemState itemState in e.sts)
                            {
                                // Items reporting a failed HRESULT are skipped, so their variables
                                // keep the last good value and timestamp.
                                if (OPC.Common.HRESULTS.Succeeded(itemState.Error))
                                {
                                    foreach (Variable v in o.AllVarList)
                                    {
                                        // nCounter is uint and HandleClient is int, so C# compares
                                        // them after widening both to long; the handles
                                        // ConnectOPCServer assigned start at 0 and count up.
                                        if (v.nCounter == itemState.HandleClient)
                                        {
                                            v.Value = itemState.DataValue;
                                            // FromFileTime reads the item's FILETIME timestamp and
                                            // converts it to local time.
                                            v.DateStamp = DateTime.FromFileTime(itemState.TimeStamp);
                                            break;
                                        }
                                    }
                                }

                            }
                            // Stops after the first device with the group's name, so a later
                            // device with the same name is never updated.
                            return;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Evaluates built-in functions for the expression analyzer. The name is upper-cased before
        /// matching, so sin, Sin and SIN all reach Math.Sin, and only param[0] is read. An unknown
        /// name sets isOk to false and returns 0. Out-of-domain arguments come back as NaN or
        /// infinity from Math rather than failing, e.g. SQRT of -4 gives NaN and LOG10 of 0 gives
        /// negative infinity.
        /// </summary>
        private static object express_OnCallBack(string funcName, object[] param, ref bool isOk)
        {
            isOk = true;
            string name = funcName.ToUpper();
            if (name.Equals("SIN"))
            {
                return Math.Sin(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("COS"))
            {
                return Math.Cos(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("LOG10"))
            {
                return Math.Log10(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("EXP"))
            {
                return Math.Exp(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("ASIN"))
            {
                // ASIN and ACOS return NaN for arguments outside -1 to 1, such as ASIN(2).
                return Math.Asin(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("ACOS"))
            {
                return Math.Acos(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("ABS"))
            {
                // ABS alone works in decimal and returns a boxed decimal. An argument beyond
                // decimal's range, such as 1e30, makes Convert.ToDecimal throw OverflowException.
                return Math.Abs(Convert.ToDecimal(param[0]));
            }
            else if (name.Equals("ATAN"))
            {
                return Math.Atan(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("CEILING"))
            {
                // CEILING, FLOOR and TRUNCATE differ on negatives: for -2.5 they give -2, -3 and
                // -2.
                return Math.Ceiling(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("COSH"))
            {
                return Math.Cosh(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("FLOOR"))
            {
                return Math.Floor(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("SINH"))
            {
                return Math.Sinh(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("SQRT"))
            {
                return Math.Sqrt(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("TAN"))
            {
                return Math.Tan(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("TANH"))
            {
                return Math.Tanh(Convert.ToDouble(param[0]));
            }
            else if (name.Equals("TRUNCATE"))
            {
                return Math.Truncate(Convert.ToDouble(param[0]));
            }
            else
            {
                isOk = false;
                return 0;
            }
        }

        /// <summary>
        /// Resolves an identifier operand while the analyzer works. It searches the variables of
        /// virtual and OPC device forms by exact name and turns the operand into a number holding
        /// that variable's current value. When nothing matches, the operand still becomes the
        /// number 0 and false is returned, so an unknown name takes the value 0.
        /// </summary>
        private static bool express_OnAccidenceAnalysis(ref Operand opd)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                // Unlike GetValueByName, which filters devices by device name, this filters by
                // form caption, so only virtual and OPC device forms take part.
                if (frm.Text.Contains("虚拟设备") || frm.Text.Contains("OPC设备"))
                {
                    foreach (DeviceManage o in frm.DeviceList)
                    {
                        foreach (Variable v in o.AllVarList)
                        {
                            // The first variable with the name wins, in form order and then device
                            // order.
                            if (v.Name.Equals(opd.Value.ToString()))
                            {
                                opd.Type = OperandType.Num;
                                // v.Value is passed on as stored, which may be a string written by
                                // WriteValueByName or a value from an OPC update.
                                opd.Value = v.Value;
                                return true;
                            }
                        }

                    }
                }
            }
            opd.Type = OperandType.Num;
            opd.Value = 0;
            return false;
        }

        /// <summary>
        /// Parses and evaluates with the shared express analyzer created in RunFBD_Click, so it
        /// only works once a run has started. A parse failure or a failed evaluation both yield
        /// null, which callers treat as having no value.
        /// </summary>
        private object ExpressValue(string sExpress)
        {
            bool parseOk = express.Parse(sExpress);
            if (parseOk)
            {
                bool ret = false;
                object exval = express.Evaluate(out ret);
                if (ret)   //计算成功则返回结果
                {
                    return exval; //将值返回
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a value for an input block's Owner text. An exact variable name returns that
        /// variable's value. Otherwise the first variable whose name occurs inside the text causes
        /// the whole text to be evaluated as an expression, with boolean results turned into 1 or
        /// 0. Alarm, event and database devices are left out of the search.
        /// </summary>
        private object GetValueByName(string name)
        {
            object exprValue;
            foreach (virtualForm frm in DeviceFormList)
            {
                foreach (DeviceManage o in frm.DeviceList)
                {
                    // The empty branch skips alarm, event and database devices; the markers are
                    // matched anywhere in the device name.
                    if (o.DeviceName.Contains("报警设备") || o.DeviceName.Contains("事件设备") || o.DeviceName.Contains("数据库设备"))
                    {
                    }
                    else
                    {
                        foreach (Variable v in o.AllVarList)
                        {
                            // The exact test and the substring test run per variable in turn, so
                            // order matters: with variables T1 then T10, the name "T10" first
                            // meets T1, contains it, and is evaluated as an expression instead of
                            // read directly.
                            if (v.Name.Equals(name))  //名字匹配直接返回即可
                            {
                                return v.Value;
                            }
                            if (name.Contains(v.Name))
                            {
                                // The whole name text is evaluated, not only the matched variable,
                                // e.g. "T1*2" with T1 = 4 yields 8, with T1 resolved through
                                // express_OnAccidenceAnalysis.
                                exprValue = ExpressValue(name);   //因为名字不匹配，说明是一个表达式，需要进行表达式分析
                                if (exprValue != null)
                                {
                                    // A comparison such as "T1>3" yields a bool; it becomes 1 or 0
                                    // so downstream blocks can parse the result as a number.
                                    if (exprValue is bool)    //当计算结果返回布尔值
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
                                        return exprValue;  //返回计算值
                                    }
                                }
                                // A failed evaluation returns null at once, without trying later
                                // variables or devices; FBinterp then leaves the block's output
                                // unchanged.
                                return null;
                            }
                        }
                    }

                }
            }
            // Also null when no variable name matches the text or occurs within it.
            return null;
        }

        /// <summary>
        /// Runs one scan over every diagram. Each function block in OrderList order first receives
        /// values over its connections, then computes its outputs, and output blocks write to
        /// device variables. Node values are strings, parsed on each use and formatted back with
        /// ToString. A block whose source comes later in OrderList therefore sees that source's
        /// value from the previous scan. The UpStream, SumError and LastError fields on input nodes
        /// carry state from one scan to the next.
        /// </summary>
        private void FBinterp()
        {
            int all, i, j;
            foreach (FBDForm form in controlFormlist)
            {
                all = form.ControlDrawArea.OrderList.Count;
                int allCount = form.ControlDrawArea.ObjList.Count();
                // OrderList is rebuilt from ObjList whenever the two counts differ, which puts
                // blocks back into ObjList order; when the counts match, OrderList is used as it
                // stands.
                if (all != allCount)
                {
                    form.ControlDrawArea.OrderList.Clear();
                    for (i = 0; i < allCount; i++)
                    {
                        form.ControlDrawArea.OrderList.Add(form.ControlDrawArea.ObjList[i]);
                    }
                    all = form.ControlDrawArea.OrderList.Count;
                }
                for (j = 0; j < all; j++)
                {
                    // Drawing objects that are not function blocks are skipped.
                    if (((DrawObject)form.ControlDrawArea.OrderList[j]).ObjectType == GlobalParam.ObjectType.FunctionBlock)
                    {
                        FBObject thisfbo = (FBObject)form.ControlDrawArea.OrderList[j];
                        // AI, DI and PI take their value from GetValueByName using the output
                        // node's Owner text, and a null result keeps the previous value. These
                        // types have no case in the switch below, so for them the else branch only
                        // copies connections.
                        if (thisfbo.FBType == GlobalParam.FBType.AI || thisfbo.FBType == GlobalParam.FBType.DI || thisfbo.FBType == GlobalParam.FBType.PI)
                        {
                            OutNodeObject firstOut = (OutNodeObject)thisfbo.OutNodeList[0];
                            object val = GetValueByName(firstOut.Owner);  //获取变量值
                            if (val != null)
                            {
                                firstOut.CurrentValue = val.ToString();
                            }
                        }
                        if (thisfbo.FBType == GlobalParam.FBType.DI_IN || thisfbo.FBType == GlobalParam.FBType.AI_IN)  //日期时间输入类和整形数值输入类
                        {
                            OutNodeObject firstOut = (OutNodeObject)thisfbo.OutNodeList[0];
                            // DI_IN and AI_IN hold a constant in Owner. Text such as "12", "-3.5"
                            // or "1e3" passes the pattern and is used as is, while "abc" or "1,5"
                            // gives "0". An empty Owner leaves the value as it was.
                            if (firstOut.Owner != "")
                            {
                                string pattern = @"^[-+]?[0-9]+[.]?[0-9]*([eE][-+]?[0-9]+)?$";
                                Regex reg = new Regex(pattern);
                                Match match = reg.Match(firstOut.Owner);
                                if (match.Success)
                                {
                                    firstOut.CurrentValue = firstOut.Owner;
                                }
                                else
                                {
                                    firstOut.CurrentValue = "0";
                                }
                            }
                        }
                        else
                        {
                            // Each attached connection copies its source block's output node into
                            // its target block's input node, picked by AttachFromNode and
                            // AttachToNode. Connections whose source has this block's ObjName are
                            // skipped, so only incoming links are copied when the block is
                            // visited. Because the test compares names, two blocks with the same
                            // ObjName also skip each other's links.
                            int linkCount = thisfbo.AttachConnections.Count;
                            for (int k = 0; k < linkCount; k++)
                            {
                                Connection link = (Connection)thisfbo.AttachConnections[k];
                                FBObject fromFB = link.AttachFromFB;
                                FBObject toFB = link.AttachToFB;
                                if (fromFB.ObjName == thisfbo.ObjName)  //如果是同一FB则忽视
                                {

                                }
                                else
                                {
                                    OutNodeObject fromFBOutNode = (OutNodeObject)fromFB.OutNodeList[link.AttachFromNode];
                                    InNodeObject toFBInNode = (InNodeObject)toFB.InNodeList[link.AttachToNode];
                                    toFBInNode.CurrentValue = fromFBOutNode.CurrentValue;
                                }
                            }
                            // Every case below computes only when all of its inputs are non-empty,
                            // so an unconnected or never-set input leaves the outputs as they
                            // were.
                            switch (thisfbo.FBType)
                            {
                                // AND, OR and NOT parse their inputs with Convert.ToInt32, so they
                                // need integer text; text such as "1.5" makes the conversion throw
                                // FormatException. AND and OR are bitwise, e.g. 6 AND 3 is 2 and 6
                                // OR 3 is 7.
                                case GlobalParam.FBType.AND: //AND
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue);
                                            int newout = in1Value & in2Value;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.ADD: //Add
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            double newout = in1Value + in2Value;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.SUB: //Breduc
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            double newout = in1Value - in2Value;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.MUL: //BmultipFB
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            double newout = in1Value * in2Value;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.DIV: //BdivFB
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            double newout = 0;
                                            // A zero divisor gives 0 instead of infinity, so 5 / 0
                                            // outputs "0".
                                            if (in2Value != 0)
                                            {
                                                newout = in1Value / in2Value;
                                            }
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                // NOT maps 0 to 1 and any other integer, negatives included, to 0.
                                case GlobalParam.FBType.NOT: //NFB
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        if (in1.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int newout = 0;
                                            if (in1Value == 0)
                                            {
                                                newout = 1;
                                            }
                                            else
                                            {
                                                newout = 0;
                                            }
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.OR: //OrFB
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue);
                                            int newout = in1Value | in2Value;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                // CMP drives three outputs: index 0 for greater, 1 for equal and 2
                                // for less. For example, 5 against 3 gives 1, 0, 0 and 3 against 3
                                // gives 0, 1, 0.
                                case GlobalParam.FBType.CMP: //CompareFB
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            if (in1Value > in2Value)
                                            {
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "1";
                                                OutNodeObject outnode2 = (OutNodeObject)thisfbo.OutNodeList[1];
                                                outnode2.CurrentValue = "0";
                                                OutNodeObject outnode3 = (OutNodeObject)thisfbo.OutNodeList[2];
                                                outnode3.CurrentValue = "0";
                                            }
                                            if (in1Value < in2Value)
                                            {
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "0";
                                                OutNodeObject outnode2 = (OutNodeObject)thisfbo.OutNodeList[1];
                                                outnode2.CurrentValue = "0";
                                                OutNodeObject outnode3 = (OutNodeObject)thisfbo.OutNodeList[2];
                                                outnode3.CurrentValue = "1";
                                            }
                                            // Equality compares the values themselves, so 2.3
                                            // against 2.9 only sets the less-than output.
                                            if (in1Value == in2Value)
                                            {
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "0";
                                                OutNodeObject outnode2 = (OutNodeObject)thisfbo.OutNodeList[1];
                                                outnode2.CurrentValue = "1";
                                                OutNodeObject outnode3 = (OutNodeObject)thisfbo.OutNodeList[2];
                                                outnode3.CurrentValue = "0";
                                            }
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.POW: //指数函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            // POW raises the second input to the power of the
                                            // first: a first input of 2 and a second of 3 give 3^2
                                            // = 9.
                                            double newout = Math.Pow(in2Value, in1Value);
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.LOG: //对数函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double in2Value = Convert.ToDouble(in2.CurrentValue);
                                            // LOG takes the first input as the number and the
                                            // second as the base, so 8 and 2 give 3. Math.Log
                                            // returns NaN for a base of 1 or a negative number.
                                            double newout = Math.Log(in1Value, in2Value);
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.SQR: //平方根函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        if (in1.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            // A negative input leaves the output unchanged rather
                                            // than producing NaN.
                                            if (in1Value >= 0)
                                            {
                                                double newout = Math.Sqrt(in1Value);
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = newout.ToString();
                                            }
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.ABS: //绝对值函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        if (in1.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double newout = Math.Abs(in1Value);
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.SIN: //Sin函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        if (in1.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            // SIN and COS work in radians.
                                            double newout = Math.Sin(in1Value);
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.COS: //Cos函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        if (in1.CurrentValue != "")
                                        {
                                            double in1Value = Convert.ToDouble(in1.CurrentValue);
                                            double newout = Math.Cos(in1Value);
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = newout.ToString();
                                        }
                                        break;
                                    }
                                // TIMER samples the first input: UpStream counts scans, and once
                                // UpStream × 20 reaches the second input, the first input is
                                // copied out and the count restarts. With a second input of 100
                                // the output refreshes on every fifth scan; with 30, on every
                                // second. A second input of 0 or less resets the count and stops
                                // sampling.
                                case GlobalParam.FBType.TIMER: //采样函数
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            // Parsing as decimal keeps the text's scale, so "1.50"
                                            // is copied out as "1.50".
                                            decimal in1Value = Convert.ToDecimal(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue); //采样次数上升则让其进行运算处理,如果周期小于1则不采样
                                            if (in2Value > 0)
                                            {
                                                in1.UpStream++;
                                                if (in1.UpStream * 20 >= in2Value)
                                                {
                                                    in1.UpStream = 0;
                                                    OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                    outnode.CurrentValue = in1Value.ToString();
                                                }
                                            }
                                            else
                                            {
                                                in1.UpStream = 0;
                                            }
                                        }
                                        break;
                                    }
                                // COUNTER counts scans while both inputs are positive and sets the
                                // output to "1" when the count reaches the second input. It then
                                // restarts counting without clearing the output; only a zero or
                                // negative input sets it back to "0". With a second input of 3 the
                                // output becomes 1 on the third scan and stays 1.
                                case GlobalParam.FBType.COUNTER:
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue); //采样次数上升则让其进行运算处理
                                            if (in1Value > 0 && in2Value > 0)
                                            {
                                                in1.UpStream++;
                                                if (in1.UpStream >= in2Value)
                                                {
                                                    in1.UpStream = 0;
                                                    OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                    outnode.CurrentValue = "1";
                                                }
                                            }
                                            else
                                            {
                                                in1.UpStream = 0;
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "0";
                                            }
                                        }
                                        break;
                                    }
                                // TON: while both inputs are positive, UpStream rises every scan
                                // and the output turns "1" once UpStream × 20 reaches the second
                                // input, then stays "1". A zero or negative input resets the count
                                // and the output at once. With a second input of 100 the output
                                // turns on at the fifth scan.
                                case GlobalParam.FBType.TON:
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue);
                                            if (in1Value > 0 && in2Value > 0)
                                            {
                                                in1.UpStream++;
                                                if (in1.UpStream * 20 >= in2Value)
                                                {
                                                    OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                    outnode.CurrentValue = "1";  //断开延时就是延时到后输出1
                                                }
                                            }
                                            else
                                            {
                                                in1.UpStream = 0;
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "0";
                                            }
                                        }
                                        break;
                                    }
                                // TOF mirrors TON: the output is "1" while the first input is
                                // positive. After the first input drops to zero or below, the
                                // output turns "0" once UpStream × 20 reaches the second input. A
                                // second input of 0 or less also holds the output at "1".
                                case GlobalParam.FBType.TOF:
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "")
                                        {
                                            int in1Value = Convert.ToInt32(in1.CurrentValue);
                                            int in2Value = Convert.ToInt32(in2.CurrentValue); //采样次数上升则让其进行运算处理
                                            if (in1Value <= 0 && in2Value > 0)
                                            {
                                                in1.UpStream++;
                                                if (in1.UpStream * 20 >= in2Value)
                                                {
                                                    OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                    outnode.CurrentValue = "0";  //闭合延时就是延时到后输出0
                                                }
                                            }
                                            else
                                            {
                                                in1.UpStream = 0;
                                                OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                                outnode.CurrentValue = "1";
                                            }
                                        }
                                        break;
                                    }
                                case GlobalParam.FBType.PID:
                                    {
                                        InNodeObject in1 = (InNodeObject)thisfbo.InNodeList[0];
                                        InNodeObject in2 = (InNodeObject)thisfbo.InNodeList[1];
                                        InNodeObject in3 = (InNodeObject)thisfbo.InNodeList[2];
                                        InNodeObject in4 = (InNodeObject)thisfbo.InNodeList[3];
                                        InNodeObject in5 = (InNodeObject)thisfbo.InNodeList[4];
                                        if (in1.CurrentValue != "" && in2.CurrentValue != "" && in3.CurrentValue != "" && in4.CurrentValue != "" && in5.CurrentValue != "")
                                        {
                                            double Current_value = Convert.ToDouble(in1.CurrentValue);
                                            double Set_Value = Convert.ToDouble(in2.CurrentValue);
                                            double ratioP = Convert.ToDouble(in3.CurrentValue);
                                            double ratioI = Convert.ToDouble(in4.CurrentValue);
                                            double ratioD = Convert.ToDouble(in5.CurrentValue);
                                            double deltaError = 0.0;
                                            double errorNow = 0.0;
                                            errorNow = Set_Value - Current_value;
                                            // SumError grows each scan by the error with no bound
                                            // or time scaling, so a lasting error keeps increasing
                                            // the integral term.
                                            in1.SumError += errorNow;
                                            // The derivative term is the change from the previous
                                            // tick's error to the current one: with errors 5, 3, 2
                                            // the third tick uses 2 - 3 = -1.
                                            deltaError = errorNow - in1.LastError;     //进行误差计算处理
                                            in1.PrevError = in1.LastError;
                                            in1.LastError = errorNow;
                                            // Example on a first scan with setpoint 10, measured 8
                                            // and gains 1, 0.1 and 0: error 2, sum 2, output 2 +
                                            // 0.2 = 2.2.
                                            double output = ratioP * errorNow + ratioI * in1.SumError + ratioD * deltaError;
                                            OutNodeObject outnode = (OutNodeObject)thisfbo.OutNodeList[0];
                                            outnode.CurrentValue = output.ToString();
                                        }
                                        break;
                                    }
                            }
                        }
                        // Only the AO and DO outputs write to a tag, and the boolean result of
                        // that write is not used. AO_OUT and DO_OUT only mirror their input on the
                        // diagram.
                        if (thisfbo.FBType == GlobalParam.FBType.AO || thisfbo.FBType == GlobalParam.FBType.DO)
                        {
                            InNodeObject goingInNode = (InNodeObject)thisfbo.InNodeList[0];
                            OutNodeObject goingOutNode = (OutNodeObject)thisfbo.OutNodeList[0];
                            // The input is copied out first, so the write carries the value that
                            // arrived over the connection in this scan; an empty input is written
                            // as an empty string.
                            goingOutNode.CurrentValue = goingInNode.CurrentValue;
                            // Owner names the target variable; a name that matches no variable
                            // writes nothing.
                            WriteValueByName(goingOutNode.Owner, goingOutNode.CurrentValue);
                        }
                        if (thisfbo.FBType == GlobalParam.FBType.AO_OUT || thisfbo.FBType == GlobalParam.FBType.DO_OUT)
                        {
                            InNodeObject goingInNode = (InNodeObject)thisfbo.InNodeList[0];
                            OutNodeObject goingOutNode = (OutNodeObject)thisfbo.OutNodeList[0];
                            goingOutNode.CurrentValue = goingInNode.CurrentValue;
                        }
                    }
                }
                // Each diagram is repainted once after all its blocks ran, so the display shows
                // the finished scan.
                form.ControlDrawArea.Refresh();
            }
        }

        //根据名称查询是否存在一个变量且对其赋值，如果存在则返回true
        private bool WriteValueByName(string name, string var)
        {
            // Searches devices in the same order and with the same exclusions as GetValueByName,
            // but needs an exact name. The first match takes the text value, and a device whose
            // name carries the OPC marker also gets a server write. The return is true even when
            // that write is refused.
            foreach (virtualForm frm in DeviceFormList)
            {
                foreach (DeviceManage o in frm.DeviceList)
                {
                    if (o.DeviceName.Contains("报警设备") || o.DeviceName.Contains("事件设备") || o.DeviceName.Contains("数据库设备"))
                    {
                    }
                    else
                    {
                        foreach (Variable v in o.AllVarList)
                        {
                            if (v.Name.Equals(name))
                            {
                                // The local Value changes before the OPC write, so diagrams read
                                // the new value even if the server refuses it, until the next data
                                // change event replaces it.
                                v.Value = var;
                                //处理OPC设备的写出
                                if (o.DeviceName.Contains("OPC设备"))
                                {
                                    WriteToOPC(v, o, var);
                                }
                                return true;                    
                            }
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Writes one value to the driver named like the device. It uses the server handle stored
        /// at the variable's nCounter and the transaction ID from the latest data change event. It
        /// returns the group's Write result, or false when mbUse is set or no driver has the
        /// device's name.
        /// </summary>
        private bool WriteToOPC(Variable v, DeviceManage dev, string var)
        {
            if (v.mbUse) return false;
            else
            {
                int r;
                int[] errors;
                foreach (OPCDriver g in OPCList)
                {
                    if (g.DriverName == dev.DeviceName)
                    {
                        System.Object[] vals = new System.Object[1];
                        // The value is sent as the string the diagram produced, e.g. "2.2", not as
                        // a number.
                        vals[0] = var;
                        int[] hServer = new int[1];
                        hServer[0] = g.handlesSrv[v.nCounter];
                        return g.theGrp.Write(hServer, vals, g.transactionID, out r, out errors);
                    }
                }
                return false;
            }
        }

        private void PLCSIMURUN()
        {

            FBinterp();

        }

        /// <summary>
        /// Each tick runs one full scan, so the timer interval is the scan period that the TIMER,
        /// TON and TOF blocks count in.
        /// </summary>
        private void FBDTimer_Tick(object sender, System.EventArgs e)
        {
            PLCSIMURUN();
        }

        /// <summary>
        /// 运行按钮事件: the device tables are saved first, so that their rows reach AllVarList;
        /// then the expression evaluator, the virtual variables, the OPC servers, the diagrams
        /// (online) and the 20 ms FBDTimer are started.
        /// </summary>
        private void RunFBD_Click(object sender, System.EventArgs e)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                // The path is the project path joined directly to the caption: a form captioned
                // "A" under path P is saved as "PA.dev", so myProjectPath must end with a
                // separator.
                frm.SaveVar(this.myProjectPath + frm.Text + ".dev");
            }
            // A new analyzer is built on every run and both callbacks are attached before anything
            // is evaluated, since GetValueByName uses it from the first scan.
            express = new AccidenceAnalyzer();
            express.OnAccidenceAnalysis += new AccidenceAnalyzer.AccidenceAnalysis(express_OnAccidenceAnalysis);
            express.OnCallBack += new AccidenceAnalyzer.CallBack(express_OnCallBack);
            OnVirDeviceDataChange(true);
            // A connection error only shows a message and a false return is not checked, so the
            // diagrams run with whatever OPC drivers were set up.
            try
            {
                ConnectOPCServer();
            }
            catch
            {
                MessageBox.Show("连接OPC驱动过程中发生错误!");
            }
            foreach (FBDForm form in controlFormlist)
            {
                form.ControlDrawArea.RunMode = GlobalParam.RunMode.ONLINE;
            }
            // The timer starts last, after the analyzer and OPC groups exist, both of which the
            // first FBinterp pass relies on.
            FBDTimer.Start();
            bFbdIsRun = true;
        }

        /// <summary>
        /// 停止按钮事件: stops what RunFBD_Click started, in reverse order.
        /// </summary>
        private void StopFBD_Click(object sender, System.EventArgs e)
        {
            // Stopping the timer first keeps a scan from running while the OPC groups are being
            // removed.
            FBDTimer.Stop();
            foreach (FBDForm form in controlFormlist)
            {
                form.ControlDrawArea.RunMode = GlobalParam.RunMode.EDIT;
                // Invalidate queues a repaint so each diagram redraws in edit mode.
                form.ControlDrawArea.Invalidate();
            }
            try
            {
                // Errors while closing are swallowed, so a failed close still lets the stop finish
                // and clear bFbdIsRun.
                CloseOPCServer();
            }
            catch
            {
            }
            OnVirDeviceDataChange(false);
            bFbdIsRun = false;
        }

        private void RunToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // PerformClick raises the toolbar button's Click event, so menu and toolbar share one
            // Run handler.
            RunFBD.PerformClick();
        }

        private void StopToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Routes through the Stop button so menu and toolbar stop the run the same way.
            StopFBD.PerformClick();
        }

        /// <summary>
        /// Undoes ConnectOPCServer for every driver. It detaches the data change handler, removes
        /// the items by their server handles, removes the group and disconnects, then drops both
        /// references and empties OPCList. Removing with a new delegate works because delegates
        /// compare equal by target and method.
        /// </summary>
        private bool CloseOPCServer()
        {
            int[] errors;   
            foreach (OPCDriver o in OPCList)
            {
                o.theGrp.DataChanged -= new OPC.Data.DataChangeEventHandler(theGrp_DataChanged);
                o.theGrp.RemoveItems(o.handlesSrv, out errors);
                o.theGrp.Remove(false); 
                o.theSrv.Disconnect();
                o.theGrp = null;
                o.theSrv = null;
            }
            OPCList.Clear();
            return true;
        }


        /// <summary>
        /// 新建按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewMenuItem_Click(object sender, System.EventArgs e)
        {
            // PerformClick raises the New button's Click event, so the menu runs that button's
            // handler.
            New.PerformClick();
        }
        /// <summary>
        /// 打开按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenMenuItem_Click(object sender, System.EventArgs e)
        {
            // Forwards to the Open button's Click handler.
            Open.PerformClick();
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Forwards to the Save button's Click handler.
            Save.PerformClick();
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Save.PerformClick();
            // Close raises FormClosing, whose handler saves again, so closing from this menu saves
            // twice.
            Close();
        }
        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves on every close, including closes started from the title bar; the close is not
            // cancelled here.
            Save.PerformClick();
        }

        /// <summary>
        /// 资源管理菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResourceMenuItem_Click(object sender, System.EventArgs e)
        {
            // Show with the dock panel docks the solution window into dockPanel1, showing it again
            // if it was hidden.
            m_soluWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 工具箱菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            // The toolbox window is docked into the same panel.
            m_toolWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 功能块编辑菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            // The diagram window is docked into the same panel.
            m_fbdWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 输出菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OutPutMenuItem_Click(object sender, System.EventArgs e)
        {
            // The output window is docked into the same panel.
            m_outputWindow.Show(dockPanel1);
        }


        /// <summary>
        /// 属性菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertyMenuItem_Click(object sender, System.EventArgs e)
        {
            // The property window is docked into the same panel.
            m_propertyWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 动作菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActionMenuItem_Click(object sender, System.EventArgs e)
        {
            // The action window is docked into the same panel.
            m_actionWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 事件菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventMenuItem_Click(object sender, System.EventArgs e)
        {
            // The event window is docked into the same panel.
            m_eventWindow.Show(dockPanel1);
        }

        /// <summary>
        /// 设置为起始页菜单按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetStartMenuItem_Click(object sender, System.EventArgs e)
        {
            // Forwards to the HomePage button's Click handler.
            HomePage.PerformClick();
        }

        /// <summary>
        /// 关于按钮菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AboutMenuItem_Click(object sender, System.EventArgs e)
        {
            // Forwards to the Help button's Click handler.
            Help.PerformClick();
        }

    }
}
