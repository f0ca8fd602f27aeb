namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 复选录入控件
	/// </summary>
	public class InputCheckBox : System.Windows.Forms.CheckBox
	{
	}
}
