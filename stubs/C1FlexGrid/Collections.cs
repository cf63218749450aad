// Stands in for the rows, columns and cell styles of ComponentOne's C1FlexGrid
// (C1.Win.C1FlexGrid.RowCollection, Row, ColumnCollection, Column, CellStyleCollection, CellStyle).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public class Row
    {
        private readonly C1FlexGrid grid;
        private readonly object[] cells;
        private CellStyle style;

        internal Row(C1FlexGrid grid, object[] cells)
        {
            this.grid = grid;
            this.cells = cells;
        }

        public object UserData { get; set; }

        /// <summary>The style the row's cells are drawn with; null draws them with the grid's font and colour.</summary>
        public CellStyle Style
        {
            get { return style; }
            set { style = value; grid.Invalidate(); }
        }

        internal string Text(int col)
        {
            return col < cells.Length ? Convert.ToString(cells[col]) : string.Empty;
        }
    }

    public class RowCollection
    {
        private readonly C1FlexGrid grid;
        private readonly List<Row> rows = new List<Row>();
        private int fixedRows;
        private int defaultSize = 20;

        internal RowCollection(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>Lowering the count drops rows from the end; raising it adds empty rows.</summary>
        public int Count
        {
            get { return rows.Count; }
            set
            {
                if (value < rows.Count) rows.RemoveRange(value, rows.Count - value);
                while (rows.Count < value) rows.Add(new Row(grid, new object[0]));
                fixedRows = Math.Min(fixedRows, value);
                grid.RowsChanged();
            }
        }

        /// <summary>The number of header rows at the top.</summary>
        public int Fixed
        {
            get { return fixedRows; }
            set { fixedRows = value; grid.Changed(); }
        }

        /// <summary>The height of every row, in pixels.</summary>
        public int DefaultSize
        {
            get { return defaultSize; }
            set { defaultSize = value; grid.Changed(); }
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        internal Row Add(object[] items)
        {
            Row row = new Row(grid, (object[])items.Clone());
            rows.Add(row);
            return row;
        }
    }

    public class Column
    {
        private readonly C1FlexGrid grid;
        private int width = 75;
        private bool visible = true;

        internal Column(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        public int Width
        {
            get { return width; }
            set { width = value; grid.Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; grid.Changed(); }
        }
    }

    public class ColumnCollection
    {
        private readonly C1FlexGrid grid;
        private readonly List<Column> cols = new List<Column>();
        private int fixedCols;

        internal ColumnCollection(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>Lowering the count drops columns from the right; raising it adds columns of the default width.</summary>
        public int Count
        {
            get { return cols.Count; }
            set
            {
                if (value < cols.Count) cols.RemoveRange(value, cols.Count - value);
                while (cols.Count < value) cols.Add(new Column(grid));
                grid.Changed();
            }
        }

        /// <summary>The number of columns at the left drawn as header cells.</summary>
        public int Fixed
        {
            get { return fixedCols; }
            set { fixedCols = value; grid.Changed(); }
        }

        public Column this[int index]
        {
            get { return cols[index]; }
        }
    }

    public class CellStyle
    {
        public Color ForeColor { get; set; }

        public Font Font { get; set; }
    }

    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();

        /// <summary>Returns the style of that name, creating it if there is none yet.</summary>
        public CellStyle Add(string name)
        {
            CellStyle style;
            if (!styles.TryGetValue(name, out style))
            {
                style = new CellStyle();
                styles.Add(name, style);
            }
            return style;
        }

        /// <summary>The style of that name, or null.</summary>
        public CellStyle this[string name]
        {
            get
            {
                CellStyle style;
                styles.TryGetValue(name, out style);
                return style;
            }
        }
    }
}
