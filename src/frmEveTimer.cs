/*
 * Provides the settings window that chooses a countdown length and three colours, then hands them
 * to a separate frmTimerDisplay window that does the counting. Settings travel through
 * ConfigManager as a positional list of ConfigElement objects: the constructor reads them by index
 * (0–2 colours, 3–6 window positions, 7–8 timer size, 9 always-on-top, 10 systray flag), and the
 * Closing handler writes the same eleven elements in the same order, so the two must change
 * together. Starting a count hides this form, pushes colours and options to the timer window and
 * swaps the tray icon's context menu for the timer's; SetMainContextMenu swaps it back. m_minutes
 * is shared by the radio buttons, the custom text box and the start button.
 */
#region Using directives
using System;
using System.Media;
using UI;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
#endregion

namespace UI
{
	/// <summary>
	/// Eve timer Form, defines the main window
	/// to use the timer
	/// </summary>
	/// 
	public class frmEveTimer : System.Windows.Forms.Form
	{
		#region Data fields
		private System.ComponentModel.IContainer components;		
		/// <summary>
		/// Minutes for the next start: set to 3 or 10 by the radio buttons, and to the typed value
		/// on every edit of the custom box; GetStartMinutes returns it.
		/// </summary>
		private int m_minutes;
		/// <summary>
		/// Created once in the constructor and reused for every start; it stays hidden until
		/// StartTimer shows it.
		/// </summary>
		private frmTimerDisplay m_timerWindow;
		private System.Windows.Forms.ColorDialog cldColorChoice;
		private ConfigManager mAppConfig;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		/// <summary>
		/// Mirrors cbxMinimize and is saved at index 10; OnResize reads the checkbox itself rather
		/// than this field.
		/// </summary>
		private bool m_minimizeSystray = false;
		private System.Windows.Forms.TabPage tbpOptions;
		private System.Windows.Forms.GroupBox gbxOptions;
		private System.Windows.Forms.CheckBox cbxMinimize;
		private System.Windows.Forms.CheckBox cbxAlwaysOnTop;
		private System.Windows.Forms.TabPage tbpColors;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel pnlHighlightFont;		
		private System.Windows.Forms.Panel pnlFonts;
		private System.Windows.Forms.Panel pnlBackground;
		private System.Windows.Forms.Button btnHighlightFont;
		private System.Windows.Forms.Button btnFontsColors;
		private System.Windows.Forms.Button btnBackgroundColor;
		private System.Windows.Forms.TabPage tbpTimer;		
		private System.Windows.Forms.Button btnStartStop;
		private System.Windows.Forms.GroupBox gbxTimerBox;
		private System.Windows.Forms.Label lblMinutes;
		private System.Windows.Forms.TextBox tbxTimer;
		private System.Windows.Forms.RadioButton rdbCustomized;
		private System.Windows.Forms.RadioButton rdbCriminal;
		private System.Windows.Forms.RadioButton rdbAggroTimer;
		private System.Windows.Forms.TabControl tclLayout;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem mniAggroTimer;
		private System.Windows.Forms.MenuItem mniCriminal;
		private System.Windows.Forms.MenuItem mniStart;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mniMinimize;
		private System.Windows.Forms.MenuItem mniMaximize;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mniExit;
		private System.Windows.Forms.ContextMenu ctxMenuMain;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Button btnResetSettings;
		private System.Windows.Forms.Button btnClearColor;
		/// <summary>
		/// True while the timer's context menu is on the tray icon, so a tray double-click does not
		/// reopen this form during a count; SetMainContextMenu clears it.
		/// </summary>
		private bool m_disableNotifyClickEvent = false;

		// The colors that are going to be used by the timer
		public Color m_fontColor = Color.Black;
		/// <summary>
		/// Stays Empty until the user picks a background; StartTimer passes it to the timer window
		/// unchanged.
		/// </summary>
		public Color m_backColor = Color.Empty;
		public Color m_blinkColor = Color.Red;		
		/// <summary>
		/// Mirrors cbxAlwaysOnTop, is saved at index 9 and is read only when a count starts.
		/// </summary>
		private bool m_TimerAlwaysOnTop = true;
		#endregion

