using System;
using System.Diagnostics;

namespace FO.Data
{
    /// <summary>Traces the life of a connection under a name (debug output).</summary>
    public class DbConnTracer
    {
        readonly string _name;
        readonly Stopwatch _watch = Stopwatch.StartNew();

        public DbConnTracer(string name)
        {
            _name = name;
            Debug.WriteLine("DB open: " + name);
        }

        public void TraceClose()
        {
            Debug.WriteLine(string.Format("DB close: {0} ({1} ms)", _name, _watch.ElapsedMilliseconds));
        }
    }
}
