/*
 * Checks that a console progress bar redraws about once per percent of its maximum and prints a
 * bar, a percentage and a message. Console.Out is swapped for a StringWriter so the printed text
 * can be checked. The captured text is only read after the finally block puts the original writer
 * back. A subclass counts redraws, so the redraw rate can be measured apart from the printed text.
 */
using System;
using System.IO;
using de.BrileTia.Core;
using Xunit;

namespace LS.Tests
{
    public class ConsoleProgressTests
    {
        /// <summary>
        /// Counts each OnDraw call so the test can measure how often a redraw happens.
        /// </summary>
        private class CountingProgress : ConsoleProgress
        {
            public CountingProgress(long max) : base(max)
            {
            }

            public int Draws;

            protected override void OnDraw() => Draws++;
        }

        [Fact]
        public void DrawsAboutOncePerPercent()
        {
            // With a maximum of 1000 the distance is 10, which gives one draw per percent; small
            // maximums such as 0 or 150 fall back to a distance of 1.
            Assert.Equal(1, ProgressHelper.GetIdealUpdateDistance(0));
            Assert.Equal(1, ProgressHelper.GetIdealUpdateDistance(150));
            Assert.Equal(10, ProgressHelper.GetIdealUpdateDistance(1000));

            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            try
            {
                using (var progress = new CountingProgress(1000) { BarWidth = 10, Message = "Import" })
                {
                    Assert.Equal(10, progress.DrawEveryXIncrements);
                    // The counter is reset so that draws made during construction are not counted;
                    // 500 increments at a distance of 10 then give 500 / 10 = 50 draws.
                    progress.Draws = 0;
                    for (int i = 0; i < 500; i++)
                        progress.Increment();
                    Assert.Equal(50, progress.Draws);
                    Assert.Equal(50, progress.CurrentPercentage);
                    Assert.True(progress.HasStarted);
                    Assert.False(progress.HasFinished);
                }
                using (var unsized = new ConsoleProgress { Max = 3 })
                {
                    Assert.Equal(1, unsized.Increment());
                    // A value past the maximum of 3 still reports 100 percent.
                    unsized.Value = 4;
                    Assert.Equal(100, unsized.CurrentPercentage);
                }
            }
            finally
            {
                Console.SetOut(old);
            }
            // At 49 percent, five of the ten cells are filled and the message follows. Only the
            // unsized bar, which has no message, prints a 100 percent line.
            Assert.Contains("[=====     ] 49% - Import", output.ToString());
            Assert.Contains("[==========] 100%" + Environment.NewLine, output.ToString());
            Assert.DoesNotContain("100% - Import", output.ToString());
        }
    }
}
