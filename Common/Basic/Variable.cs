using System;
using System.Threading;

namespace Basic
{
    /// <summary>
    /// One row of a device table (.dev file). A virtual variable makes its own values between Start and
    /// Stop, every MTime ms, by the change mode held in Varway, from Minvalue (初值) towards Maxvalue
    /// (终值) by Step (变化系数); n counts the values made since Start:
    /// 循环变化  Min, Min+Step, … up to Max, then down again by Step to Min, and so on (triangle).
    /// 正向一周  Min, Min+Step, … up to Max, then again from Min (sawtooth).
    /// BOOL变化  0, 1, 0, 1, … (Min, Max and Step unused).
    /// X^2变化   Min + x² for x = 0, Step, 2·Step, … while that stays within Max, then again from x = 0.
    /// SIN变化   (Min+Max)/2 + (Max−Min)/2 · sin(n·Step), Step in radians.
    /// 随机变化  a random number between Min and Max.
    /// 中间变量  (and any other text) set to Min once; afterwards it holds what the program writes.
    /// Each new value also sets DateStamp. nCounter belongs to the programs (OPC handle, tick and latch
    /// counter) and is not touched here.
    /// </summary>
    [Serializable]
    public class Variable
    {
        public string Name = "", Device = "", Addr = "", Varway = "", Description = "", sType = "";
        public float Minvalue, Maxvalue, Step;
        public uint MTime;
        public bool mbUse;
        public uint nCounter;
        public object Value, OldValue;
        public DateTime DateStamp;
        public TypeCode Valuetype;
        [NonSerialized] private Timer timer;
        [NonSerialized] private long tick;
        private static readonly Random random = new Random();

        public void Start(uint ms)
        {
            Stop();
            tick = 0;
            Next(null);
            if (ms > 0 && Array.IndexOf(new[] { "循环变化", "正向一周", "BOOL变化", "X^2变化", "SIN变化", "随机变化" }, Varway) >= 0)
                timer = new Timer(Next, null, ms, ms);
        }

        public void Stop()
        {
            Timer t = timer;
            timer = null;
            if (t != null) t.Dispose();
        }

        private void Next(object state)
        {
            double min = Minvalue, max = Maxvalue, step = Step, v;
            long n = Interlocked.Increment(ref tick) - 1, k;
            switch (Varway)
            {
                case "循环变化":
                    k = Steps(max - min, step);
                    n = k == 0 ? 0 : n % (2 * k);
                    v = min + (n <= k ? n : 2 * k - n) * step;
                    break;
                case "正向一周":
                    v = min + n % (Steps(max - min, step) + 1) * step;
                    break;
                case "BOOL变化":
                    Value = (int)(n % 2);
                    DateStamp = DateTime.Now;
                    return;
                case "X^2变化":
                    double x = n % (Steps(Math.Sqrt(max - min), step) + 1) * step;
                    v = min + x * x;
                    break;
                case "SIN变化":
                    v = (min + max) / 2 + (max - min) / 2 * Math.Sin(n * step);
                    break;
                case "随机变化":
                    lock (random) v = min + random.NextDouble() * (max - min);
                    break;
                default:
                    v = min;
                    break;
            }
            Value = Math.Round(v, 6);
            DateStamp = DateTime.Now;
        }

        // Whole steps that fit in span; 0 when none does.
        private static long Steps(double span, double step)
        {
            double k = Math.Floor(span / step);
            return k > 0 && k < int.MaxValue ? (long)k : 0;
        }
    }
}
