// Stands in for the SourceGrid grid control (namespace SourceGrid): a DataGridView whose rows are
// all ordinary rows; the first FixedRows of them serve as the header (never selected, frozen at
// the top). Cells are set and read through the cell objects of SourceGrid.Cells; drop-down cells
// open their editor's ComboBox over the cell (Mono's own drop-down cell editing loses the value).
using System.Windows.Forms;
using SourceGrid.Cells;

namespace SourceGrid
{
    public enum CellOptimizeMode { ForRows }

    public enum GridSelectionMode { Row }

    // A cell address: row and column index.
    public struct Position
    {
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
    }

    // A cell at a position, read for the text it shows.
    public class CellContext
    {
        readonly ICell cell;
        public CellContext(Grid grid, Position position, ICellVirtual cell)
        {
            this.cell = cell as ICell ?? grid[position.Row, position.Column];
        }
        public string DisplayText => cell.DisplayText;
    }

    // A row; its index is read from the grid each time, so it follows removals above it.
    public class RowInfo
    {
        readonly DataGridViewRow row;
        internal RowInfo(DataGridViewRow row) { this.row = row; }
        public int Index => row.Index;
    }

    public class GridRows
    {
        readonly Grid grid;
        internal GridRows(Grid grid) { this.grid = grid; }
        public int Count => grid.RowsCount;
        public RowInfo this[int index] => new RowInfo(grid.BaseRows[index]);
        public void Remove(int index) { grid.BaseRows.RemoveAt(index); }

        // Inserting at Count appends. A grid without columns gets one, so rows can exist.
        public void Insert(int index)
        {
            if (grid.ColumnCount == 0) grid.ColumnCount = 1;
            if (index == grid.BaseRows.Count) grid.BaseRows.Add(); else grid.BaseRows.Insert(index, 1);
            if (index < grid.FixedRows) grid.BaseRows[index].Frozen = true;
        }
    }

    public class Grid : DataGridView
    {
        System.Windows.Forms.ComboBox list; // the drop-down list open over listCell
        DataGridViewCell listCell;

        public Grid()
        {
            AllowUserToAddRows = AllowUserToDeleteRows = AllowUserToResizeRows = false;
            RowHeadersVisible = ColumnHeadersVisible = false;
            base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = true;
            Rows = new GridRows(this);
            Selection = new SourceGrid.Selection.RowSelection(this);
        }

        public CellOptimizeMode OptimizeMode { get; set; }
        public new GridSelectionMode SelectionMode { get; set; }
        public string ToolTipText { get; set; }
        public int FixedRows { get; set; }
        public new GridRows Rows { get; }
        public SourceGrid.Selection.RowSelection Selection { get; }
        public Position MouseDownPosition { get; private set; } = new Position(-1, -1);
        public int RowsCount => base.Rows.Count;
        public int ColumnsCount { get { return ColumnCount; } set { ColumnCount = value; } }
        internal DataGridViewRowCollection BaseRows => base.Rows;

        // Reading a cell that was never set gives a string cell over its current value.
        // Setting a cell beyond the last column widens the grid first.
        public new ICell this[int row, int column]
        {
            get
            {
                DataGridViewCell host = base.Rows[row].Cells[column];
                if (!(host.Tag is ICell)) new Cell(host.Value, typeof(string)).Attach(host);
                return (ICell)host.Tag;
            }
            set
            {
                if (column >= ColumnCount) ColumnCount = column + 1;
                if (IsCurrentCellInEditMode && CurrentCell.RowIndex == row && CurrentCell.ColumnIndex == column) { CancelEdit(); EndEdit(); }
                Cell cell = (Cell)value;
                DataGridViewCell host = cell.CreateHost();
                DataGridViewCellCollection cells = base.Rows[row].Cells;
                cells[column] = host;
                if (cells.Count > ColumnCount) cells.RemoveAt(column + 1); // Mono's setter inserts
                cell.Attach(host);
            }
        }

        public ICellVirtual GetCell(int row, int column) => this[row, column];

        public void AutoSizeCells() { AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            MouseDownPosition = hit.Type == DataGridViewHitTestType.Cell ? new Position(hit.RowIndex, hit.ColumnIndex) : new Position(-1, -1);
            if (!ContainsFocus) Focus(); // a click focuses the grid
            base.OnMouseDown(e);
        }

        // A click on the current cell does not start editing (Mono's grid would, and the edit box
        // would take the double-click); typing or F2 does.
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, false);
        }

        // Header rows never stay selected.
        protected override void OnSelectionChanged(System.EventArgs e)
        {
            for (int r = 0; r < FixedRows && r < base.Rows.Count; r++)
                if (base.Rows[r].Selected) base.Rows[r].Selected = false;
            base.OnSelectionChanged(e);
        }

        // A click on a drop-down cell opens its editor's list over the cell; closing the list stores
        // the item picked.
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            DataGridViewCell host = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
            System.Windows.Forms.ComboBox box = (host.Tag as Cell)?.Editor?.Control;
            if (box == null) return;
            CloseList();
            list = box;
            listCell = host;
            box.SelectedItem = host.Value;
            box.Bounds = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            box.DropDownClosed += ListClosed;
            Controls.Add(box);
            box.Focus();
            box.DroppedDown = true;
        }

        void ListClosed(object sender, System.EventArgs e)
        {
            if (list.SelectedItem != null) listCell.Value = list.SelectedItem;
            CloseList();
            Focus();
        }

        void CloseList()
        {
            if (list == null) return;
            list.DropDownClosed -= ListClosed;
            Controls.Remove(list);
            list = null;
        }

        // A check box click is stored at once, not when the cell is left.
        protected override void OnCurrentCellDirtyStateChanged(System.EventArgs e)
        {
            base.OnCurrentCellDirtyStateChanged(e);
            if (IsCurrentCellDirty && CurrentCell is DataGridViewCheckBoxCell)
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        // Typed text that does not parse as the cell's value type is dropped; the old value stays.
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = false;
            CancelEdit();
        }
    }
}

namespace SourceGrid.Selection
{
    // The grid's row selection, header rows excluded.
    public class RowSelection
    {
        readonly Grid grid;
        internal RowSelection(Grid grid) { this.grid = grid; }

        public RowRegion GetSelectionRegion()
        {
            var rows = new System.Collections.Generic.List<int>();
            foreach (DataGridViewRow r in grid.SelectedRows) if (r.Index >= grid.FixedRows) rows.Add(r.Index);
            rows.Sort();
            return new RowRegion(rows.ToArray());
        }

        public void FocusRow(int row)
        {
            grid.ClearSelection();
            grid.CurrentCell = grid.BaseRows[row].Cells[0];
            grid.BaseRows[row].Selected = true;
        }
    }

    public class RowRegion
    {
        readonly int[] rows;
        internal RowRegion(int[] rows) { this.rows = rows; }
        public int[] GetRowsIndex() => rows;
    }
}
