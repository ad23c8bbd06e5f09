/*
 * Times a block used in a using statement. The constructor adds the instance to a static list,
 * writes plus signs one more than its list position, then passes the message to Dump and starts
 * timing. Dispose stops the timer, writes matching minus signs, then passes the message and
 * elapsed milliseconds to Dump, and removes the instance. Nested timers indent by depth, so an
 * outer timer writes "+" and an inner one writes "++". The shared list has no locking.
 */
using System;

namespace Dravidor.Business
{
    public class EasyStopwatch : IDisposable
    {
        // .NET Style Properties - PascalCase

        private static System.Collections.Generic.List<EasyStopwatch> s_list = new System.Collections.Generic.List<EasyStopwatch>();

        public System.Diagnostics.Stopwatch Stopwatch { get; private set; }
        public String Message { get; set; }

        public EasyStopwatch()
            : this(String.Empty)
        {
        }

        public EasyStopwatch(String message)
        {
            Stopwatch = new System.Diagnostics.Stopwatch();
            Message = message;

            s_list.Add(this);
            Int32 index = s_list.IndexOf(this);
            if (index >= 0)
            {
                // +++
                for (Int32 i = 0; i <= index; i++) System.Diagnostics.Debug.Write("+");
            }
            (" " + Message).Dump();

            // Start the machine! :o)
            Stopwatch.Start();
        }

        public void Dispose()
        {
            // Stop the machine!
            Stopwatch.Stop();

            Int32 index = s_list.IndexOf(this);
            if (index >= 0)
            {
                // ---
                for (Int32 i = 0; i <= index; i++) System.Diagnostics.Debug.Write("-");
            }
            (" " + Message + " " + Stopwatch.ElapsedMilliseconds.ToString() + "ms").Dump();

            s_list.Remove(this);
        }
    }
}
