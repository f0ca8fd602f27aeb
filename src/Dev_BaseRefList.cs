/*
 * Lists the records linked to one device, grouped by the category chosen in the "ArSortCode" combo
 * box. The selected row of that combo's DataView supplies TableName, GridCode and GroupInputCode.
 * Requery uses them to rebuild the grid layout and a query condition holding DevCode, TableName
 * and the sort code, then runs the inherited QueryOperation. Toolbar clicks and shortcut keys
 * first pass through SecurityOperation, then open an add, card or delete operation. The caller
 * sets sDevCode and sDevName before Load, because Load copies them into the form and runs the
 * first query.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;
using ZENLEREX.Client.Gdzc;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// Dev_BaseRefList 的摘要说明。
	/// </summary>
	public partial class Dev_BaseRefList : ZENLEREX.Win.Frm.FrmList
	{
		public Dev_BaseRefList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		#region Designer generated code

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dev_BaseRefList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Size = new System.Drawing.Size(600, 219);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.BrowseButton,
																							this.CopyButton,
																							this.AddButton,
																							this.UpdateButton,
																							this.DelButton,
																							this.toolBarButton5,
																							this.RefreshButton,
																							this.toolBarButton4,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(680, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(600, 62);
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
			this.CopyButton.Visible = false;
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一条记录(F5)";
			this.AddButton.Visible = false;
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
			this.UpdateButton.Visible = false;
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			this.DelButton.Visible = false;
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton5.Visible = false;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
			this.BrowseButton.Visible = false;
			// 
			// Dev_BaseRefList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "CardID";
			this.ClientSize = new System.Drawing.Size(600, 323);
			this.InputControlsStylesCode = "Dev_BaseRefList";
			this.Name = "Dev_BaseRefList";
			this.PrintGridName = "gridQuery1";
			this.ServerQueryOperationObjectCode = "Dev_BaseRef_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dev_BaseRefList_KeyDown);
			this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.Dev_BaseRefList_InputComboBoxSelectedIndexChanged);
			this.Load += new System.EventHandler(this.Dev_BaseRefList_Load);
			this.Controls.SetChildIndex(this.TitleBar, 0);
			this.Controls.SetChildIndex(this.gridQuery1, 0);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region 属性

		/// <summary>
		/// Read again by each Requery and AddRowOperation, so a new value affects the next query
		/// but not the DevCode text already shown at Load.
		/// </summary>
		[Category("新增"),Description("设备编码")]
		public string sDevCode
		{
			get {return sDevCodeText;}
			set {sDevCodeText = value;}
		}
		[Category("新增"),Description("设备名称")]
		public string sDevName
		{
			get {return sDevNameText;}
			set {sDevNameText = value;}
		}
		[Category("新增"),Description("是否从设备档案维护中进入")]
		public bool bBase
		{
			get {return bBaseText;}
			set {bBaseText = value;}
		}
		/// <summary>
		/// Overwritten by each Requery with the TableName of the selected category row.
		/// </summary>
		public string sTableName
		{
			get {return sTableNameText;}
			set {sTableNameText = value;}
		}

		#endregion

		#region 自身定义

		#endregion

		#region 界面主动事件

		#endregion

		#region 执行函数操作

		/// <summary>
		/// 新增操作
		/// </summary>
		private void AddRowOperation()
		{
			InputComboBox comboBox;
			DataView dvInputCode;

			// Nothing happens until a category is chosen; the chosen row's GroupInputCode selects
			// the input style of the edit form.
			comboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			dvInputCode = (DataView)comboBox.DataSource;
			if(comboBox.Value.ToString().Trim() == "") {
				return;
			}
			
			Dev_BaseAssArchivesEdit AddFrm = new Dev_BaseAssArchivesEdit();
			AddFrm.InputControlsStylesCode = dvInputCode[comboBox.SelectedIndex]["GroupInputCode"].ToString().Trim();
			AddFrm.sArSortCode =  comboBox.Value.ToString().Trim();
			AddFrm.sDevCode = sDevCode;
			AddFrm.QueryData = this.QueryReturnTable;
			// The Add state opens the edit form for a new record; it shares this list's result table.
			AddFrm.OperationState = StaticVariable.OperationStateAdd;
			// Inside an MDI parent the form stays open without blocking and is not disposed here;
			// otherwise it runs modally and is disposed once closed.
			if(this.MdiParent != null) 
			{
				AddFrm.MdiParent = this.MdiParent;
				AddFrm.Show();
			} else {
				AddFrm.ShowDialog();
				AddFrm.Dispose();
			}	
		}

		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// Returns when the grid has no data rows (Count equals Fixed, e.g. 1 of 1) or the
			// header row is current (Row equals Fixed - 1, e.g. 0).
			if(gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row == gridQuery1.Rows.Fixed - 1)
			{
				return;
			}
			// A null or "0" in the key column (CardID, set in the designer) means there is no card
			// to open.
			if(gridQuery1[gridQuery1.Row,this.BrowseQueryConditionColmnsCode] == null || gridQuery1[gridQuery1.Row,this.BrowseQueryConditionColmnsCode].ToString().Trim() == "0" )
			{
				return;
			}

			InputComboBox comboBox;

			comboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			if(comboBox.Value.ToString().Trim() == "") {
				return;
			}

			// Called before BrowseRowQueryCondition is handed to the card form.
			this.UpdateBrowseRowQueryCondition();

			Gdzc.Gdzc_CardAddNew BrowseFrm = new Gdzc.Gdzc_CardAddNew();
			BrowseFrm.Copy = Copy;
			BrowseFrm.QueryState = 1;
			BrowseFrm.QueryCondition = BrowseRowQueryCondition;
			BrowseFrm.OperationState = OperationState;
			BrowseFrm.QueryData = QueryReturnTable;
			// Takes the first two characters of AssetCode, e.g. "0103..." gives "01";
			// Substring(0,2) throws if the code is shorter than two characters.
			BrowseFrm.sSortCode = gridQuery1[gridQuery1.Row,"AssetCode"].ToString().Trim().Substring(0,2);
			if(this.MdiParent != null) 
			{
				BrowseFrm.MdiParent = this.MdiParent;
				BrowseFrm.Show();
			} else {
				BrowseFrm.ShowDialog();
				BrowseFrm.Dispose();
			}	
	
		}

		private void QueryButtonOperation(bool bShowDialog)
		{
			Dev_BaseQc frmQueryDlg;

			// Acts only when bShowDialog is true, and re-queries only if the dialog returned a
			// condition.
			if(bShowDialog == true) {
				frmQueryDlg = new Dev_BaseQc();
				frmQueryDlg.ShowDialog();
				if(frmQueryDlg.QueryCondition != null) {
					QueryCondition = frmQueryDlg.QueryCondition;
					if(QueryCondition != null)
					{	
						this.Requery();
					}	
				} 
			}
		}
		private void DeleteButtonOperation()
		{
			InputComboBox comboBox;

			comboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			if(comboBox.Value.ToString().Trim() == "") {
				return;
			}
			DataSet dsQueryCondition = new DataSet();
			// The delete condition is one table built from the selected sort code and is passed to
			// the inherited DeleteOperation.
			dsQueryCondition.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(comboBox.Value.ToString().Trim()));
			this.DeleteOperation(dsQueryCondition);
		}

		private void Dev_BaseRefList_Load(object sender, System.EventArgs e)
		{
			CommonFunction.FindControl(this,"DevCode").Text = sDevCode;
			CommonFunction.FindControl(this,"DevName").Text = sDevName;

			// The card-bill button is wired here; Requery decides whether it is visible.
			CommonFunction.FindControl(this,"btnShowCardBill").Click += new EventHandler(btnShowCardBill_Click);
			Requery();
		}

		void btnShowCardBill_Click(object sender, EventArgs e)
		{
			this.BrowseRowOperation(StaticVariable.OperationStateView,false);
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			
			// Buttons without a Tag, such as the separators, are ignored; every other button is
			// checked against the permission for its tag.
			if(e.Button.Tag == null)
					return;
			//< 权限判断处理
			if(!SecurityOperation(sender,e.Button.Tag.ToString()))
			{	
				return;
			}	
			switch(e.Button.Tag.ToString() )
			{
				case "CopyButton":
					// States passed to the card form: Add with Copy makes a new record from the
					// current one, Edit edits, View browses.
					this.BrowseRowOperation(StaticVariable.OperationStateAdd,true);
					break;
				case "AddButton":
					this.AddRowOperation();
					break;
				case "UpdateButton":
					this.BrowseRowOperation(StaticVariable.OperationStateEdit,false);
					break;
				case "BrowseButton":
					this.BrowseRowOperation(StaticVariable.OperationStateView,false);
					break;
				case "DelButton":
					this.DeleteButtonOperation();
					break;
				case "RefreshButton":
					// Reruns the current QueryCondition without rebuilding grid styles, unlike
					// Requery.
					this.QueryOperation();
					break;
				case "SysHelpButton":
					// Sends an F1 keystroke; the F1 case in KeyDown does nothing itself.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					this.Close();
					break;
				default:
					break;

			}
		
		}

		private void Dev_BaseRefList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
					//<  功能键处理
				case Keys.F5:
					// The shortcut is gated by Enabled, not Visible, so a button hidden in the
					// designer still answers its key while enabled.
					if(this.AddButton.Enabled == true)
					{	
						//< 权限判断处理
						if(!SecurityOperation(sender,this.AddButton.Tag.ToString()))
						{	
							return;
						}	
						this.AddRowOperation();
					}
					break;
				case Keys.F3:
					if(this.UpdateButton.Enabled == true)
					{
						//< 权限判断处理
						if(!SecurityOperation(sender,this.UpdateButton.Tag.ToString()))
						{	
							return;
						}	
						this.BrowseRowOperation(StaticVariable.OperationStateEdit,false);
					}	
					break;
				case Keys.C:
					// ModifierKeys is read when the key arrives, so C acts only while Ctrl is
					// held.
					if((Control.ModifierKeys & Keys.Control) == Keys.Control && this.CopyButton.Enabled == true)
					{
						//< 权限判断处理
						if(!SecurityOperation(sender,this.CopyButton.Tag.ToString()))
						{	
							return;
						}	
						this.BrowseRowOperation(StaticVariable.OperationStateAdd,true);
					}
					break;
					//<  F1－处理系统在线帮助
				case Keys.F1:
					break;
			}
		}
		/// <summary>
		/// 权限判断处理
		/// </summary>
		private bool SecurityOperation(object sender,string KeyString)
		{
			// An empty key is always allowed.
			if(KeyString.Trim() == "")
			{
				return true;
			}

			string SecurityName;
			// Copy, Add, Update and Delete all check this one right.
			SecurityName = "Dev_BaseInput_Edit";

			switch(KeyString) {
				case "CopyButton":
					return  CommonFunction.Security(SecurityName);

				case "AddButton":
					return CommonFunction.Security(SecurityName);

				case "UpdateButton":
					// With no data row current, the right is not checked and true is returned;
					// BrowseRowOperation then returns without doing anything.
					if(gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row == gridQuery1.Rows.Fixed - 1) {
						return true;
					}
					return CommonFunction.Security(SecurityName);


				case "DelButton":
					if(gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row == gridQuery1.Rows.Fixed - 1) {
						return true;
					}
					return CommonFunction.Security(SecurityName);

				// Refresh, Browse, Help, Exit and any other tag need no right.
				default:
					return true;
			}
		}

		private void Dev_BaseRefList_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each change of category rebuilds the grid and re-queries.
			this.Requery();
		}

		private void Requery()
		{
			InputComboBox comboBox;
			DataView dvInputCode;

			comboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			dvInputCode = (DataView)comboBox.DataSource;
			if(comboBox.Value.ToString().Trim() == "") {
				return;
			}
			// Only the "Gdzc_V_CardAddNew" table shows the card-bill button.
			sTableNameText = dvInputCode[comboBox.SelectedIndex]["TableName"].ToString().Trim();
			if(sTableNameText.Trim() == "Gdzc_V_CardAddNew")
				CommonFunction.FindControl(this,"btnShowCardBill").Visible = true;
			else
				CommonFunction.FindControl(this,"btnShowCardBill").Visible = false;
			CommonProcess com = new CommonProcess();
			// GridCode selects the grid layout; every QueryColumnSort is then set to "0" before
			// StylesInitialize applies the styles, so the change appears in the rebuilt grid.
			com.GridStylesInitialize(dvInputCode[comboBox.SelectedIndex]["GridCode"].ToString().Trim(),gridQuery1);
			DataTable dtGridList = gridQuery1.StylesDataColmns.DataSet.Tables["BillGridList"];
			for (int i=0;i<dtGridList.Rows.Count;i++)
				dtGridList.Rows[i]["QueryColumnSort"] = "0";
			gridQuery1.StylesInitialize();
            DataSet dsQueryCondition = new DataSet();
            // Builds Name/Value rows, e.g. DevCode "D01" and TableName "Gdzc_V_CardAddNew", then
            // adds a second table for the sort code; together they become the QueryCondition used
            // by QueryOperation.
            DataTable dtCondition = new CreatorQueryConditionTable().Creator();
			DataRow row = dtCondition.NewRow();
			row["Name"]= "DevCode";
			row["Value"] = sDevCode;
            dtCondition.Rows.Add(row);
			row = dtCondition.NewRow();
			row["Name"] = "TableName";
			row["Value"] = sTableNameText;
            dtCondition.Rows.Add(row);
            dsQueryCondition.Tables.Add(dtCondition);
            dsQueryCondition.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(comboBox.Value.ToString().Trim()));
			this.QueryCondition = dsQueryCondition;
			this.QueryOperation();
		}

		#endregion
	}
}
