/*
 * A grid that takes its columns from a style table. StylesInitialize clears the columns, adds one
 * text column per style row bound by ColumnName, and collects the names flagged QueryColumnSort =
 * 1 into a comma list. ApplySort sets that list as the DefaultView sort of a DataTable source,
 * both after initialization and whenever the source changes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 查询网格：列、标题、宽度与排序来自 BillGridList 样式
	/// </summary>
	public class GridQuery : C1FlexGrid
	{
		private DataTable StylesDataColmnsText;
		private string SortText = "";

		/// <summary>
		/// 网格样式（BillGridList 表）
		/// </summary>
		public DataTable StylesDataColmns
		{
			get { return StylesDataColmnsText; }
			set { StylesDataColmnsText = value; }
		}

		/// <summary>
		/// 按样式生成列；QueryColumnSort 为 1 的列用于排序
		/// </summary>
		public void StylesInitialize()
		{
			AutoGenerateColumns = false;
			Columns.Clear();
			SortText = "";
			foreach (DataRow dr in StylesDataColmns.Rows)
			{
				DataGridViewTextBoxColumn Column = new DataGridViewTextBoxColumn();
				Column.Name = dr["ColumnName"].ToString();
				Column.DataPropertyName = Column.Name;
				Column.HeaderText = dr["Caption"].ToString();
				// A Width that is not an integer makes int.Parse throw.
				Column.Width = int.Parse(dr["Width"].ToString());
				Columns.Add(Column);
				if (dr["QueryColumnSort"].ToString() == "1")
					SortText += (SortText == "" ? "" : ",") + Column.Name;
			}
			ApplySort();
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			ApplySort();
			base.OnDataSourceChanged(e);
		}

		private void ApplySort()
		{
			DataTable dt = DataSource as DataTable;
			if (dt == null)
				return;
			string Sort = "";
			// Names the table lacks are dropped: SortText "A,B" on a table with only B sorts by
			// "B", and an empty SortText gives an empty sort.
			foreach (string Column in SortText.Split(','))
				if (dt.Columns.Contains(Column))
					Sort += (Sort == "" ? "" : ",") + Column;
			dt.DefaultView.Sort = Sort;
		}
	}
}
