namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 常量定义
	/// </summary>
	public class ConstObject
	{
		/// <summary>
		/// 操作状态
		/// </summary>
		public enum OperationState
		{
			新增 = 0,
			修改 = 1,
			浏览 = 2
		}
	}
}
