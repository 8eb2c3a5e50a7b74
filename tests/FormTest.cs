/*
 * Base fixture for UI tests: each test gets a new main window whose settings live in a random
 * temporary folder, which is deleted again in Dispose. Helpers reach private fields, nested
 * controls and private event handlers by reflection, so tests drive the forms the way the user,
 * the tray and the tick timer would. Tests run one at a time, which matters because APPDATA is
 * process-wide and every fixture sets it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
	/// <summary>
	/// Starts the main window as Main does, with APPDATA pointed at a fresh folder.
	/// </summary>
	public abstract class FormTest : IDisposable
	{
		protected readonly string AppData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		protected frmEveTimer Main;

		protected FormTest()
		{
			Directory.CreateDirectory(AppData);
			// Set before the form is built, so settings the constructor reads or writes land in
			// this folder.
			Environment.SetEnvironmentVariable("APPDATA", AppData);
			Main = new frmEveTimer();
		}

		public void Dispose()
		{
			Main.Dispose();
			Directory.Delete(AppData, true);
		}

		protected frmTimerDisplay Timer
		{
			get { return (frmTimerDisplay)Field(Main, "m_timerWindow"); }
		}

		protected string Digits
		{
			get { return Find<Label>(Timer, "lblTimer").Text; }
		}

		protected NotifyIcon Tray
		{
			get { return (NotifyIcon)Field(Main, "notifyIcon"); }
		}

		protected static T Find<T>(Form form, string name) where T : Control
		{
			// Searches nested children too; no match throws IndexOutOfRangeException, and a wrong
			// type throws InvalidCastException.
			return (T)form.Controls.Find(name, true)[0];
		}

		protected static object Field(object target, string name)
		{
			// Only non-public instance fields are found; a wrong name yields null and then
			// NullReferenceException.
			return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>
		/// Calls a private event handler, as the tray or the one-second timer would.
		/// </summary>
		protected static void Raise(object target, string handler, int times = 1)
		{
			MethodInfo method = target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
			for (int i = 0; i < times; i++)
			{
				method.Invoke(target, new object[] { null, EventArgs.Empty });
			}
		}

		protected void Start()
		{
			Main.Show();
			// PerformClick does nothing unless the button can be selected, which needs its form to
			// be visible, hence Show first.
			Find<Button>(Main, "btnStartStop").PerformClick();
		}

		protected string ConfigFile
		{
			get { return Path.Combine(AppData, "Fullscreen Countdown", "config.xml"); }
		}
	}
}
