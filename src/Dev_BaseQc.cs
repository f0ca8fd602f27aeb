/*
 * A query-condition dialog whose Default button resets the inputs. OK builds the query condition
 * and then appends three Name/Value rows to TitleCondition's QueryCondition table for Dev_BaseList
 * to read back. These rows hold the selected main format sort code and that combo row's grid and
 * input group codes, falling back to Dev_BaseList and Dev_BaseEdit when the value is empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using System.Data;
namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// Dev_BaseQc 的摘要说明。
	/// </summary>
	public class Dev_BaseQc : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Dev_BaseQc()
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.DefaultButton.Visible = true;
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.OkButton.Visible = true;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.Controls.AddRange(new System.Windows.Forms.Control[]{OkButton,DefaultButton});
			this.InputControlsStylesCode="Dev_BaseQc";
			this.Name="Dev_BaseQc";
			this.ResumeLayout(false);
		}
		#endregion

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			InputControlResume();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// If CreateQueryConditionString returns false, the dialog stays open and no rows are
			// appended.
			if (CreateQueryConditionString())
			{
				InputComboBox ComboBoxControl=(InputComboBox)this.FindControl("MainFormatSortCode");
				DataView dv=(DataView)ComboBoxControl.DataSource;
				string strSelectValue=ComboBoxControl.Value.ToString().Trim();

				System.Data.DataTable odt=this.TitleCondition.Tables["QueryCondition"];
				DataRow odr=odt.NewRow();
				odr["Name"] = "MainFormatSortCodeValue";
				odr["Value"] = strSelectValue;
				odt.Rows.Add(odr);
				odr=odt.NewRow();
				odr["Name"] = "GridCode";
				// SelectedIndex is used directly as the row index into the combo's DataView.
				if (strSelectValue != "")
					odr["Value"] = dv[ComboBoxControl.SelectedIndex]["GridCode"].ToString().Trim();
				else
					odr["Value"] = "Dev_BaseList";
				odt.Rows.Add(odr);
				odr=odt.NewRow();
				odr["Name"]="GroupInputCode";
				if (strSelectValue != "")
					odr["Value"]=dv[ComboBoxControl.SelectedIndex]["GroupInputCode"].ToString().Trim();
				else
					odr["Value"]="Dev_BaseEdit";
				odt.Rows.Add(odr);
				this.Close();
			}
		}
	}
}
