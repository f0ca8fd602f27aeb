/*
 * List form for the related-archive records of one device, filtered by the category chosen in the
 * ArSortCode combo box. Loading, and every change of the combo selection, runs Requery, which
 * restyles the grid from the category's GridCode and queries by device code plus category. Toolbar
 * buttons and the F5, F3 and Ctrl+C keys pass a permission check, then open a
 * Dev_BaseAssArchivesEdit form in add, edit, view or copy mode with the category, device code, row
 * condition and shared result table. The combo's DataView rows are read at SelectedIndex, so its
 * items and rows must stay in the same order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.UserControl;
using System.Data;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// 设备相关档案维护-表格列表显示及增删改查调用功能类
	/// </summary>
	public class Dev_BaseAssArchivesList : FrmList
	{
        private System.Windows.Forms.ToolBarButton AddButton;
        private System.Windows.Forms.ToolBarButton UpdateButton;
        private System.Windows.Forms.ToolBarButton DelButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private System.Windows.Forms.ToolBarButton CopyButton;
        private System.Windows.Forms.ToolBarButton RefreshButton;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton toolBarButton5;
        private System.Windows.Forms.ToolBarButton toolBarButton4;
        private System.Windows.Forms.ToolBarButton BrowseButton;
		/// <summary>
		/// 必须的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        #region "属性"

        /// <summary>
        /// Device code of the owning device; it is shown on load, used as the DevCode query
        /// condition in Requery, and passed to every edit form.
        /// </summary>
        string sDevCodeText = string.Empty;
            [DescriptionAttribute("设备编码")]
            [CategoryAttribute("新增")]
            public string sDevCode
            {
            get{return sDevCodeText;}
                set
                {
                sDevCodeText = value;
                }
            }

        /// <summary>
        /// Only shown in the DevName control on load.
        /// </summary>
        string sDevNameText = string.Empty;
		[DescriptionAttribute("设备名称")]
		[CategoryAttribute("新增")]
		public string sDevName
		{
		   get{return sDevNameText;}
			set
            {
			    sDevNameText = value;
            }
		}

        /// <summary>
        /// Set by the caller; nothing in this form reads it.
        /// </summary>
        bool bBaseText = false;
		[DescriptionAttribute("是否从设备档案维护中进入")]
		[CategoryAttribute("新增")]
		public bool bBase
		{
		   get{return bBaseText;}
			set
            {
			    bBaseText = value;
            }
		}
        #endregion

        #region "增删改浏览及表格双击等方法"
        /// <summary>
        /// 新增操作
        /// </summary>
        private void AddRowOperation()
        {
            InputComboBox OperationComboBox = (InputComboBox) CommonFunction.FindControl(this,"ArSortCode");
            // The combo's data source is cast to a DataView so the selected category's row can be
            // read; any other source type makes the cast throw.
            DataView CommandDataView = (DataView)OperationComboBox.DataSource;
            // With no category selected, nothing is opened.
            if(OperationComboBox.Value.ToString().Trim()== "") return;
            Dev_BaseAssArchivesEdit AddForm = new Dev_BaseAssArchivesEdit();
            // Each category's DataView row supplies its own input-style code, so the edit form's
            // controls depend on the selected category.
            AddForm.InputControlsStylesCode = CommandDataView[OperationComboBox.SelectedIndex]["GroupInputCode"].ToString().Trim();
            AddForm.sArSortCode = OperationComboBox.Value.ToString().Trim();
            AddForm.sDevCode = sDevCode;
            // Sharing QueryReturnTable lets the edit form pass re-queried rows back into this
            // list's result table after a save.
            AddForm.QueryData = this.QueryReturnTable;
            AddForm.OperationState =  StaticVariable.OperationStateAdd;
            // Inside an MDI parent the form is shown modeless and disposed when it closes;
            // otherwise it is shown modal and disposed here after it returns.
            if(this.MdiParent != null) 
            {
                AddForm.MdiParent = this.MdiParent; 
                AddForm.Show();
            }
            else { AddForm.ShowDialog(); AddForm.Dispose(); }
        }

        /// <summary>
        /// 浏览操作
        /// </summary>
        private void BrowseRowOperation(int OperationState,bool Copy)
        {
            // Returns when the grid has only fixed rows or the header row is current. For example,
            // with one fixed row, Count 1 means no data and Row 0 means the header is selected.
            if(this.gridQuery1.Rows.Count ==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed -1 ) return;
            InputComboBox OperationComboBox = (InputComboBox) CommonFunction.FindControl(this,"ArSortCode");
            DataView CommandDataView = (DataView)OperationComboBox.DataSource;
            if(OperationComboBox.Value.ToString().Trim()== "") return;
            // Builds BrowseRowQueryCondition for the current row before it is handed to the edit
            // form, which loads the record with it.
            this.UpdateBrowseRowQueryCondition();
            Dev_BaseAssArchivesEdit AddForm = new Dev_BaseAssArchivesEdit();
            AddForm.InputControlsStylesCode = CommandDataView[OperationComboBox.SelectedIndex]["GroupInputCode"].ToString().Trim();
            AddForm.sArSortCode = OperationComboBox.Value.ToString().Trim();
            AddForm.sDevCode = sDevCode;
            // Copy arrives with the add state, so the edit form loads the selected record and then
            // saves it as a new one.
            AddForm.Copy = Copy;
            AddForm.QueryCondition = this.BrowseRowQueryCondition;
            AddForm.OperationState = OperationState;
            AddForm.QueryData = this.QueryReturnTable;
            if(this.MdiParent != null) 
            {
                AddForm.MdiParent = this.MdiParent; 
                AddForm.Show();
            }
            else { AddForm.ShowDialog(); AddForm.Dispose(); }        }

        /// <summary>
        /// 查询条件弹出窗口
        /// </summary>
        private void QueryButtonOperation(bool bShowDialog)
        {
            // Shows the Dev_BaseQc condition dialog and re-queries only when the dialog returns a
            // condition; passing false does nothing.
            if(bShowDialog)
            {
                Dev_BaseQc Qc = new Dev_BaseQc();
                Qc.ShowDialog();
                if(Qc.QueryCondition != null)    //返回内外码
                {
                    QueryCondition = Qc.QueryCondition;
                    if(QueryCondition != null)    Requery();
                }
                return;
            }
            return;
        }

        /// <summary>
        /// 刪除操作
        /// </summary>
        private void DeleteButtonOperation()
        {
            InputComboBox OperationComboBox = (InputComboBox) CommonFunction.FindControl(this,"ArSortCode");
            if(OperationComboBox.Value.ToString().Trim()== "") return;
            // The data set carries only the category table, in the same ArSortCode form the edit
            // form sends with its requests.
            System.Data.DataSet OutDataSet = new System.Data.DataSet();
            OutDataSet.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(OperationComboBox.Value.ToString().Trim()));
            this.DeleteOperation(OutDataSet);
        }

        #endregion

        public Dev_BaseAssArchivesList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dev_BaseAssArchivesList));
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
            this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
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
            this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
            // 
            // AddButton
            // 
            this.AddButton.ImageIndex = 3;
            this.AddButton.Tag = "AddButton";
            this.AddButton.Text = "新增";
            this.AddButton.ToolTipText = "新增一条记录(F5)";
            // 
            // UpdateButton
            // 
            this.UpdateButton.ImageIndex = 4;
            this.UpdateButton.Tag = "UpdateButton";
            this.UpdateButton.Text = "修改";
            this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
            // 
            // DelButton
            // 
            this.DelButton.ImageIndex = 5;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删除";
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
            this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
            // 
            // Dev_BaseAssArchivesList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BrowseQueryConditionColmnsCode = "DevAssID";
            this.ClientSize = new System.Drawing.Size(592, 323);
            this.InputControlsStylesCode = "Dev_BaseAssArchivesList";
            this.Name = "Dev_BaseAssArchivesList";
            this.ServerDelOperationObjectCode = "Dev_BaseAssArchives_Delete";
            this.ServerQueryOperationObjectCode = "Dev_BaseAssArchives_QueryAll";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dev_BaseAssArchivesList_KeyDown);
            this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.Dev_BaseAssArchivesList_InputComboBoxSelectedIndexChanged);
            this.Load += new System.EventHandler(this.Dev_BaseAssArchivesList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion


        #region 事件处理
        //页面的Load事件
        private void Dev_BaseAssArchivesList_Load(object sender, System.EventArgs e)
        {
            // Device code and name are shown before Requery, which also filters by sDevCode.
            CommonFunction.FindControl(this,"DevCode").Text = sDevCode;
            CommonFunction.FindControl(this,"DevName").Text = sDevName;

            Requery();
        }
        private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
        {
            BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateView,false);
        }
        private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Separators have no Tag and are ignored. Every other button must first pass
            // SecurityOperation.
            if(e.Button.Tag == null) return;
            if(!this.SecurityOperation(sender,e.Button.Tag.ToString())) return;
            switch(e.Button.Tag.ToString()) 
            {
                case "CopyButton":
                    BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateAdd,true);            
                    break;
                case "AddButton":
                    AddRowOperation();            
                    break;
                case "UpdateButton":
                    BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateEdit,false);            
                    break;
                case "BrowseButton":
                    BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateView,false);              
                    break;
                case "DelButton":
                    DeleteButtonOperation();  
                    break;
                case "RefreshButton":
                    // Refresh reruns the base query with the QueryCondition last set by Requery or
                    // the condition dialog, without restyling the grid.
                    this.QueryOperation();  
                    break;
                case "SysHelpButton":
                    // Help is raised by sending an F1 key press rather than by a direct call.
                    System.Windows.Forms.SendKeys.Send("{F1}");
                    break;
                case "ExitButton":
                    this.Close();  
                    break;
            }
        }
        // 页面按键事件
        private void Dev_BaseAssArchivesList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Shortcuts act only when the matching toolbar button is enabled and the same
            // permission check passes; F4 is caught and does nothing.
            switch(e.KeyCode) 
            {
                case Keys.F5:
                    if(AddButton.Enabled)
                    {
                        if(!SecurityOperation(sender,AddButton.Tag.ToString())) return;
                        AddRowOperation();  
                    }
                    break;
                case Keys.F3:
                    if(this.UpdateButton.Enabled)
                    {
                        if(!SecurityOperation(sender,this.UpdateButton.Tag.ToString())) return;
                        BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateEdit,false);  
                    }
                    break;
                case Keys.C:
                    // ModifierKeys is read when the key arrives, so C alone does nothing and only
                    // Ctrl+C copies.
                    if((ModifierKeys & Keys.Control) == Keys.Control)
                        if(this.CopyButton.Enabled)
                        {
                            if(!SecurityOperation(sender,this.CopyButton.Tag.ToString())) return;
                        BrowseRowOperation(ZENLEREX.Win.Common.StaticVariable.OperationStateAdd,true); 
                        }
                    break;
                case Keys.F4:
                    break;
            }
        }
        private bool SecurityOperation(object sender,string KeyString)
        {
            // An empty tag needs no permission.
            if(KeyString.Trim() == "") return true;
            // Copy, add, update and delete all check this one permission name.
            string SecurityName ="Dev_BaseInput_Edit";
            switch(KeyString)
            {
                case "CopyButton":
                    return CommonFunction.Security(SecurityName);
                case "AddButton":
                    return CommonFunction.Security(SecurityName);
                case "UpdateButton":
                    // When there is no data row or the header is current, true is returned without
                    // checking permission, since the action has nothing to act on; delete below
                    // does the same.
                    if(this.gridQuery1.Rows.Count ==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed -1 ) return true;
                    return CommonFunction.Security(SecurityName);
                case "DelButton":
                    if(this.gridQuery1.Rows.Count ==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed -1 ) return true;
                    return CommonFunction.Security(SecurityName);
            }
            // Browse, refresh, help, exit and any other tag are allowed.
            return true;
        }

        private void Dev_BaseAssArchivesList_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changing the category reloads both the grid layout and its data.
            Requery();
        }
        //重新调用查询结果
        private void Requery()
        {
            InputComboBox OperationComboBox = (InputComboBox) CommonFunction.FindControl(this,"ArSortCode");
            DataView CommandDataView = (DataView)OperationComboBox.DataSource;

            // With no category selected, the grid keeps its previous styles and rows.
            if(OperationComboBox.Value.ToString().Trim()== "") return;

            CommonProcess commonGridInitialize = new CommonProcess();
            // The selected category's GridCode picks the column layout. It is applied before
            // querying, so results fill a grid shaped for that category.
            commonGridInitialize.GridStylesInitialize(CommandDataView[OperationComboBox.SelectedIndex]["GridCode"].ToString().Trim(),this.gridQuery1);
            this.gridQuery1.StylesInitialize();  
            //查询条件初设置
            System.Data.DataSet OutDataSet = new System.Data.DataSet();
            // The condition data set holds two tables: the standard query-condition table with one
            // DevCode row, and the ArSortCode table. It replaces any condition set earlier by the
            // dialog.
            System.Data.DataTable CommandDataTable = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
            System.Data.DataRow NewRow = CommandDataTable.NewRow();
            NewRow["Name"] = "DevCode";
            NewRow["Value"] = sDevCode;
            CommandDataTable.Rows.Add(NewRow);
            OutDataSet.Tables.Add(CommandDataTable);
            OutDataSet.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(OperationComboBox.Value.ToString().Trim()));
            QueryCondition = OutDataSet;
            this.QueryOperation();
        }
        #endregion
}
}
