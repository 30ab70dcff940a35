/*
 * Tests the Basic library with xUnit. Variable is checked in each change mode, first stepped by
 * hand and then driven by its own timer. A device list is written to a .dev file with
 * BinaryFormatter, read back, and one restored variable is restarted. AccidenceAnalyzer is tested
 * on parsing and evaluating expressions, with variables and functions supplied through its
 * OnAccidenceAnalysis and OnCallBack events. Values calls Variable's non-public Next by reflection
 * and starts the timer with a one-hour period, so each step comes only from the test and the
 * sequence is repeatable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Basic;
using Xunit;

namespace Tests
{
    public class BasicTests
    {
        // Starts a variable (its timer far off) and takes n values, stepping it as its timer would.
        static double[] Values(string way, float min, float max, float step, int n)
        {
            Variable v = new Variable { Varway = way, Minvalue = min, Maxvalue = max, Step = step };
            // Next is a non-public instance method with one parameter; it is invoked with null as
            // that argument.
            MethodInfo next = typeof(Variable).GetMethod("Next", BindingFlags.NonPublic | BindingFlags.Instance);
            double[] r = new double[n];
            v.Start(3600000);
            for (int i = 0; i < n; i++)
            {
                // r[0] is the value Start leaves, and each later entry follows exactly one Next
                // call, so r[i] is the value after i steps.
                if (i > 0) next.Invoke(v, new object[] { null });
                r[i] = Convert.ToDouble(v.Value);
            }
            v.Stop();
            return r;
        }

        [Fact]
        public void VirtualVariablesMakeValuesByTheirChangeMode()
        {
            // Climbs to Maxvalue, then descends and turns again at Minvalue: 0,1,2,3, then 2,1,0,
            // then 1.
            Assert.Equal(new double[] { 0, 1, 2, 3, 2, 1, 0, 1 }, Values("循环变化", 0, 3, 1, 8));
            // Counts up by Step and starts over at Minvalue once the next value would pass
            // Maxvalue: 1, 1.5, 2, then 2.5 > 2.2 wraps to 1.
            Assert.Equal(new double[] { 1, 1.5, 2, 1, 1.5 }, Values("正向一周", 1, 2.2f, 0.5f, 5));
            // The bounds 5..9 play no part; the value alternates 0 and 1.
            Assert.Equal(new double[] { 0, 1, 0, 1 }, Values("BOOL变化", 5, 9, 1, 4));
            // The values equal Minvalue plus the square of the step count (1+0, 1+1, 1+4, 1+9);
            // the next, 1+16, would pass Maxvalue 10, so it returns to 1.
            Assert.Equal(new double[] { 1, 2, 5, 10, 1 }, Values("X^2变化", 1, 10, 1, 5));
            // The values equal the midpoint 1 plus half the range times sin(k·π/2) for k = 0..4.
            Assert.Equal(new double[] { 1, 2, 1, 0, 1 }, Values("SIN变化", 0, 2, (float)(Math.PI / 2), 5));
            double[] rnd = Values("随机变化", 5, 6, 1, 50);
            // Fifty random draws must stay within [5, 6] and must not all be equal.
            Assert.All(rnd, x => Assert.InRange(x, 5, 6));
            Assert.True(rnd.Distinct().Count() > 1);
            // Stepping never moves this mode away from its start, Minvalue 4.
            Assert.Equal(new double[] { 4, 4, 4 }, Values("中间变量", 4, 9, 1, 3));

            // The timer drives it every ms milliseconds until Stop; BOOL变化 gives ints for Convert.ToInt32.
            Variable b = new Variable { Varway = "BOOL变化", Minvalue = 0, Maxvalue = 1, Step = 1 };
            b.Start(10);
            Assert.IsType<int>(b.Value);
            object first = b.Value;
            // Polls for up to 200 × 10 ms, about 2 s, waiting for a tick to change the value.
            for (int i = 0; i < 200 && b.Value.Equals(first); i++) Thread.Sleep(10);
            Assert.NotEqual(first, b.Value);
            b.Stop();
            // The 50 ms pause lets a tick already under way finish; the next 100 ms must then
            // bring no change.
            Thread.Sleep(50);
            object last = b.Value;
            Thread.Sleep(100);
            Assert.Equal(last, b.Value);

            // 中间变量 holds what the program writes.
            Variable m = new Variable { Varway = "中间变量", Minvalue = 2 };
            m.Start(10);
            m.Value = "7";
            // Several 10 ms ticks pass, and none of them replaces the written value with Minvalue
            // 2.
            Thread.Sleep(60);
            Assert.Equal("7", m.Value);
            m.Stop();
        }

        [Fact]
        public void DeviceListSurvivesADevFileWhileRunning()
        {
            DeviceManage opc = new DeviceManage { DeviceName = "OPC设备1", DeviceAddr = "Local.OPCSim.1" };
            // A new DeviceManage has RefreshTime 1000 by default.
            Assert.Equal(1000, opc.RefreshTime);
            opc.AllVarList.Add(new Variable { Name = "P1", Addr = "Device1.Pressure1", mbUse = true, Description = "压力" });
            DeviceManage vir = new DeviceManage { DeviceName = "虚拟设备1", RefreshTime = 250 };
            Variable t = new Variable { Name = "T1", Minvalue = 1, Maxvalue = 500, Step = 1, MTime = 20, Varway = "正向一周" };
            vir.AllVarList.Add(t);
            // t is started so that serialization happens while its timer runs.
            t.Start(t.MTime);
            string path = Path.Combine(Path.GetTempPath(), "basic_test.dev");
            using (FileStream fs = new FileStream(path, FileMode.Create))
                new BinaryFormatter().Serialize(fs, new List<DeviceManage> { opc, vir });
            t.Stop();
            List<DeviceManage> back;
            using (FileStream fs = new FileStream(path, FileMode.Open))
                back = (List<DeviceManage>)new BinaryFormatter().Deserialize(fs);
            File.Delete(path);

            Assert.Equal("Local.OPCSim.1", back[0].DeviceAddr);
            Variable p = back[0].AllVarList.Single();
            Assert.Equal(new object[] { "P1", "Device1.Pressure1", true, "压力" }, new object[] { p.Name, p.Addr, p.mbUse, p.Description });
            Assert.Equal(250, back[1].RefreshTime);
            Variable t2 = back[1].AllVarList.Single();
            // MTime comes back as a uint (20u), and the bounds come back as floats.
            Assert.Equal(new object[] { "T1", 1f, 500f, 1f, 20u, "正向一周" }, new object[] { t2.Name, t2.Minvalue, t2.Maxvalue, t2.Step, t2.MTime, t2.Varway });
            // The restored variable must step again when started anew, leaving Minvalue 1 and
            // reaching 2 within about 2 s.
            t2.Start(10);
            for (int i = 0; i < 200 && Convert.ToDouble(t2.Value) < 2; i++) Thread.Sleep(10);
            t2.Stop();
            Assert.True(Convert.ToDouble(t2.Value) >= 2);
        }

        [Fact]
        public void AnalyzerEvaluatesTheProjectsExpressions()
        {
            // The values have mixed types: a numeric string, a bool, a float and a non-numeric
            // string.
            Dictionary<string, object> vars = new Dictionary<string, object> { { "T1", "12.5" }, { "B1", true }, { "虚拟设备1_Var1", 3.0f }, { "S1", "abc" } };
            AccidenceAnalyzer a = new AccidenceAnalyzer();
            // As the runtime does: every variable is marked Bool, unknown names give false.
            a.OnAccidenceAnalysis += (ref Operand opd) =>
            {
                object v;
                bool found = vars.TryGetValue(opd.Value.ToString(), out v);
                opd.Type = OperandType.Bool;
                // An unknown name gets value 0 and returns false, which makes evaluation fail, as
                // T9>1 shows below.
                opd.Value = found ? v : 0;
                return found;
            };
            a.OnCallBack += (string name, object[] p, ref bool isOk) =>
            {
                // Only SQRT is accepted, in any letter case because of ToUpper, so LOG(2) fails.
                isOk = name.ToUpper() == "SQRT";
                return isOk ? (object)Math.Sqrt(Convert.ToDouble(p[0])) : 0;
            };
            // Returns the result, or the marker "parse" or "eval" to show which stage failed.
            Func<string, object> eval = s =>
            {
                bool ok;
                if (!a.Parse(s)) return "parse";
                object r = a.Evaluate(out ok);
                return ok ? r : "eval";
            };

            Assert.Equal(7.0, eval("1+2*3"));
            Assert.Equal(9.0, eval("(1+2)*3"));
            // -4 means ^ binds tighter than unary minus.
            Assert.Equal(-4.0, eval("-2^2"));
            // Division is not integer division: 10/4 gives 2.5.
            Assert.Equal(2.5, eval("10/4"));
            Assert.Equal(true, eval("3>2"));
            Assert.Equal(false, eval("2>=3"));
            Assert.Equal(true, eval("2=2"));
            Assert.Equal(false, eval("2<>2"));
            Assert.Equal(true, eval("1<2 && !(2<1)"));
            // 0.5 counts as true when used as a logical operand.
            Assert.Equal(true, eval("1>2 || 0.5"));
            Assert.Equal(true, eval("1<2 and not 2<1"));
            Assert.Equal(5.0, eval("SQRT(16)+1"));
            // The numeric string "12.5" is converted to a number, giving 25.
            Assert.Equal(25.0, eval("T1*2"));
            Assert.Equal(true, eval("B1 && T1>10"));
            // Bool true counts as 1 in arithmetic.
            Assert.Equal(2.0, eval("B1+1"));
            Assert.Equal(4.0, eval("虚拟设备1_Var1+1"));

            // Syntax errors are refused by Parse: a trailing operator, an unclosed bracket, two
            // operands with no operator, an unknown symbol and an empty string.
            Assert.Equal("parse", eval("1+"));
            Assert.Equal("parse", eval("(1"));
            Assert.Equal("parse", eval("1 2"));
            Assert.Equal("parse", eval("T1 # 2"));
            Assert.Equal("parse", eval(""));
            // These expressions parse but fail in Evaluate: an unknown variable, an unknown
            // function, a non-numeric string in arithmetic, and division by zero.
            Assert.Equal("eval", eval("T9>1"));
            Assert.Equal("eval", eval("LOG(2)"));
            Assert.Equal("eval", eval("S1+1"));
            Assert.Equal("eval", eval("T1/0"));
            bool ok2;
            // Parse's result is ignored here; Evaluate must then return null with ok false.
            a.Parse(")");
            Assert.Null(a.Evaluate(out ok2));
            Assert.False(ok2);
        }
    }
}
