/*
 * Tests that call the server's Execute directly, with requests built the way the forms build them.
 * AccessDataSet makes the request for an object code, and CreatorQueryConditionTable supplies the
 * condition table. A false return means the request was refused, and the reply then carries an
 * Exception table with the message. Each test runs in Ui.Run, so the server works over a fresh
 * temp copy of the data file.
 */
using System.Data;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>The server stand-in's rules, through Execute as the forms call it.</summary>
	public class ServerTests
	{
		/// <summary>
		/// Conditions come in triples of field, value and flag, so the length must be a multiple of
		/// three or the i + 2 index throws. Example: ("DevName", "床", "1") adds the row DevName, 床,
		/// DevName, "0", "1", with the field repeated in the third column.
		/// </summary>
		private static DataSet Request(string code, params string[] conditions)
		{
			DataSet ds = new AccessDataSet().CreatInDataSet(code);
			DataTable dt = new CreatorQueryConditionTable().Creator();
			for (int i = 0; i < conditions.Length; i += 3)
				dt.Rows.Add(conditions[i], conditions[i + 1], conditions[i], "0", conditions[i + 2]);
			ds.Tables.Add(dt);
			return ds;
		}

		/// <summary>
		/// This builds a one-row record table with the given key column and a Content column.
		/// </summary>
		private static DataTable Record(string table, string key, string value)
		{
			DataTable dt = new DataTable(table);
			dt.Columns.Add(key);
			dt.Columns.Add("Content");
			dt.Rows.Add(value, "新记录");
			return dt;
		}

		[Fact]
		public void QueryMatchesEqualAndContainsConditionsTogether()
		{
			Ui.Run(() =>
			{
				DataSet reply;
				// Both conditions must hold. With flag "1", 床 matches as part of the names, but
				// with flag "0" the same value matches nothing.
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Request("Dev_Base_QueryAll", "MainFormatSortCode", "01", "0", "DevName", "床", "1"), out reply));
				DataTable dt = reply.Tables["Dev_Base"];
				Assert.Equal(new[] { "D001", "D002", "D003" }, new[] { dt.Rows[0]["DevCode"], dt.Rows[1]["DevCode"], dt.Rows[2]["DevCode"] });
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Request("Dev_Base_QueryAll", "DevName", "床", "0"), out reply));
				Assert.Empty(reply.Tables["Dev_Base"].Rows);
			});
		}

		[Fact]
		public void InsertGivesTheNextKeyAndRefusesADuplicate()
		{
			Ui.Run(() =>
			{
				DataSet request = new AccessDataSet().CreatInDataSet("Dev_BaseAssArchives_Insert");
				// An empty key asks the server to assign one, and the reply's CurrentID gives the
				// assigned key as 5.
				request.Tables.Add(Record("CommonlyInputDataTable", "DevAssID", ""));
				request.Tables.Add(new Dev_BaseAddArSortCode().AddArSortCode("A02"));
				DataSet reply = null;
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(request, ref reply));
				Assert.Equal("5", reply.Tables["CurrentID"].Rows[0]["Value"]);
				// saved to the file: a new server over it finds the record with its category
				StaticVariable.sZENLEREXWebService = new ZENLEREX.WebService.ZENLEREXWebService(Ui.DataFile);
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Request("Dev_BaseAssArchives_QueryOne", "DevAssID", "5", "0"), out reply));
				Assert.Equal("A02", reply.Tables["CommonlyInputDataTable"].Rows[0]["ArSortCode"]);

				request = new AccessDataSet().CreatInDataSet("Dev_BaseAssArchives_Insert");
				request.Tables.Add(Record("CommonlyInputDataTable", "DevAssID", "5"));
				// Inserting key 5 a second time is refused, and the message names the key.
				Assert.False(StaticVariable.sZENLEREXWebService.Execute(request, out reply));
				Assert.Contains("5", (string)reply.Tables["Exception"].Rows[0]["Message"]);
			});
		}

		[Fact]
		public void DeleteOfNothingAndUnknownObjectCodeAreRefused()
		{
			Ui.Run(() =>
			{
				DataSet reply;
				Assert.False(StaticVariable.sZENLEREXWebService.Execute(Request("Dev_Base_Delete", "DevCode", "X99", "0"), out reply));
				Assert.Equal("当前记录已被删除！", reply.Tables["Exception"].Rows[0]["Message"]);
				Assert.False(StaticVariable.sZENLEREXWebService.Execute(Request("No_Such_Code"), out reply));
				Assert.Contains("No_Such_Code", (string)reply.Tables["Exception"].Rows[0]["Message"]);
				// A refused request's reply holds only the Exception table.
				Assert.Single(reply.Tables);
			});
		}
	}
}
