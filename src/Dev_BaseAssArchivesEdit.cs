/*
 * Edit form for one related-archive record of a device, opened by the list form in add, edit, view
 * or copy mode. On load, edit, view and copy modes fetch the record through BrowseOperation and
 * QueryOperation, then show the device and category codes passed in by the caller. Saving
 * validates input, sends an insert or update request, and on success re-queries so the caller's
 * shared result table reflects the change. Every save and query request carries an extra
 * ArSortCode table built from sArSortCode, so that property must be set before the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using System.Data;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// 设备相关记录维护-查询条件维护及增删改功能类
	/// </summary>
	public class Dev_BaseAssArchivesEdit : FrmCommonlyInput
	{
        /// <summary>
        /// 必须的设计器变量。
        /// </summary>
		private System.ComponentModel.Container components = null;

        #region "属性"

        /// <summary>
        /// Device code supplied by the list form; on load it is written into the DevCode control.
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
        /// Category code supplied by the list form; it is added as an ArSortCode table to every
        /// save and query request, and shown in the ArSortCode control on load.
        /// </summary>
        string sArSortCodeText = string.Empty;
            [DescriptionAttribute("相关档案类别")]
            [CategoryAttribute("新增")]
            public string sArSortCode
            {
            get{return sArSortCodeText;}
                set
                {
                sArSortCodeText = value;
                }
            }
        #endregion

        /// <summary>
        /// 新增/修改操作方法
        /// </summary>
        private bool SaveOperation()
        {
            // Invalid input stops the save before any request is built, so the caller gets false
            // and the form stays open.
            if(!CommonlyInputDataValidity()) return false;
            bool bOperation = false;
 		    System.Data.DataSet InDataSet = null;
            // Add and edit use different server object codes. The chosen data set is filled from
            // the input controls before the category table is appended.
            if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateAdd)
            {
                InDataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(this.ServerInsertOperationObjectCode);
                 CommonlyInputGetData(InDataSet);
            }
            // 修改操作
            if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateEdit)
            {
                InDataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(this.ServerUpdateOperationObjectCode);
                CommonlyInputGetData(InDataSet);
            }
            InDataSet.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(sArSortCode));
            System.Data.DataSet OutDataSet = null;
 		    // On failure the message comes from the first row of the Exception table in
 		    // OutDataSet.
 		    if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InDataSet,ref OutDataSet))
            {
                 // After an insert, the server's new key is read from the first row of the
                 // CurrentID table and written into the DevAssID control, the same name set as
                 // QueryConditionObjectCode.
                 if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateAdd)
                      CommonFunction.FindControl(this,"DevAssID").Text = OutDataSet.Tables["CurrentID"].Rows[0]["Value"].ToString();

                 // QueryData is the list form's result table. When it is present, the saved record
                 // is queried again and passed to UpdateQueryData so the list shows the change
                 // without a full refresh.
                 if(this.QueryData != null)
                    {
                        this.UpdateQueryCondition();    //根据内外码的值更新查询条件
                        System.Data.DataSet QueryOutDataSet;
                        if(this.QueryOperation(this.ServerQueryOperationObjectCode,out QueryOutDataSet))
                            this.UpdateQueryData(QueryOutDataSet.Tables[this.MainTableName]);
                    }
                    bOperation = true;
                    MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
             }
 		    else
  			    MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
            return bOperation;
        }

        /// <summary>
        /// 浏览操作
        /// </summary>
        private bool BrowseOperation()
        {
            System.Data.DataSet OutDataSet;	
            if(this.QueryOperation(this.ServerQueryOperationObjectCode,out OutDataSet))
            {
                // If the query succeeds but returns zero rows, the record is reported as deleted.
                // The false result makes the load handler clear IsAllowOperation.
                if(OutDataSet.Tables[this.MainTableName].Rows.Count==0)
                {	
                    MessageWindow.Show("当前记录已被删除！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return false;
                }
                this.CommonlyInputBrowseData(OutDataSet);
                return true;
            }
            return false;	
        }

        /// <summary>
        /// 查询操作
        /// </summary>
        private bool QueryOperation(string ObjectCode,out System.Data.DataSet OutDataSet)
        {
            // An out parameter must be assigned on every path, including the failure path that
            // reads OutDataSet afterwards.
            OutDataSet = null;
            System.Data.DataSet InDataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ObjectCode);
            // The caller's condition table is added directly. It is removed by the name
            // QueryCondition on both paths before disposal, because a DataTable can belong to only
            // one DataSet, and the next query adds it again.
            InDataSet.Tables.Add(this.QueryCondition);
            InDataSet.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode(sArSortCode));
            if(ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(InDataSet,ref OutDataSet))
            {
                InDataSet.Tables.Remove("QueryCondition");
                InDataSet.Dispose();
                return true;//成功
            }    
            else
            {
                InDataSet.Tables.Remove("QueryCondition");
                InDataSet.Dispose();
                ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;    
            }    	
        }

        public Dev_BaseAssArchivesEdit()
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
            this.CancelOperationButton.Location = new System.Drawing.Point(303, 14);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            this.SaveButton.Location = new System.Drawing.Point(221, 14);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(410, 271);
            this.Name = "Dev_BaseAssArchivesEdit";
            this.QueryConditionObjectCode = "DevAssID";
            this.ServerInsertOperationObjectCode = "Dev_BaseAssArchives_Insert";
            this.ServerQueryOperationObjectCode = "Dev_BaseAssArchives_QueryOne";
            this.ServerUpdateOperationObjectCode = "Dev_BaseAssArchives_Update";
            this.Text = "FrmCommonlyInput---新增";
            this.OperationStateChange += new System.EventHandler(this.Dev_BaseAssArchivesEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.Dev_BaseAssArchivesEdit_Load);
        }
		#endregion


        #region 事件处理

        private void Dev_BaseAssArchivesEdit_Load(object sender, System.EventArgs e)
        {
            // Edit, view and copy all need the existing record loaded first. If it cannot be read
            // or no longer exists, further operations are blocked.
            if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateEdit ||
                this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateView ||
                this.Copy == true)
                if(!BrowseOperation()) this.IsAllowOperation = false;

            // These run after BrowseOperation, so the two controls show the caller's values even
            // if the loaded record filled them.
            CommonFunction.FindControl(this,"ArSortCode").Text = sArSortCode;
            CommonFunction.FindControl(this,"DevCode").Text = sDevCode;
        }
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // After a successful add, the form stays open in add state for another entry; any
            // other state closes the form.
            if(SaveOperation())
            {
                if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateAdd)
                    this.OperationState = ZENLEREX.Win.Common.StaticVariable.OperationStateAdd;
                else
                    this.Close();
            }
        }
        private void CancelOperationButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        private void Dev_BaseAssArchivesEdit_OperationStateChange(object sender, System.EventArgs e)
        {
            // View mode disables saving. Other states leave SaveButton as it is, so this handler
            // never re-enables it.
            if(this.OperationState == ZENLEREX.Win.Common.StaticVariable.OperationStateView)
                SaveButton.Enabled = false;
        }
        #endregion
    }
}
