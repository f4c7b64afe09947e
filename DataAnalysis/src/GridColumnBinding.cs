using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// The forms bind a DataTable to a grid, then add its columns and set up the grid column of
    /// each. Mono's DataGridView makes its columns only when it binds (DataSource set, or the grid
    /// shown), and makes them anew each time. So a column added to the bound table binds the grid
    /// again, and a column made anew takes the settings of the one it replaces.
    /// </summary>
    static class GridColumnBinding
    {
        public static void Attach(DataGridView grid)
        {
            Dictionary<string, DataGridViewColumn> replacedColumns = new Dictionary<string, DataGridViewColumn>();
            grid.ColumnRemoved += (sender, e) => replacedColumns[e.Column.Name] = e.Column;
            grid.ColumnAdded += (sender, e) =>
            {
                DataGridViewColumn old;
                if (replacedColumns.TryGetValue(e.Column.Name, out old) && old != e.Column)
                {
                    e.Column.HeaderText = old.HeaderText;
                    e.Column.Visible = old.Visible;
                    e.Column.AutoSizeMode = old.AutoSizeMode;
                    e.Column.Width = old.Width;
                    e.Column.SortMode = old.SortMode;
                    e.Column.DefaultCellStyle = old.DefaultCellStyle;
                    e.Column.ToolTipText = old.ToolTipText;
                }
            };

            DataTable boundTable = null;
            CollectionChangeEventHandler rebind = (sender, e) =>
            {
                if (e.Action == CollectionChangeAction.Add && !grid.Columns.Contains(((DataColumn)e.Element).ColumnName))
                {
                    DataTable table = boundTable;
                    grid.DataSource = null;
                    grid.DataSource = table;
                }
            };
            grid.DataSourceChanged += (sender, e) =>
            {
                if (boundTable != null)
                {
                    boundTable.Columns.CollectionChanged -= rebind;
                }
                boundTable = grid.DataSource as DataTable;
                if (boundTable != null)
                {
                    boundTable.Columns.CollectionChanged += rebind;
                }
            };
        }
    }
}
