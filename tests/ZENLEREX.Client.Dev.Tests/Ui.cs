using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.WebService;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Dev.Tests
{
	/// <summary>
	/// Drives the real forms as a user does: a UI thread, a server stand-in over a temp copy of the
	/// data, toolbar clicks, keys, and a timer that answers each modal window as it opens.
	/// </summary>
	public static class Ui
	{
		public static string DataFile;
		/// <summary>Texts of the message boxes answered so far.</summary>
		public static List<string> Messages = new List<string>();
		private static readonly Queue<Action<Form>> Answers = new Queue<Action<Form>>();
		private static readonly HashSet<Form> Answered = new HashSet<Form>();

		public static void Run(Action body)
		{
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try
				{
					DataFile = Path.Combine(Path.GetTempPath(), "ZENLEREXData-" + Guid.NewGuid().ToString("N") + ".xml");
					File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREXData.xml"), DataFile);
					StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(DataFile);
					Messages.Clear();
					Answers.Clear();
					Answered.Clear();
					System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
					timer.Tick += (s, e) => AnswerModal();
					timer.Start();
					try { body(); }
					finally
					{
						timer.Stop();
						foreach (Form f in new List<Form>(OpenForms()))
							f.Dispose();
						File.Delete(DataFile);
					}
					Assert.Empty(Answers);
				}
				catch (Exception e) { error = e; }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			if (!thread.Join(30000))
				throw new TimeoutException("the UI thread did not finish");
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>Empties a table of the data and restarts the server over it.</summary>
		public static void ClearTable(string table)
		{
			DataSet data = new DataSet();
			data.ReadXml(DataFile);
			data.Tables[table].Clear();
			data.WriteXml(DataFile, XmlWriteMode.WriteSchema);
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(DataFile);
		}

		/// <summary>Queues answers for the next modal windows, in the order they open.</summary>
		public static void Answer(params Action<Form>[] answers)
		{
			foreach (Action<Form> a in answers)
				Answers.Enqueue(a);
		}

		/// <summary>Answers a message box (or any modal form) with the button of that result.</summary>
		public static Action<Form> Reply(DialogResult result)
		{
			return f =>
			{
				foreach (Button b in Descendants<Button>(f))
					if (b.DialogResult == result) { b.PerformClick(); return; }
				f.DialogResult = result;
			};
		}

		public static readonly Action<Form> Ok = Reply(DialogResult.OK);

		private static void AnswerModal()
		{
			if (Answers.Count == 0)
				return;
			List<Form> forms = OpenForms();
			forms.Reverse();	// the newest first: a message box shown while its form loads
			foreach (Form f in forms)
				if (f.Modal && f.Visible && !Answered.Contains(f))
				{
					Answered.Add(f);
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					if (text != null)
						Messages.Add((string)text.GetValue(f));
					// not inside the tick: a modal window the answer opens needs the timer again
					f.BeginInvoke(Answers.Dequeue(), f);
					return;
				}
		}

		public static List<Form> OpenForms()
		{
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms)
				forms.Add(f);
			return forms;
		}

		/// <summary>The newest open form of type T.</summary>
		public static T Find<T>() where T : Form
		{
			Pump();
			T found = null;
			foreach (Form f in OpenForms())
				if (f is T && !f.IsDisposed)
					found = (T)f;
			return found;
		}

		public static List<T> Descendants<T>(Control parent) where T : Control
		{
			List<T> found = new List<T>();
			foreach (Control c in parent.Controls)
			{
				if (c is T)
					found.Add((T)c);
				found.AddRange(Descendants<T>(c));
			}
			return found;
		}

		/// <summary>Clicks the form's toolbar button with that Tag.</summary>
		public static void Tool(Form f, string tag)
		{
			ToolBar bar = Descendants<ToolBar>(f)[0];
			foreach (ToolBarButton b in bar.Buttons)
				if (tag.Equals(b.Tag))
				{
					Assert.True(b.Enabled && b.Visible, tag + " is not enabled");
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(b) });
					Pump();
					return;
				}
			throw new ArgumentException("no toolbar button " + tag);
		}

		/// <summary>Presses a key on the form (forms preview their keys).</summary>
		public static void Key(Form f, Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(f, new object[] { new KeyEventArgs(key) });
			Pump();
		}

		/// <summary>Clicks the form's button with that text.</summary>
		public static void Click(Form f, string text)
		{
			foreach (Button b in Descendants<Button>(f))
				if (b.Text == text) { b.PerformClick(); Pump(); return; }
			throw new ArgumentException("no button " + text);
		}

		public static void Pump()
		{
			for (int i = 0; i < 5; i++)
				Application.DoEvents();
		}
	}
}
