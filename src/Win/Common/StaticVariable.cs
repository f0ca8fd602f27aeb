using ZENLEREX.WebService;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 全局静态变量
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 消息框标题
		/// </summary>
		public static string MessageBoxTitle = "设备档案";
		/// <summary>
		/// 应用服务器
		/// </summary>
		public static ZENLEREXWebService sZENLEREXWebService;
		public const int OperationStateAdd = 0;
		public const int OperationStateEdit = 1;
		public const int OperationStateView = 2;
	}
}
