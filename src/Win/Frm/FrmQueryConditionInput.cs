/*
 * A base dialog for typing query conditions. OnLoad asks CommonProcess.InputControlsInitialize to
 * build the inputs from InputControlsStylesCode, so that property must be set before the form
 * loads; OnLoad then places the OK and Default buttons at the bottom right.
 * CreateQueryConditionString first checks every input flagged Required. It then turns the inputs
 * into two DataSets. QueryCondition keeps only non-empty values, with their control type and
 * connection type. TitleCondition keeps a display text for each non-button input. Both stay null
 * until a call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件录入窗体基类
	/// </summary>
	public class FrmQueryConditionInput : Form
	{
		protected Button OkButton;
		protected Button DefaultButton;
		/// <summary>
		/// Empty until OnLoad replaces it, so InputControlResume and CreateQueryConditionString do
		/// nothing if called before the form loads.
		/// </summary>
		private List<Control> InputControls = new List<Control>();
		private string InputControlsStylesCodeText = "";
		private DataSet QueryConditionText;
		private DataSet TitleConditionText;

		public FrmQueryConditionInput()
		{
			OkButton = new Button();
			OkButton.Text = "确定(&O)";
			OkButton.Visible = false;
			OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			DefaultButton = new Button();
			DefaultButton.Text = "默认(&D)";
			DefaultButton.Visible = false;
			DefaultButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "查询条件";
		}

		public string InputControlsStylesCode
		{
			get { return InputControlsStylesCodeText; }
			set { InputControlsStylesCodeText = value; }
		}
		/// <summary>
		/// 查询条件（QueryCondition 表），确定之外关闭时为 null
		/// </summary>
		public DataSet QueryCondition
		{
			get { return QueryConditionText; }
		}
		/// <summary>
		/// 显示用的条件（QueryCondition 表，Value 为显示的文字）
		/// </summary>
		public DataSet TitleCondition
		{
			get { return TitleConditionText; }
		}

		protected override void OnLoad(EventArgs e)
		{
			InputControls = CommonProcess.InputControlsInitialize(this, InputControlsStylesCode, 12);
			// For a 400 by 300 client area, OK goes to (230, 264) and Default to (312, 264), 36
			// pixels above the bottom edge; the anchors keep them in that corner when the form is
			// resized.
			OkButton.Location = new Point(ClientSize.Width - 170, ClientSize.Height - 36);
			DefaultButton.Location = new Point(ClientSize.Width - 88, ClientSize.Height - 36);
			base.OnLoad(e);
		}

		public Control FindControl(string sName)
		{
			return CommonFunction.FindControl(this, sName);
		}

		public void InputControlResume()
		{
			foreach (Control InputControl in InputControls)
				CommonProcess.InputResume(InputControl);
		}

		/// <summary>
		/// 必填项为空时提示并返回 false；否则生成 QueryCondition 与 TitleCondition
		/// </summary>
		public bool CreateQueryConditionString()
		{
			// Every input is checked before any table is built, so a refusal leaves QueryCondition
			// and TitleCondition as the last successful call made them.
			foreach (Control InputControl in InputControls)
				if (CommonProcess.StyleFlag(InputControl, "Required") && CommonProcess.GetInputValue(InputControl) == "")
				{
					// Each input's Tag holds its style DataRow, whose Caption names the field in
					// the warning.
					MessageWindow.Show("\"" + ((DataRow)InputControl.Tag)["Caption"] + "\"不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			DataTable Condition = new CreatorQueryConditionTable().Creator();
			DataTable Title = new CreatorQueryConditionTable().Creator();
			foreach (Control InputControl in InputControls)
			{
				if (InputControl is Button)
					continue;
				DataRow Style = (DataRow)InputControl.Tag;
				string Value = CommonProcess.GetInputValue(InputControl);
				// The field name is the control name again; the last two values come from the
				// control's style row.
				if (Value != "")
					Condition.Rows.Add(InputControl.Name, Value, InputControl.Name, Style["ControlType"], Style["QueryConnectionType"]);
				// An unselected InputComboBox gets an empty title, but other inputs get their
				// trimmed Text even when their value is empty.
				Title.Rows.Add(InputControl.Name, InputControl is InputComboBox && Value == "" ? "" : InputControl.Text.Trim());
			}
			QueryConditionText = new DataSet();
			QueryConditionText.Tables.Add(Condition);
			TitleConditionText = new DataSet();
			TitleConditionText.Tables.Add(Title);
			return true;
		}
	}
}
