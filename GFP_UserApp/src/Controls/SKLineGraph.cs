/*
 * Builds and draws a temperature schedule as a step-line graph on a Skia canvas, extending SKGraph
 * with grid, label and line builders whose positions are fractions such as 0.2 or 0.75. Callers
 * add grids and labels with the Add* methods, then fill the private lines collection from one
 * day's entries (AddDayOfWeekLines) or from a whole program (AddProgramLines). Paint draws the
 * base graph and then every stored line. Time maps to x at count/8 minutes per programWidth
 * column, starting at programColumn, and temperature maps to y after the observed range is padded.
 * Both line builders clear earlier lines first, so only the most recent build is painted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SkiaSharp;
using static NorvaTro.Gfp.Hmi.Shared;

namespace NorvaTro.Gfp.Hmi.Controls
{
    internal class SKLineGraph : SKGraph
    {
        /// <summary>
        /// Fixes the grid at 9 columns and one row per given day, and splits the 0.75 day-view
        /// height evenly between the rows: 7 days give a DayRowHeight of about 0.107.
        /// </summary>
        internal SKLineGraph(IEnumerable<DayOfWeek> days)
        {
            Columns = 9;
            Days = days;
            Rows = Days.Count();
            DayRowHeight = dayHeight / Rows;
        }
        internal double DayRowHeight { get; }
        internal IEnumerable<DayOfWeek> Days { get; }
        /// <summary>
        /// Number of horizontal slots the labels spread over; label i sits at i/Lines of the
        /// 8-column time span.
        /// </summary>
        internal int Lines { get; set; }
        private readonly ICollection<SKLine> lines = new Collection<SKLine>();
        private const int count = 8;
        private const double dayHeight = 0.75;
        private const double dayRow = 0.125;
        private const double dayRows = 8;
        /// <summary>
        /// Left edge of the time axis; minute 0 is drawn here.
        /// </summary>
        private const double programColumn = 1d / 9;
        private const double programColumns = 9;
        private const double programHeight = 1d / 14;
        private const int programRows = 7;
        /// <summary>
        /// Width of one time column, 0.875/9 ≈ 0.0972, so the 8 columns of a day span about 0.778.
        /// </summary>
        private const double programWidth = 0.875 / programColumns;
        internal override void Paint(SKCanvas canvas)
        {
            // Base content is drawn first so the lines end up on top of it.
            base.Paint(canvas);
            foreach (var line in lines)
                line.Paint(canvas);
        }
        internal override void AddGrids()
        {
            base.AddGrids();
            // Position is 1 − 2.625/8 = 0.671875 of one Column.
            Position = Column - 2.625 * Column / count;
        }
        internal override void AddHorizontalLabels(bool skipOne = false, bool isText = false)
        {
            Labels.Item1.Clear();
            var increment = Math.Round(Lines / (double)count);
            for (int i = 0; i < Lines; i++)
            {
                if (0 < i % increment)
                    continue;
                var x = i / (double)Lines * count * programWidth + programColumn;
                // Places the labels half a row above the first row.
                var y = -Row + Row * 0.5 + RowMargin;
                var label = new SKLabel(SKRect.Create((float)x, (float)y, 0, 0))
                {
                    Text = string.Format("{0}", i)
                };
                Labels.Item1.Add(label);
            }
        }
        internal override void AddVerticalLabels(int min, int max)
        {
            Labels.Item2.Clear();
            // One label per day, centred in its row; min and max do not affect it.
            for (int i = 0; i < Days.Count(); i++)
            {
                const double x = dayRow * 0.5;
                var y = i * Row + Row * 0.5 + RowMargin;
                var text = Days.ElementAtOrDefault(i).Override(DayOfWeek.Monday);
                var label = new SKLabel(SKRect.Create((float)x, (float)y, 0, 0))
                {
                    Text = ParseString(text, 2)
                };
                Labels.Item2.Add(label);
            }
        }
        internal void AddDayOfWeekGrids()
        {
            const double y = 0.2d;
            // Rows + 1 horizontal lines run from y 0.2 down to 0.95 (0.2 + dayHeight),
            // DayRowHeight apart.
            for (int i = 0; i <= Rows; i++)
            {
                var x = Row * 0.5;
                var h = i * DayRowHeight + y;
                var w = 1 - Row;
                var grid = new SKGrid(SKRect.Create((float)x, (float)h, (float)w, 0));
                Grids.Add(grid);
            }
            for (int i = 0; i < Columns; i++)
            {
                // Vertical lines are laid out from the right edge leftwards, 0.875 of a Column
                // apart.
                var x = (1 - Column) - i * Column * (1 - dayRow);
                var grid = new SKGrid(SKRect.Create((float)x, (float)y, 0, (float)dayHeight));
                Grids.Add(grid);
            }
        }
        internal void AddDayOfWeekHorizontalLabels()
        {
            const double h = 0.5d;
            var y = 0.05d;
            const double w = 0;
            Labels.Item1.Clear();
            var increment = Math.Round(Lines / (double)count);
            for (int i = 0; i < Lines; i++)
            {
                if (0 < i % increment)
                    continue;
                var x = i / (double)Lines * count * programWidth + programColumn;
                // Overwrites the initial y: the labels sit half a row above 1.5 × dayRow.
                y = -Row + Row * 0.5 + dayRow * (1 + h);
                var label = new SKLabel(SKRect.Create((float)x, (float)y, (float)w, 0))
                { 
                    Text = string.Format("{0}", i),
                    TextSizeOffset = 36
                };
                Labels.Item1.Add(label);
            }
        }
        internal void AddDayOfWeekLines(IEnumerable<(int hour, int minute, double temperature)> dayOfWeek, int count, double lastSetPoint)
        {
            // The range includes lastSetPoint because the first stretch of the day is drawn at
            // that level; each time a new extreme appears, lastSetPoint is weighed against it.
            var minimal = double.MaxValue;
            var maximum = 0d;
            foreach (var (hour, minute, temperature) in dayOfWeek)
            {
                if (temperature < minimal)
                    minimal = lastSetPoint < temperature ? lastSetPoint : temperature;
                if (maximum < temperature)
                    maximum = temperature < lastSetPoint ? lastSetPoint : temperature;
            }
            // Pads each side by RowMargin × (span + 1): a span of 6° pads by 7 × RowMargin.
            var heightOffset = RowMargin * Math.Abs(maximum - minimal) + RowMargin;
            var minT = minimal - heightOffset;
            var maxT = maximum + heightOffset;
            var miT = minT;
            // Degrees per row; with miT 10, maxT 24 and 7 rows this is 2, and the labels read 24°,
            // 22° … 12° from the top.
            var maT = (maxT - miT) / Rows;
            Labels.Item2.Clear();
            for (int i = 0; i < Rows; i++)
            {
                const double x = dayRow * 0.5;
                var y = i * DayRowHeight + RowMargin;
                var text = (Rows - i) * maT + miT;
                var label = new SKLabel(SKRect.Create((float)x, (float)y, 0, 0))
                {
                    Text = string.Format("{0}°", Math.Floor(text)),
                    TextSizeOffset = 36
                };
                Labels.Item2.Add(label);
            }
            var pH = 0;
            var pM = 0;
            var pP = 0;
            var pT = 0d;
            var pY1 = 0d;
            var lT = lastSetPoint;
            var pX = 0d;
            var pY = 0d;
            // Minutes per time column: a count of 1440 gives 180, so 06:30 (390 minutes) lands at
            // x = 390/180 × 0.0972 + 0.1111 ≈ 0.322.
            var step = count / dayRows;
            var pW = 0d;
            var pH1 = 0d;
            var pW1 = 0d;
            var pW2 = 0d;
            lines.Clear();
            SKLine line = null;
            pX = programColumn;
            pT = (lastSetPoint - miT) / (maxT - miT);
            // Rows cancels here, so y = (1 − pT) × 0.75 + 0.2: the padded maximum is at 0.2 and
            // the padded minimum at 0.95.
            pY = (Rows - pT * Rows) * dayHeight / Rows + 0.2;
            // Draws the stretch from midnight to the first entry at lastSetPoint; an entry at
            // 00:00, or no entries, gives zero width and no line.
            var first = dayOfWeek.FirstOrDefault();
            pM = 60 * first.hour + first.minute;
            pH = Math.Abs(pM - pP);
            if (0 < pH)
            {
                pW = pH / step;
                pH = 0;
            }
            pW1 = pW * programWidth;
            if (0 < pW1)
            {
                line = new SKLine(SKRect.Create((float)pX, (float)pY, (float)pW1, 0));
                lines.Add(line);
            }
            var index = 0;
            foreach (var (_hour, _minute, temperature) in dayOfWeek)
            {
                // Each horizontal segment starts at the previous entry's time and stays at the
                // previous temperature (lT) until the current entry.
                pX = index > 0 ? pM / step * programWidth + programColumn : programColumn;
                pT = (lT - miT) / (maxT - miT);
                pY = (Rows - pT * Rows) * dayHeight / Rows + 0.2;
                pM = 60 * _hour + _minute;
                pH = Math.Abs(pM - pP);
                // pW only changes when the time moved, so the width comes from the gap to the
                // previous entry.
                if (0 < pH)
                {
                    pW = pH / step;
                    pH = 0;
                }
                
                pW1 = pW * programWidth;
                if (0 < pW1)
                {
                    line = new SKLine(SKRect.Create((float)pX, (float)pY, (float)pW1, 0));
                    lines.Add(line);
                }
                pX = pM / step * programWidth + programColumn;
                pY1 = pT;
                pT = (temperature - miT) / (maxT - miT);
                // The vertical step at the entry's time joins the previous level (pY1) to the new
                // one; its top is the higher of the two and its height is their difference scaled
                // by dayHeight.
                pH1 = (Rows - Math.Max(pY1, pT) * Rows) * dayHeight / Rows + 0.2;
                pW2 = Math.Abs(pT - pY1) * dayHeight;
                if (0 < pW2)
                {
                    line = new SKLine(SKRect.Create((float)pX, (float)pH1, 0, (float)pW2));
                    lines.Add(line);
                }
                // Remembers this entry's time and temperature as the start of the next horizontal
                // segment.
                pP = pM;
                lT = temperature;
                index++;
            }
            pX = pM / step * programWidth + programColumn;
            pT = (lT - miT) / (maxT - miT);
            pY = (Rows - pT * Rows) * dayHeight / Rows + 0.2;
            // The tail covers the rest of the day after the last entry; a full-day width is only
            // skipped when the day had no entries.
            pW = (count - pP) / step;
            pW1 = pW * programWidth;
            if (0 < pW1 && (0 < index || pW1 < programWidth * dayRows))
            {
                line = new SKLine(SKRect.Create((float)pX, (float)pY, (float)pW1, 0));
                lines.Add(line);
            }
        }
        internal void AddProgramGrids()
        {
            for (int i = 0; i <= Rows; i++)
            {
                var x = Row * 0.5;
                var h = i * Row + RowMargin;
                var w = 1 - Row;
                var grid = new SKGrid(SKRect.Create((float)x, (float)h, (float)w, 0));
                Grids.Add(grid);
            }
            for (int i = 0; i < Columns; i++)
            {
                var grid = new SKGrid(SKRect.Create((float)((1 - Column) - i * Column * (1 - dayRow)), 0.25f, 0, 0.5f));
                Grids.Add(grid);
            }
        }
        /// <summary>
        /// The program is indexed by the numeric DayOfWeek value of each shown day, and every shown
        /// day is drawn in its own band of height programHeight, with band i offset by i ×
        /// programHeight.
        /// </summary>
        internal void AddProgramLines(IEnumerable<IEnumerable<(int hour, int minute, double temperature)>> program, int count = ViewModels.ThermostatProgram.MinutesInDay)
        {
            var pY1 = 0d;
            var pY2 = 0d;
            lines.Clear();
            for (int i = 0; i < Days.Count(); i++)
            {
                var day = Days.ElementAtOrDefault(i).Override(DayOfWeek.Monday);
                var dayOfWeek = program.ElementAtOrDefault((int)day);
                var minimal = double.MaxValue;
                var maximum = 0d;
                // A day starts at the last temperature of the day shown above it; the first band
                // starts at the last temperature of the program's final entry. pY2 carries that
                // value between bands.
                var lastTemperature = 0 < i ? pY2 : program.LastOrDefault().LastOrDefault().temperature;
                pY2 = dayOfWeek.LastOrDefault().temperature;
                foreach (var (hour, minute, temperature) in dayOfWeek)
                {
                    if (temperature < minimal)
                        minimal = lastTemperature < temperature ? lastTemperature : temperature;
                    if (maximum < temperature)
                        maximum = temperature < lastTemperature ? lastTemperature : temperature;
                }
                var heightOffset = RowMargin * Math.Abs(maximum - minimal) + RowMargin;
                var minT = minimal - heightOffset;
                var maxT = maximum + heightOffset;
                var miT = minT;
                // Unlike AddDayOfWeekLines, this is the whole padded range, so pT and pS are
                // fractions 0..1 of one band's height.
                var maT = maxT - miT;
                var pH = 0;
                var pM = 0;
                var pP = 0;
                var pT = 0d;
                var pX = 0d;
                var pY = 0d;
                var step = count / dayRows;
                var pW = 0d;
                var pH1 = 0d;
                var pW1 = 0d;
                var pW2 = 0d;
                var index = 0;
                SKLine line = null;
                // Normalized starting level; it drives the first horizontal segment and the first
                // vertical step of the band.
                var pS = (lastTemperature - miT) / maT;
                foreach (var (_hour, _minute, temperature) in dayOfWeek)
                {
                    pX = index > 0 ? pM / step * programWidth + programColumn : programColumn;
                    if (index == 0)
                        pY = (1 - pS) * programHeight + i * programHeight + RowMargin;
                    else pY = (1 - pT) * programHeight + i * programHeight + RowMargin;
                    pM = 60 * _hour + _minute;
                    pH = Math.Abs(pM - pP);
                    if (0 < pH)
                    {
                        pW = pH / step;
                        pH = 0;
                    }
                    pT = (temperature - miT) / maT;
                    // The first segment always runs from midnight to the first entry, using the
                    // entry's own minute as its width.
                    pW1 = index > 0 ? pW * programWidth : pM / step * programWidth;
                    if (0 < pW1)
                    {
                        line = new SKLine(SKRect.Create((float)pX, (float)pY, (float)pW1, 0));
                        lines.Add(line);

                    }
                    
                    pX = pM / step * programWidth + programColumn;
                    if (index == 0)
                    {
                        // For the first entry the step joins the starting level pS to the new
                        // level; later steps join the previous entry's level pY1.
                        pH1 = (1 - Math.Max(pT, pS)) * programHeight + i * programHeight + RowMargin;
                        pW2 = Math.Abs(pT - pS) * programHeight;
                    }
                    else
                    {
                        pH1 = (1 - Math.Max(pT, pY1)) * programHeight + i * programHeight + RowMargin;
                        pW2 = Math.Abs(pT - pY1) * programHeight;
                    }
                    if (0 < pW2)
                    {
                        line = new SKLine(SKRect.Create((float)pX, (float)pH1, 0, (float)pW2));
                        lines.Add(line);
                    }
                    pP = pM;
                    pY1 = pT;
                    index++;
                }
                pX = pM / step * programWidth + programColumn;
                pY = (1 - pT) * programHeight + i * programHeight + RowMargin;
                // Tail from the last entry to the end of the day; a band with no entries would get
                // a full 8-column width and is skipped.
                pW = (count - pP) / step;
                pW1 = pW * programWidth;
                if (0 < pW1 && (0 < index || pW1 < programWidth * dayRows))
                {
                    line = new SKLine(SKRect.Create((float)pX, (float)pY, (float)pW1, 0));
                    lines.Add(line);
                }
            }
        }
        /// <summary>
        /// Makes one square, Row-sized button per shown day at a fixed x, bound to that day and
        /// returned to the caller rather than stored in the graph.
        /// </summary>
        internal IEnumerable<SKImageButton> AddVerticalImageButtons(int max)
        {
            var result = new Collection<SKImageButton>();
            for (int i = 0; i < Days.Count(); i++)
            {
                const double x = 0.9131944444444444;
                var y = i * Row + RowMargin;
                var item = Days.ElementAtOrDefault(i).Override(DayOfWeek.Monday);
                var button = new SKImageButton(SKRect.Create((float)x, (float)y, (float)Row,(float)Row), "Selectie_pijl.svg", false)
                {
                    BindingContext = item
                };
                result.Add(button);
            }
            return result;
        }
        internal void ClearLines()
        {
            // After this, Paint draws only the base content.
            lines.Clear();
        }
    }
}
