using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Basic
{
    public enum OperandType { Bool, Num }

    /// <summary>An operand handed to OnAccidenceAnalysis: Value arrives holding the name and leaves holding its value.</summary>
    public class Operand
    {
        public OperandType Type { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Evaluates the expressions of a project (screen bindings, event, alarm and storage conditions,
    /// block inputs): Parse checks the text, Evaluate computes it. Operands are numbers, names (their
    /// value comes from OnAccidenceAnalysis) and function calls name(a, b…) (answered by OnCallBack).
    /// Operators, loosest first: || | OR; &amp;&amp; &amp; AND; ! NOT; == = != &lt;&gt; &lt; &lt;= &gt; &gt;=;
    /// + -; * / %; unary - +; ^ (power); parentheses group. Word operators and true/false ignore case.
    /// Comparisons and logic give bool, arithmetic gives double. A value is read by what it holds, not by
    /// Operand.Type: bool, number, numeric text or "True"/"False" text; in arithmetic a bool counts 1/0,
    /// in logic a number counts true when nonzero. Malformed text, an unknown name or function, a value
    /// that is no number or bool, or a result that is no finite number give ok = false.
    /// </summary>
    public class AccidenceAnalyzer
    {
        public delegate bool AccidenceAnalysis(ref Operand opd);
        public delegate object CallBack(string funcName, object[] param, ref bool isOk);
        public event AccidenceAnalysis OnAccidenceAnalysis;
        public event CallBack OnCallBack;

        private static readonly Regex token = new Regex(@"\G\s*(\d+\.?\d*(?:[eE][-+]?\d+)?|\.\d+|[\p{L}_][\p{L}\p{Nd}_.]*|&&|\|\||==|!=|<>|<=|>=|[-+*/%^()<>=!&|,])");
        private List<string> tokens;
        private int pos;
        private bool run; // false while Parse only checks the syntax: names and calls then give 0

        public bool Parse(string text)
        {
            tokens = new List<string>();
            int i = 0;
            text = text ?? "";
            for (Match m; (m = token.Match(text, i)).Success; i += m.Length) tokens.Add(m.Groups[1].Value);
            bool ok = text.Substring(i).Trim().Length == 0 && Run(false) != null;
            if (!ok) tokens = null;
            return ok;
        }

        public object Evaluate(out bool ok)
        {
            object r = tokens == null ? null : Run(true);
            ok = r != null;
            return r;
        }

        private object Run(bool evaluate)
        {
            run = evaluate;
            pos = 0;
            try
            {
                object r = Or();
                return pos == tokens.Count && !(run && r is double && (double.IsNaN((double)r) || double.IsInfinity((double)r))) ? r : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string Accept(params string[] ops)
        {
            if (pos < tokens.Count)
                foreach (string o in ops)
                    if (string.Equals(tokens[pos], o, StringComparison.OrdinalIgnoreCase)) { pos++; return o; }
            return null;
        }

        private object Or()
        {
            object a = And();
            while (Accept("||", "|", "OR") != null) { object b = And(); a = Bool(a) | Bool(b); }
            return a;
        }

        private object And()
        {
            object a = Not();
            while (Accept("&&", "&", "AND") != null) { object b = Not(); a = Bool(a) & Bool(b); }
            return a;
        }

        private object Not()
        {
            return Accept("!", "NOT") != null ? !Bool(Not()) : Compare();
        }

        private object Compare()
        {
            object a = Sum();
            for (string op; (op = Accept("==", "=", "!=", "<>", "<=", ">=", "<", ">")) != null; )
            {
                double x = Num(a), y = Num(Sum());
                switch (op)
                {
                    case "==": case "=": a = x == y; break;
                    case "!=": case "<>": a = x != y; break;
                    case "<=": a = x <= y; break;
                    case ">=": a = x >= y; break;
                    case "<": a = x < y; break;
                    default: a = x > y; break;
                }
            }
            return a;
        }

        private object Sum()
        {
            object a = Product();
            for (string op; (op = Accept("+", "-")) != null; )
                a = op == "+" ? Num(a) + Num(Product()) : Num(a) - Num(Product());
            return a;
        }

        private object Product()
        {
            object a = Unary();
            for (string op; (op = Accept("*", "/", "%")) != null; )
            {
                double y = Num(Unary());
                a = op == "*" ? Num(a) * y : op == "/" ? Num(a) / y : Num(a) % y;
            }
            return a;
        }

        private object Unary()
        {
            if (Accept("-") != null) return -Num(Unary());
            if (Accept("+") != null) return Num(Unary());
            object a = Primary();
            return Accept("^") != null ? Math.Pow(Num(a), Num(Unary())) : a;
        }

        private object Primary()
        {
            string t = tokens[pos++]; // past the end: ArgumentOutOfRangeException, i.e. malformed
            if (t == "(")
            {
                object a = Or();
                if (Accept(")") == null) throw new FormatException();
                return a;
            }
            if (char.IsDigit(t[0]) || t[0] == '.') return double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (!(char.IsLetter(t[0]) || t[0] == '_') || Array.IndexOf(new[] { "AND", "OR", "NOT" }, t.ToUpperInvariant()) >= 0)
                throw new FormatException();
            if (Accept("(") != null)
            {
                List<object> args = new List<object>();
                if (Accept(")") == null)
                {
                    do args.Add(Or()); while (Accept(",") != null);
                    if (Accept(")") == null) throw new FormatException();
                }
                bool isOk = true;
                object r = run ? (OnCallBack == null ? null : OnCallBack(t, args.ToArray(), ref isOk)) : 0.0;
                if (!isOk || r == null) throw new FormatException();
                return Value(r);
            }
            if (!run) return 0.0;
            Operand opd = new Operand { Type = OperandType.Num, Value = t };
            if (OnAccidenceAnalysis != null && OnAccidenceAnalysis(ref opd)) return Value(opd.Value);
            bool b;
            if (bool.TryParse(t, out b)) return b;
            throw new FormatException();
        }

        // A value by what it holds: bool, a number, numeric text (as the programs print it) or "True"/"False" text.
        private static object Value(object v)
        {
            if (v is bool) return v;
            string s = v as string;
            double d;
            bool b;
            if (s == null) return Convert.ToDouble(v);
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
            if (bool.TryParse(s.Trim(), out b)) return b;
            throw new FormatException();
        }

        private static double Num(object v)
        {
            return v is bool ? ((bool)v ? 1 : 0) : (double)v;
        }

        private static bool Bool(object v)
        {
            return v is bool ? (bool)v : (double)v != 0;
        }
    }
}
