/*
 * Base for modal input dialogs. OnLoad builds the input controls from InputControlsStylesCode, and
 * SaveButton and CancelOperationButton get no click handlers in this class. CommonlyInputGetData
 * sends the control values out as the MainTableName table, CommonlyInputBrowseData shows such a
 * table, and CommonlyInputDataValidity checks the entries. UpdateQueryCondition and
 * UpdateQueryData turn a saved record's key and row into the QueryCondition and QueryData used by
 * the list. Unlike FrmBill, it has no paging and does not reset values when entering the add
 * state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 通用录入窗体基类：按录入样式生成的录入控件，底部为保存与取消按钮
	/// </summary>
	public class FrmCommonlyInput : Form
	{
		protected Button SaveButton;
		protected Button CancelOperationButton;
		private Panel ButtonPanel;
		private Panel InputPanel;
		private List<Control> InputControls = new List<Control>();

		private string InputControlsStylesCodeText = "";
		private string MainTableNameText = "CommonlyInputDataTable";
		private string QueryConditionObjectCodeText = "";
		private string ServerQueryOperationObjectCodeText = "";
		private string ServerInsertOperationObjectCodeText = "";
		private string ServerUpdateOperationObjectCodeText = "";
		/// <summary>
		/// Defaults to the add state, so a dialog opened without setting OperationState starts as a
		/// new entry.
		/// </summary>
		private int OperationStateText = StaticVariable.OperationStateAdd;
		private bool CopyText = false;
		private bool IsAllowOperationText = true;
		private DataTable QueryConditionText;
		private DataTable QueryDataText;

		/// <summary>
		/// 操作状态改变
		/// </summary>
		public event EventHandler OperationStateChange;

		public FrmCommonlyInput()
		{
			SaveButton = new Button();
			SaveButton.Text = "保存(&S)";
			// Both buttons have fixed positions and do not move when the form is resized.
			SaveButton.Location = new Point(221, 10);
			CancelOperationButton = new Button();
			CancelOperationButton.Text = "取消(&C)";
			CancelOperationButton.Location = new Point(303, 10);
			ButtonPanel = new Panel();
			ButtonPanel.Dock = DockStyle.Bottom;
			ButtonPanel.Height = 48;
			ButtonPanel.Controls.Add(SaveButton);
			ButtonPanel.Controls.Add(CancelOperationButton);
			InputPanel = new Panel();
			InputPanel.Dock = DockStyle.Fill;
			InputPanel.AutoScroll = true;
			// InputPanel is added before ButtonPanel, so docking gives the bottom strip to the
			// buttons and the rest to the inputs.
			Controls.Add(InputPanel);
			Controls.Add(ButtonPanel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
		}

		#region 属性
		public string InputControlsStylesCode
		{
			get { return InputControlsStylesCodeText; }
			set { InputControlsStylesCodeText = value; }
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
		/// <summary>
		/// 操作状态：浏览时录入控件只读
		/// </summary>
		public int OperationState
		{
			get { return OperationStateText; }
			set
			{
				OperationStateText = value;
				// Unlike FrmBill, the key control is not locked in the edit state.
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
		/// <summary>
		/// 为 false 时录入控件与保存按钮不可用
		/// </summary>
		public bool IsAllowOperation
		{
			get { return IsAllowOperationText; }
			set
			{
				IsAllowOperationText = value;
				// Applied at once, so the change reaches controls already built.
				ApplyOperationState();
			}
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
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			InputControls = CommonProcess.InputControlsInitialize(InputPanel, InputControlsStylesCode, 12);
			ApplyOperationState();
			base.OnLoad(e);
		}

		private void ApplyOperationState()
		{
			foreach (Control InputControl in InputControls)
				CommonProcess.SetReadOnly(InputControl, OperationState == StaticVariable.OperationStateView || !IsAllowOperation);
			if (!IsAllowOperation)
				SaveButton.Enabled = false;
		}

		public Control FindControl(string sName)
		{
			return CommonFunction.FindControl(this, sName);
		}

		public bool CommonlyInputDataValidity()
		{
			return CommonProcess.InputDataValidity(InputControls);
		}

		/// <summary>
		/// 录入控件的数据作为 MainTableName 表加入 ds；新增时主键为空，由服务器生成
		/// </summary>
		public void CommonlyInputGetData(DataSet ds)
		{
			DataTable dt = CommonProcess.InputDataTable(InputControls, MainTableName);
			// The controls keep showing their value; only the outgoing table has the key blanked,
			// and only when one of the inputs supplies the key column.
			if (OperationState == StaticVariable.OperationStateAdd && dt.Columns.Contains(QueryConditionObjectCode))
				dt.Rows[0][QueryConditionObjectCode] = "";
			ds.Tables.Add(dt);
		}

		public void CommonlyInputBrowseData(DataSet ds)
		{
			CommonProcess.BrowseInputData(InputControls, ds.Tables[MainTableName]);
		}

		/// <summary>
		/// 以主键录入控件的值生成新的 QueryCondition 表
		/// </summary>
		public void UpdateQueryCondition()
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			// Reads the key control's trimmed Text, so a control with that name must exist on the
			// form. The row layout matches KeyCondition in FrmBill.
			dt.Rows.Add(QueryConditionObjectCode, FindControl(QueryConditionObjectCode).Text.Trim(), QueryConditionObjectCode, "0", "0");
			QueryCondition = dt;
		}

		/// <summary>
		/// 按主键替换或加入 QueryData 的行
		/// </summary>
		public void UpdateQueryData(DataTable dt)
		{
			// QueryData must be set first; rows merge as in CommonProcess.UpdateQueryData.
			CommonProcess.UpdateQueryData(QueryData, QueryConditionObjectCode, dt);
		}
	}
}
