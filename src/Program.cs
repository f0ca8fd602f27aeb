/*
 * Creates the shared web service from ZENLEREXData.xml in the program folder before the main
 * window opens, because every form's server call goes through StaticVariable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.WebService;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// 程序入口
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"));
			Application.EnableVisualStyles();
			Application.Run(new FrmMain());
		}
	}
}
