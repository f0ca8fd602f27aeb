using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 读取名值表中的值
	/// </summary>
	public class GetQueryConditionValue
	{
		/// <summary>
		/// Name 为 sName 的行的 Value，没有时为空串
		/// </summary>
		public static string GetValue(DataTable dt, string sName)
		{
			foreach (DataRow dr in dt.Rows)
				if (dr["Name"].ToString() == sName)
					return dr["Value"].ToString();
			return "";
		}
	}
}
