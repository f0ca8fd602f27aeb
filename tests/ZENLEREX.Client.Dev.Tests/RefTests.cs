/*
 * Tests for the cross-reference list, which is opened from the equipment edit form through
 * ArchivesTests.OpenFromEdit with the RefQuery tool. They check its rows with the ListTests
 * readers and EditTests.Text. The card button, or F3, opens Gdzc_CardAddNew modally for the
 * selected CardID. Each queued answer records what the card shows and then leaves it, so that the
 * opening call can return. Changing ArSortCode switches the grid to another table and hides the
 * card button.
 */
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Gdzc;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>The cross-reference list (Dev_BaseRefList), opened by 联查, and the fixed-asset card.</summary>
	public class RefTests
	{
		/// <summary>
		/// The button is looked up by name on each call, so its current Visible state is read.
		/// </summary>
		private static Control CardButton(Form list)
		{
			return CommonFunction.FindControl(list, "btnShowCardBill");
		}

		[Fact]
		public void CardCategoryListsTheCardsAndOpensOneReadOnly()
		{
			Ui.Run(() =>
			{
				Form list = ArchivesTests.OpenFromEdit("D002", "RefQuery");
				Assert.Equal("D002", EditTests.Text(list, "DevCode"));
				Assert.Equal("立式铣床", EditTests.Text(list, "DevName"));
				// stored order: the form turns the grid's sort off
				Assert.Equal(new[] { "1", "0" }, ListTests.Column(list, "CardID"));
				Assert.Contains("资产名称", ListTests.Headers(list));
				Assert.True(CardButton(list).Visible);

				// A row must be selected first, because the card opened is the one for the
				// selected CardID.
				ArchivesTests.SelectRow(list, "CardID", "1");
				string shown = null;
				bool readOnly = false;
				Ui.Answer(f =>
				{
					Gdzc_CardAddNew card = (Gdzc_CardAddNew)f;
					// The name, sort code and both states are joined into one string, with the two
					// states appended with no separator between them.
					shown = EditTests.Text(f, "AssetName") + "/" + EditTests.Text(f, "SortCode") + "/" + card.QueryState + card.OperationState;
					readOnly = ((TextBox)CommonFunction.FindControl(f, "AssetName")).ReadOnly;
					// The card is left through its own ExitButton so that PerformClick can return.
					Ui.Tool(f, "ExitButton");
				});
				((Button)CardButton(list)).PerformClick();
				Assert.Equal("立式铣床/01/12", shown);
				Assert.True(readOnly);

				Ui.Answer(f =>
				{
					shown = EditTests.Text(f, "AssetName") + "/" + ((Gdzc_CardAddNew)f).OperationState;
					readOnly = ((TextBox)CommonFunction.FindControl(f, "AssetName")).ReadOnly;
					f.Close();
				});
				// F3 opens the same card, and this answer is queued before the key is pressed.
				Ui.Key(list, Keys.F3);
				Assert.Equal("立式铣床/2", shown);
				Assert.True(readOnly);
			});
		}

		[Fact]
		public void CardIDZeroOpensNothingAndAnotherCategoryShowsItsTable()
		{
			Ui.Run(() =>
			{
				Form list = ArchivesTests.OpenFromEdit("D002", "RefQuery");
				ArchivesTests.SelectRow(list, "CardID", "0");
				((Button)CardButton(list)).PerformClick();
				// Pumping gives a card time to appear if one did open, and Find returns null when
				// none is open.
				Ui.Pump();
				Assert.Null(Ui.Find<Gdzc_CardAddNew>());

				((InputComboBox)CommonFunction.FindControl(list, "ArSortCode")).Value = "R02";
				Ui.Pump();
				Assert.False(CardButton(list).Visible);
				Assert.Equal(new[] { "移至一厂区" }, ListTests.Column(list, "Remark"));
				Assert.Contains("变动日期", ListTests.Headers(list));
				Ui.Tool(list, "ExitButton");
				Assert.True(list.IsDisposed);
			});
		}
	}
}
