/*
 * xUnit tests for the equipment archive edit form and the category dialog, driven through Ui. The
 * static helpers are shared with ArchivesTests. Select makes a device's grid row current, Text and
 * Type read and set a named control, and Open presses a list toolbar button and returns the edit
 * form that appears. The tests cover adding, updating with locked fields, each validation message,
 * copying, deleting, paging, a missing category or missing rights, and the menu path through the
 * category dialog.
 */
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>The equipment archive edit form (Dev_BaseEdit) and the category choice (Dev_BaseMainFormatSort).</summary>
	public class EditTests
	{
		/// <summary>Makes the grid row of that device current.</summary>
		internal static void Select(Form list, string devCode)
		{
			GridQuery grid = Ui.Descendants<GridQuery>(list)[0];
			int row = ListTests.Column(list, "DevCode").IndexOf(devCode);
			// The device's position in the DevCode column is used as the grid row index.
			grid.CurrentCell = grid[0, row];
		}

		internal static string Text(Form f, string name)
		{
			return CommonFunction.FindControl(f, name).Text;
		}

		internal static void Type(Form f, string name, string text)
		{
			CommonFunction.FindControl(f, name).Text = text;
		}

		private static bool ReadOnly(Form f, string name)
		{
			return ((TextBox)CommonFunction.FindControl(f, name)).ReadOnly;
		}

		private static ToolBarButton Button(Form f, string tag)
		{
			// Only the first ToolBar is searched, matching the Tag by string equality; an unknown
			// tag returns null, and the caller's Enabled then throws.
			foreach (ToolBarButton b in Ui.Descendants<ToolBar>(f)[0].Buttons)
				if (tag.Equals(b.Tag))
					return b;
			return null;
		}

		/// <summary>Opens the edit form from the list by a toolbar button.</summary>
		internal static Dev_BaseEdit Open(Form list, string tag)
		{
			Ui.Tool(list, tag);
			return Ui.Find<Dev_BaseEdit>();
		}

		[Fact]
		public void AddAndSaveFromTheListShowsTheNewRow()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("02", ""));
				// F5 opens the add form; the category 02 from the query is carried into it.
				Ui.Key(list, Keys.F5);
				Dev_BaseEdit edit = Ui.Find<Dev_BaseEdit>();
				Assert.Equal(StaticVariable.OperationStateAdd, edit.OperationState);
				Assert.Equal("02", Text(edit, "MainFormatSortCode"));
				Assert.NotNull(CommonFunction.FindControl(edit, "Spec"));
				Assert.False(Button(edit, "AddButton").Enabled);
				Assert.True(Button(edit, "SaveButton").Enabled);

				Type(edit, "DevCode", "D010");
				Type(edit, "DevName", "电焊机");
				Type(edit, "Spec", "BX1-315");
				// F6 saves: the form switches to view and the new device appears in the list.
				Ui.Key(edit, Keys.F6);
				Assert.Equal(StaticVariable.OperationStateView, edit.OperationState);
				Assert.True(Button(edit, "UpdateButton").Enabled);
				Assert.False(Button(edit, "SaveButton").Enabled);
				Assert.Contains("D010", ListTests.Column(list, "DevCode"));

				// Adding again after a save clears DevCode but keeps the category.
				Ui.Tool(edit, "AddButton");
				Assert.Equal("", Text(edit, "DevCode"));
				Assert.Equal("02", Text(edit, "MainFormatSortCode"));
				Ui.Tool(edit, "ExitButton");
				Assert.True(edit.IsDisposed);
			});
		}

		[Fact]
		public void UpdateLocksTheFieldsInUseElsewhere()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("01", ""));
				Select(list, "D001");
				Dev_BaseEdit edit = Open(list, "BrowseButton");
				Assert.Equal("普通车床", Text(edit, "DevName"));
				Assert.True(ReadOnly(edit, "DevName"));
				// F3 switches from browse to update. DevCode stays locked, while which other
				// fields lock depends on the record.
				Ui.Key(edit, Keys.F3);
				Assert.True(ReadOnly(edit, "DevCode"));
				Assert.False(ReadOnly(edit, "DevName"));
				Assert.False(CommonFunction.FindControl(edit, "ReduceFlag").Enabled);
				Assert.True(ReadOnly(edit, "ReduceDate"));
				Assert.False(ReadOnly(edit, "DeptCode"));

				Type(edit, "DevName", "数控车床");
				Ui.Tool(edit, "SaveButton");
				Assert.Equal(StaticVariable.OperationStateView, edit.OperationState);
				Assert.Contains("数控车床", ListTests.Column(list, "DevName"));

				// In D002 all three of DeptCode, DevPosition and Place are locked; in the next
				// record, only the last two are.
				Ui.Tool(edit, "DownRowButton");
				Assert.Equal("D002", Text(edit, "DevCode"));
				Ui.Tool(edit, "UpdateButton");
				Assert.True(CommonFunction.FindControl(edit, "ReduceFlag").Enabled);
				Assert.True(ReadOnly(edit, "DeptCode") && ReadOnly(edit, "DevPosition") && ReadOnly(edit, "Place"));
				Type(edit, "DevName", "改了又放弃");
				// Quit discards the typed name and shows the stored one again.
				Ui.Tool(edit, "QuitButton");
				Assert.Equal("立式铣床", Text(edit, "DevName"));

				Ui.Tool(edit, "DownRowButton");
				Ui.Tool(edit, "UpdateButton");
				Assert.False(ReadOnly(edit, "DeptCode"));
				Assert.True(ReadOnly(edit, "DevPosition") && ReadOnly(edit, "Place"));
			});
		}
	
		[Fact]
		public void SaveRefusesEachInvalidInputWithItsMessage()
		{
			Ui.Run(() =>
			{
				Dev_BaseEdit edit = Open(ListTests.OpenList(ListTests.Query("01", "")), "AddButton");
				string[][] cases =
				{
					new[] { "DevCode", "" },
					new[] { "PrevVerifyDate", "不是日期" },
					new[] { "ReduceDate", "2024-01-01" },
					new[] { "ReduceFlag", "1" },
					new[] { "PrevVerifyDate", "2024-02-01", "NextVerifyDate", "2024-01-01" },
					new[] { "PrevHeavyRepairDate", "2024-02-01", "NextHeavyRepairDate", "2024-01-01" },
					new[] { "DevCode", "D001" },
				};
				// Each case starts from a valid code and name and then applies its name/value
				// pairs. ReduceFlag is a check box, so it is checked and its "1" is not typed.
				// After each refusal the form stays in add mode, and Quit followed by Add resets
				// it for the next case. The messages match the cases in order; the last one comes
				// back from the service when D001 already exists.
				foreach (string[] inputs in cases)
				{
					Type(edit, "DevCode", "D011");
					Type(edit, "DevName", "砂轮机");
					for (int i = 0; i < inputs.Length; i += 2)
						if (inputs[i] == "ReduceFlag")
							((CheckBox)CommonFunction.FindControl(edit, "ReduceFlag")).Checked = true;
						else
							Type(edit, inputs[i], inputs[i + 1]);
					Ui.Answer(Ui.Ok);
					Ui.Tool(edit, "SaveButton");
					Assert.Equal(StaticVariable.OperationStateAdd, edit.OperationState);
					Ui.Tool(edit, "QuitButton");
					Ui.Tool(edit, "AddButton");
				}
				Assert.Equal(new[] { "\"设备编码\"不能为空！", "\"期初上次检验日期\"不是有效的日期！",
					"未选中\"减少标志\"时,\"减少日期\"必须为空！", "选中\"减少标志\"时,\"减少日期\"不能为空！",
					"\"期初下次检验日期\"必须大于等于\"期初上次检验日期\"！", "\"期初下次大修日期\"必须大于等于\"期初上次大修日期\"！",
					"编码已存在：D001" }, Ui.Messages);
			});
		}
	
		[Fact]
		public void CopyOpensTheCurrentRecordToSaveAsANewOne()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("02", ""));
				Select(list, "D004");
				Dev_BaseEdit edit = Open(list, "CopyButton");
				Assert.Equal(StaticVariable.OperationStateAdd, edit.OperationState);
				Assert.Equal("电动叉车", Text(edit, "DevName"));
				Assert.Equal("CPD30", Text(edit, "Spec"));
				Type(edit, "DevCode", "D012");
				Ui.Tool(edit, "SaveButton");
				// FindAll keeps list order, so the original D004 remains and the copy D012 follows
				// it.
				Assert.Equal(new[] { "D004", "D012" }, ListTests.Column(list, "DevCode").FindAll(c => c == "D004" || c == "D012"));
			});
		}

		[Fact]
		public void DeleteRemovesTheRowAndShowsTheNextRecord()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("01", ""));
				Select(list, "D002");
				Dev_BaseEdit edit = Open(list, "BrowseButton");
				// One Yes answers the first delete and two answer the next two. Deleting D002
				// shows the following record, D003. Deleting D003, the last row, shows D001.
				// Deleting D001 empties both the list and the form.
				Ui.Answer(Ui.Reply(DialogResult.Yes));
				Ui.Tool(edit, "DelButton");
				Assert.Equal(new[] { "D001", "D003" }, ListTests.Column(list, "DevCode"));
				Assert.Equal("D003", Text(edit, "DevCode"));
				Ui.Answer(Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.Yes));
				Ui.Tool(edit, "DelButton");
				Assert.Equal("D001", Text(edit, "DevCode"));
				Ui.Tool(edit, "DelButton");
				Assert.Empty(ListTests.Column(list, "DevCode"));
				Assert.Equal("", Text(edit, "DevCode"));
			});
		}

		[Fact]
		public void PagingWalksTheListRowsAndStopsAtEachEnd()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("01", ""));
				Select(list, "D002");
				Ui.Descendants<GridQuery>(list)[0].Focus();
				Dev_BaseEdit edit = Open(list, "BrowseButton");
				// Pairs of button tag and expected code. Head goes to D001, and Top stays on D001
				// at the start. End goes to D003, and Down stays on D003 at the end. Top from D003
				// then gives D002, so it steps back one row.
				string[] walk = { "HeadRowButton", "D001", "TopRowButton", "D001", "EndRowButton", "D003", "DownRowButton", "D003", "TopRowButton", "D002" };
				for (int i = 0; i < walk.Length; i += 2)
				{
					Ui.Tool(edit, walk[i]);
					Assert.Equal(walk[i + 1], Text(edit, "DevCode"));
				}
			});
		}

		[Fact]
		public void AddWithoutCategoryAsksForAQueryAndNoPermissionOpensNothing()
		{
			Ui.Run(() =>
			{
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("", ""));
				bool asked = false;
				// Add without a queried category shows a message, then the query form Dev_BaseQc,
				// which the handler closes; no edit form opens.
				Ui.Answer(Ui.Ok, f => { asked = f is Dev_BaseQc; f.Close(); });
				Ui.Tool(list, "AddButton");
				Assert.True(asked);
				Assert.Equal("请先查询主档案格式类别！", Ui.Messages[0]);
				Assert.Null(Ui.Find<Dev_BaseEdit>());

				// With Sys_Right emptied, Copy and F5 each show the no-permission message.
				// Messages[2] is the second of these, after the earlier category message.
				Ui.ClearTable("Sys_Right");
				Select(list, "D001");
				Ui.Answer(Ui.Ok, Ui.Ok);
				Ui.Tool(list, "CopyButton");
				Ui.Key(list, Keys.F5);
				Assert.Equal("您没有此项操作的权限！", Ui.Messages[2]);
				Assert.Null(Ui.Find<Dev_BaseEdit>());
			});
		}

		[Fact]
		public void MainFormatSortOpensTheChosenCategoryLayoutAndSaves()
		{
			Ui.Run(() =>
			{
				FrmMain main = new FrmMain();
				main.Show();
				string first = null;
				// The dialog's combo starts on 01. The handler picks 02 and confirms, and the
				// second handler fills and saves the edit form opened for category 02.
				Ui.Answer(f =>
				{
					InputComboBox combo = (InputComboBox)CommonFunction.FindControl(f, "MainFormatSortCode");
					first = combo.Value;
					combo.Value = "02";
					Ui.Click(f, "确定(&O)");
				}, f =>
				{
					Assert.Equal("02", Text(f, "MainFormatSortCode"));
					Type(f, "DevCode", "D020");
					Type(f, "DevName", "平板车");
					Type(f, "Spec", "5t");
					Ui.Tool(f, "SaveButton");
					f.Close();
				});
				((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[1].PerformClick();
				Assert.Equal("01", first);
				Assert.Empty(Ui.Messages);
				Dev_BaseList list = ListTests.OpenList(ListTests.Query("02", "D020"));
				Assert.Equal(new[] { "D020" }, ListTests.Column(list, "DevCode"));
			});
		}

		[Fact]
		public void MainFormatSortWithNoCategoryWarnsAndStaysOpen()
		{
			Ui.Run(() =>
			{
				// An emptied category table leaves nothing to choose, so OK gives the
				// required-input warning and the dialog stays open.
				Ui.ClearTable("Dev_MainFormatSort");
				Dev_BaseMainFormatSort dialog = new Dev_BaseMainFormatSort();
				dialog.Show();
				Ui.Answer(Ui.Ok);
				Ui.Click(dialog, "确定(&O)");
				Assert.Equal(new[] { "\"主档案格式类别\"不能为空！" }, Ui.Messages);
				Assert.True(dialog.Visible);
				Assert.Null(Ui.Find<Dev_BaseEdit>());
			});
		}
	}
}
