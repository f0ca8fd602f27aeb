/*
 * Tests for the equipment list, which is opened from the main window's menu and fed through its
 * query dialog. Query builds the callback that fills in that dialog, and OpenList queues it with
 * Ui.Answer before clicking the menu item that opens the dialog. Column and Headers read the first
 * GridQuery found in the form, and Title reads a named control's text. These helpers are public so
 * that RefTests can reuse them. Each test runs inside Ui.Run, which starts from a fresh temp copy
 * of the data, so the deletion in one test does not carry into another.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>The equipment list and its query dialog (Dev_BaseList, Dev_BaseQc).</summary>
	public class ListTests
	{
		/// <summary>Answers the query dialog: category code ("" for none) and device code.</summary>
		public static Action<Form> Query(string category, string devCode)
		{
			// The dialog's category is set through the combo's Value and the device code through
			// Text, and then its OK button is clicked.
			return f =>
			{
				((InputComboBox)CommonFunction.FindControl(f, "MainFormatSortCode")).Value = category;
				CommonFunction.FindControl(f, "DevCode").Text = devCode;
				Ui.Click(f, "确定(&O)");
			};
		}

		/// <summary>Opens the list from the main window's menu, answering its query dialog.</summary>
		public static Dev_BaseList OpenList(Action<Form> answer)
		{
			FrmMain main = new FrmMain();
			main.Show();
			// The answer has to be queued before the click, because the dialog opens modally
			// inside PerformClick and blocks until the timer answers it.
			Ui.Answer(answer);
			((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
			return Ui.Find<Dev_BaseList>();
		}

		public static List<string> Column(Form f, string column)
		{
			// Only the first grid in depth-first control order is read, and indexing throws if the
			// form has no GridQuery.
			GridQuery grid = Ui.Descendants<GridQuery>(f)[0];
			List<string> values = new List<string>();
			// Reading starts at Rows.Fixed to skip the header rows, so a grid with only fixed rows
			// gives an empty list.
			for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
				values.Add(Convert.ToString(grid[r, column]));
			return values;
		}

		public static List<string> Headers(Form f)
		{
			List<string> headers = new List<string>();
			foreach (DataGridViewColumn c in Ui.Descendants<GridQuery>(f)[0].Columns)
				headers.Add(c.HeaderText);
			return headers;
		}

		private static string Title(Form f, string name)
		{
			// The BillCount label shows the row count as text, such as "2".
			return CommonFunction.FindControl(f, name).Text;
		}

		[Fact]
		public void QueryByCategoryFillsTheListInTheCategoryColumns()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = OpenList(Query("02", ""));
				// sorted by name (its QueryColumnSort), not in stored order
				Assert.Equal(new[] { "D005", "D004" }, Column(list, "DevCode"));
				// The columns follow the chosen category, so category 02 gets its own four
				// headers.
				Assert.Equal(new[] { "设备名称", "设备编码", "规格型号", "下次大修日期" }, Headers(list));
				Assert.Equal("特种设备", Title(list, "MainFormatSortCode"));
				Assert.Equal("2", Title(list, "BillCount"));

				// QueryButton reopens the dialog, and the newly queued answer is used for it.
				Ui.Answer(Query("01", "D00"));
				Ui.Tool(list, "QueryButton");
				Assert.Equal(new[] { "D001", "D002", "D003" }, Column(list, "DevCode"));
				Assert.Equal("设备编码", Headers(list)[0]);
				Assert.Equal("D00", Title(list, "DevCode"));
				Assert.Equal("3", Title(list, "BillCount"));
			});
		}

		[Fact]
		public void NoCategoryFallsBackToTheDefaultGridAndMatchingNothingShowsZero()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = OpenList(Query("", "D00"));
				// With no category, all five codes containing D00 come back in the default grid.
				Assert.Equal(5, Column(list, "DevCode").Count);
				Assert.Equal(new[] { "设备编码", "设备名称", "主档案格式类别", "使用部门", "地点" }, Headers(list));

				Ui.Answer(Query("", "X"));
				Ui.Tool(list, "QueryButton");
				Assert.Empty(Column(list, "DevCode"));
				Assert.Equal("0", Title(list, "BillCount"));
			});
		}
	
		[Fact]
		public void DefaultClearsCancelKeepsTheConditionRefreshRerunsIt()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = OpenList(Query("01", ""));
				// These values are captured inside the dialog because the controls cannot be read
				// after it closes, and f.Close cancels without running a query.
				string comboAfterDefault = null, codeAfterDefault = null;
				Ui.Answer(f =>
				{
					((InputComboBox)CommonFunction.FindControl(f, "MainFormatSortCode")).Value = "02";
					CommonFunction.FindControl(f, "DevCode").Text = "D004";
					Ui.Click(f, "默认(&D)");
					comboAfterDefault = ((InputComboBox)CommonFunction.FindControl(f, "MainFormatSortCode")).Value;
					codeAfterDefault = CommonFunction.FindControl(f, "DevCode").Text;
					f.Close();
				});
				Ui.Tool(list, "QueryButton");
				Assert.Equal("", comboAfterDefault);
				Assert.Equal("", codeAfterDefault);
				// The cancel keeps the earlier category 01 condition, so the same three rows
				// remain.
				Assert.Equal(new[] { "D001", "D002", "D003" }, Column(list, "DevCode"));
				Assert.Equal("通用设备", Title(list, "MainFormatSortCode"));

				// D002 is deleted directly through the server, bypassing the list, so only
				// RefreshButton rerunning the kept condition can drop it.
				System.Data.DataSet request = new AccessDataSet().CreatInDataSet("Dev_Base_Delete"), reply;
				System.Data.DataTable condition = new CreatorQueryConditionTable().Creator();
				condition.Rows.Add("DevCode", "D002");
				request.Tables.Add(condition);
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(request, out reply));
				Ui.Tool(list, "RefreshButton");
				Assert.Equal(new[] { "D001", "D003" }, Column(list, "DevCode"));
				Assert.Equal("2", Title(list, "BillCount"));

				Ui.Tool(list, "ExitButton");
				Assert.True(list.IsDisposed);
			});
		}
	}
}