		#region EveTimer's constructor
		/// <summary>
		/// Eve Timer constructor. Initialize windows components
		/// by calling <see cref="InitializeComponent"/>
		/// </summary>
		public frmEveTimer()
		{
			// Must run first, because every control used below is created there.
			InitializeComponent();			
			// The designer already checks rdbAggroTimer, so setting Checked to true again changes
			// nothing and raises no CheckedChanged; the matching 3 minutes must therefore be set
			// here by hand.
			m_minutes = 3;
						
			// initialize the radio buttons
			rdbAggroTimer.Checked = true;
            
			// turn the textbox off for now
			tbxTimer.Enabled = false;
			lblMinutes.Enabled = false;
						
			// load the configuration file
			mAppConfig = new ConfigManager( "config.xml", "Fullscreen Countdown" );
			// LoadConfiguration has to run before GetConfig; the list may still be null, which
			// every block below tests.
			mAppConfig.LoadConfiguration();
            // get the array list
			ArrayList configElements = mAppConfig.GetConfig();
			
			// Each group is read only when the list is long enough to hold its indices, so a
			// shorter list leaves the later groups at their defaults.
			if (configElements != null)
			{
				// a node should always have a name and value
				if ( configElements.Count > 2 )
				{
					// we have a font color saved
					string strFont	 = ((ConfigElement) configElements[0]).GetNodeValue();
					string strBack	 = ((ConfigElement) configElements[1]).GetNodeValue();
					string strBlink	 = ((ConfigElement) configElements[2]).GetNodeValue();
					
					// FromName gives a colour that is not a known colour when the name is not one,
					// which is what sends the code below to the hex parse.
					Color fontColor    = Color.FromName(strFont);
					Color backColor    = Color.FromName(strBack);
					Color blinkColor   = Color.FromName(strBlink);
					
					// Colours are saved by Color.Name. A known colour round-trips by name, while
					// any other colour's name is its ARGB value in hex. For example "ff336699"
					// parses in base 16 to the negative int 0xFF336699, which FromArgb turns back
					// into an opaque colour. The empty default background is saved as "0" and comes
					// back empty.
					if (fontColor.IsKnownColor == false)
					{
						fontColor = Color.FromArgb(Convert.ToInt32(strFont, 16));
					}
					
					if (backColor.IsKnownColor == false)
					{
						backColor = strBack == Color.Empty.Name ? Color.Empty : Color.FromArgb(Convert.ToInt32(strBack, 16));
					}
					
					if (blinkColor.IsKnownColor == false)
					{
						blinkColor = Color.FromArgb(Convert.ToInt32(strBlink, 16));
					}

                    this.m_backColor    = backColor;
                    this.m_blinkColor   = blinkColor;
                    this.m_fontColor    = fontColor;

					// The swatches on the Colors tab show the loaded colours so they match what
					// the next start will use.
					this.pnlBackground.BackColor	= this.m_backColor;
					this.pnlFonts.BackColor			= this.m_fontColor;					
					this.pnlHighlightFont.BackColor	= this.m_blinkColor;					
				}
			}			

			// create the window for the timer
			this.m_timerWindow = new frmTimerDisplay(this);
			
			// The timer window stays hidden until StartTimer shows it.
			this.m_timerWindow.Hide();

			if (configElements != null)
			{
				// More than six elements means indices 3 to 6 exist.
				if ( configElements.Count > 6 )
				{
					try 
					{
						// All four values are converted before any location is assigned, so a bad
						// value leaves both windows on the centred fallback and never
						// half-applied.
						int MainX		= Convert.ToInt32( ((ConfigElement) configElements[3]).GetNodeValue() );
						int MainY		= Convert.ToInt32( ((ConfigElement) configElements[4]).GetNodeValue() );
						int TimerX		= Convert.ToInt32( ((ConfigElement) configElements[5]).GetNodeValue() );
						int TimerY		= Convert.ToInt32( ((ConfigElement) configElements[6]).GetNodeValue() );						
						
						this.StartPosition = FormStartPosition.Manual;
						this.Location = new System.Drawing.Point(MainX, MainY);

						this.m_timerWindow.StartPosition = FormStartPosition.Manual;						
						this.m_timerWindow.Location = new System.Drawing.Point(TimerX, TimerY);						
					}
					catch
					{											
						this.StartPosition = FormStartPosition.CenterScreen;
						this.m_timerWindow.StartPosition = FormStartPosition.CenterParent;						
					}
				}
			}

			if (configElements != null)
			{
				if ( configElements.Count > 8 )
				{
					// More than eight elements means indices 7 and 8, the saved timer width and
					// height, exist.
					int TimerWidth	= Convert.ToInt32( ((ConfigElement) configElements[7]).GetNodeValue() );
					int TimerHeight	= Convert.ToInt32( ((ConfigElement) configElements[8]).GetNodeValue() );
					
					this.m_timerWindow.Size = new System.Drawing.Size(TimerWidth, TimerHeight);
				}
			}

			if (configElements != null)
			{
				if ( configElements.Count > 9 )
				{
					// Convert.ToBoolean accepts the "True" and "False" text that bool.ToString
					// writes when saving.
					this.m_TimerAlwaysOnTop = Convert.ToBoolean( ((ConfigElement) configElements[9]).GetNodeValue() );
					this.cbxAlwaysOnTop.Checked = this.m_TimerAlwaysOnTop;					
				}
			}

			if (configElements != null)
			{
				if ( configElements.Count > 10 )
				{
					this.m_minimizeSystray = Convert.ToBoolean( ((ConfigElement) configElements[10]).GetNodeValue() );
					this.cbxMinimize.Checked = this.m_minimizeSystray;
				}
			}
			
			// The tray starts with this form's menu; StartTimer replaces it while a count runs.
			this.notifyIcon.ContextMenu = this.ctxMenuMain;
		}
		#endregion

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose; base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Windows Form Designer generated code		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEveTimer));
			this.cldColorChoice = new System.Windows.Forms.ColorDialog();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.tbpOptions = new System.Windows.Forms.TabPage();
			this.gbxOptions = new System.Windows.Forms.GroupBox();
			this.btnResetSettings = new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.cbxMinimize = new System.Windows.Forms.CheckBox();
			this.cbxAlwaysOnTop = new System.Windows.Forms.CheckBox();
			this.tbpColors = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnClearColor = new System.Windows.Forms.Button();
			this.pnlHighlightFont = new System.Windows.Forms.Panel();
			this.pnlFonts = new System.Windows.Forms.Panel();
			this.pnlBackground = new System.Windows.Forms.Panel();
			this.btnHighlightFont = new System.Windows.Forms.Button();
			this.btnFontsColors = new System.Windows.Forms.Button();
			this.btnBackgroundColor = new System.Windows.Forms.Button();
			this.tbpTimer = new System.Windows.Forms.TabPage();
			this.btnStartStop = new System.Windows.Forms.Button();
			this.gbxTimerBox = new System.Windows.Forms.GroupBox();
			this.lblMinutes = new System.Windows.Forms.Label();
			this.tbxTimer = new System.Windows.Forms.TextBox();
			this.rdbCustomized = new System.Windows.Forms.RadioButton();
			this.rdbCriminal = new System.Windows.Forms.RadioButton();
			this.rdbAggroTimer = new System.Windows.Forms.RadioButton();
			this.tclLayout = new System.Windows.Forms.TabControl();
			this.mniAggroTimer = new System.Windows.Forms.MenuItem();
			this.mniCriminal = new System.Windows.Forms.MenuItem();
			this.mniStart = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mniMinimize = new System.Windows.Forms.MenuItem();
			this.mniMaximize = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mniExit = new System.Windows.Forms.MenuItem();
			this.ctxMenuMain = new System.Windows.Forms.ContextMenu();
			this.tbpOptions.SuspendLayout();
			this.gbxOptions.SuspendLayout();
			this.tbpColors.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tbpTimer.SuspendLayout();
			this.gbxTimerBox.SuspendLayout();
			this.tclLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// cldColorChoice
			// 
			this.cldColorChoice.AllowFullOpen = false;
			this.cldColorChoice.SolidColorOnly = true;
			// 
			// notifyIcon
			// 
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "Fullscreen Countdown";
			this.notifyIcon.Visible = true;
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			// 
			// tbpOptions
			// 
			this.tbpOptions.Controls.Add(this.gbxOptions);
			this.tbpOptions.Location = new System.Drawing.Point(4, 22);
			this.tbpOptions.Name = "tbpOptions";
			this.tbpOptions.Size = new System.Drawing.Size(291, 181);
			this.tbpOptions.TabIndex = 2;
			this.tbpOptions.Text = "Options";
			// 
			// gbxOptions
			// 
			this.gbxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbxOptions.Controls.Add(this.btnResetSettings);
			this.gbxOptions.Controls.Add(this.linkLabel1);
			this.gbxOptions.Controls.Add(this.label1);
			this.gbxOptions.Controls.Add(this.cbxMinimize);
			this.gbxOptions.Controls.Add(this.cbxAlwaysOnTop);
			this.gbxOptions.Location = new System.Drawing.Point(8, 8);
			this.gbxOptions.Name = "gbxOptions";
			this.gbxOptions.Size = new System.Drawing.Size(275, 165);
			this.gbxOptions.TabIndex = 0;
			this.gbxOptions.TabStop = false;
			this.gbxOptions.Text = "Miscelleanous";
			// 
			// btnResetSettings
			// 
			this.btnResetSettings.Location = new System.Drawing.Point(65, 86);
			this.btnResetSettings.Name = "btnResetSettings";
			this.btnResetSettings.Size = new System.Drawing.Size(145, 23);
			this.btnResetSettings.TabIndex = 4;
			this.btnResetSettings.Text = "Reset positions/sizes";
			this.btnResetSettings.UseVisualStyleBackColor = true;
			this.btnResetSettings.Click += new System.EventHandler(this.btnResetSettings_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(13, 137);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(248, 13);
			this.linkLabel1.TabIndex = 3;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://countdown.example/";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 115);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(179, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Contact : author@countdown.example";
			// 
			// cbxMinimize
			// 
			this.cbxMinimize.Location = new System.Drawing.Point(16, 56);
			this.cbxMinimize.Name = "cbxMinimize";
			this.cbxMinimize.Size = new System.Drawing.Size(160, 24);
			this.cbxMinimize.TabIndex = 1;
			this.cbxMinimize.Text = "Minimize in the systray";
			this.cbxMinimize.CheckedChanged += new System.EventHandler(this.cbxMinimize_CheckedChanged);
			// 
			// cbxAlwaysOnTop
			// 
			this.cbxAlwaysOnTop.Checked = true;
			this.cbxAlwaysOnTop.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxAlwaysOnTop.Location = new System.Drawing.Point(16, 24);
			this.cbxAlwaysOnTop.Name = "cbxAlwaysOnTop";
			this.cbxAlwaysOnTop.Size = new System.Drawing.Size(144, 24);
			this.cbxAlwaysOnTop.TabIndex = 0;
			this.cbxAlwaysOnTop.Text = "Timer always on top";
			this.cbxAlwaysOnTop.CheckedChanged += new System.EventHandler(this.cbxAlwaysOnTop_CheckedChanged);
			// 
			// tbpColors
			// 
			this.tbpColors.Controls.Add(this.groupBox1);
			this.tbpColors.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbpColors.Location = new System.Drawing.Point(4, 22);
			this.tbpColors.Name = "tbpColors";
			this.tbpColors.Size = new System.Drawing.Size(291, 181);
			this.tbpColors.TabIndex = 1;
			this.tbpColors.Text = "Colors";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.btnClearColor);
			this.groupBox1.Controls.Add(this.pnlHighlightFont);
			this.groupBox1.Controls.Add(this.pnlFonts);
			this.groupBox1.Controls.Add(this.pnlBackground);
			this.groupBox1.Controls.Add(this.btnHighlightFont);
			this.groupBox1.Controls.Add(this.btnFontsColors);
			this.groupBox1.Controls.Add(this.btnBackgroundColor);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(275, 165);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Colors";
			// 
			// btnClearColor
			// 
			this.btnClearColor.Location = new System.Drawing.Point(214, 24);
			this.btnClearColor.Name = "btnClearColor";
			this.btnClearColor.Size = new System.Drawing.Size(52, 23);
			this.btnClearColor.TabIndex = 9;
			this.btnClearColor.Text = "Clear";
			this.btnClearColor.Click += new System.EventHandler(this.btnClearColor_Click);
			// 
			// pnlHighlightFont
			// 
			this.pnlHighlightFont.BackColor = System.Drawing.Color.Red;
			this.pnlHighlightFont.Location = new System.Drawing.Point(16, 120);
			this.pnlHighlightFont.Name = "pnlHighlightFont";
			this.pnlHighlightFont.Size = new System.Drawing.Size(24, 24);
			this.pnlHighlightFont.TabIndex = 8;
			// 
			// pnlFonts
			// 
			this.pnlFonts.BackColor = System.Drawing.Color.Black;
			this.pnlFonts.Location = new System.Drawing.Point(16, 72);
			this.pnlFonts.Name = "pnlFonts";
			this.pnlFonts.Size = new System.Drawing.Size(24, 24);
			this.pnlFonts.TabIndex = 7;
			// 
			// pnlBackground
			// 
			this.pnlBackground.BackColor = System.Drawing.SystemColors.Control;
			this.pnlBackground.Location = new System.Drawing.Point(16, 24);
			this.pnlBackground.Name = "pnlBackground";
			this.pnlBackground.Size = new System.Drawing.Size(24, 24);
			this.pnlBackground.TabIndex = 6;
			// 
			// btnHighlightFont
			// 
			this.btnHighlightFont.Location = new System.Drawing.Point(69, 120);
			this.btnHighlightFont.Name = "btnHighlightFont";
			this.btnHighlightFont.Size = new System.Drawing.Size(136, 23);
			this.btnHighlightFont.TabIndex = 4;
			this.btnHighlightFont.Text = "Highlight font";
			this.btnHighlightFont.Click += new System.EventHandler(this.btnHighlightFont_Click);
			// 
			// btnFontsColors
			// 
			this.btnFontsColors.Location = new System.Drawing.Point(69, 72);
			this.btnFontsColors.Name = "btnFontsColors";
			this.btnFontsColors.Size = new System.Drawing.Size(136, 23);
			this.btnFontsColors.TabIndex = 1;
			this.btnFontsColors.Text = "Fonts";
			this.btnFontsColors.Click += new System.EventHandler(this.btnFontsColord_Click);
			// 
			// btnBackgroundColor
			// 
			this.btnBackgroundColor.Location = new System.Drawing.Point(69, 24);
			this.btnBackgroundColor.Name = "btnBackgroundColor";
			this.btnBackgroundColor.Size = new System.Drawing.Size(136, 23);
			this.btnBackgroundColor.TabIndex = 0;
			this.btnBackgroundColor.Text = "Background";
			this.btnBackgroundColor.Click += new System.EventHandler(this.btnBackgroundColor_Click);
			// 
			// tbpTimer
			// 
			this.tbpTimer.Controls.Add(this.btnStartStop);
			this.tbpTimer.Controls.Add(this.gbxTimerBox);
			this.tbpTimer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbpTimer.Location = new System.Drawing.Point(4, 22);
			this.tbpTimer.Name = "tbpTimer";
			this.tbpTimer.Size = new System.Drawing.Size(291, 181);
			this.tbpTimer.TabIndex = 0;
			this.tbpTimer.Text = "Timer";
			// 
			// btnStartStop
			// 
			this.btnStartStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStartStop.Location = new System.Drawing.Point(97, 149);
			this.btnStartStop.Name = "btnStartStop";
			this.btnStartStop.Size = new System.Drawing.Size(96, 24);
			this.btnStartStop.TabIndex = 1;
			this.btnStartStop.Text = "Start";
			this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
			// 
			// gbxTimerBox
			// 
			this.gbxTimerBox.Controls.Add(this.lblMinutes);
			this.gbxTimerBox.Controls.Add(this.tbxTimer);
			this.gbxTimerBox.Controls.Add(this.rdbCustomized);
			this.gbxTimerBox.Controls.Add(this.rdbCriminal);
			this.gbxTimerBox.Controls.Add(this.rdbAggroTimer);
			this.gbxTimerBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbxTimerBox.Location = new System.Drawing.Point(4, 8);
			this.gbxTimerBox.Name = "gbxTimerBox";
			this.gbxTimerBox.Size = new System.Drawing.Size(279, 135);
			this.gbxTimerBox.TabIndex = 0;
			this.gbxTimerBox.TabStop = false;
			this.gbxTimerBox.Text = "Timer choice";
			// 
			// lblMinutes
			// 
			this.lblMinutes.Enabled = false;
			this.lblMinutes.Location = new System.Drawing.Point(80, 99);
			this.lblMinutes.Name = "lblMinutes";
			this.lblMinutes.Size = new System.Drawing.Size(128, 19);
			this.lblMinutes.TabIndex = 4;
			this.lblMinutes.Text = "Minutes (max 999)";
			// 
			// tbxTimer
			// 
			this.tbxTimer.Enabled = false;
			this.tbxTimer.Location = new System.Drawing.Point(32, 96);
			this.tbxTimer.MaxLength = 3;
			this.tbxTimer.Name = "tbxTimer";
			this.tbxTimer.Size = new System.Drawing.Size(40, 21);
			this.tbxTimer.TabIndex = 3;
			this.tbxTimer.Text = "180";
			this.tbxTimer.TextChanged += new System.EventHandler(this.tbxTimer_TextChanged);
			// 
			// rdbCustomized
			// 
			this.rdbCustomized.Location = new System.Drawing.Point(16, 72);
			this.rdbCustomized.Name = "rdbCustomized";
			this.rdbCustomized.Size = new System.Drawing.Size(104, 24);
			this.rdbCustomized.TabIndex = 2;
			this.rdbCustomized.Text = "Customized";
			this.rdbCustomized.CheckedChanged += new System.EventHandler(this.TimerChoiceCheckedChanged);
			// 
			// rdbCriminal
			// 
			this.rdbCriminal.Location = new System.Drawing.Point(16, 48);
			this.rdbCriminal.Name = "rdbCriminal";
			this.rdbCriminal.Size = new System.Drawing.Size(192, 24);
			this.rdbCriminal.TabIndex = 1;
			this.rdbCriminal.Text = "10 Minutes";
			this.rdbCriminal.CheckedChanged += new System.EventHandler(this.TimerChoiceCheckedChanged);
			// 
			// rdbAggroTimer
			// 
			this.rdbAggroTimer.Checked = true;
			this.rdbAggroTimer.Location = new System.Drawing.Point(16, 24);
			this.rdbAggroTimer.Name = "rdbAggroTimer";
			this.rdbAggroTimer.Size = new System.Drawing.Size(168, 24);
			this.rdbAggroTimer.TabIndex = 0;
			this.rdbAggroTimer.TabStop = true;
			this.rdbAggroTimer.Text = "3 Minutes";
			this.rdbAggroTimer.CheckedChanged += new System.EventHandler(this.TimerChoiceCheckedChanged);
			// 
			// tclLayout
			// 
			this.tclLayout.Controls.Add(this.tbpTimer);
			this.tclLayout.Controls.Add(this.tbpColors);
			this.tclLayout.Controls.Add(this.tbpOptions);
			this.tclLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tclLayout.Location = new System.Drawing.Point(0, 0);
			this.tclLayout.Name = "tclLayout";
			this.tclLayout.SelectedIndex = 0;
			this.tclLayout.Size = new System.Drawing.Size(299, 207);
			this.tclLayout.TabIndex = 7;
			// 
			// mniAggroTimer
			// 
			this.mniAggroTimer.Index = 0;
			this.mniAggroTimer.Text = "3 Minutes";
			this.mniAggroTimer.Click += new System.EventHandler(this.mniAggroTimer_Click);
			// 
			// mniCriminal
			// 
			this.mniCriminal.Index = 1;
			this.mniCriminal.Text = "10 minutes";
			this.mniCriminal.Click += new System.EventHandler(this.mniCriminal_Click);
			// 
			// mniStart
			// 
			this.mniStart.Index = 0;
			this.mniStart.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mniAggroTimer,
				this.mniCriminal});
			this.mniStart.Text = "Start";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// mniMinimize
			// 
			this.mniMinimize.Index = 2;
			this.mniMinimize.Text = "Minimize";
			this.mniMinimize.Click += new System.EventHandler(this.mniMinimize_Click);
			// 
			// mniMaximize
			// 
			this.mniMaximize.Index = 3;
			this.mniMaximize.Text = "Maximize";
			this.mniMaximize.Click += new System.EventHandler(this.mniMaximize_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// mniExit
			// 
			this.mniExit.Index = 5;
			this.mniExit.Text = "Exit";
			this.mniExit.Click += new System.EventHandler(this.mniExit_Click);
			// 
			// ctxMenuMain
			// 
			this.ctxMenuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mniStart,
				this.menuItem2,
				this.mniMinimize,
				this.mniMaximize,
				this.menuItem5,
				this.mniExit
			});
			// 
			// frmEveTimer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(299, 207);
			this.Controls.Add(this.tclLayout);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(254, 230);
			this.Name = "frmEveTimer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Fullscreen Countdown";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEveTimer_Closing);
			this.tbpOptions.ResumeLayout(false);
			this.gbxOptions.ResumeLayout(false);
			this.gbxOptions.PerformLayout();
			this.tbpColors.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tbpTimer.ResumeLayout(false);
			this.gbxTimerBox.ResumeLayout(false);
			this.gbxTimerBox.PerformLayout();
			this.tclLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion		

		#region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[ STAThread ]
		static void Main()
		{
			// The message loop runs until this form closes or Application.Exit is called.
			Application.Run( new frmEveTimer() );
		}
		#endregion

		#region Event-handlers
		/// <summary>
		/// This function is just here to decide what radio button to use and decides
		/// when the timer's start/stop button should be enabled or disabled, depending
		/// wether the minutes has been set to a value in the radio button text box.
		/// </summary>
		private void TimerChoiceCheckedChanged(object sender, System.EventArgs e)
		{
			// This handler is wired to all three radio buttons, so one switch calls it twice (for
			// the button that loses the check and the one that gains it); both calls end in the
			// same state.
			if ( rdbAggroTimer.Checked )
			{
				m_minutes = 3;
			}

			if ( rdbCriminal.Checked )
			{
				m_minutes = 10;
			}

			// The custom box is usable only while Customized is checked.
			if ( rdbCustomized.Checked )
			{
				tbxTimer.Enabled = true;
				lblMinutes.Enabled = true;
			}
			else 
			{
				tbxTimer.Enabled = false;
				lblMinutes.Enabled = false;
			}

			// Start is disabled only for Customized with an empty box; switching from that state
			// back to "3 Minutes" re-enables it.
			if ( tbxTimer.Text == String.Empty && tbxTimer.Enabled == true )
			{
				btnStartStop.Enabled = false;
			}
			else
			{
				btnStartStop.Enabled = true;
			}
		}	
	
		/// <summary>
		/// The only button in the UI, after the specific start-time has
		/// been set by the user.
		/// </summary>
		private void btnStartStop_Click(object sender, System.EventArgs e)
		{
			if ( rdbCustomized.Checked ) 
			{
				// Re-read here because m_minutes may still hold 3 or 10 from the other buttons;
				// tbxTimer_TextChanged clears text that does not convert, and Start is disabled
				// while the box is empty.
				m_minutes = int.Parse( tbxTimer.Text );
			}

			// start the timer
			this.StartTimer( this.m_minutes );
		}

		/// <summary>
		/// Starts the timer for eve
		/// </summary>
		/// <param name="minutes">
		/// How many minutes should the timer start at
		/// </param>
		private void StartTimer(int minutes)
		{
			// this is called when the statd timer button is pressed, so hide it
			this.Hide();
						
			// Colours are pushed on every start, so changes made on the Colors tab since the last
			// count take effect.
			this.m_timerWindow.SetBackColor(this.m_backColor);
			this.m_timerWindow.SetFontColor(this.m_fontColor);
			this.m_timerWindow.SetBlinkColor(this.m_blinkColor);
			this.m_timerWindow.Show();

			// ...and let things overlap
			this.m_timerWindow.SetAlwaysOnTop( this.m_TimerAlwaysOnTop );

			// make sure the timer knows how many minutes it's talking about
			this.m_timerWindow.SetMinutes(minutes);

			// start timing!
			this.m_timerWindow.StartCount();
			// Sizing calls come after StartCount in the order the timer window is given them here.
			this.m_timerWindow.SetSizable();
			this.m_timerWindow.SetTimerFontSize();

			// set the systray context menu to the timer context menu
			this.notifyIcon.ContextMenu = this.m_timerWindow.GetTimerContext();
			// Pairs with the menu swap above; SetMainContextMenu undoes both.
			this.m_disableNotifyClickEvent = true;
		}

		/// <summary>
		/// This event keeps track of the date the user inputs in the
		/// custom text box, and prevents it from getting too high.
		/// </summary>
		private void tbxTimer_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				// Each keystroke updates m_minutes: typing 1, 2, 0 gives 1, then 12, then 120.
				// Text such as "1a" throws, and Clear empties the box; that raises TextChanged
				// once more, the empty text throws again, and clearing an already empty box raises
				// nothing further, so m_minutes keeps its last good value.
				m_minutes = Convert.ToInt32( tbxTimer.Text );
			}
			catch 
			{
				tbxTimer.Clear();
			}
			
			if ( tbxTimer.Text == String.Empty )
			{
				btnStartStop.Enabled = false;
			}
			else
			{
				btnStartStop.Enabled = true;
			}
		}

		/// <summary>
		/// This event decides what color the user has chosen for the timer
		/// </summary>
		private void btnFontsColord_Click(object sender, System.EventArgs e)
		{
			// The three colour buttons share one dialog, so it opens on whichever colour was last
			// chosen; Cancel leaves everything unchanged.
			if ( cldColorChoice.ShowDialog() == DialogResult.OK )
			{
				this.pnlFonts.BackColor = cldColorChoice.Color;
				this.m_fontColor = cldColorChoice.Color;
			}
		}

		/// <summary>
		/// This event decides what color the user has chosen for the timer
		/// </summary>
		private void btnBackgroundColor_Click(object sender, System.EventArgs e)
		{
			// Same pattern as the font colour, feeding m_backColor and its swatch.
			if ( cldColorChoice.ShowDialog() == DialogResult.OK )
			{
				this.pnlBackground.BackColor = cldColorChoice.Color;
				this.m_backColor = cldColorChoice.Color;
			}
		}

		/// <summary>
		/// This event decides what color the user has chosen for the highlight
		/// of the timer
		/// </summary>
		private void btnHighlightFont_Click(object sender, System.EventArgs e)
		{
			// Same pattern, feeding the blink colour that StartTimer passes to the timer window.
			if ( cldColorChoice.ShowDialog() == DialogResult.OK )
			{
				this.pnlHighlightFont.BackColor = cldColorChoice.Color;
				this.m_blinkColor = cldColorChoice.Color;
			}
		}

		/// <summary>
		/// This event happens before the program is closed. It saves things
		/// like window position, colours, etc to the config file
		/// </summary>
		private void frmEveTimer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Color.Name gives a known colour's name or the ARGB hex, which the constructor parses
			// back.
			ConfigElement colorElementFont	= new ConfigElement( "FontColor", m_fontColor.Name );
			ConfigElement colorElementBack	= new ConfigElement( "BackColor", m_backColor.Name );
			ConfigElement colorElementBlink	= new ConfigElement( "BlinkColor", m_blinkColor.Name );

			// A minimized window's location is off screen, so its normal location is saved then.
			Point mainLocation				= this.WindowState == FormWindowState.Normal ? this.Location : this.RestoreBounds.Location;
			ConfigElement mainX				= new ConfigElement( "MainX", mainLocation.X.ToString() );
			ConfigElement mainY				= new ConfigElement( "MainY", mainLocation.Y.ToString() );
			// The timer window's location and size are saved even when no count ran this session,
			// in which case they are the values set by the constructor.
			ConfigElement timerX			= new ConfigElement( "TimerX", this.m_timerWindow.Location.X.ToString() );
			ConfigElement timerY			= new ConfigElement( "TimerY", this.m_timerWindow.Location.Y.ToString() );
			ConfigElement timerWidth		= new ConfigElement( "TimerWidth", this.m_timerWindow.Size.Width.ToString() );
			ConfigElement timerHeight		= new ConfigElement( "TimerHeight", this.m_timerWindow.Size.Height.ToString() );
			ConfigElement timerAlwaysOnTop	= new ConfigElement( "AlwaysOnTop", this.m_TimerAlwaysOnTop.ToString() );
			ConfigElement minimizeSysTray	= new ConfigElement( "MinimizeSystray", this.m_minimizeSystray.ToString() );
			
			// The order added here is the index order the constructor reads, so any new setting
			// goes at the end.
			ArrayList elements = new ArrayList();
			elements.Add(colorElementFont);
			elements.Add(colorElementBack);
			elements.Add(colorElementBlink);

			elements.Add(mainX);
			elements.Add(mainY);
			elements.Add(timerX);
			elements.Add(timerY);
			elements.Add(timerWidth);
			elements.Add(timerHeight);
			elements.Add(timerAlwaysOnTop);
			elements.Add(minimizeSysTray);

			// SetConfig replaces the held list before saving; a save failure only shows a message,
			// and closing goes on because e.Cancel is never set.
			mAppConfig.SetConfig( elements );
			
			// save it
			try
			{
				mAppConfig.SaveConfiguration();
			}
			catch (Exception)
			{
				MessageBox.Show("Unable to save the settings", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Functional methods (level 1)
		/// <summary>
		/// Returns the stored minute choice, not the time left on a running count.
		/// </summary>
		public int GetStartMinutes()
		{
			return m_minutes;
		}

		private void cbxMinimize_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only stored and saved; OnResize checks the checkbox directly.
			this.m_minimizeSystray = cbxMinimize.Checked;
		}

		private void cbxAlwaysOnTop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Takes effect the next time StartTimer runs, not on a count already showing.
			this.m_TimerAlwaysOnTop = cbxAlwaysOnTop.Checked;			
		}

		private void notifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			// Ignored while a count runs, so the tray does not bring back the settings form
			// mid-count.
			if (m_disableNotifyClickEvent == false)
			{
				Show();
				WindowState = System.Windows.Forms.FormWindowState.Normal;
			}
		}
		#endregion

		#region Overriden methods
		/// <summary>
		/// Overriden resize method to check wether
		/// the form should be minimized or hidden
		/// It will decide
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e) 
		{
			// Hides only when minimised with the systray option ticked; the tray double-click or
			// the Maximize menu item is then the way back.
			if ( cbxMinimize.Checked == true && WindowState == FormWindowState.Minimized )
			{
				this.Hide();
			}

			base.OnResize (e);
		}
		#endregion

		#region Miscelallanous methods (level 2)
		/// <summary>
		/// system tray's exit function
		/// </summary>
		private void mniExit_Click(object sender, System.EventArgs e)
		{
			// The tray icon is disposed before exit so it leaves the tray; the Closing handler is
			// called directly with null arguments, which it never reads, so the settings are saved
			// here.
			this.notifyIcon.Dispose();
			this.frmEveTimer_Closing(sender, null);
			Application.Exit();			
		}

		/// <summary>
		/// system tray's minimize function
		/// Minimizes the program
		/// </summary>
		private void mniMinimize_Click(object sender, System.EventArgs e)
		{
			// Minimising runs OnResize, which also hides the form when the systray option is
			// ticked.
			this.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// system tray's maximize function
		/// Maximizes the window
		/// </summary>
		private void mniMaximize_Click(object sender, System.EventArgs e)
		{
			// Show is needed because the form may have been hidden by OnResize or StartTimer.
			this.Show();
			this.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// System tray's aggrotimer button
		/// starts the timer
		/// </summary>
		private void mniAggroTimer_Click(object sender, System.EventArgs e)
		{
			// Starts directly with 3 minutes, ignoring the radio buttons and m_minutes.
			this.StartTimer(3);
		}

		/// <summary>
		/// System tray's criminal button
		/// starts the timer
		/// </summary>
		private void mniCriminal_Click(object sender, System.EventArgs e)
		{
			// Starts directly with 10 minutes, ignoring the radio buttons and m_minutes.
			this.StartTimer(10);
		}

		/// <summary>
		/// This function decides witch context menu is showing, the 
		/// main one or the timer one.
		/// </summary>
		public void SetMainContextMenu()
		{
			// Reverses the swap in StartTimer, putting the main menu back and allowing the tray
			// double-click again.
			this.notifyIcon.ContextMenu = this.ctxMenuMain;
			this.m_disableNotifyClickEvent = false;
		}
		#endregion

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try 
			{
				// Hands the label's text to the shell to open; any failure is shown as a message
				// instead of thrown.
				System.Diagnostics.Process.Start(this.linkLabel1.Text);
			}
			catch (Exception) 
			{
				MessageBox.Show("Unable to follow this URL", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnResetSettings_Click(object sender, System.EventArgs e)
		{
			DialogResult dlgResult = MessageBox.Show("Reset settings (positions and colors) ?", 
				"Reset settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (dlgResult == DialogResult.Yes)
			{
				// On Yes, only the timer window is changed here; this form's position and the
				// three colours are left alone.
				this.m_timerWindow.ResetLocationAndSize();
			}
		}

		private void btnClearColor_Click(object sender, System.EventArgs e)
		{
			// SystemColors.Control is a known colour, so it is saved as the name "Control" and
			// FromName restores it directly on the next load.
			this.m_backColor = SystemColors.Control;
			this.pnlBackground.BackColor = SystemColors.Control;
		}
	}
}
