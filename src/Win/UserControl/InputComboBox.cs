/*
 * A drop-down list bound to a DataView; Value reads and writes the ValueMember of the selected
 * row, comparing trimmed text.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 下拉录入控件：绑定来源行的 DataView，SelectedIndex 即该 DataView 的行号
	/// </summary>
	public class InputComboBox : ComboBox
	{
		public InputComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// 选中项的 ValueMember，未选时为空串
		/// </summary>
		public string Value
		{
			get { return SelectedIndex < 0 ? "" : ((DataView)DataSource)[SelectedIndex][ValueMember].ToString().Trim(); }
			set
			{
				DataView dv = (DataView)DataSource;
				int Index = -1;
				// The loop keeps the last match, so duplicate values select the last row, and no
				// match leaves -1.
				for (int i = 0; i < dv.Count; i++)
					if (dv[i][ValueMember].ToString().Trim() == value.Trim())
						Index = i;
				// 绑定数据源时置 -1 会回到第一项，需再置一次
				SelectedIndex = Index;
				SelectedIndex = Index;
			}
		}
	}
}
