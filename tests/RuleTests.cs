/*
 * Checks the smaller rules behind the jobs: second padding after a minute rollover, input checks
 * on the custom minutes box, the timer window's aspect ratio and font scaling, what closing the
 * timer does, and defaults when the settings file is missing or its positions are not numbers.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
	/// <summary>
	/// The rules that the jobs rest on.
	/// </summary>
	public class RuleTests : FormTest
	{
		[Fact]
		public void CountdownPadsSecondsAfterMinuteRollover()
		{
			Start();
			// From 3:00, which is 180 seconds, 53 ticks leave 127 seconds: 2 minutes and 07,
			// padded to two digits.
			Raise(Timer, "tmrSeconds_Tick", 53);
			Assert.Equal("2:07", Digits);
		}

		[Fact]
		public void CustomMinutesBoxEmptiesOnNonNumberAndGatesStart()
		{
			RadioButton customized = Find<RadioButton>(Main, "rdbCustomized");
			TextBox box = Find<TextBox>(Main, "tbxTimer");
			Button start = Find<Button>(Main, "btnStartStop");

			customized.Checked = true;
			Assert.True(box.Enabled);
			// Text that is not a number is cleared, and an empty box keeps start disabled.
			box.Text = "abc";
			Assert.Equal("", box.Text);
			Assert.False(start.Enabled);

			// A preset disables the box and enables start; going back to the custom choice with
			// the box still empty disables start again.
			Find<RadioButton>(Main, "rdbAggroTimer").Checked = true;
			Assert.False(box.Enabled);
			Assert.True(start.Enabled);
			customized.Checked = true;
			Assert.False(start.Enabled);

			box.Text = "45";
			Assert.True(start.Enabled);
			Start();
			Assert.Equal("45:00", Digits);
			Assert.Equal("45 minute(s) countdown", Timer.Text);
		}

		[Fact]
		public void ResizeKeepsThreeToTwoAndScalesFontUnlessBorderless()
		{
			Start();
			// Height follows width at 3 to 2, so 300 wide forces 200 high, and the digits' font
			// scales to 56.
			Timer.Size = new Size(300, 100);
			Assert.Equal(new Size(300, 200), Timer.Size);
			Assert.Equal(56f, Find<Label>(Timer, "lblTimer").Font.Size);

			// Borderless, the window takes any size.
			Raise(Timer, "lblTimer_DoubleClick");
			Timer.Size = new Size(300, 100);
			Assert.Equal(new Size(300, 100), Timer.Size);
		}

		[Fact]
		public void ClosingTimerWindowStopsCountAndShowsMain()
		{
			Start();
			// Closing the window directly, rather than through Stop, still halts the ticks and
			// brings back the main window.
			Timer.Close();
			Assert.False(((System.Windows.Forms.Timer)Field(Timer, "tmrSeconds")).Enabled);
			Assert.True(Main.Visible);
		}

		[Fact]
		public void NoSettingsFileGivesDefaults()
		{
			Assert.False(File.Exists(ConfigFile));
			Assert.Equal(Color.Black, Main.m_fontColor);
			Assert.Equal(Color.Red, Main.m_blinkColor);
			Assert.Equal(FormStartPosition.CenterScreen, Main.StartPosition);
			Assert.True(Find<CheckBox>(Main, "cbxAlwaysOnTop").Checked);
			Assert.False(Find<CheckBox>(Main, "cbxMinimize").Checked);
		}

		[Fact]
		public void PositionsThatAreNotNumbersFallBackToCentred()
		{
			// Well-formed colours but a position that is not a number.
			File.WriteAllText(ConfigFile, "<config><a>White</a><b>Control</b><c>Red</c><d>left</d><e>1</e><f>2</f><g>3</g></config>");

			using (frmEveTimer next = new frmEveTimer())
			{
				Assert.Equal(Color.White, next.m_fontColor);
				Assert.Equal(FormStartPosition.CenterScreen, next.StartPosition);
				Assert.Equal(FormStartPosition.CenterParent, ((frmTimerDisplay)Field(next, "m_timerWindow")).StartPosition);
			}
		}
	}
}
