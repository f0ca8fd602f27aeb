/*
 * Shows one fixed-asset card in a FrmBill. Its display depends on QueryCondition, QueryState and
 * sSortCode being set before the form loads. The Load handler fetches the card with the
 * Gdzc_CardAddNew_QueryOne operation and shows its CardDataTable row, and the Exit toolbar button
 * closes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Client.Gdzc
{
	/// <summary>
	/// 固定资产卡片（从设备档案联查时只读显示）
	/// </summary>
	public class Gdzc_CardAddNew : FrmBill
	{
		private ToolBarButton ExitButton;
		/// <summary>
		/// Only the value 1 is acted on, and it forces the view state on load. Any other value
		/// leaves OperationState as it was, which FrmBill defaults to view.
		/// </summary>
		private int QueryStateText = 0;
		private string sSortCodeText = string.Empty;

		public Gdzc_CardAddNew()
		{
			ExitButton = new ToolBarButton();
			ExitButton.Tag = "ExitButton";
			ExitButton.Text = "退出";
			toolBarBase.Buttons.Add(ExitButton);
			toolBarBase.ButtonClick += new ToolBarButtonClickEventHandler(toolBarBase_ButtonClick);
			InputTextStylesCode = "Gdzc_CardAddNew";
			MainTableName = "CardDataTable";
			QueryConditionObjectCode = "CardID";
			ServerQueryOperationObjectCode = "Gdzc_CardAddNew_QueryOne";
			Text = "固定资产卡片";
			ClientSize = new System.Drawing.Size(600, 300);
			Load += new EventHandler(Gdzc_CardAddNew_Load);
		}

		/// <summary>
		/// 查询状态：1 为联查打开，始终只读
		/// </summary>
		public int QueryState
		{
			get { return QueryStateText; }
			set { QueryStateText = value; }
		}
		/// <summary>
		/// 类别编码
		/// </summary>
		public string sSortCode
		{
			get { return sSortCodeText; }
			set { sSortCodeText = value; }
		}

		/// <summary>
		/// Runs inside base.OnLoad, after FrmBill has built the input controls, so the display step
		/// and FindControl can reach them. Without a QueryCondition nothing is fetched, but
		/// sSortCode is still written into SortCode.
		/// </summary>
		private void Gdzc_CardAddNew_Load(object sender, EventArgs e)
		{
			if (QueryState == 1)
				OperationState = StaticVariable.OperationStateView;
			DataSet ServerReturnDataSet;
			if (QueryOperation(ServerQueryOperationObjectCode, out ServerReturnDataSet))
				BillBrowseData(ServerReturnDataSet, false);
			FindControl("SortCode").Text = sSortCode;
		}

		private void toolBarBase_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if ("ExitButton".Equals(e.Button.Tag))
				Close();
		}
	}
}
