/*
 * Two shared helpers: a recursive lookup of a control by name, and a permission check sent to the
 * server as a Sys_Security request.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公共函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 按名称深度优先查找子控件，没有时为 null
		/// </summary>
		public static Control FindControl(Control parent, string sName)
		{
			// Pre-order search: each child is tested before its descendants, then the next
			// sibling, so the first match in that order wins.
			foreach (Control c in parent.Controls)
			{
				if (c.Name == sName)
					return c;
				Control Found = FindControl(c, sName);
				if (Found != null)
					return Found;
			}
			return null;
		}

		/// <summary>
		/// 权限检查：服务器 Sys_Security 无授权行时提示并返回 false
		/// </summary>
		public static bool Security(string OperationObjectCode)
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet("Sys_Security");
			DataTable QueryConditionTable = new CreatorQueryConditionTable().Creator();
			QueryConditionTable.Rows.Add("OperationObjectCode", OperationObjectCode, "OperationObjectCode", "0", "0");
			InDataSet.Tables.Add(QueryConditionTable);
			DataSet OutDataSet;
			// True only when the call succeeds and the first returned table has at least one row;
			// a failed call and an empty result both produce the same warning.
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet) && OutDataSet.Tables[0].Rows.Count > 0)
				return true;
			MessageWindow.Show("您没有此项操作的权限！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
	}
}
