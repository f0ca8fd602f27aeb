using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// Dev_BaseMainFormatSort 的摘要说明。
	/// </summary>
	public class Dev_BaseMainFormatSort : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Dev_BaseMainFormatSort()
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
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			this.CancelOperationButton.Name="CancelOperationButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.SaveButton.Name="SaveButton";
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(392, 81);
			this.InputControlsStylesCode = "Dev_BaseMainFormatSort";
			this.Name="Dev_BaseMainFormatSort";
			this.Text = "FrmCommonlyInput---选择";
			this.Load += new System.EventHandler(this.Dev_BaseMainFormatSort_Load);

		}
		#endregion

		private void Dev_BaseMainFormatSort_Load(object sender, System.EventArgs e)
		{
			//修改显示
			SaveButton.Text="确定(&O)";
			// Relabels the shared input form's save button and title for this selection dialog.
			this.Text="主档案格式类别---选择";
		}

		/// <summary>
		/// An item must be selected, else the required-input warning shows and the dialog stays:
		/// SelectedIndex picks the matching DataView row, whose GroupInputCode sets the edit
		/// form's input styles.
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			if(!CommonlyInputDataValidity()) return;
			InputComboBox ComboBoxControl=(InputComboBox)this.FindControl("MainFormatSortCode");
			DataView dv=(DataView)ComboBoxControl.DataSource;
			Dev_BaseEdit f=new Dev_BaseEdit();
			f.sMainFormatSortCode=ComboBoxControl.Value.ToString().Trim();
			f.InputTextStylesCode= dv[ComboBoxControl.SelectedIndex]["GroupInputCode"].ToString().Trim();
            f.OperationState = StaticVariable.OperationStateAdd;
            // Modal, so this dialog closes only after the edit form is closed.
            f.ShowDialog();
			this.Close();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
