/*
 * Base for list windows: a toolbar, a title bar of selector controls built from
 * InputControlsStylesCode, and a GridQuery filling the rest. QueryOperation sends the tables of
 * QueryCondition to the server and binds the first returned table to the grid as QueryReturnTable.
 * UpdateBrowseRowQueryCondition turns the grid's current row into a key table, and DeleteOperation
 * sends that key and removes the row on success. Combo changes in the title bar are passed on
 * through InputComboBoxSelectedIndexChanged once loading has finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体基类：工具栏、标题栏录入控件、查询网格
	/// </summary>
	public class FrmList : Form
	{
		protected ToolBar toolBarBase;
		protected ImageList imageListBase;
		protected Panel TitleBar;
		protected GridQuery gridQuery1;
		/// <summary>
		/// Starts as an empty table with no columns and is replaced on each
		/// UpdateBrowseRowQueryCondition call.
		/// </summary>
		protected DataTable BrowseRowQueryCondition;
		private List<Control> InputControls = new List<Control>();
		/// <summary>
		/// Set only at the end of OnLoad, so combo changes made while loading are not passed on.
		/// </summary>
		private bool bLoaded = false;

		private string InputControlsStylesCodeText = "";
		private string ServerQueryOperationObjectCodeText = "";
		private string ServerDelOperationObjectCodeText = "";
		private string BrowseQueryConditionColmnsCodeText = "";
		private string BrowseQueryConditionComColmnsCodeText = "";
		private string PrintGridNameText = "";
		private bool ShowFormQueryText = false;
		private DataSet QueryConditionText;
		private DataTable QueryReturnTableText;

		/// <summary>
		/// 标题栏中下拉框的选择改变（窗体加载后）
		/// </summary>
		public event EventHandler InputComboBoxSelectedIndexChanged;

		public FrmList()
		{
			imageListBase = new ImageList();
			toolBarBase = CommonProcess.ToolBarInitialize(imageListBase);
			TitleBar = new Panel();
			TitleBar.Dock = DockStyle.Top;
			gridQuery1 = new GridQuery();
			gridQuery1.Dock = DockStyle.Fill;
			BrowseRowQueryCondition = new DataTable("QueryCondition");
			// The order of adding controls sets the docking: the toolbar docks first at the top,
			// the title bar goes below it, and the grid fills what is left.
			Controls.Add(gridQuery1);
			Controls.Add(TitleBar);
			Controls.Add(toolBarBase);
			KeyPreview = true;
		}

		#region 属性
		public string InputControlsStylesCode
		{
			get { return InputControlsStylesCodeText; }
			set { InputControlsStylesCodeText = value; }
		}
		public string ServerQueryOperationObjectCode
		{
			get { return ServerQueryOperationObjectCodeText; }
			set { ServerQueryOperationObjectCodeText = value; }
		}
		public string ServerDelOperationObjectCode
		{
			get { return ServerDelOperationObjectCodeText; }
			set { ServerDelOperationObjectCodeText = value; }
		}
		/// <summary>
		/// 当前行的主键列
		/// </summary>
		public string BrowseQueryConditionColmnsCode
		{
			get { return BrowseQueryConditionColmnsCodeText; }
			set { BrowseQueryConditionColmnsCodeText = value; }
		}
		/// <summary>
		/// 当前行的第二主键列
		/// </summary>
		public string BrowseQueryConditionComColmnsCode
		{
			get { return BrowseQueryConditionComColmnsCodeText; }
			set { BrowseQueryConditionComColmnsCodeText = value; }
		}
		public string PrintGridName
		{
			get { return PrintGridNameText; }
			set { PrintGridNameText = value; }
		}
		public bool ShowFormQuery
		{
			get { return ShowFormQueryText; }
			set { ShowFormQueryText = value; }
		}
		public DataSet QueryCondition
		{
			get { return QueryConditionText; }
			set { QueryConditionText = value; }
		}
		public DataTable QueryReturnTable
		{
			get { return QueryReturnTableText; }
			set { QueryReturnTableText = value; }
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// Title controls start 8 pixels down instead of the 12 used by the record forms.
			InputControls = CommonProcess.InputControlsInitialize(TitleBar, InputControlsStylesCode, 8);
			// The height covers the rows used: (Count+1)/2 rows of 28 plus 12. For example, 3
			// controls need 2 rows and 68 pixels, and 0 controls leave 12.
			TitleBar.Height = 12 + (InputControls.Count + 1) / 2 * 28;
			foreach (Control InputControl in InputControls)
			{
				// Only combos stay usable, unless their style is read-only. Other title controls
				// are shown read-only, and SetReadOnly leaves buttons alone.
				CommonProcess.SetReadOnly(InputControl, !(InputControl is InputComboBox || InputControl is Button));
				if (InputControl is InputComboBox)
					((InputComboBox)InputControl).SelectedIndexChanged += new EventHandler(InputComboBox_SelectedIndexChanged);
			}
			// Load handlers in derived forms run here, after the controls exist but before bLoaded
			// is set, so selections they make do not raise the event.
			base.OnLoad(e);
			bLoaded = true;
		}

		private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoaded && InputComboBoxSelectedIndexChanged != null)
				InputComboBoxSelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// 按查询条件查询，结果显示在网格中
		/// </summary>
		public void QueryOperation()
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			// Without a QueryCondition, only the Command table is sent.
			if (QueryCondition != null)
				foreach (DataTable dt in QueryCondition.Tables)
					InDataSet.Tables.Add(dt.Copy());
			DataSet OutDataSet;
			// On failure, the message comes from the first row of the returned Exception table,
			// and the grid keeps its previous data.
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
			{
				// The grid shows the same table object from which DeleteOperation later removes
				// rows.
				QueryReturnTable = OutDataSet.Tables[0];
				gridQuery1.DataSource = QueryReturnTable;
			}
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 以当前行的主键生成新的 BrowseRowQueryCondition，无当前行时为空表
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			// Keys are read only when the current row is past the fixed rows; otherwise the table
			// stays empty. Each key is added only if its name is configured and QueryReturnTable
			// has that column.
			if (gridQuery1.Row >= gridQuery1.Rows.Fixed)
				foreach (string Column in new string[] { BrowseQueryConditionColmnsCode, BrowseQueryConditionComColmnsCode })
					if (Column != "" && QueryReturnTable.Columns.Contains(Column))
						dt.Rows.Add(Column, gridQuery1.Rows[gridQuery1.Row][Column].ToString(), Column, "0", "0");
			BrowseRowQueryCondition = dt;
		}

		/// <summary>
		/// 删除当前行：确认后连同附加表发送到服务器，成功则从结果表中移除
		/// </summary>
		public void DeleteOperation(DataSet AddDataSet)
		{
			// Nothing happens when there is no current data row or when only the fixed rows are
			// present.
			if (gridQuery1.Row < gridQuery1.Rows.Fixed || gridQuery1.Rows.Count == gridQuery1.Rows.Fixed)
				return;
			if (MessageWindow.Show("是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// The row is captured before the server call so that exactly this row is removed on
			// success.
			DataRowView CurrentRow = (DataRowView)gridQuery1.CurrentRow.DataBoundItem;
			UpdateBrowseRowQueryCondition();
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			// Extra tables from AddDataSet follow the key table; AddDataSet must not be null,
			// though it may be empty.
			InDataSet.Tables.Add(BrowseRowQueryCondition.Copy());
			foreach (DataTable dt in AddDataSet.Tables)
				InDataSet.Tables.Add(dt.Copy());
			DataSet OutDataSet;
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
				QueryReturnTable.Rows.Remove(CurrentRow.Row);
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
