/*
 * An abstract base for graphs drawn with SkiaSharp on a 1-by-1 ratio rectangle. Paint draws the
 * base control first, then every grid, then the Item1 labels and then the Item2 labels. Setting
 * Columns or Rows also updates the derived Column and Row sizes. The base Add methods only clear
 * their collections, and Click accepts every location.
 */
namespace NorvaTro.Gfp.Hmi.Controls
{
    using SkiaSharp;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    internal abstract class SKGraph : SKControl
    {
        protected const double RowMargin = 0.25;

        private double columns = 0;

        private int rows = 0;

        internal double Column { get; set; }

        internal double Columns
        {
            get => columns;
            set
            {
                // Column is one column's fraction of the width, so Columns = 4 gives 0.25. Zero
                // gives infinity, because this is double division.
                Column = 1.0 / value;

                columns = value;
            }
        }
        
        internal double Position { get; set; }
                
        internal double Row { get; set; }

        internal int Rows
        {
            get => rows;
            set
            {
                // Row is half of one row's fraction of the height, so Rows = 4 gives 0.125. Rows
                // is an int, but 0.5 makes the division double, so zero gives infinity.
                Row = 0.5 / value;

                rows = value;
            }
        }

        internal string Title { get; }

        internal ICollection<SKGrid> Grids { get; } = new Collection<SKGrid>();

        internal (ICollection<SKLabel>, ICollection<SKLabel>) Labels { get; } = (new Collection<SKLabel>(), new Collection<SKLabel>());
        
        internal SKGraph() : base(SKRect.Create(new SKSize(1, 1))) { }
        
        internal SKGraph(string title) : this() => Title = title;
        
        /// <summary>
        /// Any point counts as a hit.
        /// </summary>
        internal override bool Click(SKPoint location) => true;

        internal override void Paint(SKCanvas canvas)
        {
            base.Paint(canvas);

            foreach (SKGrid grid in Grids)
            {
                grid.Paint(canvas);
            }

            foreach (SKLabel label in Labels.Item1)
            {
                label.Paint(canvas);
            }

            foreach (SKLabel label in Labels.Item2)
            {
                label.Paint(canvas);
            }
        }

        /// <summary>
        /// The base version only empties Grids and adds no grids.
        /// </summary>
        internal virtual void AddGrids()
        {
            Grids.Clear();
        }

        /// <summary>
        /// Only the Item1 labels are cleared here. Both flags are ignored and Item2 is left as it
        /// is.
        /// </summary>
        internal virtual void AddHorizontalLabels(bool skipOne = false, bool isText = false)
        {
            Labels.Item1.Clear();
        }

        internal virtual void AddVerticalLabels(int min, int max) { }
    }
}
