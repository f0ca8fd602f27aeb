/*
 * Edits one equipment base record in a bill-style form. Toolbar clicks and function keys go to
 * handlers that move OperationState between add, modify and browse, and the OperationStateChange
 * handler calls ToolState to enable or disable the buttons. Browsing and paging run the base class
 * query with ServerQueryOperationObjectCode and fill the inputs from the returned DataSet. Saving
 * checks the reduce and date fields, adds a main format sort code table, and sends the data with
 * the insert or update code picked by the current state. Before an edit, Change asks the web
 * service whether the record is used elsewhere, and UpdateOperation uses the three resulting flags
 * to lock inputs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;



namespace ZENLEREX.Client.Dev
{
	public class Dev_BaseEdit : ZENLEREX.Win.Frm.FrmBill
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton QuitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton HeadRowButton;
		private System.Windows.Forms.ToolBarButton TopRowButton;
		private System.Windows.Forms.ToolBarButton DownRowButton;
		private System.Windows.Forms.ToolBarButton EndRowButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton AssArchivesButton;
        private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton RefQuery;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set by Change when the server reply has rows in BaseReduceDataTable for this DevCode;
		/// UpdateOperation then disables the reduce flag and makes the reduce date read-only.
		/// </summary>
		private bool bReduceChange=false;//检查减少表头基础不允许变化
		/// <summary>
		/// Set by Change when BaseDeptDataTable has rows; it locks DeptCode, DevPosition and Place
		/// together and takes precedence over bPlaceChange.
		/// </summary>
		private bool bDeptChange=false;//检测使用单位部门地点表头基础不允许变化
		/// <summary>
		/// Set by Change when BasePlaceDataTable has rows; it is only consulted when bDeptChange is
		/// false, and it locks DevPosition and Place but leaves DeptCode editable.
		/// </summary>
		private bool bPlaceChange=false;//检测基础部门、地业表头不允许变化		
		/// <summary>
		/// Backing value for sMainFormatSortCode, written into the MainFormatSortCode input on
		/// Load.
		/// </summary>
		private string sMainFormatSortCodeText=string.Empty;//主档案格式类别编码
		public Dev_BaseEdit()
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dev_BaseEdit));
            this.AddButton = new System.Windows.Forms.ToolBarButton();
            this.UpdateButton = new System.Windows.Forms.ToolBarButton();
            this.DelButton = new System.Windows.Forms.ToolBarButton();
            this.SaveButton = new System.Windows.Forms.ToolBarButton();
            this.QuitButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
            this.TopRowButton = new System.Windows.Forms.ToolBarButton();
            this.DownRowButton = new System.Windows.Forms.ToolBarButton();
            this.EndRowButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.AssArchivesButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.RefQuery = new System.Windows.Forms.ToolBarButton();
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.AddButton,
            this.UpdateButton,
            this.DelButton,
            this.SaveButton,
            this.QuitButton,
            this.toolBarButton1,
            this.HeadRowButton,
            this.TopRowButton,
            this.DownRowButton,
            this.EndRowButton,
            this.toolBarButton2,
            this.AssArchivesButton,
            this.RefQuery,
            this.toolBarButton4,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.Size = new System.Drawing.Size(678, 43);
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            // 
            // AddButton
            // 
            this.AddButton.ImageIndex = 0;
            this.AddButton.Tag = "AddButton";
            this.AddButton.Text = "新增";
            this.AddButton.ToolTipText = "新增一张单据(F5)";
            // 
            // UpdateButton
            // 
            this.UpdateButton.ImageIndex = 1;
            this.UpdateButton.Tag = "UpdateButton";
            this.UpdateButton.Text = "修改";
            this.UpdateButton.ToolTipText = "修改当前单据(F3)";
            // 
            // DelButton
            // 
            this.DelButton.ImageIndex = 3;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删除";
            // 
            // SaveButton
            // 
            this.SaveButton.ImageIndex = 2;
            this.SaveButton.Tag = "SaveButton";
            this.SaveButton.Text = "保存";
            this.SaveButton.ToolTipText = "保存单据(F6)";
            // 
            // QuitButton
            // 
            this.QuitButton.ImageIndex = 4;
            this.QuitButton.Tag = "QuitButton";
            this.QuitButton.Text = "放弃";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Pushed = true;
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // HeadRowButton
            // 
            this.HeadRowButton.ImageIndex = 8;
            this.HeadRowButton.Tag = "HeadRowButton";
            this.HeadRowButton.Text = "首张";
            this.HeadRowButton.ToolTipText = "定位首张单据(Ctrl+Home)";
            // 
            // TopRowButton
            // 
            this.TopRowButton.ImageIndex = 9;
            this.TopRowButton.Tag = "TopRowButton";
            this.TopRowButton.Text = "上张";
            this.TopRowButton.ToolTipText = "定位上张单据(Ctrl+PageUp)";
            // 
            // DownRowButton
            // 
            this.DownRowButton.ImageIndex = 10;
            this.DownRowButton.Tag = "DownRowButton";
            this.DownRowButton.Text = "下张";
            this.DownRowButton.ToolTipText = "定位下张单据(Ctrl+PageDown)";
            // 
            // EndRowButton
            // 
            this.EndRowButton.ImageIndex = 11;
            this.EndRowButton.Tag = "EndRowButton";
            this.EndRowButton.Text = "末张";
            this.EndRowButton.ToolTipText = "定位末张单据(Ctrl+End)";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Pushed = true;
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // ExitButton
            // 
            this.ExitButton.ImageIndex = 13;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            // 
            // SysHelpButton
            // 
            this.SysHelpButton.ImageIndex = 12;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            // 
            // AssArchivesButton
            // 
            this.AssArchivesButton.ImageIndex = 16;
            this.AssArchivesButton.Tag = "AssArchivesButton";
            this.AssArchivesButton.Text = "相关";
            this.AssArchivesButton.ToolTipText = "查询设备相关档案";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // RefQuery
            // 
            this.RefQuery.ImageIndex = 17;
            this.RefQuery.Tag = "RefQuery";
            this.RefQuery.Text = "联查";
            this.RefQuery.ToolTipText = "联查";
            // 
            // Dev_BaseEdit
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(680, 403);
            this.InputTextStylesCode = "Dev_BaseEdit";
            this.MainTableName = "BaseSetDataTable";
            this.Name = "Dev_BaseEdit";
            this.QueryConditionComObjectCode = "MainFormatSortCode";
            this.QueryConditionObjectCode = "DevCode";
            this.ServerDelOperationObjectCode = "Dev_Base_Delete";
            this.ServerInsertOperationObjectCode = "Dev_Base_Insert";
            this.ServerQueryOperationObjectCode = "Dev_Base_QueryOne";
            this.ServerUpdateOperationObjectCode = "Dev_Base_Update";
            this.Text = "FrmBill---新增";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dev_BaseEdit_KeyDown);
            this.OperationStateChange += new System.EventHandler(this.Dev_BaseEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.Dev_BaseEdit_Load);

        }
		#endregion

		#region 属性
		/// <summary>
		/// 主档案格式类别编码
		/// </summary>
		[Category("新增"),Description("主档案格式类别编码")]
		public string sMainFormatSortCode
		{
			// Needs to be set before the form loads, because Dev_BaseEdit_Load copies it into the
			// MainFormatSortCode input, which SaveButtonOperation later reads back and sends.
			set{sMainFormatSortCodeText=value;}
			get{return sMainFormatSortCodeText;}
		}
		#endregion		
		#region 私有方法
		/// <summary>
		/// 工具栏状态
		/// </summary>
		private void ToolState()
		{
			// Add and modify share one layout: only save and quit are usable, so an edit must be
			// saved or abandoned before paging or deleting. Browse flips each of those ten
			// buttons. Any other state value leaves the buttons as they were, and RefQuery, help
			// and exit are never changed here.
			switch(OperationState)
			{
				case (int)ConstObject.OperationState.新增:{
															   AddButton.Enabled=false;
															   UpdateButton.Enabled=false;
															   DelButton.Enabled=false;
															   SaveButton.Enabled=true;
															   QuitButton.Enabled=true;
															   HeadRowButton.Enabled=false;
															   TopRowButton.Enabled=false;
															   DownRowButton.Enabled=false;
															   EndRowButton.Enabled=false;
															   AssArchivesButton.Enabled=false;
															   break;
														   }
				case (int)ConstObject.OperationState.修改:{
															   AddButton.Enabled=false;
															   UpdateButton.Enabled=false;
															   DelButton.Enabled=false;
															   SaveButton.Enabled=true;
															   QuitButton.Enabled=true;
															   HeadRowButton.Enabled=false;
															   TopRowButton.Enabled=false;
															   DownRowButton.Enabled=false;
															   EndRowButton.Enabled=false;
															   AssArchivesButton.Enabled=false;
															   break;
														   }
				case (int)ConstObject.OperationState.浏览:{
															  AddButton.Enabled=true;
															  UpdateButton.Enabled=true;
															  DelButton.Enabled=true;
															  SaveButton.Enabled=false;
															  QuitButton.Enabled=false;
															  HeadRowButton.Enabled=true;
															  TopRowButton.Enabled=true;
															  DownRowButton.Enabled=true;
															  EndRowButton.Enabled=true;
															  AssArchivesButton.Enabled=true;
															  break;
														  }
			}
		}
		/// <summary>
		/// 浏览操作
		/// </summary>
		private void BrowseOperation()
		{
			DataSet ServerReturnDataSet;
			// On success the returned DataSet fills the inputs, with false passed on to
			// BillBrowseData. On failure in browse state the inputs are reset, and if a DataSet
			// came back, the first Message in its Exception table is shown.
			if(QueryOperation(ServerQueryOperationObjectCode,out ServerReturnDataSet))
				BillBrowseData(ServerReturnDataSet,false);
			else
			{
				if (OperationState==(int)ConstObject.OperationState.浏览)
					BillInputControlResume();
				if (ServerReturnDataSet!=null)
					MessageWindow.Show(ServerReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}
		/// <summary>
		/// 保存数据按钮操作
		/// </summary>
		private void SaveButtonOperation()
		{
			//数据有效性检查
			if(!BillDataValidity())
				return;
			// The reduce flag and reduce date must agree: an unticked flag needs an empty date and
			// a ticked flag needs a date. The text "null" counts as empty, so a ticked flag with a
			// date box showing "null" is rejected.
			InputCheckBox ReduceFlagCheckBox=(InputCheckBox)FindControl("ReduceFlag");
			if(!ReduceFlagCheckBox.Checked)
			{
			
				if(FindControl("ReduceDate").Text.Trim()!="" && FindControl("ReduceDate").Text.Trim()!="null")
				{
					
					MessageWindow.Show("未选中\"减少标志\"时,\"减少日期\"必须为空！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}
			else
			{
				if(FindControl("ReduceDate").Text.Trim()=="" || FindControl("ReduceDate").Text.Trim()=="null")
				{
						
					MessageWindow.Show("选中\"减少标志\"时,\"减少日期\"不能为空！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}
			DataSet ServerReturnDataSet;
		
			// Compared only when both texts are neither empty nor "null"; equal dates pass, and a
			// previous date one day after the next date is rejected. DateTime.Parse throws if
			// either text is not a valid date.
			if(FindControl("PrevVerifyDate").Text.Trim()!="" && FindControl("PrevVerifyDate").Text.Trim()!="null" && FindControl("NextVerifyDate").Text.Trim()!="" && FindControl("NextVerifyDate").Text.Trim()!="null" && DateTime.Parse(FindControl("PrevVerifyDate").Text.Trim())>DateTime.Parse(FindControl("NextVerifyDate").Text.Trim()))
			{
				MessageWindow.Show("\"期初下次检验日期\"必须大于等于\"期初上次检验日期\"！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// Same rule as the inspection dates, applied to the previous and next heavy repair
			// dates.
			if(FindControl("PrevHeavyRepairDate").Text.Trim()!="" && FindControl("PrevHeavyRepairDate").Text.Trim()!="null" && FindControl("NextHeavyRepairDate").Text.Trim()!="" && FindControl("NextHeavyRepairDate").Text.Trim()!="null" && DateTime.Parse(FindControl("PrevHeavyRepairDate").Text.Trim())>DateTime.Parse(FindControl("NextHeavyRepairDate").Text.Trim()))
			{
				MessageWindow.Show("\"期初下次大修日期\"必须大于等于\"期初上次大修日期\"！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			//获取客户端数据
			DataSet ClientSendDataset=GetBillData;
			// The code typed in the MainFormatSortCode input goes to the server as an extra table
			// built by Dev_BaseAddMainFormatSortCode, next to the bill data from GetBillData.
			ClientSendDataset.Tables.Add(new Dev_BaseAddMainFormatSortCode().AddMainFormatSortCode(CommonFunction.FindControl(this,"MainFormatSortCode").Text.Trim()));
			// The state picks the server operation: add inserts and modify updates. A success
			// returns to browse, while a failure keeps the state so the user can correct the data
			// and save again, and shows the first row's Message from the first returned table. In
			// any other state nothing is sent.
			switch(OperationState)
			{
				case (int)ConstObject.OperationState.新增:
					if(SaveOperation(ServerInsertOperationObjectCode,ClientSendDataset,out ServerReturnDataSet))
						OperationState=(int)ConstObject.OperationState.浏览;
					else
						MessageWindow.Show(ServerReturnDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					break;
				case (int)ConstObject.OperationState.修改:
					if(SaveOperation(ServerUpdateOperationObjectCode,ClientSendDataset,out ServerReturnDataSet))
						OperationState=(int)ConstObject.OperationState.浏览;
					else
						MessageWindow.Show(ServerReturnDataSet.Tables[0].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					break;
			}
		}
		/// <summary>
		/// 删除按钮操作
		/// </summary>
		private void DelButtonOperation()
		{
			// QueryConditionObjectCode is set to DevCode in InitializeComponent, so an empty
			// device code input means there is no record to delete.
			if(FindControl(QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的设备档案！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			if(QueryCondition==null) return; 
			DialogResult result;
			result=MessageWindow.Show("是否删除当前设备档案？",StaticVariable.MessageBoxTitle,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if(result==DialogResult.No)
				return;
			DataSet ServerReturnDataSet;
			// After a successful delete the inputs are cleared, and if a query condition is still
			// held, the browse query runs again with it.
			if(DeleteOperation(ServerDelOperationObjectCode,out ServerReturnDataSet))
			{
				BillInputControlResume();
				if(QueryCondition!=null)
					BrowseOperation();
			}
			else
				MessageWindow.Show(ServerReturnDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);

		}
		/// <summary>
		/// 修改按钮操作
		/// </summary>
		private void UpdateButtonOperation()
		{
			// Same empty DevCode guard as delete; modify state is entered only when a record is
			// shown, and UpdateOperation then narrows which inputs stay editable.
			if(FindControl(QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的设备档案！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			OperationState=(int)ConstObject.OperationState.修改;
			UpdateOperation();
		}
		/// <summary>
		/// 放弃操作
		/// </summary>
		private void QuitButtonOperation()
		{
			// Abandoning an add or edit returns to browse, clears the inputs and, when a query
			// condition is held, reloads that record from the server, so unsaved edits are
			// discarded.
			OperationState=(int)ConstObject.OperationState.浏览;
			BillInputControlResume();
			if(QueryCondition!=null)
				BrowseOperation();
		}
		private void Dev_BaseEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			ToolState();
		}

		private void HeadRowButtonOperation()
		{
			if(HeadPage())
			{
				BrowseOperation();
			}
		}

		private void EndRowButtonOperation()
		{
			if(EndPage())
			{
				BrowseOperation();
			}
		}

		/// <summary>
		/// If TopPage reports no move, HeadPage is tried, and the record is browsed if that
		/// succeeds.
		/// </summary>
		private void TopRowButtonOperation()
		{
			if(TopPage())
			{
				BrowseOperation();
			}
			else
			{
				if(HeadPage())
				{
					BrowseOperation();
				}
			}
		}

		/// <summary>
		/// Mirror of TopRowButtonOperation: if DownPage reports no move, EndPage is tried before
		/// browsing.
		/// </summary>
		private void DownRowButtonOperation()
		{
			if(DownPage())
			{
				BrowseOperation();
			}
			else
			{
				if(EndPage())
				{
					BrowseOperation();
				}
			}
		}

		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons have no Tag and are skipped. The Tag string drives both the
			// permission check and the dispatch, and a denied check stops the action. Help is
			// forwarded as an F1 keystroke through SendKeys.
			if (e.Button.Tag==null)
				return;
			if (!SecurityOperation(sender,e.Button.Tag.ToString()))
				return;
			switch (e.Button.Tag.ToString())
			{
				case "AddButton":
					OperationState=(int)ConstObject.OperationState.新增;
					break;
				case "UpdateButton":
					UpdateButtonOperation();
					break;
				case "QuitButton":
					QuitButtonOperation();
					break;
				case "SaveButton":
					SaveButtonOperation();
					break;
				case "DelButton":
					DelButtonOperation();
					break;
				case "HeadRowButton":
					HeadRowButtonOperation();
					break;
				case "EndRowButton":
					EndRowButtonOperation();
					break;
				case "TopRowButton":
					TopRowButtonOperation();
					break;
				case "DownRowButton":
					DownRowButtonOperation();
					break;
				case "AssArchivesButton":
					AssArchivesButtonOperation();
					break;
				case "RefQuery":
                    RefQueryButtonOperation();
				    break;
                case "SysHelpButton":
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					Close();
					break;
			}
		}

		private void Dev_BaseEdit_Load(object sender, System.EventArgs e)
		{
			ToolState();
			// When the form opens in browse state or with Copy set, the record is queried and Copy
			// is cleared. The sort code is written after browsing, so the input ends up with the
			// property's value even if the browse filled it.
			if((OperationState==(int)ConstObject.OperationState.浏览) || Copy)
			{
				BrowseOperation();
				Copy=false;
			}
			CommonFunction.FindControl(this,"MainFormatSortCode").Text=sMainFormatSortCode;
		}
		#endregion

		#region 快捷键
		/// <summary>
		/// Each shortcut acts only when its toolbar button is enabled, so keys follow the same
		/// state rules as ToolState. The paging keys need Ctrl, read from Control.ModifierKeys.
		/// Only F5 and F3 repeat the permission check, and F1 does nothing in this handler.
		/// </summary>
		private void Dev_BaseEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F5:
					if(AddButton.Enabled)
					{
						if (!SecurityOperation(sender,AddButton.Tag.ToString()))
							return;
						OperationState=(int)ConstObject.OperationState.新增;
					}
					break;
				case Keys.F3:
					if(UpdateButton.Enabled)
					{
						if (!SecurityOperation(sender,UpdateButton.Tag.ToString()))
							return;
						UpdateButtonOperation();
					}
					break;
				case Keys.F6:
					if(SaveButton.Enabled)
						SaveButtonOperation();
					break;
				case Keys.PageDown:
					if((Control.ModifierKeys & Keys.Control)==Keys.Control)
					{
						if(DownRowButton.Enabled)
							DownRowButtonOperation();
					}
					break;
				case Keys.PageUp:
					if((Control.ModifierKeys & Keys.Control)==Keys.Control)
					{
						if(TopRowButton.Enabled)
							TopRowButtonOperation();
					}
					break;
				case Keys.Home:
					if((Control.ModifierKeys & Keys.Control)==Keys.Control)
					{
						if(HeadRowButton.Enabled)
							HeadRowButtonOperation();
					}
					break;
				case Keys.End:
					if((Control.ModifierKeys & Keys.Control)==Keys.Control)
					{
						if(EndRowButton.Enabled)
							EndRowButtonOperation();
					}
					break;
				case Keys.F1:
					break;
			}
		}
		#endregion
		#region 安全操作
		/// <summary>
		/// 安全受控按钮操作
		/// </summary>
		/// <param name="KeyString">操作代号</param>
		private bool SecurityOperation(object sender,string KeyString)
		{
			// A blank key passes. Add, update and delete are all checked by
			// CommonFunction.Security against the fixed name Dev_BaseInput_Edit, so the three
			// share one permission; any other key passes.
			if(KeyString.Trim()=="")
				return true;
			string FormNameString="Dev_BaseInput_Edit";
			switch(KeyString)
			{
				case "AddButton"://新增
					return CommonFunction.Security(FormNameString);
				case "UpdateButton":
					return CommonFunction.Security(FormNameString);
				case "DelButton":
					return CommonFunction.Security(FormNameString);
			}
			return true;
		}
		/// <summary>
		/// 打开设备档案相关档案窗口
		/// </summary>
		private void AssArchivesButtonOperation()
		{	
			// Nothing opens without a device code. The code and name go to a new
			// Dev_BaseAssArchivesList with bBase set, shown non-modally, so several can be open at
			// once.
			if(CommonFunction.FindControl(this,"DevCode").Text==null || CommonFunction.FindControl(this,"DevCode").Text=="")
				return;
			Dev_BaseAssArchivesList dev_baseassarchiveslist=new Dev_BaseAssArchivesList();
			dev_baseassarchiveslist.sDevCode=CommonFunction.FindControl(this,"DevCode").Text;
			dev_baseassarchiveslist.sDevName=CommonFunction.FindControl(this,"DevName").Text;
			dev_baseassarchiveslist.bBase=true;
			dev_baseassarchiveslist.Show();
		}
		/// <summary>
		/// 联查按钮操作
		/// </summary>
		private void RefQueryButtonOperation()
		{
			//设备编码为空时，直接返回
			if(CommonFunction.FindControl(this,"DevCode").Text==null || CommonFunction.FindControl(this,"DevCode").Text=="")
				return;
			//调用联查窗体
			Dev_BaseRefList dev_baserflist=new Dev_BaseRefList();
			// Same pattern as the related-archives window, using Dev_BaseRefList for the linked
			// query.
			dev_baserflist.sDevCode=CommonFunction.FindControl(this,"DevCode").Text;
			dev_baserflist.sDevName=CommonFunction.FindControl(this,"DevName").Text;
			dev_baserflist.bBase=true;
			dev_baserflist.Show();

		}

		#endregion

		#region 设备属性修改界面
		/// <summary>
		/// 修改属性
		/// </summary>
		private void Change()
		{		
			DataRow dr;
			// The condition table has one row that matches the DevCode input against the DevCode
			// field; DataType and QueryConnectionType are sent as the string "0".
			DataTable ClientSendDataTable=new DataTable("QueryCondition");
			ClientSendDataTable.Columns.Add("Name");
			ClientSendDataTable.Columns.Add("Value");
			ClientSendDataTable.Columns.Add("FieldName");
			ClientSendDataTable.Columns.Add("DataType");
			ClientSendDataTable.Columns.Add("QueryConnectionType");
			dr=ClientSendDataTable.NewRow();
			dr["Name"]="DevCode";
			dr["Value"]=FindControl("DevCode").Text.Trim();
			dr["FieldName"]="DevCode";
			dr["DataType"]="0";
			dr["QueryConnectionType"]="0";
			ClientSendDataTable.Rows.Add(dr);
			//发送到服务器的数据集（客户端的数据）
			DataSet ClientSendDataset=new AccessDataSet().CreatInDataSet("Dev_Base_Change");
			ClientSendDataset.Tables.Add(ClientSendDataTable);
			DataSet ServerReinfo;
			if(StaticVariable.sZENLEREXWebService.Execute(ClientSendDataset,out ServerReinfo))
			{
				// Each flag is true exactly when its named table in the reply has at least one
				// row; for example, one row in BaseDeptDataTable and none in the other two sets
				// only bDeptChange.
				if(ServerReinfo.Tables["BaseReduceDataTable"].Rows.Count>0)
				{
					bReduceChange=true;
				}
				else
				{
					bReduceChange=false;
				}
                if (ServerReinfo.Tables["BaseDeptDataTable"].Rows.Count > 0)
                {
                    bDeptChange = true;
                }
                else
                {
                    bDeptChange = false;
                }
                if (ServerReinfo.Tables["BasePlaceDataTable"].Rows.Count > 0)
                {
                    bPlaceChange = true;
                }
                else
                {
                    bPlaceChange = false;
                }
			}
			else
			{
				//取不到占用情况时按已占用锁定
				bReduceChange=bDeptChange=bPlaceChange=true;
				MessageWindow.Show(ServerReinfo.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}


		#endregion
		#region 修改事件
		/// <summary> 
		/// 修改下不允许进行的操作
		/// </summary>
		private void UpdateOperation()
		{
			// Puts the record in edit mode with fields locked by their use elsewhere. Change()
			// runs first so the three flags reflect the current DevCode. If the server call fails,
			// all three are set, so every field that usage can lock stays locked.
			InputCheckBox ReduceFlagCheckBox=(InputCheckBox)FindControl("ReduceFlag");
			// The FindControl results are cast directly, so these inputs must exist with these
			// control types or the cast throws.
			MyInputText ReduceDate=(MyInputText)FindControl("ReduceDate");
			MyInputText DeptCode=(MyInputText)FindControl("DeptCode");
			MyInputText DevPosition=(MyInputText)FindControl("DevPosition");
			MyInputText Place=(MyInputText)FindControl("Place");
			
			Change();
			//设备变化时无效
			if(bReduceChange)
			{
				// Each branch sets both controls, so a lock left from an earlier edit of a used
				// record is removed when the current record is unused.
				ReduceFlagCheckBox.Enabled=false;
				ReduceDate.ReadOnly=true;
			}
			else
			{
				ReduceFlagCheckBox.Enabled=true;
				ReduceDate.ReadOnly=false;
			}
			// Department usage locks department, position and place together. Place usage alone
			// locks position and place but keeps the department editable. Every branch assigns all
			// three inputs, so no earlier lock carries over.
			if(bDeptChange)
			{
				DeptCode.ReadOnly=true;
				DevPosition.ReadOnly=true;
				Place.ReadOnly=true;
			}	
			else if(bPlaceChange)
			{
				DevPosition.ReadOnly=true;
				Place.ReadOnly=true;
				DeptCode.ReadOnly=false;
			}
			else
			{
				DeptCode.ReadOnly=false;
				DevPosition.ReadOnly=false;
				Place.ReadOnly=false;
			}
		}

		#endregion
	}
}
