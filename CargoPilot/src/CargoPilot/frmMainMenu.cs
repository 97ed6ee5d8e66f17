/*
 * Runs the main office menu of the game. The constructor shows a disabled full-screen backdrop
 * form, loads the config and sets the office picture, then starts a timer. That timer's single
 * tick does the slow startup work, with status text in label1: it checks the simulator path, loads
 * airports, cargo, aircraft and flight plans, clears old tracker files, loads the player and runs
 * the demo check. Only if the demo and install checks pass are the clickable regions added.
 * Hovering a region changes the caption and background, and clicking it hides this form and shows
 * a form held by Program.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using MsgFile;
using BglAnalyser;
using ZenlavoUtils;
using CPilot;

namespace CargoPilot
{
	/// <summary>
	/// Zusammenfassung für Form1.
	/// </summary>
	public class frmMainMenu : System.Windows.Forms.Form
	{
		/// <summary>
		/// Loads bitmaps by file name from the resource library; showScreen and the backdrop both
		/// depend on it.
		/// </summary>
		private resLoader rcManager;

		// Hintergrundform, auf dem alle anderen Formen hochgeschoben werden
		private System.Windows.Forms.Form frmHintergrund;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Defers the slow loading until the form is on screen; the interval is 1000 ms and the
		/// tick handler turns the timer off at once, so the loading runs a single time.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Caption near the bottom edge naming the hovered region; setLabelVisibility sets it.
		/// </summary>
		private Label label8;
		private Label label7;
		/// <summary>
		/// Handed to CPConstants.loadAptProgress so the airport loading can show its progress here.
		/// </summary>
		private ProgressBar progressBar1;
		/// <summary>
		/// Status line shown only while the startup loading in timer1_Tick runs.
		/// </summary>
		private Label label1;
		/// <summary>
		/// Exit button; the designer creates it disabled, and only the end of timer1_Tick, or its
		/// early return after the path error, enables it.
		/// </summary>
		private Button button5;
		/// <summary>
		/// Transparent overlay covering the whole 1024x768 client area; it has no regions until
		/// activateMenu adds them.
		/// </summary>
		private ClickArea clickArea1;

		public frmMainMenu()
		{
			//Initialize globals
			rcManager    = new resLoader("CPResources.dll");

			System.Drawing.Rectangle border      =
				new Rectangle(0,0,1024,768);

			// Backdrop form that hides the desktop behind this menu; it is stretched from the same
			// background bitmap.
			frmHintergrund = new Form();
			frmHintergrund.DesktopBounds = border;
			frmHintergrund.WindowState = FormWindowState.Maximized;
			frmHintergrund.FormBorderStyle = FormBorderStyle.None;
			frmHintergrund.BackgroundImageLayout = ImageLayout.Stretch;
			frmHintergrund.BackgroundImage =  rcManager.LoadImage("background.bmp");
			frmHintergrund.Show();
			// Disabling it after Show keeps it visible but stops it from taking clicks or focus.
			frmHintergrund.Enabled = false;

			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			//Initialize globals
			rcManager    = new resLoader("CPResources.dll");

			// Load player settings
			CPConfig.load();
			// The posh factor picks one of four image sets in showScreen; any value other than 2,
			// 3 or 4 falls back to set 1.
			CPPlayer.officePoshFactor = CPConfig.lastOfficePoshFactor;

			// Index -1 matches no screen case, so the default branch loads the whole-office image,
			// for example main3all.bmp when the posh factor is 3.
			this.showScreen(-1,CPPlayer.officePoshFactor);

			button5.Text = MsgMgr.getMsg("Buttons_Exit");
			label7.Text =  MsgMgr.getMsg("frmMain_mainMenu");

			// Starting the timer as the last step lets the constructor return and the form paint
			// before the loading begins.
			timer1.Enabled = true;

		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Turning the timer off first keeps the loading from starting again while the message
			// boxes below run their own modal message loops.
			timer1.Enabled = false;

			label1.Text    = MsgMgr.getMsg("frmMain_label1_LoadingSettings");
			label1.Visible = true;
			// Refresh repaints at once, because the UI thread stays busy loading and would not
			// paint the new text otherwise.
			label1.Refresh();

			//Apply all settings from new profile.
			CPConfig.apply();

			//Verify that FS Executable can be located
			if(!File.Exists(FileMgr.getFilename(FileMgr.FileType.FSExe)))
			{
				label1.Visible = false;
				label1.Refresh();

				MessageBox.Show("Flight Simulator path not found.\nPlease check your Path= settings\nin CargoPilot.cfg",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Stop);

				// After the path error, only Exit is enabled and activateMenu is never called, so
				// the menu stays without click regions.
				button5.Enabled = true;

				return;
			}



			//Create a list of airports from FlightSim file system
			CPConstants.loadAptProgress = progressBar1;
			// The progress bar is made visible before loadAirports so that its updates are seen
			// during the load.
			label1.Text = MsgMgr.getMsg("frmMain_label1_CollectingAirports");
			label1.Refresh();
			progressBar1.Visible = true;
			CPAirportList.loadAirports();

			CPCargoCatList.loadCargoTypes();

			//Create a list of aircraft from FlightSim files
			label1.Text = MsgMgr.getMsg("frmMain_label1_CollectingAircraft");
			label1.Refresh();
			CPAircraftList.GetAircraftData(FileMgr.getPath(FileMgr.DirType.FSDirAcft));

			// Load List of FSNav .flp files
			CPsavedFPlightplans.getList();

			//Create Cargo Pilot Profile
			label1.Text = MsgMgr.getMsg("frmMain_label1_CreatingProfile");
			label1.Refresh();

			//Clear prior tracker file
			try
			{
				// File.Delete does nothing when a file is missing, but any exception, such as from
				// a missing folder, skips the deletes that follow.
				File.Delete(FileMgr.getFilename(FileMgr.FileType.FSTrackerModuleDLL));
				File.Delete(FileMgr.getFilename(FileMgr.FileType.FSTrackerModuleFP));
				File.Delete(FileMgr.getFilename(FileMgr.FileType.FSTrackerGaugeFP));
			}
			catch
			{
				// Don't care
			}
			//Clear Flights folder
			string dir = FileMgr.getPath(FileMgr.DirType.FSDirFlightsCargoPilot);
			// Directory.Delete without recursion needs an empty folder, so the files are deleted
			// first; a missing folder or a subfolder throws, and the catch ignores it.
			try
			{
				//Create the directory info
				DirectoryInfo fi = new DirectoryInfo(dir);
				//Loop through all files deleting
				//all the files in the directory.
				FileInfo[] fiarr = fi.GetFiles();
				foreach(FileInfo f in fiarr)
				{
					f.Delete();
				}
				Directory.Delete(dir);
			}
			catch
			{
				// Don't care
			}
           
			//Load After all airports have been loaded
			CPPlayer.load(CPConfig.lastPlayerName,CPConfig.lastPlayerCompanyName);
			CPPlayer.playerLoaded = true;

			// The weekly report notice is shown a single time, and then the flag is cleared.
			if(CPPlayer.weeklyReportAvailable)
			{
				CPMessageBox.set(MsgMgr.getMsg("Financial_weekly_Report_available"),MsgMgr.getMsg("Buttons_OK"),"");
				Program.frmMsgBox.ShowDialog();
				CPPlayer.weeklyReportAvailable = false;
			}

			#region DEMO Preparation

			// Install check switch
			bool checkInstall = false;

			bool DemoOk = false; 
			// With checkInstall false, the install check is off and fInstallOk starts as true.
			bool fInstallOk = !checkInstall;

			#endregion

			#region DEMO -  BASE SCRIPT CHECK INTO REGISTRY

			// Demo control
			int daysLeft;
			string lMsg = "";

			// A positive count means the demo is still valid; 0 or less sets the expiry text, for
			// example 0 days gives "This demo version has expired."
			daysLeft = CPDemo.registryCheckStatus();
			if(daysLeft > 0)
			{DemoOk = true;}
			else
			{lMsg = "This demo version has expired.";}

			#endregion

			#region DEMO - INSTALLED OK

			// When the install check runs and fails, its text overwrites the expiry text in lMsg,
			// so only the install message is shown.
			if(checkInstall)
			{
				fInstallOk = CP.programInstalled();
				if(!fInstallOk)
				{
					lMsg = MsgMgr.getMsg("MessageBox_Verify1") + "\n" +
						MsgMgr.getMsg("MessageBox_Verify2");
				}
			}
			else
			{
				fInstallOk = true;
			}

			#endregion

			#region DEMO - DemoOk

			// Both checks must pass before activateMenu runs; otherwise the user sees lMsg and can
			// only exit.
			if (DemoOk && fInstallOk)
			{
				CPMessageBox.set("Cargo Pilot Demo.\n" + daysLeft.ToString() + " days left.",MsgMgr.getMsg("Buttons_OK"),"");
				Program.frmMsgBox.ShowDialog();
				activateMenu();
			}
			else
			{
				CPMessageBox.set(lMsg,MsgMgr.getMsg("Buttons_OK"),"");
				label1.Text = "";
				Program.frmMsgBox.ShowDialog();
			}

			// Exit is enabled in both branches, so the user can always leave after the checks.
			button5.Enabled = true;

			#endregion
		}

		/// <summary>
		/// Enable the Profile remote controls
		/// </summary>
		private void activateMenu()
		{
			// Polygon points are client coordinates on the 1024x768 form. Both click handlers
			// treat index 0 as Base, 1 as Flight, 2 as Company, 3 as Fleet and 4 as Options, so
			// keep this list in step with those cases when regions are added or moved.
			clickArea1.AddPolygon("Map",new Point[] {new Point(566, 191), new Point(770, 189), new Point(763, 339), new Point(564, 318)});
			clickArea1.AddPolygon("Door", new Point[] {new Point(807, 147), new Point(1024, 138), new Point(1006, 618), new Point(782, 555)});
			clickArea1.AddPolygon("FileCabinet",new Point[] {new Point(503, 370), new Point(560, 365), new Point(761, 387), new Point(754, 539), new Point(695, 566), new Point(500, 507)});
			clickArea1.AddPolygon("Fleet",new Point[] {new Point(9, 49), new Point(506, 104), new Point(507, 354), new Point(50, 420)});
			clickArea1.AddPolygon("Options",new Point[] {new Point(339, 467), new Point(362, 474), new Point(401, 451), new Point(403, 489), new Point(596, 555), new Point(189, 729), new Point(91, 729), new Point(10, 637), new Point(298, 549), new Point(295, 528), new Point(221, 495)});

			// Hide label and progress bar
			label1.Visible = false;
			// The loading indicators are hidden once the menu is ready for input.
			progressBar1.Visible = false;
		}


		private void frmMainMenu_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Index -1, or any value outside 0 to 4, hides the caption.
		/// </summary>
		private void setLabelVisibility(int labelIndex)
		{
			switch(labelIndex)
			{
				case 0:// Base Management
					label8.Text    = MsgMgr.getMsg("moduleBaseManagement");
					label8.Visible = true;
					break;

				case 1: // Flight Management
					label8.Text    = MsgMgr.getMsg("moduleFlightManagement");
					label8.Visible = true;
					break;

				case 2: // Profile Management
					label8.Text    = MsgMgr.getMsg("moduleCompanyManagement");
					label8.Visible = true;
					break;

				case 3: // Fleet Management
					label8.Text    = MsgMgr.getMsg("moduleFleetManagement");
					label8.Visible = true;
					break;
				case 4: // Options
					label8.Text    = MsgMgr.getMsg("moduleOptions");
					label8.Visible = true;
					break;
                    
				default: // Hide Label
					label8.Visible = false;
					break;
			}

		}

		/// <summary>
		/// The player's flight status chooses the form: Initial opens the flight setup, Pending
		/// opens the briefing loaded from file, and Complete opens the debriefing. With any other
		/// status, nothing happens and the menu stays open.
		/// </summary>
		private void selectedFlightManagement()
		{
			// See if a flight has been setup
			if(CPPlayer.flightStatus == CP.ProfileStatus.Initial)
			{
				Program.frmFlight.Show();
				this.Hide();
			}
                
			// See if a flight is in progress - never anymore
			if(CPPlayer.flightStatus == CP.ProfileStatus.Pending)
			{
				// The flag is set before Show so that the briefing form builds its briefing when
				// it appears.
				CPPlayer.generateBriefing = true;
				// The briefing read from the file replaces the one in memory.
				CPPlayer.PlayerFPBriefing.Clear();
				CPPlayer.loadFPBriefing(ref CPPlayer.PlayerFPBriefing,CPPlayer.filePrefix);
				Program.frmFlightBriefing.Show();
				this.Hide();

			}

			// See if debriefing
			if(CPPlayer.flightStatus ==  CP.ProfileStatus.Complete)
			{
				// The flag is set before Show so that the debriefing form builds its report when
				// it appears.
				CPPlayer.generateDebriefing = true;
				Program.frmFlightDebriefing.Show();
				this.Hide();
			}

		}

		private void selectedBaseManagement()
		{
			Program.frmBase.Show();
			this.Hide();
		}

		private void selectedFleetManagement()
		{
			Program.frmFleet.Show();
			this.Hide();
		}

		private void selectedProfileManagement()
		{
			Program.frmCompany.Show();
			this.Hide();
		}

		private void selectedOptions()
		{
			// formUpdate is set before Show so that the options form refreshes its fields.
			Program.frmOpts.formUpdate = true;
			Program.frmOpts.Show();
			this.Hide();
		}


		/// <summary>
		/// Only the index is read; the key is ignored, and an index outside 0 to 4 does nothing.
		/// </summary>
		private void clickArea1_RegionClick(int index,string key)
		{
			switch(index)
			{
				case 0: // Base Management
					this.selectedBaseManagement();
					break;

				case 1: // Flight Management
					this.selectedFlightManagement();
					break;

				case 2: // Company Management
					this.selectedProfileManagement();
					break;

				case 3: // Fleet Management
					this.selectedFleetManagement();
					break;

				case 4: // Options
					this.selectedOptions();
					break;
			}
		}

		/// <summary>
		/// The index picks the screen and the posh factor picks the image variant. For example,
		/// index 3 with a posh factor of 5 falls to the default and loads main1fleet.bmp, and index
		/// -1 with a posh factor of 2 loads main2all.bmp.
		/// </summary>
		private void showScreen(int index, int poshFactor)
		{
			switch(index)
			{
				case 0: // Base screen
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2base.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3base.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4base.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1base.bmp");
							break;
					}
					break;

				case 1: // Flight screen
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2flight.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3flight.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4flight.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1flight.bmp");
							break;
					}
					break;

				case 2: // Profile screen
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2profile.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3profile.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4profile.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1profile.bmp");
							break;
					}
					break;

				case 3: // Fleet screen
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2fleet.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3fleet.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4fleet.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1fleet.bmp");
							break;
					}
					break;

				case 4: // Options
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2options.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3options.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4options.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1options.bmp");
							break;
					}
					break;

				default: // Main Office
					switch(poshFactor)
					{
						case 2:
							this.BackgroundImage = rcManager.LoadImage("main2all.bmp");
							break;
						case 3:
							this.BackgroundImage = rcManager.LoadImage("main3all.bmp");
							break;
						case 4:
							this.BackgroundImage = rcManager.LoadImage("main4all.bmp");
							break;
						default:
							this.BackgroundImage = rcManager.LoadImage("main1all.bmp");
							break;
					}
					break;
			}
		}

		/// <summary>
		/// The caption and the background change together on hover; an index outside 0 to 4 hides
		/// the caption and shows the whole-office image again.
		/// </summary>
		private void clickArea1_RegionPosition(int index,string key)
		{
			this.setLabelVisibility(index);
			this.showScreen(index,CPPlayer.officePoshFactor);
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			// The player is saved under its file prefix, then the config is saved, before
			// Application.Exit closes every open form, including the backdrop.
			CPPlayer.save(CPPlayer.filePrefix);
			CPConfig.save();
			Application.Exit();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// This disposes the designer container, which holds timer1.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainMenu));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.button5 = new System.Windows.Forms.Button();
			this.clickArea1 = new ClickArea();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Font = new System.Drawing.Font("Impact", 18F);
			this.label8.ForeColor = System.Drawing.Color.White;
			this.label8.Location = new System.Drawing.Point(12, 730);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(337, 38);
			this.label8.TabIndex = 21;
			this.label8.Text = "-BASE MANAGEMENT";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label8.Visible = false;
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Font = new System.Drawing.Font("Arial", 13F);
			this.label7.ForeColor = System.Drawing.Color.White;
			this.label7.Location = new System.Drawing.Point(0, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(1024, 39);
			this.label7.TabIndex = 20;
			this.label7.Text = "-Main Office Menu";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(312, 350);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(400, 15);
			this.progressBar1.TabIndex = 18;
			this.progressBar1.Visible = false;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label1.Location = new System.Drawing.Point(0, 327);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(1024, 20);
			this.label1.TabIndex = 17;
			this.label1.Text = "-Loading settings...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label1.Visible = false;
			// 
			// button5
			// 
			this.button5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(194)))), ((int)(((byte)(219)))));
			this.button5.Enabled = false;
			this.button5.FlatAppearance.BorderSize = 0;
			this.button5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(53)))), ((int)(((byte)(136)))));
			this.button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button5.Font = new System.Drawing.Font("Arial", 12F);
			this.button5.Location = new System.Drawing.Point(896, 730);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(128, 38);
			this.button5.TabIndex = 16;
			this.button5.Text = "-Exit";
			this.button5.UseVisualStyleBackColor = false;
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// clickArea1
			// 
			this.clickArea1.BackColor = System.Drawing.Color.Transparent;
			this.clickArea1.Image = null;
			this.clickArea1.Location = new System.Drawing.Point(0, 0);
			this.clickArea1.Name = "clickArea1";
			this.clickArea1.Size = new System.Drawing.Size(1024, 768);
			this.clickArea1.TabIndex = 19;
			this.clickArea1.RegionPosition += new ClickArea.RegionPositionDelegate(this.clickArea1_RegionPosition);
			this.clickArea1.RegionClick += new ClickArea.RegionClickDelegate(this.clickArea1_RegionClick);
			// 
			// frmMainMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(1024, 768);
			this.ControlBox = false;
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.clickArea1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMainMenu";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Cargo Pilot Main Menu";
			this.Load += new System.EventHandler(this.frmMainMenu_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
