// Stand-in for the C1.Win.C1FlexGrid grid library, which cannot be had here: a DataGridView
// that does the drawing, with the flex grid's members the forms call (row numbers count the
// fixed header row, as in the flex grid).
using System.Data;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// 网格替身：行号包含固定行
	/// </summary>
	public class C1FlexGrid : DataGridView
	{
		private readonly RowCollection RowsText;

		public C1FlexGrid()
		{
			RowsText = new RowCollection(this);
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			ReadOnly = true;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			MultiSelect = false;
		}

		public new RowCollection Rows
		{
			get { return RowsText; }
		}

		/// <summary>
		/// 当前行，无当前行时为 Rows.Fixed - 1
		/// </summary>
		public int Row
		{
			get { return CurrentCell == null ? RowsText.Fixed - 1 : CurrentCell.RowIndex + RowsText.Fixed; }
		}

		/// <summary>
		/// 单元格的值：未知列或空值为 null
		/// </summary>
		public object this[int row, string col]
		{
			get
			{
				DataRowView View = RowsText.DataRow(row);
				if (View == null || !View.Row.Table.Columns.Contains(col) || View[col] == System.DBNull.Value)
					return null;
				return View[col];
			}
		}

		internal DataGridViewRowCollection GridRows
		{
			get { return base.Rows; }
		}
	}

	public class RowCollection
	{
		private readonly C1FlexGrid Grid;
		private int CountText = 1;

		internal RowCollection(C1FlexGrid grid)
		{
			Grid = grid;
		}

		public int Fixed
		{
			get { return 1; }
		}

		/// <summary>
		/// 行数（含固定行）；绑定数据源时为数据行数加固定行
		/// </summary>
		public int Count
		{
			get { return Grid.DataSource == null ? CountText : Grid.GridRows.Count + Fixed; }
			set { CountText = value; }
		}

		public int DefaultSize
		{
			get { return Grid.RowTemplate.Height; }
			set { Grid.RowTemplate.Height = value; }
		}

		public Row this[int row]
		{
			get { return new Row(DataRow(row)); }
		}

		internal DataRowView DataRow(int row)
		{
			int Index = row - Fixed;
			if (Grid.DataSource == null || Index < 0 || Index >= Grid.GridRows.Count)
				return null;
			return Grid.GridRows[Index].DataBoundItem as DataRowView;
		}
	}

	public class Row
	{
		private readonly DataRowView View;

		internal Row(DataRowView view)
		{
			View = view;
		}

		public object this[string col]
		{
			get { return View[col]; }
		}
	}
}

namespace C1.Win.C1FlexGrid.Util
{
	/// <summary>
	/// 窗体引用了此命名空间，但未使用其中的成员
	/// </summary>
	internal class NamespacePlaceholder
	{
	}
}
