/*
 * Runs an Action either directly, on a newly started Task, or repeatedly under a Stopwatch to
 * collect one elapsed-ticks figure per run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace de.BrileTia.Core
{
    public static class ActionExtension
    {
        public static List<long> Benchmark(this Action act, int repeat)
        {
            // run once to jit
            act();

            var result = new List<long>();

            var sw = new Stopwatch();
            for (var i = 0; i < repeat; i++)
            {
                sw.Start();
                act();
                sw.Stop();

                result.Add(sw.ElapsedTicks);

                // Reset zeroes the elapsed time after each run, so every list entry times only
                // that run instead of a running total.
                sw.Reset();
            }

            return result;
        }

        public static void Run(this Action action)
        {
            action();
        }

        public static void Run(this Action action, bool async)
        {
            if (async)
                action.RunAsync();
            else
                action();
        }

        public static void RunAsync(this Action action)
        {
            // The Task is not returned, so the caller cannot wait for the action or see whether it
            // failed.
            new Task(action).Start();
        }
    }
}
