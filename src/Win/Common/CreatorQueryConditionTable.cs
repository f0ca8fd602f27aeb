/*
 * Builds the empty condition table used in every keyed request. Callers add rows as name, value,
 * field name and two "0" codes, and every column holds strings.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 生成查询条件表
	/// </summary>
	public class CreatorQueryConditionTable
	{
		/// <summary>
		/// 空的 QueryCondition 表：Name、Value、FieldName、DataType、QueryConnectionType
		/// </summary>
		public DataTable Creator()
		{
			DataTable QueryConditionTable = new DataTable("QueryCondition");
			QueryConditionTable.Columns.Add("Name");
			QueryConditionTable.Columns.Add("Value");
			QueryConditionTable.Columns.Add("FieldName");
			QueryConditionTable.Columns.Add("DataType");
			QueryConditionTable.Columns.Add("QueryConnectionType");
			return QueryConditionTable;
		}
	}
}
