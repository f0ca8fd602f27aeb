/*
 * xUnit tests for the related-archives list reached from the equipment edit form. Each test starts
 * with OpenFromEdit for D002: it queries the device list, browses that device, and presses a
 * toolbar button on the edit form. Ui.Answer is given handlers for the forms and message boxes
 * that the following action shows, so it is called before that action. The assertions read grid
 * columns through ListTests and the messages Ui recorded.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>Related archives (Dev_BaseAssArchivesList, Dev_BaseAssArchivesEdit), opened by 相关 in the edit form.</summary>
	public class ArchivesTests
	{
		/// <summary>List, the device browsed in the edit form, then its toolbar button.</summary>
		internal static Form OpenFromEdit(string devCode, string tag)
		{
			Dev_BaseList list = ListTests.OpenList(ListTests.Query("", devCode));
			EditTests.Select(list, devCode);
			Dev_BaseEdit edit = EditTests.Open(list, "BrowseButton");
			Ui.Tool(edit, tag);
			// AssArchivesButton opens Dev_BaseAssArchivesList; any other tag is looked up as
			// Dev_BaseRefList.
			return tag == "AssArchivesButton" ? (Form)Ui.Find<Dev_BaseAssArchivesList>() : Ui.Find<Dev_BaseRefList>();
		}

		internal static void SelectRow(Form list, string column, string value)
		{
			GridQuery grid = Ui.Descendants<GridQuery>(list)[0];
			// The value's position in the column list is used as the grid row index, and the first
			// column's cell is made current.
			grid.CurrentCell = grid[0, ListTests.Column(list, column).IndexOf(value)];
		}

		/// <summary>Answers the edit form: types the inputs, saves, and reports what it then shows.</summary>
		private static Action<Form> Edit(Action<Form> act)
		{
			// The handler runs first and the form is closed after it.
			return f => { act(f); f.Close(); };
		}

		[Fact]
		public void OpensOnTheFirstCategoryAndReloadsOnAnother()
		{
			Ui.Run(() =>
			{
				Form list = OpenFromEdit("D002", "AssArchivesButton");
				Assert.Equal("D002", EditTests.Text(list, "DevCode"));
				Assert.Equal("立式铣床", EditTests.Text(list, "DevName"));
				Assert.Equal(new[] { "1", "2" }, ListTests.Column(list, "DevAssID"));
				Assert.Contains("经办人", ListTests.Headers(list));
				((InputComboBox)CommonFunction.FindControl(list, "ArSortCode")).Value = "A02";
				Ui.Pump();
				Assert.Equal(new[] { "3" }, ListTests.Column(list, "DevAssID"));
				Assert.Contains("检验结论", ListTests.Headers(list));
			});
		}

		[Fact]
		public void AddSavesTwiceWithNextKeysAndRequiresInputs()
		{
			Ui.Run(() =>
			{
				Form list = OpenFromEdit("D002", "AssArchivesButton");
				string first = null, second = null, devCode = null;
				Ui.Answer(Edit(f =>
				{
					devCode = EditTests.Text(f, "DevCode") + EditTests.Text(f, "ArSortCode");
					EditTests.Type(f, "RecordDate", "2024-05-06");
					// Three saves in a row. The first is refused because Content is empty; the
					// next two each add a record. The keys 5 and 6 come out one after the other.
					Ui.Click(f, "保存(&S)");
					EditTests.Type(f, "Content", "清洗油路");
					Ui.Click(f, "保存(&S)");
					first = EditTests.Text(f, "DevAssID");
					Ui.Click(f, "保存(&S)");
					second = EditTests.Text(f, "DevAssID");
				}), Ui.Ok, Ui.Ok, Ui.Ok);
				// F5 opens the add form, which the Edit handler above answers.
				Ui.Key(list, Keys.F5);
				Assert.Equal("D002A01", devCode);
				Assert.Equal(new[] { "\"内容\"不能为空！", "保存完毕！", "保存完毕！" }, Ui.Messages);
				Assert.Equal("5", first);
				Assert.Equal("6", second);
				Assert.Equal(new[] { "1", "2", "5", "6" }, ListTests.Column(list, "DevAssID"));
			});
		}

		[Fact]
		public void UpdateBrowseCopyAndDeleteTheCurrentRow()
		{
			Ui.Run(() =>
			{
				Form list = OpenFromEdit("D002", "AssArchivesButton");
				SelectRow(list, "DevAssID", "2");
				bool closed = false;
				// F3 opens the update form. Visible is read inside the handler, before Edit closes
				// the form, so it shows that the save itself hid the form.
				Ui.Answer(Edit(f => { EditTests.Type(f, "Content", "重新调整导轨"); Ui.Click(f, "保存(&S)"); closed = !f.Visible; }), Ui.Ok);
				Ui.Key(list, Keys.F3);
				Assert.True(closed);
				Assert.Contains("重新调整导轨", ListTests.Column(list, "Content"));

				bool saveEnabled = true, readOnly = false;
				Ui.Answer(Edit(f =>
				{
					saveEnabled = Ui.Descendants<Button>(f).Find(b => b.Text == "保存(&S)").Enabled;
					readOnly = ((TextBox)CommonFunction.FindControl(f, "Content")).ReadOnly;
				}));
				Ui.Tool(list, "BrowseButton");
				Assert.False(saveEnabled);
				Assert.True(readOnly);

				string copied = null;
				// The copy brings in the updated content, and saving it adds key 5 as a new row.
				Ui.Answer(Edit(f => { copied = EditTests.Text(f, "Content"); Ui.Click(f, "保存(&S)"); }), Ui.Ok);
				Ui.Tool(list, "CopyButton");
				Assert.Equal("重新调整导轨", copied);
				Assert.Equal(new[] { "1", "2", "5" }, ListTests.Column(list, "DevAssID"));

				SelectRow(list, "DevAssID", "1");
				// Yes answers the delete confirmation. Refreshing afterwards shows the row is gone
				// from the stored data, not only from the grid.
				Ui.Answer(Ui.Reply(DialogResult.Yes));
				Ui.Tool(list, "DelButton");
				Assert.Equal(new[] { "2", "5" }, ListTests.Column(list, "DevAssID"));
				Ui.Tool(list, "RefreshButton");
				Assert.Equal(new[] { "2", "5" }, ListTests.Column(list, "DevAssID"));
			});
		}

		[Fact]
		public void ARecordDeletedAfterLoadingAllowsNoInput()
		{
			Ui.Run(() =>
			{
				Form list = OpenFromEdit("D002", "AssArchivesButton");
				SelectRow(list, "DevAssID", "1");
				// Row 1 is deleted directly through the service while the list still shows it.
				// Update then reports the deleted record (answered by Ui.Ok) and opens a form with
				// saving and typing disabled.
				DataSet request = new AccessDataSet().CreatInDataSet("Dev_BaseAssArchives_Delete"), reply;
				DataTable condition = new CreatorQueryConditionTable().Creator();
				condition.Rows.Add("DevAssID", "1");
				request.Tables.Add(condition);
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(request, out reply));
				bool saveEnabled = true, inputEnabled = true;
				Ui.Answer(Ui.Ok, Edit(f =>
				{
					saveEnabled = Ui.Descendants<Button>(f).Find(b => b.Text == "保存(&S)").Enabled;
					inputEnabled = !((TextBox)CommonFunction.FindControl(f, "Content")).ReadOnly;
				}));
				Ui.Tool(list, "UpdateButton");
				Assert.Equal("当前记录已被删除！", Ui.Messages[0]);
				Assert.False(saveEnabled);
				Assert.False(inputEnabled);
			});
		}
	}
}
