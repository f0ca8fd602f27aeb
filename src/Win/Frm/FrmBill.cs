/*
 * Base for single-record forms. OnLoad builds the input controls from InputTextStylesCode, and
 * OperationState decides which of them can be edited. The current record is identified by
 * QueryCondition, a key table that QueryOperation sends to the server. SaveOperation and
 * DeleteOperation rebuild that table afterwards, and the paging methods move it through the rows
 * of QueryData. Paging only changes QueryCondition; querying and showing the new record is left to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据窗体基类：工具栏与按录入样式生成的录入控件，按主键查询、保存、删除、翻页
	/// </summary>
	public class FrmBill : Form
	{
		protected ToolBar toolBarBase;
		protected ImageList imageListBase;
		private Panel InputPanel;
		/// <summary>
		/// Empty until OnLoad, so setting OperationState earlier changes nothing on screen; OnLoad
		/// applies the state again.
		/// </summary>
		private List<Control> InputControls = new List<Control>();

		private string InputTextStylesCodeText = "";
		private string MainTableNameText = "";
		private string QueryConditionObjectCodeText = "";
		private string QueryConditionComObjectCodeText = "";
		private string ServerQueryOperationObjectCodeText = "";
		private string ServerInsertOperationObjectCodeText = "";
		private string ServerUpdateOperationObjectCodeText = "";
		private string ServerDelOperationObjectCodeText = "";
		/// <summary>
		/// Defaults to the view state, so a form shown without setting OperationState is read-only.
		/// </summary>
		private int OperationStateText = StaticVariable.OperationStateView;
		/// <summary>
		/// When true, switching to the add state keeps the values on screen instead of resetting
		/// them.
		/// </summary>
		private bool CopyText = false;
		private DataTable QueryConditionText;
		private DataTable QueryDataText;

		/// <summary>
		/// 操作状态改变
		/// </summary>
		public event EventHandler OperationStateChange;

		public FrmBill()
		{
			imageListBase = new ImageList();
			toolBarBase = CommonProcess.ToolBarInitialize(imageListBase);
			InputPanel = new Panel();
			InputPanel.Dock = DockStyle.Fill;
			InputPanel.AutoScroll = true;
			Controls.Add(InputPanel);
			Controls.Add(toolBarBase);
			KeyPreview = true;
		}

		#region 属性
		public string InputTextStylesCode
		{
			get { return InputTextStylesCodeText; }
			set { InputTextStylesCodeText = value; }
		}
		public string MainTableName
		{
			get { return MainTableNameText; }
			set { MainTableNameText = value; }
		}
		/// <summary>
		/// 主键
		/// </summary>
		public string QueryConditionObjectCode
		{
			get { return QueryConditionObjectCodeText; }
			set { QueryConditionObjectCodeText = value; }
		}
		/// <summary>
		/// 第二主键
		/// </summary>
		public string QueryConditionComObjectCode
		{
			get { return QueryConditionComObjectCodeText; }
			set { QueryConditionComObjectCodeText = value; }
		}
		public string ServerQueryOperationObjectCode
		{
			get { return ServerQueryOperationObjectCodeText; }
			set { ServerQueryOperationObjectCodeText = value; }
		}
		public string ServerInsertOperationObjectCode
		{
			get { return ServerInsertOperationObjectCodeText; }
			set { ServerInsertOperationObjectCodeText = value; }
		}
		public string ServerUpdateOperationObjectCode
		{
			get { return ServerUpdateOperationObjectCodeText; }
			set { ServerUpdateOperationObjectCodeText = value; }
		}
		public string ServerDelOperationObjectCode
		{
			get { return ServerDelOperationObjectCodeText; }
			set { ServerDelOperationObjectCodeText = value; }
		}
		/// <summary>
		/// 操作状态：浏览只读；新增、修改按样式可录入，修改时主键只读；新增（非复制）时恢复默认值
		/// </summary>
		public int OperationState
		{
			get { return OperationStateText; }
			set
			{
				// The event fires after the controls are updated, so handlers see the new
				// read-only state.
				OperationStateText = value;
				ApplyOperationState();
				if (OperationStateChange != null)
					OperationStateChange(this, EventArgs.Empty);
			}
		}
		public bool Copy
		{
			get { return CopyText; }
			set { CopyText = value; }
		}
		public DataTable QueryCondition
		{
			get { return QueryConditionText; }
			set { QueryConditionText = value; }
		}
		/// <summary>
		/// 列表的结果表
		/// </summary>
		public DataTable QueryData
		{
			get { return QueryDataText; }
			set { QueryDataText = value; }
		}
		/// <summary>
		/// 录入控件的数据（MainTableName 表）
		/// </summary>
		public DataSet GetBillData
		{
			get
			{
				// A new DataSet and table are built from the current control values on every read.
				DataSet ds = new DataSet();
				ds.Tables.Add(CommonProcess.InputDataTable(InputControls, MainTableName));
				return ds;
			}
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// Runs before base.OnLoad, so Load handlers in derived forms already find the
			// controls.
			InputControls = CommonProcess.InputControlsInitialize(InputPanel, InputTextStylesCode, 12);
			ApplyOperationState();
			base.OnLoad(e);
		}

		private void ApplyOperationState()
		{
			foreach (Control InputControl in InputControls)
				CommonProcess.SetReadOnly(InputControl, OperationState == StaticVariable.OperationStateView
					|| (OperationState == StaticVariable.OperationStateEdit && InputControl.Name == QueryConditionObjectCode));
			if (OperationState == StaticVariable.OperationStateAdd && !Copy)
				BillInputControlResume();
		}

		public Control FindControl(string sName)
		{
			return CommonFunction.FindControl(this, sName);
		}

		/// <summary>
		/// 录入控件恢复默认值，样式只读的保留
		/// </summary>
		public void BillInputControlResume()
		{
			// Unlike BrowseInputData with an empty table, style read-only controls keep their
			// current value here.
			foreach (Control InputControl in InputControls)
				if (!CommonProcess.StyleFlag(InputControl, "ReadOnly"))
					CommonProcess.InputResume(InputControl);
		}

		/// <summary>
		/// 显示 MainTableName 表的第一行，没有行时恢复默认值
		/// </summary>
		public void BillBrowseData(DataSet ds, bool flag)
		{
			CommonProcess.BrowseInputData(InputControls, ds.Tables[MainTableName]);
		}

		public bool BillDataValidity()
		{
			return CommonProcess.InputDataValidity(InputControls);
		}

		/// <summary>
		/// 按 QueryCondition 查询；QueryCondition 为空时返回 false，ds 为 null
		/// </summary>
		public bool QueryOperation(string ObjectCode, out DataSet ds)
		{
			ds = null;
			if (QueryCondition == null)
				return false;
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			// A DataTable can belong to only one DataSet, so a copy is sent and QueryCondition
			// stays usable for later calls.
			InDataSet.Tables.Add(QueryCondition.Copy());
			return StaticVariable.sZENLEREXWebService.Execute(InDataSet, out ds);
		}

		/// <summary>
		/// 保存：成功后以保存的主键重新查询，该行替换或加入 QueryData
		/// </summary>
		public bool SaveOperation(string ObjectCode, DataSet ds, out DataSet ServerReturnDataSet)
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			foreach (DataTable dt in ds.Tables)
				InDataSet.Tables.Add(dt.Copy());
			if (!StaticVariable.sZENLEREXWebService.Execute(InDataSet, out ServerReturnDataSet))
				return false;
			DataTable Saved = ds.Tables[MainTableName];
			// The server returns the saved record's key in the first row of a CurrentID table, so
			// a newly inserted record is found by the key the server gave it.
			string sKey = ServerReturnDataSet.Tables["CurrentID"].Rows[0]["Value"].ToString();
			// The second key comes from the saved data when that column was sent; otherwise it is
			// empty.
			QueryCondition = KeyCondition(sKey, Saved.Columns.Contains(QueryConditionComObjectCode) ? Saved.Rows[0][QueryConditionComObjectCode].ToString() : "");
			DataSet QueryDataSet;
			// Without QueryData, only QueryCondition is updated. The save still returns true even
			// if this follow-up query fails.
			if (QueryData != null && QueryOperation(ServerQueryOperationObjectCode, out QueryDataSet))
				CommonProcess.UpdateQueryData(QueryData, QueryConditionObjectCode, QueryDataSet.Tables[MainTableName]);
			return true;
		}

		/// <summary>
		/// 按 QueryCondition 删除：成功后该行移出 QueryData，QueryCondition 移到下一行（否则上一行，否则为 null）
		/// </summary>
		public bool DeleteOperation(string ObjectCode, out DataSet ServerReturnDataSet)
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			// QueryCondition must be set before deleting.
			InDataSet.Tables.Add(QueryCondition.Copy());
			if (!StaticVariable.sZENLEREXWebService.Execute(InDataSet, out ServerReturnDataSet))
				return false;
			// The position is read after the server call but before removal; a record not found in
			// QueryData just clears QueryCondition.
			int Index = CurrentIndex();
			if (Index >= 0)
			{
				QueryData.Rows.Remove(QueryData.DefaultView[Index].Row);
				// After removal, the next row has moved into Index. For example, deleting index 2
				// of 3 rows fails MoveTo(2), since only 2 rows remain, and lands on index 1.
				// Deleting the only row clears QueryCondition.
				if (!MoveTo(Index) && !MoveTo(Index - 1))
					QueryCondition = null;
			}
			else
				QueryCondition = null;
			return true;
		}

		#region 翻页
		public bool HeadPage()
		{
			// False when already first or when QueryData is empty; a record not found in QueryData
			// (-1) still moves to the first row.
			return CurrentIndex() != 0 && MoveTo(0);
		}

		public bool TopPage()
		{
			int Index = CurrentIndex();
			return Index > 0 && MoveTo(Index - 1);
		}

		public bool DownPage()
		{
			int Index = CurrentIndex();
			// A current record not found in QueryData gives -1, so there is no next row; past the
			// last row, MoveTo fails.
			return Index >= 0 && MoveTo(Index + 1);
		}

		public bool EndPage()
		{
			// Positions are counted in DefaultView, so paging follows the view's sort and filter
			// rather than storage order.
			return QueryData != null && CurrentIndex() != QueryData.DefaultView.Count - 1 && MoveTo(QueryData.DefaultView.Count - 1);
		}

		/// <summary>
		/// 当前记录在 QueryData（按列表的顺序）中的位置，找不到为 -1
		/// </summary>
		private int CurrentIndex()
		{
			if (QueryData == null || QueryCondition == null)
				return -1;
			// Matches on the main key only, comparing string forms; the second key is ignored.
			string sKey = GetQueryConditionValue.GetValue(QueryCondition, QueryConditionObjectCode);
			for (int i = 0; i < QueryData.DefaultView.Count; i++)
				if (QueryData.DefaultView[i][QueryConditionObjectCode].ToString() == sKey)
					return i;
			return -1;
		}

		private bool MoveTo(int Index)
		{
			if (QueryData == null || Index < 0 || Index >= QueryData.DefaultView.Count)
				return false;
			DataRowView Row = QueryData.DefaultView[Index];
			// Builds a fresh condition table instead of editing the old one, so tables handed out
			// earlier are not changed.
			QueryCondition = KeyCondition(Row[QueryConditionObjectCode].ToString(),
				QueryData.Columns.Contains(QueryConditionComObjectCode) ? Row[QueryConditionComObjectCode].ToString() : "");
			return true;
		}
		#endregion

		private DataTable KeyCondition(string sKey, string sComKey)
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			// The row layout follows CreatorQueryConditionTable. The second key row is added
			// whenever a second key column is configured, even if its value is empty.
			dt.Rows.Add(QueryConditionObjectCode, sKey, QueryConditionObjectCode, "0", "0");
			if (QueryConditionComObjectCode != "")
				dt.Rows.Add(QueryConditionComObjectCode, sComKey, QueryConditionComObjectCode, "0", "0");
			return dt;
		}
	}
}
