/*
 * Shows a minutes:seconds countdown driven by a one-second WinForms timer. The owning frmEveTimer
 * calls SetMinutes and then StartCount to arm it, and pushes colours and the always-on-top setting
 * through the setters. Each tick counts down one second; at 0:00 the count stays there and the
 * label alternates between the font and highlight colours. Stop hides this form and shows the
 * owner again, and closing the form does the same. Double-clicking the label switches between a
 * borderless window and a sizable one. While sizable, Resize keeps the height at width/1.5 and
 * scales the label font with the width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace UI
{
	/// <summary>
	/// Window that displays the running countdown.
	/// </summary>
	public class frmTimerDisplay : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Label lblTimer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrSeconds;
		private frmEveTimer m_instance;
		private int m_minutes;
		private int m_seconds;
		private Color m_highlightColor;
		private System.Windows.Forms.Button btnReset;
		private Color m_fontColor;
		private System.Windows.Forms.MenuItem mniReset;
		private System.Windows.Forms.MenuItem mniStop;
		private System.Windows.Forms.ContextMenu ctxMenuTimer;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemConfirmReset;
		private System.Windows.Forms.MenuItem menuItem2;
		private bool m_isResizable;

		public frmTimerDisplay(frmEveTimer instance)
		{
			InitializeComponent();
			this.m_instance = instance;
			this.TopMost = true;
			// Copying the owner's colours here gives the blink in tmrSeconds_Tick a font colour to
			// compare against before any setter runs.
			this.m_fontColor = instance.m_fontColor;
			this.m_highlightColor = instance.m_blinkColor;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTimerDisplay));
			this.btnStop = new System.Windows.Forms.Button();
			this.lblTimer = new System.Windows.Forms.Label();
			this.tmrSeconds = new System.Windows.Forms.Timer(this.components);
			this.btnReset = new System.Windows.Forms.Button();
			this.mniReset = new System.Windows.Forms.MenuItem();
			this.mniStop = new System.Windows.Forms.MenuItem();
			this.ctxMenuTimer = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemConfirmReset = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// btnStop
			// 
			this.btnStop.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStop.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnStop.Location = new System.Drawing.Point(0, 104);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(184, 24);
			this.btnStop.TabIndex = 0;
			this.btnStop.Text = "Stop/Close";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// lblTimer
			// 
			this.lblTimer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblTimer.Font = new System.Drawing.Font("Verdana", 32.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTimer.Location = new System.Drawing.Point(0, 0);
			this.lblTimer.Name = "lblTimer";
			this.lblTimer.Size = new System.Drawing.Size(184, 80);
			this.lblTimer.TabIndex = 1;
			this.lblTimer.Text = "00:00";
			this.lblTimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblTimer.DoubleClick += new System.EventHandler(this.lblTimer_DoubleClick);
			// 
			// tmrSeconds
			// 
			this.tmrSeconds.Interval = 1000;
			this.tmrSeconds.Tick += new System.EventHandler(this.tmrSeconds_Tick);
			// 
			// btnReset
			// 
			this.btnReset.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnReset.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnReset.Location = new System.Drawing.Point(0, 80);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(184, 24);
			this.btnReset.TabIndex = 3;
			this.btnReset.Text = "Reset/Start";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// mniReset
			// 
			this.mniReset.Index = 2;
			this.mniReset.Text = "Reset/Start";
			this.mniReset.Click += new System.EventHandler(this.mniReset_Click);
			// 
			// mniStop
			// 
			this.mniStop.Index = 3;
			this.mniStop.Text = "Stop/Close";
			this.mniStop.Click += new System.EventHandler(this.mniStop_Click);
			// 
			// ctxMenuTimer
			// 
			this.ctxMenuTimer.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.mniReset,
																						 this.mniStop});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemConfirmReset});
			this.menuItem1.Text = "Reset position/size";
			// 
			// menuItemConfirmReset
			// 
			this.menuItemConfirmReset.Index = 0;
			this.menuItemConfirmReset.Text = "Confirm";
			this.menuItemConfirmReset.Click += new System.EventHandler(this.menuItemConfirmReset_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// frmTimerDisplay
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(184, 128);
			this.ControlBox = false;
			this.Controls.Add(this.lblTimer);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnStop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(180, 120);
			this.Name = "frmTimerDisplay";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(this.frmTimerDisplay_Closed);
			this.Resize += new System.EventHandler(this.frmTimerDisplay_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			//Show main form.
			m_instance.Show();
			m_instance.SetMainContextMenu();
			m_instance.Activate();
		}

		public void SetMinutes(int min)
		{
			this.m_minutes = min;
			this.Text = String.Format("{0} minute(s) countdown", min);
		}

		public void SetFontColor(Color clr)
		{
			this.lblTimer.ForeColor = clr;
			this.btnStop.ForeColor = clr;
			this.btnReset.ForeColor = clr;
			this.m_fontColor = clr;
		}

		public void SetBackColor(Color clr)
		{
			this.lblTimer.BackColor = clr;
			// The label takes any colour. The form background only takes known colours and
			// otherwise falls back to the system control colour.
			if(clr.IsKnownColor)
			{
				this.BackColor = clr;
			}else{
			
				this.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}

		public void SetBlinkColor(Color clr)
		{
			m_highlightColor = clr;
		}

		public void SetAlwaysOnTop(bool value)
		{
			this.TopMost = value;
		}

		public void ResetLocationAndSize()
		{
			this.WindowState = FormWindowState.Normal;
			this.Location = new Point(0,0);
			// The aspect-ratio lock in the Resize handler would change the reset height, so it is
			// off while the client size is set.
			bool isResizable = this.m_isResizable;
			this.m_isResizable = false;
			this.ClientSize = new Size(184,128);
			this.m_isResizable = isResizable;
		}

		public bool GetAlwaysOnTop()
		{
			return this.TopMost;
		}

		public ContextMenu GetTimerContext()
		{
			return ctxMenuTimer;
		}

		public void StartCount()
		{
			// Seconds restart at 0, so the first tick moves, for example, 5:00 to 4:59.
			lblTimer.Text = m_minutes + ":" + "00";
			m_seconds = 0;
			this.tmrSeconds.Enabled = true;
		}

		private void frmTimerDisplay_Closed(object sender, System.EventArgs e)
		{
			//Disable timer.
			this.tmrSeconds.Enabled = false;
			this.lblTimer.ForeColor = Color.Black;
			this.Hide();
			this.m_instance.Show();
		}

		private void tmrSeconds_Tick(object sender, System.EventArgs e)
		{
			// At 0:00 each tick flips the label colour. Each colour therefore shows for one
			// second, and the minutes never go below zero.
			if(m_seconds == 0 && m_minutes == 0)
			{
				//Time is up! Blink the timer.
				if(lblTimer.ForeColor == m_fontColor)
				{
					lblTimer.ForeColor = m_highlightColor;
				}else{

					lblTimer.ForeColor = m_fontColor;
				}
			}else{

				// Borrowing a minute at zero seconds: 2:00 becomes 1:59, while 1:05 becomes 1:04.
				if(m_seconds == 0)
				{
					m_minutes -= 1;
					m_seconds = 59;
				}else{

					m_seconds -= 1;
				}
			}

			string padded = "";

			// Only the seconds are padded, so 3 minutes 7 seconds shows as 3:07 and 12 minutes
			// stays 12:00.
			if(m_seconds < 10)
			{
				padded = "0";
			}

			lblTimer.Text = m_minutes + ":" + padded + m_seconds;
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			// Restores the font colour in case the blink left the label in the highlight colour.
			lblTimer.ForeColor = m_fontColor;
			SetMinutes(m_instance.GetStartMinutes());
			StartCount();
		}

		private void lblTimer_DoubleClick(object sender, System.EventArgs e)
		{
			// Going borderless also turns off the aspect-ratio lock in the Resize handler. The
			// sizable tool window turns it back on.
			if(this.FormBorderStyle != FormBorderStyle.None)
			{
				this.m_isResizable = false;
				this.FormBorderStyle = FormBorderStyle.None;
			}else{

				this.m_isResizable = true;
				this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			}
		}

		private void frmTimerDisplay_Resize(object sender, System.EventArgs e)
		{
			if(m_isResizable == true)
			{
				int width;
				float ratio;
				int result;

				width = this.Size.Width;
				ratio = 1.5f;
				// Keeps the window at a 3:2 shape: a width of 300 gives a height of 200. A width
				// of 185 gives 123.33, floored to 123.
				result = (int)Math.Floor(width / ratio);

				this.Size = new Size(width, result);

				this.SetTimerFontSize();
			}
		}

		public void SetSizable()
		{
			this.m_isResizable = true;

		}

		public void SetTimerFontSize()
		{
			int width;
			float currentRatio;
			Font newFont;

			width = this.Size.Width;
			// The font is 28pt at a width of 150. A width of 300 doubles it to 56pt, and 75 halves
			// it to 14pt.
			currentRatio = width / 150f;

			newFont = new Font("Verdana", 28f * currentRatio);

			Font oldFont = this.lblTimer.Font;
			this.lblTimer.Font = newFont;
			// The label keeps its font when the new one is equal; the one it doesn't hold is released.
			(this.lblTimer.Font == oldFont ? newFont : oldFont).Dispose();

		}

		private void mniReset_Click(object sender, System.EventArgs e)
		{
			// This reuses the button handler with null EventArgs, which that handler never reads.
			btnReset_Click(sender, null);
		}

		private void mniStop_Click(object sender, System.EventArgs e)
		{
			btnStop_Click(sender, null);
		}

		private void menuItemConfirmReset_Click(object sender, System.EventArgs e)
		{
			ResetLocationAndSize();
			this.Activate();
		}
	}
}
