/*
 * Turns rows of Styles.xml into working input forms. InputControlsInitialize lays out labelled
 * controls for a style code and stores each control's style row in its Tag. The other helpers read
 * that tag to apply the ReadOnly and Required flags and to reset, read, write and validate values.
 * Values travel as strings in both directions, with check boxes as "1" or "0". This lets
 * InputDataTable and BrowseInputData move a form's contents to and from a one-row DataTable whose
 * column names match the control names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公共处理：网格样式、录入控件的生成与取值
	/// </summary>
	public class CommonProcess
	{
		/// <summary>
		/// Filled on the first use of Styles; later changes to Styles.xml are not seen until the
		/// process restarts.
		/// </summary>
		private static DataSet StylesText;

		/// <summary>
		/// 录入与网格样式（程序目录下的 Styles.xml，只读一次）
		/// </summary>
		internal static DataSet Styles
		{
			get
			{
				if (StylesText == null)
				{
					StylesText = new DataSet();
					StylesText.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles.xml"));
				}
				return StylesText;
			}
		}

		/// <summary>
		/// 将网格编码的 BillGridList 行（新数据集中的副本）放入网格的 StylesDataColmns
		/// </summary>
		public void GridStylesInitialize(string GridCode, GridQuery grid)
		{
			DataTable BillGridList = Styles.Tables["BillGridList"];
			DataSet GridStyles = new DataSet();
			// Clone copies only the schema and ImportRow copies each matching row, so the grid
			// gets its own rows and never edits the cached Styles table.
			GridStyles.Tables.Add(BillGridList.Clone());
			// Single quotes are doubled so that a code containing one, such as O'K, still matches
			// literally inside the Select filter expression.
			foreach (DataRow dr in BillGridList.Select("GridCode = '" + GridCode.Replace("'", "''") + "'"))
				GridStyles.Tables[0].ImportRow(dr);
			grid.StylesDataColmns = GridStyles.Tables[0];
		}

		/// <summary>
		/// 名值表的每一行在容器中同名控件上显示
		/// </summary>
		public void BrowseRowData(Control container, string TableName, DataSet ds)
		{
			foreach (DataRow dr in ds.Tables[TableName].Rows)
			{
				// Rows whose Name matches no control are ignored.
				Control InputControl = CommonFunction.FindControl(container, dr["Name"].ToString());
				if (InputControl != null)
					SetInputValue(InputControl, dr["Value"].ToString());
			}
		}

		/// <summary>
		/// 按录入样式在容器中生成录入控件（标签加控件，每行两个），返回录入控件
		/// </summary>
		internal static List<Control> InputControlsInitialize(Control container, string StylesCode, int Top)
		{
			List<Control> InputControls = new List<Control>();
			int Index = 0;
			// Controls are placed in the order Select returns the style rows; quotes are doubled
			// as in GridStylesInitialize.
			foreach (DataRow Style in Styles.Tables["InputStyles"].Select("StylesCode = '" + StylesCode.Replace("'", "''") + "'"))
			{
				// Two controls per row: indexes 0, 1 and 2 with Top 12 give positions (8,12),
				// (278,12) and (8,40). Each label sits at Left and its control at Left+100.
				int Left = 8 + (Index % 2) * 270, RowTop = Top + (Index / 2) * 28;
				Index++;
				Control InputControl;
				switch (Style["ControlType"].ToString())
				{
					case "Check":
						InputControl = new InputCheckBox();
						break;
					case "Combo":
						InputControl = new InputComboBox();
						break;
					case "Button":
						InputControl = new Button();
						InputControl.Text = Style["Caption"].ToString();
						break;
					default:
						InputControl = new MyInputText();
						break;
				}
				// Buttons show their caption as their own text, so they get no separate label.
				if (!(InputControl is Button))
					container.Controls.Add(new Label { Text = Style["Caption"].ToString(), Location = new Point(Left, RowTop + 3), Size = new Size(95, 20) });
				InputControl.Name = Style["Name"].ToString();
				// The style row stored in Tag is what StyleFlag, InputDataValidity and the Caption
				// lookups read later, so every control in the returned list must keep it.
				InputControl.Tag = Style;
				InputControl.Location = new Point(Left + 100, RowTop);
				InputControl.Size = new Size(160, 22);
				container.Controls.Add(InputControl);
				if (InputControl is InputComboBox)
				{
					DataSet OutDataSet;
					// Each combo fetches its own list from the server by SourceObjectCode, so n
					// combos cost n calls. The first returned table becomes the list through a
					// DataView, which InputResume indexes.
					StaticVariable.sZENLEREXWebService.Execute(new AccessDataSet().CreatInDataSet(Style["SourceObjectCode"].ToString()), out OutDataSet);
					InputComboBox ComboBoxControl = (InputComboBox)InputControl;
					ComboBoxControl.DisplayMember = Style["DisplayMember"].ToString();
					ComboBoxControl.ValueMember = Style["ValueMember"].ToString();
					ComboBoxControl.DataSource = new DataView(OutDataSet.Tables[0]);
				}
				// Each control starts editable unless its style marks it read-only, then gets its
				// default value; the owning form applies its own state afterwards.
				SetReadOnly(InputControl, false);
				InputResume(InputControl);
				InputControls.Add(InputControl);
			}
			Form ParentForm = container.FindForm();
			// A second-column control ends at 278+100+160 = 538, so with two or more controls the
			// form is widened to 556 to show it. A single control keeps the form's width.
			if (Index > 1 && ParentForm.ClientSize.Width < 556)
				ParentForm.ClientSize = new Size(556, ParentForm.ClientSize.Height);
			return InputControls;
		}

		/// <summary>
		/// 样式中的标志（ReadOnly、Required）
		/// </summary>
		internal static bool StyleFlag(Control InputControl, string Flag)
		{
			// Only the string "1" counts as set; anything else, including DBNull, reads as false.
			return ((DataRow)InputControl.Tag)[Flag].ToString() == "1";
		}

		/// <summary>
		/// 只读：bReadOnly 为 true，或样式规定只读
		/// </summary>
		internal static void SetReadOnly(Control InputControl, bool bReadOnly)
		{
			// A style ReadOnly flag cannot be overridden: passing false never makes such a control
			// editable.
			bReadOnly = bReadOnly || StyleFlag(InputControl, "ReadOnly");
			// Text boxes use ReadOnly so their text stays selectable. Other controls are disabled
			// instead, and buttons are left as they are.
			if (InputControl is TextBox)
				((TextBox)InputControl).ReadOnly = bReadOnly;
			else if (!(InputControl is Button))
				InputControl.Enabled = !bReadOnly;
		}

		/// <summary>
		/// 恢复默认值：必填的下拉框选第一项，其余为空
		/// </summary>
		internal static void InputResume(Control InputControl)
		{
			if (InputControl is InputComboBox)
			{
				InputComboBox ComboBoxControl = (InputComboBox)InputControl;
				// Reads the first row of the DataView set in InputControlsInitialize. An empty
				// list or a combo that is not required gets an empty value.
				ComboBoxControl.Value = StyleFlag(InputControl, "Required") && ComboBoxControl.Items.Count > 0 ? ((DataView)ComboBoxControl.DataSource)[0][ComboBoxControl.ValueMember].ToString() : "";
			}
			else if (!(InputControl is Button))
				SetInputValue(InputControl, "");
		}

		internal static string GetInputValue(Control InputControl)
		{
			// Check boxes give "1" or "0". Text values are trimmed, so an entry of only spaces
			// reads as empty for the Required check.
			if (InputControl is InputCheckBox)
				return ((InputCheckBox)InputControl).Checked ? "1" : "0";
			if (InputControl is InputComboBox)
				return ((InputComboBox)InputControl).Value;
			return InputControl.Text.Trim();
		}

		internal static void SetInputValue(Control InputControl, string Value)
		{
			if (InputControl is InputCheckBox)
				((InputCheckBox)InputControl).Checked = Value == "1" || Value.ToLower() == "true";
			else if (InputControl is InputComboBox)
				((InputComboBox)InputControl).Value = Value;
			else
				InputControl.Text = Value;
		}

		/// <summary>
		/// 必填项不能为空、日期项必须是日期；否则提示并返回 false
		/// </summary>
		internal static bool InputDataValidity(List<Control> InputControls)
		{
			// Stops at the first failing control in list order, so each call shows at most one
			// message.
			foreach (Control InputControl in InputControls)
			{
				string Value = GetInputValue(InputControl), Caption = ((DataRow)InputControl.Tag)["Caption"].ToString();
				DateTime Date;
				if (StyleFlag(InputControl, "Required") && Value == "")
				{
					MessageWindow.Show("\"" + Caption + "\"不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				// A date is checked only when something was entered, using DateTime.TryParse under
				// the current culture; an empty optional date passes.
				if (((DataRow)InputControl.Tag)["ControlType"].ToString() == "Date" && Value != "" && !DateTime.TryParse(Value, out Date))
				{
					MessageWindow.Show("\"" + Caption + "\"不是有效的日期！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 录入控件的值组成一行数据表
		/// </summary>
		internal static DataTable InputDataTable(List<Control> InputControls, string TableName)
		{
			DataTable dt = new DataTable(TableName);
			DataRow dr = dt.NewRow();
			foreach (Control InputControl in InputControls)
			{
				// Buttons hold no value and get no column.
				if (InputControl is Button)
					continue;
				// Columns are untyped strings named after the controls, so the table lines up with
				// the style Name values.
				dt.Columns.Add(InputControl.Name);
				dr[InputControl.Name] = GetInputValue(InputControl);
			}
			dt.Rows.Add(dr);
			return dt;
		}

		/// <summary>
		/// 数据表第一行按列名显示在录入控件上，没有行时恢复默认值
		/// </summary>
		internal static void BrowseInputData(List<Control> InputControls, DataTable dt)
		{
			foreach (Control InputControl in InputControls)
			{
				// An empty table resets every control, including style read-only ones. A table
				// that lacks a control's column leaves that control unchanged.
				if (dt.Rows.Count == 0)
					InputResume(InputControl);
				else if (dt.Columns.Contains(InputControl.Name))
					SetInputValue(InputControl, dt.Rows[0][InputControl.Name].ToString());
			}
		}

		/// <summary>
		/// 窗体顶部的工具栏
		/// </summary>
		internal static ToolBar ToolBarInitialize(ImageList ImageListBase)
		{
			ToolBar ToolBarBase = new ToolBar();
			ToolBarBase.ImageList = ImageListBase;
			ToolBarBase.Appearance = ToolBarAppearance.Flat;
			ToolBarBase.TextAlign = ToolBarTextAlign.Right;
			ToolBarBase.Dock = DockStyle.Top;
			return ToolBarBase;
		}

		/// <summary>
		/// dt 的各行按主键替换或加入 QueryData
		/// </summary>
		internal static void UpdateQueryData(DataTable QueryData, string KeyName, DataTable dt)
		{
			foreach (DataRow Source in dt.Rows)
			{
				DataRow Row = null;
				// Keys are compared as strings and the loop does not stop early, so if QueryData
				// holds the key twice, the last match is the one updated.
				foreach (DataRow dr in QueryData.Rows)
					if (dr[KeyName].ToString() == Source[KeyName].ToString())
						Row = dr;
				if (Row == null)
					Row = QueryData.Rows.Add();
				// Only columns present in both tables are copied. For example, with QueryData
				// columns A, B, C and a source row with B, C, D, a matched row gets B and C; an
				// unmatched source adds a new row with A left empty.
				foreach (DataColumn dc in QueryData.Columns)
					if (dt.Columns.Contains(dc.ColumnName))
						Row[dc] = Source[dc.ColumnName];
			}
		}
	}
}
