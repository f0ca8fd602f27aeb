/*
 * A maximized list form that fills gridQuery1 through an inherited query and opens Dev_BaseEdit to
 * add, copy or view a record. Querying goes through QueryButtonOperation. In dialog mode it opens
 * Dev_BaseQc, takes its condition, and reads the main format sort code, input group code and grid
 * code from the Name/Value rows of TitleCondition. Requery then styles the grid with that grid
 * code and reruns the query. Toolbar clicks and the F5, Ctrl+F and Ctrl+C keys dispatch on button
 * Tags, and Add and Copy are checked by SecurityOperation. The three codes are shared state:
 * adding refuses until a main format sort code exists, while browsing takes it from the current
 * row when it is empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Dev
{
    /// <summary>
	/// Dev_BaseList 的摘要说明。
	/// </summary>
	public class Dev_BaseList : ZENLEREX.Win.Frm.FrmList
	{
		/// <summary>
		/// Each button's Tag, set in InitializeComponent, is the string BaseSettoolBar_ButtonClick
		/// and SecurityOperation switch on, so changing a Tag disconnects its action.
		/// </summary>
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		
		//网格编码	
		private string sGridCodeText=string.Empty;
		//录入分组编码
		private string sGroupInputCodeText=string.Empty;
		//主档案格式类别编码	
		private string sMainFormatSortCodeText=string.Empty;

		private System.ComponentModel.IContainer components = null;
		public Dev_BaseList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dev_BaseList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 1;
			this.gridQuery1.Rows.DefaultSize = 18;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.BrowseButton,
																						   this.CopyButton,
																						   this.AddButton,
																						   this.toolBarButton5,
																						   this.QueryButton,
																						   this.RefreshButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前单据内容来新增一张单据(Ctrl+C)";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一张单据(F5)";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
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
			this.BrowseButton.ToolTipText = "浏览当前单据详细内容";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "查询(Ctrl+F)";
			// 
			// Dev_BaseList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "DevCode";
			this.BrowseQueryConditionComColmnsCode = "MainFormatSortCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "Dev_BaseList";
			this.Name = "Dev_BaseList";
			this.ServerQueryOperationObjectCode = "Dev_Base_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dev_BaseList_KeyDown);
			this.Load += new System.EventHandler(this.Dev_BaseList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 网格编码
		/// </summary>
		[Category("新增"),Description("网格编码")]
		public string sGridCode
		{
			
			get
			{
				return sGridCodeText;
			}
			set
			{
				sGridCodeText=value;
			}
			
		}
		/// <summary>
		/// Set by QueryButtonOperation from the query dialog and passed to Dev_BaseEdit as its
		/// InputTextStylesCode.
		/// </summary>
		[Category("新增"),Description("录入分组编码")]
		public string sGroupInputCode
		{
			get
			{
				return sGroupInputCodeText;
			}
			set
			{
				sGroupInputCodeText=value;
			}
		}
		/// <summary>
		/// Null or empty means no category yet: AddRowOperation refuses, and BrowseRowOperation
		/// fills it from the selected row.
		/// </summary>
		[Category("新增"),Description("主档案格式类别编码")]
		public string sMainFormatSortCode
		{
			get
			{
				return sMainFormatSortCodeText;
			}
			set
			{
				sMainFormatSortCodeText=value;
			}
		}


		private void AddRowOperation()
		{
			//主格式档案类别为空，先进行类别选择
			if (sMainFormatSortCode == null || sMainFormatSortCode == "")
			{
                // The user is warned and the query dialog is opened, but the add is abandoned even
                // if that query picks a category, so Add must be pressed again.
                ZENLEREX.Win.Common.MessageWindow.Show("请先查询主档案格式类别！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				QueryButtonOperation(true);
				return;
			}

			this.UpdateBrowseRowQueryCondition();
			Dev_BaseEdit f = new Dev_BaseEdit();
			f.InputTextStylesCode = sGroupInputCode;
			f.sMainFormatSortCode = sMainFormatSortCode;
			f.QueryCondition = this.BrowseRowQueryCondition;
			f.QueryData = this.QueryReturnTable;
			f.OperationState = StaticVariable.OperationStateAdd;
			// Inside an MDI parent the editor is shown as a non-modal child and not disposed here;
			// standalone it is modal and is disposed once it closes.
			if (this.MdiParent != null)
			{
				f.MdiParent = this.MdiParent;
				f.Show();
			}
			else
			{
				f.ShowDialog();
				f.Dispose();
			}
		}
		//model ==0 Copy ;1 edit	,Copy 当前行编辑模式为复制时代表是否复制隐藏字段
		private void BrowseRowOperation(int OperationState, bool Copy)
		{
			// Fixed rows are headers, so this returns when the grid holds only them or when the
			// cursor sits on the last fixed row; with Fixed = 1 and Count = 1 there is no data
			// row.
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
				return; //如果没有数据则不响应！
			// The row's value is kept in the field, so later adds and browses reuse this category
			// until a new query replaces it.
			if (sMainFormatSortCode == null || sMainFormatSortCode == "")
				sMainFormatSortCode = gridQuery1.Rows[gridQuery1.Row]["MainFormatSortCode"].ToString();
			UpdateBrowseRowQueryCondition();
			Dev_BaseEdit f = new Dev_BaseEdit();
			f.InputTextStylesCode = sGroupInputCode;
			f.sMainFormatSortCode = sMainFormatSortCode;
			// Copy is true only on the copy path, which also opens the editor in the Add state.
			f.Copy = Copy;
			f.QueryCondition = this.BrowseRowQueryCondition;
			f.OperationState = OperationState;
			f.QueryData = this.QueryReturnTable;
			if (this.MdiParent != null)
			{
				f.MdiParent = this.MdiParent;
				f.Show();
			}
			else
			{
				f.ShowDialog();
				f.Dispose();
			}
		}

		/// <summary>
		/// With false, the existing QueryCondition is rerun without asking. With true, Dev_BaseQc
		/// is shown modally, and a null condition from it returns early, leaving the previous query
		/// and codes unchanged.
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)
		{

			if (bShowDialog)
			{
				Dev_BaseQc f = new Dev_BaseQc();
				f.ShowDialog();
				if (f.QueryCondition != null)
				{
					this.QueryCondition = f.QueryCondition;
					CommonProcess gcp = new CommonProcess();
					// The chosen conditions are shown in the title bar, then the three codes that
					// Dev_BaseQc appended as Name/Value rows are read back.
					gcp.BrowseRowData(TitleBar, "QueryCondition", f.TitleCondition);
                    System.Data.DataTable dt = f.TitleCondition.Tables["QueryCondition"];
                    sMainFormatSortCode  = GetQueryConditionValue.GetValue(dt, "MainFormatSortCodeValue");
                    sGroupInputCode = GetQueryConditionValue.GetValue(dt, "GroupInputCode");
                    sGridCode = GetQueryConditionValue.GetValue(dt, "GridCode");
				}
				else
				{
					return;
				}
			}
			// If no condition exists yet, nothing is queried.
			if (QueryCondition != null)
				Requery();
		}

		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation(StaticVariable.OperationStateView,false);
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{

			if (e.Button.Tag == null)
				return;		//没有Tag则返回!
			// Only CopyButton and AddButton are actually checked; every other tag passes.
			if (!SecurityOperation(sender, e.Button.Tag.ToString()))
				return;

			switch (e.Button.Tag.ToString())
			{
				case "CopyButton":		//复制按钮 
					BrowseRowOperation(StaticVariable.OperationStateAdd, true);
					break;
				case "AddButton":
					AddRowOperation();
					break;
				case "BrowseButton":
					BrowseRowOperation(StaticVariable.OperationStateView, false);
					break;
				case "RefreshButton":		//刷新
					QueryButtonOperation(false);
					break;
				case "SysHelpButton":
					// Help is triggered by sending an F1 keystroke.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					this.Close();
					break;
				case "QueryButton":
					QueryButtonOperation(true);
					break;
			}
		}

		private void Dev_BaseList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//根据键值进行操作

			switch (e.KeyCode)
			{
				// F5 honours the Add button's Enabled state and security check, just as the
				// toolbar path does.
				case Keys.F5://F5新增
					if (AddButton.Enabled == false)
						return;
					if (!SecurityOperation(sender, AddButton.Tag.ToString()))
						return;
					AddRowOperation();
					break;
				// Ctrl+F calls no security check, which SecurityOperation would pass for a query
				// anyway.
				case Keys.F://ctrl+F 查询
					if ((ModifierKeys & Keys.Control) == Keys.Control)
						if (QueryButton.Enabled)
							QueryButtonOperation(true);
					break;
				case Keys.C://ctrl+C 复制
					if ((ModifierKeys & Keys.Control) == Keys.Control)
						if (CopyButton.Enabled)
						{
							if (!SecurityOperation(sender, CopyButton.Tag.ToString()))
								return;
							BrowseRowOperation(StaticVariable.OperationStateAdd, true);
						}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// An empty key or any tag other than CopyButton and AddButton returns true; those two ask
		/// CommonFunction.Security about one shared object code, so copy and add share a single
		/// permission.
		/// </summary>
		private bool SecurityOperation(object sender, string KeyString)
		{
			if (KeyString == "")
				return true;
			string OperationObjectCode="Dev_BaseInput_Edit";
			switch (KeyString)
			{
				case "CopyButton":
					return CommonFunction.Security(OperationObjectCode);	
				case "AddButton":
					return CommonFunction.Security(OperationObjectCode);
				default:
					break;
			}
			return true;
		}
		
		//查询新方法
		private void Requery()
		{
			//生成单元名称
			CommonProcess gcp=new CommonProcess();
			// Styles from the grid code are applied before QueryOperation fills the grid.
			gcp.GridStylesInitialize(sGridCode,gridQuery1);
			gridQuery1.StylesInitialize();
			this.QueryOperation();
			
			// The row count goes to a control found by the name BillCount, and any exception from
			// this is ignored so the query result stands.
			try
			{
				if (QueryReturnTable.Rows.Count != 0)
					CommonFunction.FindControl(this, "BillCount").Text = QueryReturnTable.Rows.Count.ToString();
				else
					CommonFunction.FindControl(this, "BillCount").Text = "0";
			}
			catch(Exception)
			{
			}
		}
		//窗体加载时
		private void Dev_BaseList_Load(object sender, System.EventArgs e)
		{
			//目前自动进行查询
			if (this.ShowFormQuery)
				this.QueryButtonOperation(false);
			else
				this.QueryButtonOperation(true);
		}


	}
}
