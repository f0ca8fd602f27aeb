/*
 * MDI main window with one menu. It opens the equipment record list as a child window, or the
 * new-record format selection as a modal dialog.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// 主窗口（MDI）：菜单打开设备档案与主档案格式类别选择
	/// </summary>
	public class FrmMain : Form
	{
		private MenuStrip menuMain;
		private ToolStripMenuItem menuDev;
		private ToolStripMenuItem menuDevBaseList;
		private ToolStripMenuItem menuDevBaseMainFormatSort;

		public FrmMain()
		{
			menuMain = new MenuStrip();
			menuDev = new ToolStripMenuItem("设备档案(&D)");
			menuDevBaseList = new ToolStripMenuItem("设备档案维护", null, new EventHandler(menuDevBaseList_Click));
			menuDevBaseMainFormatSort = new ToolStripMenuItem("设备档案新增", null, new EventHandler(menuDevBaseMainFormatSort_Click));
			menuDev.DropDownItems.Add(menuDevBaseList);
			menuDev.DropDownItems.Add(menuDevBaseMainFormatSort);
			menuMain.Items.Add(menuDev);
			IsMdiContainer = true;
			MainMenuStrip = menuMain;
			Controls.Add(menuMain);
			Text = "设备档案";
			ClientSize = new System.Drawing.Size(1000, 700);
		}

		private void menuDevBaseList_Click(object sender, EventArgs e)
		{
			// A new child is created on every click, so several lists can be open side by side.
			Dev_BaseList f = new Dev_BaseList();
			f.MdiParent = this;
			f.Show();
		}

		private void menuDevBaseMainFormatSort_Click(object sender, EventArgs e)
		{
			// ShowDialog blocks the main window until the dialog closes, and the dialog is not an
			// MDI child.
			new Dev_BaseMainFormatSort().ShowDialog();
		}
	}
}
