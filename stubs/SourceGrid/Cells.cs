// Stands in for the SourceGrid cell types (namespaces SourceGrid.Cells and SourceGrid.Cells.Editors):
// a cell object holds a value of a given type and, once placed in a Grid, reads and writes the
// grid's own cell, which edits in place with the value type's parser.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid.Cells
{
    public interface ICellVirtual { }

    public interface ICell : ICellVirtual
    {
        string DisplayText { get; }
    }

    // A cell of string, float, uint… (typed text box), or a drop-down limited to an editor's list.
    public class Cell : ICell
    {
        readonly object value;
        readonly Type valueType;
        readonly Editors.ComboBox editor;
        DataGridViewCell host;

        public Cell(object value, Type valueType)
        {
            this.valueType = valueType;
            this.value = value == null || valueType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, valueType);
        }

        public Cell(object value, Editors.ComboBox editor) : this(value, editor.ValueType) { this.editor = editor; }

        // The value shown now; an edit still open in this cell is committed first.
        internal object Value
        {
            get
            {
                if (host == null) return value;
                if (host.DataGridView != null && host.IsInEditMode) host.DataGridView.EndEdit();
                return host.Value;
            }
        }

        public string DisplayText => Convert.ToString(Value);

        internal Editors.ComboBox Editor => editor;

        // A drop-down cell is a read-only combo look; the grid opens the editor's list on a click.
        internal virtual DataGridViewCell CreateHost()
        {
            if (editor == null) return new DataGridViewTextBoxCell { ValueType = valueType };
            var combo = new DataGridViewComboBoxCell();
            foreach (object item in editor.Control.Items) combo.Items.Add(item);
            if (value != null && !combo.Items.Contains(value)) combo.Items.Add(value);
            return combo;
        }

        internal virtual void Attach(DataGridViewCell cell)
        {
            cell.Value = value;
            cell.Tag = this;
            cell.ReadOnly = editor != null;
            host = cell;
        }
    }

    // A read-only caption cell with the header look.
    public class ColumnHeader : Cell
    {
        public ColumnHeader(string caption) : base(caption, typeof(string)) { }

        internal override void Attach(DataGridViewCell cell)
        {
            base.Attach(cell);
            cell.ReadOnly = true;
            cell.Style.BackColor = cell.Style.SelectionBackColor = SystemColors.Control;
            cell.Style.SelectionForeColor = SystemColors.ControlText;
        }
    }

    // A check box toggled by a click; its text is "True" or "False".
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool value) : base(value, typeof(bool)) { }

        internal override DataGridViewCell CreateHost() => new DataGridViewCheckBoxCell { ValueType = typeof(bool) };
    }
}

namespace SourceGrid.Cells.Editors
{
    // The list editor of a drop-down cell: the values the cell may take. Only listed values can be
    // picked (the cells never take free text, whatever allowStringConversion says).
    public class ComboBox
    {
        public ComboBox(Type valueType, System.Collections.ICollection values, bool allowStringConversion)
        {
            ValueType = valueType;
            Control = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (object v in values) Control.Items.Add(v);
        }

        internal Type ValueType { get; }
        public System.Windows.Forms.ComboBox Control { get; }
    }
}
