namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 文本（及日期）录入控件
	/// </summary>
	public class MyInputText : System.Windows.Forms.TextBox
	{
	}
}
