/*
 * Draws a one-line console progress bar such as "[===   ] 42% - message" and redraws it in place.
 * While AutoDraw is on, setting BarWidth, Max, Message or Value redraws at once, whereas Increment
 * bumps the counter atomically and redraws only every DrawEveryXIncrements steps, a spacing
 * derived from Max through ProgressHelper. Dispose forces Value to Max, draws the final line, ends
 * it with a newline and then blocks any further drawing. Subclasses can hook OnDraw and OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace de.BrileTia.Core
{
    public class ConsoleProgress : IDisposable
    {
        private int _BarWidth = 20;
        private long _DrawEveryXIncrements = 1;
        private long _Max;
        private string _Message;
        private long _Value;
        private bool isDisposed = false;

        public ConsoleProgress()
        { }

        public ConsoleProgress(IReadOnlyCollection<object> coll)
            : this(coll.Count)
        { }

        /// <summary>
        /// Setting Max may already draw once, since AutoDraw defaults to true; the redraw spacing
        /// is then derived from this Max.
        /// </summary>
        public ConsoleProgress(long max)
            : this()
        {
            this.Max = max;
            this.SetDrawEveryXIncrementsBasedOnMax();
        }

        public bool AutoDraw { get; set; } = true;

        public int BarWidth
        {
            get
            {
                return this._BarWidth;
            }
            set
            {
                this._BarWidth = value;
                this.DrawIfAutoDrawIsEnabled();
            }
        }

        public int CurrentPercentage
        {
            get
            {
                // The ratio is capped at 1 and Max 0 gives 0 instead of a division by zero; e.g.
                // Value 3 of Max 8 is 37.5, which rounds to 38.
                if (this.Max != 0)
                    return (int)Math.Round(Math.Min((double)this.Value / this.Max, 1) * 100);

                return 0;
            }
        }

        public long DrawEveryXIncrements
        {
            get
            {
                return this._DrawEveryXIncrements;
            }
            set
            {
                // Values below 1 become 1, which keeps the modulo in Increment from dividing by
                // zero.
                if (1L > value)
                {
                    this._DrawEveryXIncrements = 1;
                    return;
                }

                this._DrawEveryXIncrements = value;
            }
        }

        public bool HasFinished
        {
            get
            {
                // Exact equality, so a Value beyond Max does not count as finished.
                return this.Value == this.Max;
            }
        }

        public bool HasStarted
        {
            get
            {
                return this.Value > 0;
            }
        }

        public long Max
        {
            get
            {
                return this._Max;
            }
            set
            {
                this._Max = value;
                this.DrawIfAutoDrawIsEnabled();
            }
        }

        public string Message
        {
            get
            {
                return this._Message;
            }
            set
            {
                this._Message = value;
                this.DrawIfAutoDrawIsEnabled();
            }
        }

        public bool PrintMessageOn100Percent { get; set; }

        public long Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
                this.DrawIfAutoDrawIsEnabled();
            }
        }

        public void Dispose()
        {
            if (this.isDisposed)
                return;

            // AutoDraw goes off first so setting Value does not draw; the one explicit Draw then
            // shows the final state before isDisposed blocks later draws.
            this.AutoDraw = false;
            this.Value = this.Max;
            this.Draw();
            this.isDisposed = true;
            Console.WriteLine();

            this.OnDispose();
        }

        public void Draw()
        {
            if (this.isDisposed)
                return;

            var percentage = this.CurrentPercentage;
            var builder = new StringBuilder();

            if (this.BarWidth > 0)
            {
                builder.Append('[');
                // Scales the percentage to the bar width; e.g. 38% of width 20 is 7.6, rounded to
                // 8 '=' followed by 12 spaces.
                var entriesForPercentage = (int)Math.Round(percentage * ((double)this.BarWidth / 100));
                builder.Append('=', entriesForPercentage);
                builder.Append(' ', this.BarWidth - entriesForPercentage);
                builder.Append("] ");
            }

            builder.Append(percentage);
            builder.Append('%');

            if (this.Message != null)
            {
                // The message is left out at 100% unless PrintMessageOn100Percent is set.
                if (this.PrintMessageOn100Percent || (!this.PrintMessageOn100Percent && this.CurrentPercentage != 100))
                {
                    builder.Append(" - ");
                    builder.Append(this.Message);
                }
            }

            // The row is cleared first so the new text replaces the old line.
            ConsoleHelper.ClearCurrentRow();

            Console.Write(builder);

            this.OnDraw();
        }

        public long Increment()
        {
            // The increment is atomic, so concurrent callers each get a distinct result; it
            // bypasses the Value setter and therefore its redraw.
            var result = System.Threading.Interlocked.Increment(ref this._Value);

            // Draws when the value before this increment is a multiple of the spacing; e.g. with
            // spacing 5, the increments to 1, 6 and 11 draw.
            if (this.AutoDraw && (result - 1) % this.DrawEveryXIncrements == 0)
                this.Draw();

            return result;
        }

        public void SetBarWidthFromConsoleWidth()
        {
            this.BarWidth = Console.WindowWidth - 8;
        }

        public void SetDrawEveryXIncrementsBasedOnMax()
        {
            this.DrawEveryXIncrements = ProgressHelper.GetIdealUpdateDistance(this.Max);
        }

        protected virtual void OnDispose()
        { }

        protected virtual void OnDraw()
        { }

        private void DrawIfAutoDrawIsEnabled()
        {
            if (this.AutoDraw)
                this.Draw();
        }
    }
}
