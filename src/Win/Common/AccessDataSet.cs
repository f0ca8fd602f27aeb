/*
 * Builds the request envelope: each server call starts with a Command table whose ObjectCode row
 * names the operation, and callers append their condition or data tables.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 生成发送到服务器的数据集
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 新数据集，含 Command 表（Name、Value），一行 ObjectCode
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			DataSet InDataSet = new DataSet();
			DataTable CommandDataTable = InDataSet.Tables.Add("Command");
			CommandDataTable.Columns.Add("Name");
			CommandDataTable.Columns.Add("Value");
			CommandDataTable.Rows.Add("ObjectCode", ObjectCode);
			return InDataSet;
		}
	}
}
