using System;
using System.Reflection;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Mono's DataGridView never raises CellToolTipTextNeeded and shows no cell tooltips. Under
    /// Mono, entering a cell asks the grid's CellToolTipTextNeeded handlers for the text, which
    /// the given tooltip then shows over the grid.
    /// </summary>
    static class GridCellToolTips
    {
        public static void Attach(DataGridView grid, ToolTip toolTip)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            // Mono's (internal) constructor takes the text, the row and the column.
            ConstructorInfo newArgs = typeof(DataGridViewCellToolTipTextNeededEventArgs).GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(int), typeof(int) }, null);
            MethodInfo raise = typeof(DataGridView).GetMethod("OnCellToolTipTextNeeded", BindingFlags.Instance | BindingFlags.NonPublic);
            grid.CellMouseEnter += (sender, e) =>
            {
                DataGridViewCellToolTipTextNeededEventArgs args =
                    (DataGridViewCellToolTipTextNeededEventArgs)newArgs.Invoke(new object[] { "", e.RowIndex, e.ColumnIndex });
                raise.Invoke(grid, new object[] { args });
                toolTip.SetToolTip(grid, args.ToolTipText);
            };
        }
    }
}
