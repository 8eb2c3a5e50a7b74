/*
 * Each test walks one user job end to end on the fixture's window: starting and reading the
 * countdown, the blink at zero, the timer window's buttons and border, the tray menus in both
 * states, colours, options and saved settings. Time passes only by raising the private tick
 * handler, so the expected digits follow from the tick count alone.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
	/// <summary>
	/// One test a job of JOBS.md.
	/// </summary>
	public class JobTests : FormTest
	{
		[Fact]
		public void StartOpensMainWindowWithTabsAndTrayIcon()
		{
			Main.Show();

			Assert.True(Main.Visible);
			Assert.Equal("Fullscreen Countdown", Main.Text);
			TabControl tabs = Find<TabControl>(Main, "tclLayout");
			Assert.Equal(new[] { "Timer", "Colors", "Options" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
			Assert.True(Tray.Visible);
			Assert.NotNull(Tray.Icon);
			Assert.Same(Field(Main, "ctxMenuMain"), Tray.ContextMenu);
		}

		[Fact]
		public void StartButtonCountsDownFromChosenMinutes()
		{
			// This preset gives ten minutes, per the asserts below.
			Find<RadioButton>(Main, "rdbCriminal").Checked = true;
			Start();

			Assert.False(Main.Visible);
			Assert.True(Timer.Visible);
			Assert.Equal("10 minute(s) countdown", Timer.Text);
			Assert.Equal("10:00", Digits);
			Assert.Equal(1000, ((System.Windows.Forms.Timer)Field(Timer, "tmrSeconds")).Interval);
			// One tick removes one second: 10:00 becomes 9:59, and minutes are not zero-padded.
			Raise(Timer, "tmrSeconds_Tick");
			Assert.Equal("9:59", Digits);
		}

		[Fact]
		public void TimeUpBlinksBetweenFontAndHighlightColour()
		{
			Find<RadioButton>(Main, "rdbCustomized").Checked = true;
			Find<TextBox>(Main, "tbxTimer").Text = "1";
			Start();
			Label digits = Find<Label>(Timer, "lblTimer");

			// Sixty ticks use up the one minute; at 0:00 the digits still show the font colour.
			Raise(Timer, "tmrSeconds_Tick", 60);
			Assert.Equal("0:00", Digits);
			Assert.Equal(Color.Black, digits.ForeColor);
			// Each further tick swaps between highlight and font colour while the digits stay at
			// 0:00.
			Raise(Timer, "tmrSeconds_Tick");
			Assert.Equal(Color.Red, digits.ForeColor);
			Raise(Timer, "tmrSeconds_Tick");
			Assert.Equal(Color.Black, digits.ForeColor);
			Assert.Equal("0:00", Digits);
		}

		[Fact]
		public void TimerWindowResetsTogglesBorderAndStops()
		{
			Start();
			Raise(Timer, "tmrSeconds_Tick", 5);

			// With no preset chosen here, reset goes back to 3:00 after five ticks.
			Find<Button>(Timer, "btnReset").PerformClick();
			Assert.Equal("3:00", Digits);

			// Double-click toggles between borderless and a sizable tool window.
			Raise(Timer, "lblTimer_DoubleClick");
			Assert.Equal(FormBorderStyle.None, Timer.FormBorderStyle);
			Raise(Timer, "lblTimer_DoubleClick");
			Assert.Equal(FormBorderStyle.SizableToolWindow, Timer.FormBorderStyle);

			// Stop hides the timer, shows the main window and gives the tray back the main menu.
			Find<Button>(Timer, "btnStop").PerformClick();
			Assert.False(Timer.Visible);
			Assert.True(Main.Visible);
			Assert.Same(Field(Main, "ctxMenuMain"), Tray.ContextMenu);
		}

		[Fact]
		public void TrayMenuWhileRunningResetsPositionAndIgnoresDoubleClick()
		{
			Start();
			Timer.Location = new Point(50, 60);
			Timer.Size = new Size(400, 300);

			// While a countdown runs, the tray shows the timer window's menu instead.
			Assert.Same(Timer.GetTimerContext(), Tray.ContextMenu);
			MenuItem[] items = Tray.ContextMenu.MenuItems.Cast<MenuItem>().ToArray();
			Assert.Equal(new[] { "Reset position/size", "-", "Reset/Start", "Stop/Close" }, items.Select(i => i.Text));

			// Resets to the top-left corner with a client size of 184 by 128.
			items[0].MenuItems[0].PerformClick();
			Assert.Equal(new Point(0, 0), Timer.Location);
			Assert.Equal(new Size(184, 128), Timer.ClientSize);

			// Tray double-click is ignored while the timer runs, so the main window stays hidden.
			Raise(Main, "notifyIcon_DoubleClick");
			Assert.False(Main.Visible);

			items[3].PerformClick();
			Assert.True(Main.Visible);
		}

		[Fact]
		public void ColoursReachTheNextCountdownAndClearResetsBackground()
		{
			// Colours set on the main window are copied into the next countdown; the blink colour
			// becomes the timer's highlight colour.
			Main.m_fontColor = Color.White;
			Main.m_backColor = Color.Navy;
			Main.m_blinkColor = Color.Yellow;
			Start();
			Label digits = Find<Label>(Timer, "lblTimer");
			Assert.Equal(Color.White, digits.ForeColor);
			Assert.Equal(Color.Navy, digits.BackColor);
			Assert.Equal(Color.Navy, Timer.BackColor);
			Assert.Equal(Color.Yellow, Field(Timer, "m_highlightColor"));

			Find<Button>(Timer, "btnStop").PerformClick();
			// Selecting the Colors tab makes its button visible, which PerformClick needs.
			Find<TabControl>(Main, "tclLayout").SelectedIndex = 1;
			Find<Button>(Main, "btnClearColor").PerformClick();
			Assert.Equal(SystemColors.Control, Main.m_backColor);
			Assert.Equal(SystemColors.Control, Find<Panel>(Main, "pnlBackground").BackColor);
		}

		[Fact]
		public void OptionsSetTopmostAndMinimizeToTray()
		{
			Find<CheckBox>(Main, "cbxAlwaysOnTop").Checked = false;
			Start();
			Assert.False(Timer.TopMost);

			// A second window in the same settings folder; with the box checked, showing it
			// minimized leaves it hidden.
			using (frmEveTimer other = new frmEveTimer())
			{
				Find<CheckBox>(other, "cbxMinimize").Checked = true;
				other.WindowState = FormWindowState.Minimized;
				other.Show();
				Assert.False(other.Visible);
			}
		}

		[Fact]
		public void TrayMenuWithoutTimerShowsStartsAndExits()
		{
			Main.Hide();
			Raise(Main, "notifyIcon_DoubleClick");
			Assert.True(Main.Visible);

			Menu.MenuItemCollection items = Tray.ContextMenu.MenuItems;
			// The second entry of the first submenu starts a ten-minute countdown without the main
			// window's start button.
			items[0].MenuItems[1].PerformClick();
			Assert.Equal("10:00", Digits);
			Find<Button>(Timer, "btnStop").PerformClick();

			Main.Hide();
			items[3].PerformClick();
			Assert.True(Main.Visible);

			// The last item exits, and exiting writes the settings file.
			items[5].PerformClick();
			Assert.True(File.Exists(ConfigFile));
		}

		[Fact]
		public void SettingsAreSavedOnCloseAndReadBack()
		{
			Main.m_fontColor = Color.Navy;
			Main.m_blinkColor = Color.FromArgb(0x33, 0x66, 0x99);
			Find<CheckBox>(Main, "cbxAlwaysOnTop").Checked = false;
			Find<CheckBox>(Main, "cbxMinimize").Checked = true;
			Timer.Size = new Size(300, 200);
			Main.Show();
			Main.Location = new Point(40, 30);
			// Closing the main window saves colours, options, its own location and the timer
			// window's size.
			Main.Close();

			// The next window must not change the current directory while it loads settings.
			Environment.CurrentDirectory = Path.GetTempPath();
			string startDir = Environment.CurrentDirectory;
			using (frmEveTimer next = new frmEveTimer())
			{
				Assert.Equal(startDir, Environment.CurrentDirectory);
				Assert.Equal(Color.Navy, next.m_fontColor);
				// The background colour was never set, so it reads back as Color.Empty.
				Assert.Equal(Color.Empty, next.m_backColor);
				Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99), next.m_blinkColor);
				Assert.Equal(Color.Navy, Find<Panel>(next, "pnlFonts").BackColor);
				// A saved location makes the window start at it instead of centred.
				Assert.Equal(FormStartPosition.Manual, next.StartPosition);
				Assert.Equal(new Point(40, 30), next.Location);
				Assert.Equal(new Size(300, 200), ((frmTimerDisplay)Field(next, "m_timerWindow")).Size);
				Assert.False(Find<CheckBox>(next, "cbxAlwaysOnTop").Checked);
				Assert.True(Find<CheckBox>(next, "cbxMinimize").Checked);
			}

			// A save that fails part way throws and leaves the file as it was; a loaded file saves back whole.
			string saved = File.ReadAllText(ConfigFile);
			// Same file name and folder as the form uses, so it points at ConfigFile under the
			// redirected APPDATA.
			ConfigManager config = new ConfigManager("config.xml", "Fullscreen Countdown");
			Assert.Throws<NullReferenceException>(() => config.SaveConfiguration());
			Assert.Equal(saved, File.ReadAllText(ConfigFile));
			config.LoadConfiguration();
			config.SaveConfiguration();
			Assert.Equal(saved, File.ReadAllText(ConfigFile));
		}
	}
}
