// Replacement for the Infragistics control suite (Infragistics.Win.*), which cannot be had here.
// Built on Windows Forms controls; only the members the adapter's files and the client stand-in call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, None, Solid, Rounded1 }
    public enum AutoCompleteMode { Default, Append }

    public class Appearance
    {
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No }
    public enum CellClickAction { Default, RowSelect }
    public enum ShowExpansionIndicator { Default, Never }
    public enum HeaderClickAction { Default, SortSingle }
    public enum RowConnectorStyle { Default, None }
    public enum ViewStyle { Default, SingleBand }
    public enum ViewStyleBand { Default, OutlookGroupBy }
    public enum UltraComboStyle { DropDown, DropDownList }

    /// <summary>A grid that shows the first table of the bound data set, its columns laid out by the first band.</summary>
    public class UltraGrid : DataGridView
    {
        private object dataSource;

        public UltraGrid()
        {
            AutoGenerateColumns = false;
            DisplayLayout = new UltraGridLayout(this);
        }

        public UltraGridLayout DisplayLayout { get; }

        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                base.DataSource = value is DataSet ds ? ds.Tables[0] : value;
                ApplyLayout();
            }
        }

        public new RowsCollection Rows => new RowsCollection(base.Rows);

        /// <summary>The data rows of the selected grid rows, or of the current row when none is selected.</summary>
        public IEnumerable<DataRow> SelectedDataRows
        {
            get
            {
                IEnumerable<DataGridViewRow> rows = SelectedRows.Count > 0 ? SelectedRows.Cast<DataGridViewRow>() : new[] { CurrentRow };
                return rows.Where(r => r != null && r.DataBoundItem is DataRowView).Select(r => ((DataRowView)r.DataBoundItem).Row);
            }
        }

        /// <summary>Shows the table's columns in the band's order, with the band's captions, widths and hidden columns.</summary>
        internal void ApplyLayout()
        {
            DataTable table = base.DataSource as DataTable;
            if (table == null || DisplayLayout.Bands.Count == 0)
                return;
            ColumnsCollection layout = DisplayLayout.Bands[0].Columns;
            Columns.Clear();
            foreach (UltraGridColumn column in table.Columns.Cast<DataColumn>().Select(c => layout[c.ColumnName]).OrderBy(c => c.Header.VisiblePosition).ToList())
                Columns.Add(new DataGridViewTextBoxColumn { Name = column.Key, DataPropertyName = column.Key, HeaderText = column.Header.Caption ?? column.Key,
                    Visible = !column.Hidden, Width = column.Width > 0 ? column.Width : 100 });
        }
    }

    /// <summary>A drop-down list; nothing is selected until the user picks.</summary>
    public class UltraCombo : ComboBox, ISupportInitialize
    {
        public UltraCombo()
        {
            DisplayLayout = new UltraGridLayout(null);
        }

        public UltraGridLayout DisplayLayout { get; }

        public new UltraComboStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? UltraComboStyle.DropDownList : UltraComboStyle.DropDown; }
            set { base.DropDownStyle = value == UltraComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public new Infragistics.Win.AutoCompleteMode AutoCompleteMode { get; set; }

        /// <summary>The picked row's value; setting a value that no row has picks nothing.</summary>
        public object Value
        {
            get { return SelectedValue; }
            set
            {
                int index = Items.Count - 1;
                while (index >= 0 && !Equals(FilterItemOnProperty(Items[index], ValueMember), value))
                    index--;
                SelectedIndex = index;
                SelectedIndex = index; // under Mono, the list's binding first moves a cleared selection to the first row
            }
        }

        /// <summary>
        /// The row is built with no grid row behind it, so calling Activate on it throws
        /// NullReferenceException in this stub, unlike a real combo's selected row.
        /// </summary>
        public UltraGridRow SelectedRow => SelectedIndex < 0 ? null : new UltraGridRow(null, (DataRowView)SelectedItem);

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            SelectedIndex = -1;
        }

        protected override void OnDisplayMemberChanged(EventArgs e)
        {
            base.OnDisplayMemberChanged(e);
            SelectedIndex = -1;
        }

        protected override void OnValueMemberChanged(EventArgs e)
        {
            base.OnValueMemberChanged(e);
            SelectedIndex = -1;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Bands = new BandsCollection(this);
            Override = new UltraGridOverride(grid);
        }

        internal UltraGrid Grid { get; }
        public BandsCollection Bands { get; }
        public BandsCollection BandsSerializer => Bands;
        public UltraGridOverride Override { get; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public int MaxBandDepth { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    public class BandsCollection : Collection<UltraGridBand>
    {
        private readonly UltraGridLayout layout;

        internal BandsCollection(UltraGridLayout layout)
        {
            this.layout = layout;
        }

        protected override void InsertItem(int index, UltraGridBand band)
        {
            band.Layout = layout;
            base.InsertItem(index, band);
        }
    }

    public class UltraGridOverride
    {
        private readonly DataGridView grid;

        internal UltraGridOverride(DataGridView grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// These four properties have setters only and write straight to the wrapped DataGridView,
        /// unlike the real override, whose settings can also be read back.
        /// </summary>
        public AllowAddNew AllowAddNew { set { grid.AllowUserToAddRows = value != AllowAddNew.No; } }
        public DefaultableBoolean AllowDelete { set { grid.AllowUserToDeleteRows = value != DefaultableBoolean.False; } }
        public DefaultableBoolean AllowUpdate { set { grid.ReadOnly = value == DefaultableBoolean.False; } }
        public CellClickAction CellClickAction { set { grid.SelectionMode = value == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect; } }
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
    }

    public class UltraGridBand
    {
        /// <summary>
        /// parentIndex is ignored, so bands form no hierarchy in this stub.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection(this);
            // A band's Override is built with a null grid, so setting AllowAddNew, AllowDelete,
            // AllowUpdate or CellClickAction on it throws NullReferenceException here, whereas the
            // real band override only stores the setting.
            Override = new UltraGridOverride(null);
        }

        internal UltraGridLayout Layout { get; set; }
        public string Key { get; }
        public ColumnsCollection Columns { get; }
        public UltraGridOverride Override { get; }
        public bool ColHeadersVisible { get; set; }
    }

    /// <summary>A band's columns in their visible order.</summary>
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = columns.Find(c => c.Key == key);
                // An unknown key adds a new column at the end and returns it, where the real keyed
                // collection throws; a misspelled column name therefore fails silently here.
                if (column == null)
                    AddRange(new object[] { column = new UltraGridColumn(key) });
                return column;
            }
        }

        /// <summary>Adds the columns, each at the visible position it was given.</summary>
        public void AddRange(object[] newColumns)
        {
            foreach (UltraGridColumn column in newColumns.Cast<UltraGridColumn>().OrderBy(c => c.Header.VisiblePosition).ToList())
            {
                int position = column.Header.VisiblePosition;
                column.Band = band;
                Move(column, position < 0 ? columns.Count : position);
            }
        }

        internal int IndexOf(UltraGridColumn column) => columns.IndexOf(column);

        /// <summary>Puts the column at the position, shifting the others.</summary>
        internal void Move(UltraGridColumn column, int position)
        {
            columns.Remove(column);
            columns.Insert(Math.Min(Math.Max(position, 0), columns.Count), column);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() => columns.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A column's settings; each change acts on the grid that shows the band.</summary>
    public class UltraGridColumn
    {
        private bool hidden;
        private int width;

        public UltraGridColumn(string key)
        {
            Key = key;
            Header = new ColumnHeader(this);
        }

        internal UltraGridBand Band { get; set; }
        public string Key { get; }
        public ColumnHeader Header { get; }
        public bool Hidden { get { return hidden; } set { hidden = value; Apply(); } }
        public int Width { get { return width; } set { width = value; Apply(); } }

        internal void Apply()
        {
            Band?.Layout?.Grid?.ApplyLayout();
        }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private int visiblePosition = -1;
        private string caption;

        internal ColumnHeader(UltraGridColumn column)
        {
            this.column = column;
        }

        /// <summary>The column's place among the band's columns; setting it moves the column there.</summary>
        public int VisiblePosition
        {
            get { return column.Band == null ? visiblePosition : column.Band.Columns.IndexOf(column); }
            set
            {
                visiblePosition = value;
                column.Band?.Columns.Move(column, value);
                column.Apply();
            }
        }

        public string Caption { get { return caption; } set { caption = value; column.Apply(); } }
    }

    public class RowsCollection
    {
        private readonly DataGridViewRowCollection rows;

        internal RowsCollection(DataGridViewRowCollection rows)
        {
            this.rows = rows;
        }

        public int Count => rows.Count;
        public UltraGridRow this[int index] => new UltraGridRow(rows[index], (DataRowView)rows[index].DataBoundItem);
    }

    public class UltraGridRow
    {
        private readonly DataGridViewRow row;
        private readonly DataRowView data;

        internal UltraGridRow(DataGridViewRow row, DataRowView data)
        {
            this.row = row;
            this.data = data;
        }

        public CellsCollection Cells => new CellsCollection(data);

        /// <summary>Makes the row the grid's current and selected row.</summary>
        public void Activate()
        {
            DataGridViewColumn first = row.DataGridView.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            if (first != null)
                row.DataGridView.CurrentCell = row.Cells[first.Index];
            row.Selected = true;
        }
    }

    public class CellsCollection
    {
        private readonly DataRowView data;

        internal CellsCollection(DataRowView data)
        {
            this.data = data;
        }

        public UltraGridCell this[string key] => new UltraGridCell(data[key]);
    }

    public class UltraGridCell
    {
        internal UltraGridCell(object value)
        {
            Value = value;
        }

        /// <summary>
        /// The value is a copy taken when the cell wrapper is built and cannot be set, unlike the
        /// real cell's Value, which is settable.
        /// </summary>
        public object Value { get; }
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>A tab; its text becomes its page's caption.</summary>
    public class UltraTab
    {
        private string text;
        private UltraTabPageControl tabPage;

        public string Text { get { return text; } set { text = value; Show(); } }
        public UltraTabPageControl TabPage { get { return tabPage; } set { tabPage = value; Show(); } }
        public string ForceApplyResources { get; set; }

        private void Show()
        {
            if (tabPage != null && text != null)
                tabPage.Text = text;
        }
    }

    public class UltraTabControl : TabControl, ISupportInitialize
    {
        /// <summary>
        /// Tabs is a plain list, so adding an UltraTab to it does not add its page to the control
        /// as the real tab collection does; only the page's caption is updated.
        /// </summary>
        public List<UltraTab> Tabs { get; } = new List<UltraTab>();
        public DefaultableBoolean UseOsThemes { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraTabPageControl : TabPage
    {
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    /// <summary>A status bar that shows a control's status text while the mouse is over it.</summary>
    public class UltraStatusBar : StatusBar, ISupportInitialize
    {
        public void SetStatusBarText(Control control, string text)
        {
            control.MouseEnter += (s, e) => Text = text;
            control.MouseLeave += (s, e) => Text = "";
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinDock
{
    public class UltraDockManager : Component, ISupportInitialize
    {
        public PaneSettings DefaultGroupSettings { get; } = new PaneSettings();
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PaneSettings
    {
        public bool ForceSerialization { get; set; }
    }
}
