/*
 * Renders diagnostic-report pictures as PNG byte arrays. One picture is a time-axis strip. The
 * other is a chart of machine states over a time span, with periods of a positive machine regime
 * shaded grey. Both public Make methods turn the requested begin and end into a Step: a padded
 * span split into five to ten equal divisions, each a whole number of hours or of days. They then
 * clear the shared 440x43 bitmap, shrink the drawing area by fixed margins, call the Draw helpers
 * and encode the bitmap through GetImageArray. Every call redraws the same bitmap held by the
 * instance, so one instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using Zenledor.VDEFacade;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using SD = System.Drawing.Drawing2D;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// Owns every GDI+ object it draws with. The state names are read once from resources in the
    /// constructor.
    /// </summary>
    internal class MakeImage : IDisposable
    {
        private readonly Brush m_brGrid;
        private readonly Brush m_brText;
        private readonly Brush m_brModeOff;
        private readonly Pen m_penGrid;
        private readonly Pen m_penState;
        private readonly Image m_Image;
        /// <summary>
        /// Left margin in pixels that holds the state labels; DrawStateName starts the text this
        /// far left of the chart area.
        /// </summary>
        private readonly int m_Delta;
        private readonly Rectangle m_GridDeltaRect;
        private readonly Font m_Font;
        /// <summary>
        /// Length in pixels of the tick marks drawn outside the chart area, also reused as the top
        /// margin and as a label offset.
        /// </summary>
        private readonly int m_MarkerOut;
        private readonly List<string> m_StateNames;

        public MakeImage()
        {
            m_Image = new Bitmap(440, 43);
            m_brGrid = new SolidBrush(Color.White);
            m_brText = new SolidBrush(Color.Black);
            m_brModeOff = new SolidBrush(Color.FromArgb(0xff, 0xc0, 0xc0, 0xc0));
            m_penState = new Pen(Color.Blue, 2.1f);
            m_penGrid = new Pen(Color.Black, 1);
            m_penGrid.DashStyle = SD.DashStyle.Dot;
            m_Font = new Font("Arial", 8.5f, FontStyle.Regular, GraphicsUnit.Pixel);
            m_Delta = 32;
            m_MarkerOut = 5;
            // Left and Top give the left and top margins, while Width and Height give the total
            // horizontal and vertical margins: 32, 5, 48 and 11. The 440x43 image therefore leaves
            // a 392x32 chart area at (32, 5), with 16 pixels on the right and 6 below.
            m_GridDeltaRect = new Rectangle(m_Delta, m_MarkerOut, (int)(m_Delta * 1.5), m_MarkerOut * 2 + 1);
            // Order matters: name index 0 labels the top grid line, while DrawStates puts state id
            // 0 on the bottom line and id 3 on the top line.
            m_StateNames = new List<string>(4);
            m_StateNames.Add(ResourceLoaderStr.GetString("IDS_DIAGREP_NDP"));
            m_StateNames.Add(ResourceLoaderStr.GetString("IDS_DIAGREP_TPM"));
            m_StateNames.Add(ResourceLoaderStr.GetString("IDS_DIAGREP_NRM"));
            m_StateNames.Add(ResourceLoaderStr.GetString("IDS_DIAGREP_NOB"));
        }

        /// <summary>
        /// Returns a FILETIME tick count used as a span threshold in GetStep, built as a date
        /// counted from the file-time epoch start.
        /// </summary>
        private static long GetRelativeTime(int rHours)
        {
            double offsetMinutes = rHours * 60 + 0.5; // константа 0.5 прибавляется для корректности округления получамого времени
            double offsetDays = 1 + offsetMinutes / (24 * 60);
            double offsetHours = rHours % 24;
            double offsetMins = offsetMinutes % 60;
            // For 12 hours, 720.5 minutes give about 1.50035 days, plus 12 hours and 0.5 minute,
            // ending about two days and one minute after the epoch. 36 gives about three days and
            // 168 about eight. ToFileTime treats this unspecified-kind date as local time, so the
            // result also shifts by the local UTC offset.
            DateTime time = DateTime.MinValue.AddYears(1600).AddDays(offsetDays).AddHours(offsetHours).AddMinutes(offsetMins);
            return time.ToFileTime();
        }

        /// <summary>
        /// Returns null when begin is not before end. Otherwise it picks hourly divisions up to the
        /// 168-hour threshold and daily ones above it. It then snaps begin down and end up to whole
        /// divisions and tries five to ten divisions. Each candidate keeps the right edge and moves
        /// the left edge back.
        /// </summary>
        private static Step GetStep(DateTime begin, DateTime end)
        {
            long left;
            long right;
            left = begin.ToFileTime();
            right = end.ToFileTime();
            if (left >= right)
            {
                return null;
            }

            long range = right - left;

            int avr;
            // The 168-hour threshold is the largest of the three, so this test holds exactly when
            // range is at most about eight days of ticks.
            if (range <= GetRelativeTime(12) || range <= GetRelativeTime(36) || range <= GetRelativeTime(168))
            {
                avr = 1;
            }
            else
            {
                avr = 24;
            }

            uint delta = (uint)3600 * (uint)avr;

            // FILETIME and DateTime ticks are 100 ns, so a second is 10,000,000 ticks and a delta
            // of 3600 gives one hour in ticks.
            long lDelta = 10000000L * delta;
            left = DateTimeExtensions.Round(begin, delta, DateTimeExtensions.Direction.Floor).ToFileTime();
            right = DateTimeExtensions.Round(end, delta, DateTimeExtensions.Direction.Ceiling).ToFileTime();
            var l = new List<Step>(6);

            // Starts at the largest value so the first candidate always wins; "<=" lets a later,
            // higher division count win on a tie.
            long oldRange = long.MaxValue;

            Step retStep = null;

            for (int i = 5; i <= 10; i++)
            {
                // Smallest multiple of i strictly above the snapped length n in units. For 10:20
                // to 16:40, edges snap to 10:00 and 17:00, so n = 7. i = 5 gives 10, 6 gives 12,
                // and 7 gives 14, because an exact multiple still adds a full i. Then 8 gives 8, 9
                // gives 9 and 10 gives 10. Eight one-hour divisions from 09:00 to 17:00 win.
                long tmpRight = ((right / lDelta - left / lDelta) / i + 1) * i * lDelta;
                // Moving left back by the padding tmpRight - (right - left) makes this Step's
                // Range equal tmpRight.
                Step stp = new Step(i, left - (tmpRight - (right - left)), right, avr);
                l.Add(stp);
                if (stp.Range <= oldRange)
                {
                    oldRange = stp.Range;
                    retStep = stp;
                }
            }
            return retStep;
        }

        /// <summary>
        /// Left and Top move the origin, and Width and Height are the total shrink, so the right
        /// margin left over is Width minus Left.
        /// </summary>
        private static Rectangle GetRectInsideBorders(Rectangle rctRect, Rectangle rctBorders)
        {
            rctRect.X += rctBorders.Left;
            rctRect.Y += rctBorders.Top;
            rctRect.Width -= rctBorders.Width;
            rctRect.Height -= rctBorders.Height;
            return rctRect;
        }

        /// <summary>
        /// Date labels are wanted only when the padded span crosses a calendar day; FromFileTime
        /// yields local time.
        /// </summary>
        private static bool GetShowDate(Step step)
        {
            bool fShowDate = true;
            DateTime left;
            DateTime right;
            left = DateTime.FromFileTime(step.Left);
            right = DateTime.FromFileTime(step.Right);
            if (left.Day == right.Day && left.Month == right.Month && left.Year == right.Year)
            {
                fShowDate = false;
            }
            return fShowDate;
        }

        /// <summary>
        /// Draws the state history as a step line joined in array order, so samples should be
        /// sorted by time. Each new sample draws a horizontal run at the previous level and a
        /// vertical jump to its own level.
        /// </summary>
        private void DrawStates(PictureData pData, Step step, Graphics graphics, Rectangle rctRect)
        {
            bool firstRun = false;
            float oldX = 0;
            float oldY = 0;
            for (int i = 0; i < pData.StateData.Length; i++)
            {
                long dTime = pData.StateData[i].DateTime.ToFileTime();
                float currX;
                // Linear map onto the chart width, e.g. Left + Range/2 lands at X + Width/2; times
                // outside the span are clamped to the edges.
                currX = (float)(rctRect.X + (dTime - step.Left) * 1.0 * rctRect.Width / step.Range);
                if (currX < rctRect.X)
                {
                    currX = rctRect.X;
                }
                if (currX > rctRect.Right)
                {
                    currX = rctRect.Right;
                }

                int sId = pData.StateData[i].StateId;
                // Integer arithmetic: with Height 32 and four names, ids 0, 1, 2 and 3 land 32,
                // 21, 10 and 0 pixels below the top, on the grid lines DrawStateName draws.
                float currY = (float)(rctRect.Y + rctRect.Height * (m_StateNames.Count - sId - 1) / (m_StateNames.Count - 1) - 0);

                // Runs are drawn from the second sample on, only when x moved and both ends lie
                // inside the chart. A sample clamped to the left edge only moves the pen, and the
                // run starts there at the next sample.
                if (firstRun && currX != oldX && currX > rctRect.X && currX <= rctRect.X + rctRect.Width && oldX >= rctRect.X && oldX < rctRect.X + rctRect.Width)
                {
                    graphics.DrawLine(m_penState, oldX, oldY, currX, oldY);
                    graphics.DrawLine(m_penState, currX, oldY, currX, currY);
                }
                else
                {
                    // Otherwise a zero-length line is drawn at the point, and only its position
                    // and level carry over.
                    graphics.DrawLine(m_penState, currX, currY, currX, currY);
                }
                oldX = currX;
                oldY = currY;
                firstRun = true;
            }
        }

        /// <summary>
        /// Draws StepCount + 1 dotted vertical grid lines, the first at Left and the last at Right.
        /// </summary>
        private void DrawTimeLine(Step step, Graphics graphics, Rectangle rctRect)
        {
            float up;
            float down;
            up = rctRect.Y;
            down = rctRect.Y + rctRect.Height;
            int stepCount = step.StepCount;
            for (long tm = step.Left; tm <= step.Right && stepCount >= 0; stepCount--)
            {
                float x = (float)(rctRect.X + (tm - step.Left) * 1.0 * rctRect.Width / (step.Range));
                graphics.DrawLine(m_penGrid, x, up, x, down);
                // Each move divides the remaining span by the remaining count, so remainders
                // spread out and the last line falls exactly on Right; eight divisions over eight
                // hours step one hour each.
                tm = stepCount > 0 ?
                    tm + (step.Right - tm) / stepCount :
                    step.Right;
            }
        }

        /// <summary>
        /// Draws one dotted horizontal line per name, starting m_MarkerOut pixels left of the
        /// chart. The name is written from x = 0.5, its top 5 pixels above the line.
        /// </summary>
        private void DrawStateName(Graphics graphics, Rectangle rctRect)
        {
            PointF pt = new PointF();
            pt.X = rctRect.X - m_Delta + 0.5f;
            for (int i = 0; i < m_StateNames.Count; i++)
            {
                float y = (float)(rctRect.Y + rctRect.Height * i / (m_StateNames.Count - 1) - 0);
                graphics.DrawLine(m_penGrid, rctRect.Left - m_MarkerOut, y, rctRect.Right, y);
                pt.Y = y - m_MarkerOut;
                graphics.DrawString(m_StateNames[i], m_Font, m_brText, pt.X, pt.Y);
            }
        }

        /// <summary>
        /// Shades grey the span from each regime sample to the next when the earlier sample's
        /// RegimeId is above zero. Coordinates are mapped and clamped as in DrawStates, and nothing
        /// is shaded after the last sample.
        /// </summary>
        private void DrawMachineMode(PictureData pData, Step step, Graphics graphics, Rectangle rctRect)
        {
            float oldX = 0;
            int oldRegime = 0;
            RectangleF rctFill = rctRect;
            rctFill.Y = rctRect.Y;
            rctFill.Height = rctRect.Height;
            bool firstRun = false;
            for (int i = 0; i < pData.RegimeData.Length; i++)
            {
                long dTime = pData.RegimeData[i].DateTime.ToFileTime();
                float currX = (float)(rctRect.X + (dTime - step.Left) * 1.0 * rctRect.Width / step.Range);
                if (currX < rctRect.X)
                {
                    currX = rctRect.X;
                }
                if (currX > rctRect.X + rctRect.Width)
                {
                    currX = rctRect.X + rctRect.Width;
                }

                if (firstRun && oldRegime > 0 && currX != oldX && currX > rctRect.X && currX <= rctRect.X + rctRect.Width && oldX >= rctRect.X && oldX < rctRect.X + rctRect.Width)
                {
                    rctFill.X = oldX;
                    rctFill.Width = currX - oldX;
                    graphics.FillRectangle(m_brModeOff, rctFill);
                }
                oldX = currX;
                oldRegime = pData.RegimeData[i].RegimeId;
                firstRun = true;
            }
        }

        /// <summary>
        /// Draws a tick of m_MarkerOut pixels down from the chart top at each of the StepCount + 1
        /// division points, with labels centred just below it.
        /// </summary>
        private void DrawTime(Step step, Graphics graphics, Rectangle rctRect, bool fShowDate)
        {
            int pencilUp = rctRect.Y;
            int pencilDown = rctRect.Y + m_MarkerOut;
            PointF pt = new PointF();
            pt.Y = (float)(pencilDown + 0.5);
            int stepCount = step.StepCount;
            for (long tm = step.Left; tm <= step.Right && stepCount >= 0; stepCount--)
            {
                float newShift = 0;
                float x = (float)(rctRect.X + (tm - step.Left) * 1.0 * rctRect.Width / (step.Range));
                graphics.DrawLine(m_penGrid, x, pencilUp, x, pencilDown + newShift);

                DateTime dt = DateTime.FromFileTime(tm);
                string strDate = dt.ToShortTimeString();
                // Culture's short date pattern, with a four-digit year cut to two digits.
                string date = dt.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy"));
                pt.X = x - 2.5f;
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;

                // Clock times appear only for hourly divisions; for daily ones the date, if shown,
                // takes the first label row.
                if (step.Avr < 24)
                {
                    graphics.DrawString(strDate, m_Font, m_brText, pt.X, pt.Y + newShift, strFormat);
                    // Pushes the date one line lower so it sits under the time.
                    newShift += (float)(m_Font.SizeInPoints + 2.0);
                }
                if (fShowDate)
                {
                    graphics.DrawString(date, m_Font, m_brText, pt.X, pt.Y + newShift, strFormat);
                }

                tm = stepCount > 0 ?
                    tm + (step.Right - tm) / stepCount :
                    step.Right;
            }
        }

        /// <summary>
        /// Encodes any image as PNG into a memory buffer and returns the bytes.
        /// </summary>
        public static byte[] GetImageArray(Image image)
        {
            byte[] retVal;
            using (MemoryStream tmpStream = new MemoryStream())
            {
                image.Save(tmpStream, ImageFormat.Png);
                retVal = tmpStream.ToArray();
                tmpStream.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Returns an empty array for null input or a span that does not run forward, leaving the
        /// bitmap as the last call drew it. Otherwise it draws the axis line along the chart top
        /// and the labels below it.
        /// </summary>
        public byte[] MakeTimeImage(PictureTime pData)
        {
            if (pData == null)
            {
                return new byte[0];
            }
            Rectangle rctRect;
            rctRect = new Rectangle(0, 0, m_Image.Width, m_Image.Height);
            using (Graphics graph = Graphics.FromImage(m_Image))
            {
                Step step = GetStep(pData.Begin, pData.End);
                if (step == null)
                {
                    return new byte[0];
                }
                graph.Clear(Color.White);
                graph.FillRectangle(m_brGrid, rctRect);
                rctRect = GetRectInsideBorders(rctRect, m_GridDeltaRect);
                graph.DrawLine(m_penGrid, rctRect.X, rctRect.Y, rctRect.Right, rctRect.Y);
                bool fShowDate = GetShowDate(step);
                DrawTime(step, graph, rctRect, fShowDate);
            }
            return GetImageArray(m_Image);
        }

        /// <summary>
        /// Same empty-array cases as MakeTimeImage. Draw order sets layering: regime shading first,
        /// then name lines, then time grid lines, then the state line on top.
        /// </summary>
        public byte[] MakeStateImage(PictureData pData)
        {
            if (pData == null)
            {
                return new byte[0];
            }
            Rectangle rctRect;
            rctRect = new Rectangle(0, 0, m_Image.Width, m_Image.Height);
            using (Graphics graph = Graphics.FromImage(m_Image))
            {
                Step step = GetStep(pData.Time.Begin, pData.Time.End);
                if (step == null)
                {
                    return new byte[0];
                }
                graph.Clear(Color.White);
                graph.FillRectangle(m_brGrid, rctRect);
                rctRect = GetRectInsideBorders(rctRect, m_GridDeltaRect);
                graph.FillRectangle(m_brGrid, rctRect);
                DrawMachineMode(pData, step, graph, rctRect);
                DrawStateName(graph, rctRect);
                DrawTimeLine(step, graph, rctRect);
                DrawStates(pData, step, graph, rctRect);
            }
            return GetImageArray(m_Image);
        }

        /// <summary>
        /// Releases the bitmap and every brush, pen and font, so the instance cannot draw
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            m_Image.Dispose();
            m_brGrid.Dispose();
            m_brText.Dispose();
            m_brModeOff.Dispose();
            m_penGrid.Dispose();
            m_penState.Dispose();
            m_Font.Dispose();
        }

        #region Internal Classes
        /// <summary>
        /// Описание временного отрезка картинки
        /// </summary>
        private class Step
        {
            private readonly int m_StepCount;
            private readonly long m_Left;
            private readonly long m_Right;
            private readonly long m_Range;
            /// <summary>
            /// Hours per division unit, 1 or 24 as chosen by GetStep.
            /// </summary>
            private readonly int m_Avr;

            /// <summary>
            /// Конструткор
            /// </summary>
            /// <param name="stepCount"> Число делений</param>
            /// <param name="left">начальное время картинки</param>
            /// <param name="right">конечное время картинки</param>
            public Step(int stepCount, long left, long right, int avr) : this(stepCount, left, right, right - left, avr) { }
            /// <summary>
            /// Конструткор
            /// </summary>
            /// <param name="stepCount"> Число делений</param>
            /// <param name="left">начальное время картинки</param>
            /// <param name="right">конечное время картинки</param>
            /// <param name="range">диапазон временного отрезка</param>
            private Step(int stepCount, long left, long right, long range, int avr)
            {
                m_StepCount = stepCount;
                m_Left = left;
                m_Right = right;
                // Kept at least 1 so the drawing code can always divide by Range.
                m_Range = range > 0 ? range : 1;
                m_Avr = avr;
            }

            /// <summary>
            /// Число делений
            /// </summary>
            public int StepCount
            {
                get
                {
                    return m_StepCount;
                }
            }

            /// <summary>
            /// Начальное время картинки
            /// </summary>
            public long Left
            {
                get
                {
                    return m_Left;
                }
            }

            /// <summary>
            /// Конечное время картинки
            /// </summary>
            public long Right
            {
                get
                {
                    return m_Right;
                }
            }

            /// <summary>
            /// Диапазон временного отрезка
            /// </summary>
            public long Range
            {
                get
                {
                    return m_Range;
                }
            }

            /// <summary>
            /// Разметка по времени
            /// </summary>
            public int Avr
            {
                get
                {
                    return m_Avr;
                }
            }
        }

        /// <summary>
        /// Requested span; GetStep pads it outward to whole divisions.
        /// </summary>
        public class PictureTime
        {
            public readonly DateTime Begin;
            public readonly DateTime End;

            public PictureTime(DateTime begin, DateTime end)
            {
                Begin = begin;
                End = end;
            }
        }

        /// <summary>
        /// Данные для формирования картинки
        /// </summary>
        public class PictureData
        {
            public PictureTime Time;
            /// <summary>
            /// Each entry supplies a DateTime and a StateId that picks a row, 0 at the bottom to 3
            /// at the top.
            /// </summary>
            public DiagRepMachineStateDO[] StateData;
            public DiagRepMachineRegimeDO[] RegimeData;
        }
        #endregion
    }

    /// <summary>
    /// Rounds DateTime values to whole multiples of a period in seconds; GetStep uses it to snap
    /// span edges.
    /// </summary>
    internal static class DateTimeExtensions
    {
        public enum Direction
        {
            Floor,
            Ceiling,
            Near
        }

        /// <summary>
        /// Works on DateTime.Ticks. An exact multiple comes back unchanged with its Kind, while
        /// rounded results are built from ticks and have Kind Unspecified.
        /// </summary>
        public static DateTime Round(DateTime dt, uint seconds, Direction dir)
        {
            long ticks = dt.Ticks;
            long remainder;
            long num = 10000000L * seconds;
            var res = Math.DivRem(ticks, num, out remainder);
            if (remainder == 0) return dt;

            // With a one-hour period, 10:20 floors to 10:00 and ceils to 11:00. Near rounds half
            // up, giving 10:00 for 10:20 and 11:00 for 10:30.
            switch (dir)
            {
                case Direction.Floor:
                    return new DateTime(res * num);
                case Direction.Ceiling:
                    return new DateTime((res + 1) * num);
                default:
                    if (remainder.CompareTo(num / 2) < 0)
                        return new DateTime(res * num);
                    else
                        return new DateTime((res + 1) * num);
            }
        }
    }
}
