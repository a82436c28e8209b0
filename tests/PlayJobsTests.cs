using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DvrStandIn;
using lordaTor;
using VALDATO;
using VALDATO.Class;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The play and backup jobs: frmMain's toolbar and the dialogs it opens (frmPlay,
	/// frmPlay3024, frmBackup), against a stand-in DVR added by address on a free loopback port.
	/// </summary>
	[Collection("UI")]
	public class PlayJobsTests
	{
		/// <summary>
		/// Starts the program and adds the DVR by address (frmAddNewDVR, then frmLoginDVR when it
		/// answers UA); gives the main window once the channels show live.
		/// </summary>
		private static frmMain Connect(AppFolder app, DvrDevice dvr)
		{
			// Logs in as admin with an empty password on the temp app folder.
			frmMain main = app.Start("admin", "");
			LiveJobsTests.AddByAddress(main, dvr);
			Assert.True(Ui.Pump(() => State(main) == DvrWorkStatus.Live && Channels(main).Count == dvr.NumberOfChannels, 30000), "no live view");
			return main;
		}

		/// <summary>The stand-in's request lines, read while the device writes them.</summary>
		private class RequestLog : StringWriter
		{
			public override void WriteLine(string value)
			{
				lock (this)
				{
					base.WriteLine(value);
				}
			}

			public override string ToString()
			{
				lock (this)
				{
					return base.ToString();
				}
			}
		}

		/// <summary>
		/// Each device gets its own log, so a test's asserts see only its own requests. admin with
		/// 1234 is the device's login, while Connect logs into the program with admin and an empty
		/// password.
		/// </summary>
		private static DvrDevice Dvr(string code, StringWriter log)
		{
			DvrDevice dvr = new DvrDevice(code, "admin", "1234");
			dvr.Log = log;
			dvr.Start(0, 0);
			return dvr;
		}

		private static IDvrWorkOrg Dw(frmMain main)
		{
			// Reads the private field m_dw by name. It can be null before a device is connected,
			// which State maps to None.
			return Ui.Get<IDvrWorkOrg>(main, "m_dw");
		}

		private static DvrWorkStatus State(frmMain main)
		{
			IDvrWorkOrg dw = Dw(main);
			return dw == null ? DvrWorkStatus.None : dw.WorkState;
		}

		private static TreeNodeCollection Channels(frmMain main)
		{
			TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
			// With no root node it returns the empty collection of a throwaway node, so callers
			// can read Count without a null check.
			return tv.Nodes.Count == 0 ? new TreeNode().Nodes : tv.Nodes[0].Nodes;
		}

		/// <summary>
		/// Runs answer in the dialog T once it is open and its Load has ended (frmPlay's Load
		/// pumps messages before it starts its list worker). A failure in it ends the test's
		/// process with the failure as its output, since closing a dialog may ask a question
		/// (frmBackup while a backup runs).
		/// </summary>
		internal static void When<T>(Action<T> answer) where T : Form
		{
			Ui.WhenShown<T>(f =>
			{
				// Delays the answer by 300 ms after the dialog is shown, so that the dialog's
				// Load, which pumps messages, has ended.
				Timer later = new Timer();
				later.Interval = 300;
				later.Tick += (s, e) =>
				{
					// Disposed before answer runs so the tick fires once; answer pumps messages
					// itself and would otherwise meet the timer again 300 ms later.
					later.Dispose();
					try
					{
						answer(f);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
						Environment.Exit(1);
					}
				};
				later.Start();
			});
		}

		/// <summary>A click on an enabled toolbar button.</summary>
		private static void Toolbar(frmMain main, string button)
		{
			// The handler is called directly with the button rather than clicked, after waiting up
			// to 20 s for it to be enabled. A button that stays disabled fails the test with its
			// name.
			ToolBarButton b = Ui.Get<ToolBarButton>(main, button);
			Assert.True(Ui.Pump(() => b.Enabled, 20000), button + " is disabled");
			Ui.Call(main, "tbMain_ButtonClick", Ui.Get(main, "tbMain"), new ToolBarButtonClickEventArgs(b));
		}

		private static int Frames(StatusBar sb)
		{
			// Takes the first run of digits in the frame panel, e.g. "7 frames" gives 7; a panel
			// with no digits yet gives 0.
			string s = System.Text.RegularExpressions.Regex.Match(sb.Panels[2].Text, "[0-9]+").Value;
			return s.Length == 0 ? 0 : int.Parse(s);
		}

		/// <summary>
		/// Waits until the device is in the state and the toolbar shows it: Play and Rewind or
		/// Forward for playing, resume and the step buttons for paused.
		/// </summary>
		private static void WaitFor(frmMain main, DvrWorkStatus state)
		{
			ToolBarButton play = Ui.Get<ToolBarButton>(main, "tbtmPlay");
			ToolBarButton forward = Ui.Get<ToolBarButton>(main, "tbtmForward");
			// Every state needs the device in it and a filled channel tree. Live, Play and Pause
			// each add their own toolbar condition, so a state the device reaches before the
			// toolbar is redrawn does not pass yet.
			Assert.True(Ui.Pump(() => State(main) == state && Channels(main).Count > 0
				&& (state != DvrWorkStatus.Live || (play.Enabled && play.ImageIndex == 0))
				&& (state != DvrWorkStatus.Play || (forward.Enabled && forward.ImageIndex == 6))
				&& (state != DvrWorkStatus.Pause || (play.ImageIndex == 1 && forward.ImageIndex == 8)), 20000), "not " + state);
		}

		private static void WaitForRequest(StringWriter log, string request)
		{
			Assert.True(Ui.Pump(() => log.ToString().Contains(request), 20000), "no " + request);
		}

		private static void SetTime(Form f, string date, string time, DateTime dt)
		{
			// The same value goes to the date and the time picker, so the search time taken from
			// them is dt.
			Ui.Get<DateTimePicker>(f, date).Value = dt;
			Ui.Get<DateTimePicker>(f, time).Value = dt;
		}

		private static DataView Grid(Form f)
		{
			// The grid is bound to a DataView, so rows are read from it by index and by column
			// name.
			return (DataView)Ui.Get<DataGrid>(f, "dataGrid1").DataSource;
		}

		[Fact]
		public void Play_2234_lists_the_disks_and_pages_searches_a_time_and_plays_an_entry()
		{
			Ui.Run(GetType(), () =>
			{
				StringWriter log = new RequestLog();
				DvrDevice dvr = Dvr("2234", log);
				// With 60 recordings per disk the expected numbers follow. There are two disks
				// with the second selected and its newest entry 120, and pages of 50 give "1 - 50"
				// and "51 - 60". The next page starts 50 lower at 70 and holds the last 10, and
				// disk 1 starts at 60.
				dvr.RecordingsPerDisk = 60;
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					// Three hours back. The check below wants it as yyyy:MM:dd:HH:mm:ss, while the
					// 1340 family's request uses MM:dd:yyyy:HH:mm:ss.
					DateTime dtSearch = DateTime.Now.AddHours(-3);
					// Registered before the toolbar click that opens frmPlay; the search click at
					// its end is what starts playback, which WaitFor then checks.
					When<frmPlay>(f =>
					{
						// butConfirm being enabled is used as the sign that the list has loaded
						// before the grid is read.
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						ComboBox hdd = Ui.Get<ComboBox>(f, "cboHDD");
						ComboBox pages = Ui.Get<ComboBox>(f, "cboPages");
						Assert.Equal(new object[] { 1, 2 }, new object[] { hdd.Items[0], hdd.Items[1] });
						Assert.Equal(2, hdd.SelectedItem);
						Assert.Equal("1 - 50|51 - 60", pages.Items[0] + "|" + pages.Items[1]);
						Assert.Equal(50, Grid(f).Count);
						Assert.Equal(120, Grid(f)[0]["RecordNumber"]);

						Ui.Click(f, "butNextPage_Click", null);
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled && Grid(f).Count == 10, 20000));
						Assert.Equal(70, Grid(f)[0]["RecordNumber"]);
						Assert.False(Ui.Get<Button>(f, "butNextPage").Enabled);

						// Changing the disk reloads its list. The wait needs both the enabled
						// button and 50 rows, because the button alone may still show the earlier
						// list.
						hdd.SelectedIndex = 0;
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled && Grid(f).Count == 50, 20000));
						Assert.Equal(60, Grid(f)[0]["RecordNumber"]);

						SetTime(f, "dateTimePicker1", "dateTimePicker2", dtSearch);
						Ui.Click(f, "butSearch_Click", null);
					});
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);
					Assert.Contains("playlist.search=" + dtSearch.ToString("yyyy:MM:dd:HH:mm:ss"), log.ToString());
					// Channel 1's image address must switch to playback images, op.playimage=0:1.
					Assert.True(Ui.Pump(() => Ui.Get<DivisionMonitor>(main, "dm1").Channels[1].Uri.ToString().Contains("op.playimage=0:1"), 10000));

					Toolbar(main, "tbtmStop");
					WaitFor(main, DvrWorkStatus.Live);

					string entry = null;
					When<frmPlay>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						Ui.Get<DataGrid>(f, "dataGrid1").CurrentRowIndex = 1;
						entry = Grid(f)[1][3].ToString();
						Ui.Get<Button>(f, "butConfirm").PerformClick();
					});
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);
					Assert.Equal("20059", entry);
					Assert.Contains("op.play=01:20059", log.ToString());
					main.Close();
				}
				// The device is stopped only after the app folder is disposed, so the program
				// closes while the device still answers.
				dvr.Stop();
			});
		}

		[Fact]
		public void Play_1340_lists_pages_plays_an_entry_and_searches_a_time()
		{
			Ui.Run(GetType(), () =>
			{
				StringWriter log = new RequestLog();
				DvrDevice dvr = Dvr("1340", log);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					When<frmPlay3024>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						Assert.Equal("H.D.D 1", Ui.Get<Label>(f, "lblHddNum").Text);
						// Pages of 8 entries, newest first: the first page starts at 24, the next
						// at 16, and the previous page returns to 24.
						Assert.Equal(8, Grid(f).Count);
						Assert.Equal(24, Grid(f)[0]["RecordNumber"]);

						Ui.Click(f, "butNextPage_Click", null);
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled && (int)Grid(f)[0]["RecordNumber"] == 16, 20000));
						Ui.Click(f, "butPrePage_Click", null);
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled && (int)Grid(f)[0]["RecordNumber"] == 24, 20000));

						Ui.Get<DataGrid>(f, "dataGrid1").CurrentRowIndex = 1;
						Ui.Get<Button>(f, "butConfirm").PerformClick();
					});
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);
					// Confirming row index 1 asks for /playsearchlist with value 2.
					Assert.Contains("/playsearchlist?value=2", log.ToString());

					Toolbar(main, "tbtmStop");
					WaitFor(main, DvrWorkStatus.Live);

					DateTime dtSearch = DateTime.Now.AddHours(-5);
					When<frmPlay3024>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butSearch").Enabled, 20000));
						SetTime(f, "dateTimePicker1", "dateTimePicker2", dtSearch);
						Ui.Click(f, "butSearch_Click", null);
					});
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);
					// This family's time search puts the month first, then the day and the year.
					Assert.Contains("/timesearch?value=" + dtSearch.ToString("MM:dd:yyyy:HH:mm:ss"), log.ToString());
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Pause_resume_fast_play_step_and_stop_back_to_live()
		{
			Ui.Run(GetType(), () =>
			{
				StringWriter log = new RequestLog();
				DvrDevice dvr = Dvr("2236", log);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					When<frmPlay>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						Ui.Get<Button>(f, "butConfirm").PerformClick();
					});
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);

					Toolbar(main, "tbtmPause");
					WaitFor(main, DvrWorkStatus.Pause);
					Assert.Equal(1, Ui.Get<ToolBarButton>(main, "tbtmPlay").ImageIndex);
					// Play while paused resumes through an op.pause request rather than a new play
					// request.
					Toolbar(main, "tbtmPlay");
					WaitFor(main, DvrWorkStatus.Play);
					WaitForRequest(log, "op.pause=");
					Assert.Contains(":1 ->", log.ToString());

					// Forward while playing sends op.ff and leaves the state Play; while paused,
					// the same buttons send single steps below.
					Toolbar(main, "tbtmForward");
					WaitForRequest(log, "op.ff=");
					Assert.Equal(DvrWorkStatus.Play, State(main));
					Toolbar(main, "tbtmReward");
					WaitForRequest(log, "op.rr=");

					Toolbar(main, "tbtmPause");
					WaitFor(main, DvrWorkStatus.Pause);
					Assert.Equal(8, Ui.Get<ToolBarButton>(main, "tbtmForward").ImageIndex);
					Toolbar(main, "tbtmForward");
					// The trailing space keeps the match to exactly 0:1, not to a value that only
					// begins with it.
					WaitForRequest(log, "op.fstep=0:1 ");
					Toolbar(main, "tbtmReward");
					WaitForRequest(log, "op.rstep=0:1 ");
					Assert.Equal(DvrWorkStatus.Pause, State(main));

					Toolbar(main, "tbtmStop");
					WaitFor(main, DvrWorkStatus.Live);
					WaitForRequest(log, "op.stopplay=");
					DivisionMonitor dm1 = Ui.Get<DivisionMonitor>(main, "dm1");
					// After stop, channel 1's monitor goes back to op.liveimage addresses.
					Assert.True(Ui.Pump(() => dm1.Channels[1].Uri.ToString().Contains("op.liveimage"), 10000));
					main.Close();
				}
				dvr.Stop();
			});
		}

		/// <summary>
		/// Opens frmBackup from the toolbar and runs body in it, on the given tab.
		/// </summary>
		private static void InBackup(frmMain main, string tab, Action<frmBackup> body)
		{
			// Registered before the toolbar click because that click opens frmBackup; tab null
			// keeps the dialog's first tab. After the body has closed the dialog, the device must
			// be back in Live.
			When<frmBackup>(f =>
			{
				if (tab != null)
				{
					TabControl tc = Ui.Get<TabControl>(f, "tabBackup");
					tc.SelectedTab = Ui.Get<TabPage>(f, tab);
				}
				body(f);
			});
			Toolbar(main, "tbtmBackup");
			WaitFor(main, DvrWorkStatus.Live);
		}

		[Fact]
		public void Backup_to_AVI_plays_by_time_backs_up_and_stops_at_the_size_limit()
		{
			Ui.Run(GetType(), () =>
			{
				StringWriter log = new RequestLog();
				DvrDevice dvr = Dvr("2234", log);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					string avi = app.Dir + "\\first.avi";
					List<string> shown = new List<string>();
					InBackup(main, null, f =>
					{
						IDvrWorkOrg dw = Dw(main);
						Ui.Get<TextBox>(f, "txtAviPath").Text = avi;
						SetTime(f, "dtPicker1", "dtPicker2", DateTime.Now.AddHours(-3));
						// These clicks change the device state before they return, so the state is
						// checked right after each one without waiting.
						Ui.Click(f, "butStartPlay_Click", null);
						Assert.Equal(DvrWorkStatus.Play, dw.WorkState);
						Ui.Click(f, "butPause_Click", null);
						Assert.Equal(DvrWorkStatus.Pause, dw.WorkState);
						Assert.Equal(1, Ui.Get<Button>(f, "butStartPlay").ImageIndex);
						Ui.Click(f, "butStartPlay_Click", null);
						Assert.Equal(DvrWorkStatus.Play, dw.WorkState);
						Ui.Click(f, "butForward_Click", null);
						Ui.Click(f, "butReward_Click", null);
						Assert.Contains("op.ff=", log.ToString());
						Assert.Contains("op.rr=", log.ToString());
						Ui.Click(f, "butPause_Click", null);

						// A backup by hand, stopped after a few frames.
						Assert.True(Ui.Get<Button>(f, "butStartBackup").Enabled);
						Ui.Click(f, "butStartBackup_Click", null);
						StatusBar sb = Ui.Get<StatusBar>(f, "statusBar1");
						// Waits up to 30 s for at least 5 frames; the panel text is the failure
						// message.
						Assert.True(Ui.Pump(() => Frames(sb) >= 5, 30000), sb.Panels[2].Text);
						Assert.Contains("MB", sb.Panels[3].Text);
						Ui.Click(f, "butStopBackup_Click", null);
						Assert.True(Ui.Get<Button>(f, "butStartBackup").Enabled);
						// Stopping moves txtAviPath to another name, so the next backup does not
						// overwrite first.avi. That new name is the target of the size-limited
						// backup below.
						Assert.NotEqual(avi, Ui.Get<TextBox>(f, "txtAviPath").Text);
						// Opens the finished file with AviManager to count the frames written.
						int frames = (int)new AviFile.AviManager(avi, true).GetVideoStream().CountFrames;
						Assert.True(frames >= 5, frames + " frames");

						// A backup that ends at the 1 MB size limit.
						string limited = Ui.Get<TextBox>(f, "txtAviPath").Text;
						// 1 MB limit: the backup ends on its own with one message box, answered OK
						// and captured in shown, and the file must reach 1024*1024 bytes.
						Ui.Get<NumericUpDown>(f, "numMaxSize").Value = 1;
						Ui.WhenMessageBox(DialogResult.OK, shown);
						Ui.Click(f, "butStartBackup_Click", null);
						Assert.True(Ui.Pump(() => shown.Count == 1, 60000), "no size limit");
						// app.Dir was joined with a backslash; forward slashes are accepted as
						// separators by .NET on every platform.
						Assert.True(new FileInfo(limited.Replace('\\', '/')).Length >= 1024 * 1024);

						// The edit tab opens the file of the last backup.
						Ui.Get<TabControl>(f, "tabBackup").SelectedTab = Ui.Get<TabPage>(f, "tpEdit");
						Assert.Equal(limited, Ui.Get<TextBox>(f, "txtEditAviFile").Text);
						Ui.Click(f, "btnOpenEditFile_Click", null);
						Assert.True(int.Parse(Ui.Get<Label>(f, "lblTotalFrames").Text) > 5);
						// After the backups the device is back in live view.
						Assert.Equal(DvrWorkStatus.Live, dw.WorkState);
						Ui.Click(f, "butClose1_Click", null);
					});
					Assert.Contains("Backup Work Information", shown[0]);
					// op.fstep requests appear although no step button was pressed in this test,
					// so the backup sends them itself.
					Assert.Contains("op.fstep=0:1", log.ToString());
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Backup_to_JPG_writes_headed_frames_up_to_the_frame_limit()
		{
			Ui.Run(GetType(), () =>
			{
				StringWriter log = new RequestLog();
				DvrDevice dvr = Dvr("1340", log);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					string folder = app.Dir + "\\jpg";
					List<string> shown = new List<string>();
					InBackup(main, "tpBackupJPG", f =>
					{
						Ui.Get<TextBox>(f, "txtJpgPath").Text = folder;
						// Frame limit 3: the backup stops after three files, dms0001 to dms0003,
						// and reports this with one message box.
						Ui.Get<NumericUpDown>(f, "numJpgMaxFrame").Value = 3;
						SetTime(f, "JpgdtPicker1", "JpgdtPicker2", DateTime.Now.AddHours(-3));
						Ui.Click(f, "butJpgStartPlay_Click", null);
						DivisionMonitor dm2 = Ui.Get<DivisionMonitor>(f, "dm2");
						// Waits for channel 1 of the dialog's own monitor to have a picture before
						// backing up.
						Assert.True(Ui.Pump(() => dm2.Channels[1].JPEGHeader != null, 20000), "no picture");

						Ui.WhenMessageBox(DialogResult.OK, shown);
						Ui.Click(f, "butStartBackupJpg_Click", null);
						Assert.True(Ui.Pump(() => shown.Count == 1, 30000), "no frame limit");
						Assert.True(Ui.Get<Button>(f, "butStartBackupJpg").Enabled);
						// After a stop at the frame limit, the event CompleteEndBackupWork is not
						// left set.
						Assert.False(Ui.Get<System.Threading.AutoResetEvent>(f, "CompleteEndBackupWork").WaitOne(0));
						Ui.Click(f, "butJpgStopPlay_Click", null);
						Ui.Click(f, "butClose1_Click", null);
					});
					string dir = Path.Combine(app.Dir, "jpg");
					string[] files = Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName);
					Array.Sort(files);
					Assert.Equal(new[] { "dms0001.jpg", "dms0002.jpg", "dms0003.jpg" }, files);
					// Each file is a header followed by a JPEG. The Int32 at byte 8 equals the
					// whole file's length, the JPEG start marker FF D8 sits at byte 64, and the
					// Int16 at byte 36 is 720.
					byte[] b = File.ReadAllBytes(Path.Combine(dir, "dms0002.jpg"));
					Assert.Equal(b.Length, BitConverter.ToInt32(b, 8));
					Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { b[64], b[65] });
					Assert.Equal(720, BitConverter.ToInt16(b, 36));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Edit_AVI_opens_previews_and_saves_with_a_new_frame_rate()
		{
			Ui.Run(GetType(), () =>
			{
				// No log is passed, since this test checks no requests.
				DvrDevice dvr = Dvr("2236", null);
				using (AppFolder app = new AppFolder())
				{
					string source = Path.Combine(app.Dir, "source.avi");
					string saved = Path.Combine(app.Dir, "saved.avi");
					// The source file gets 10 frames at 5 per second: AddVideoStream writes the
					// first frame and the loop, i from 1 to 9, writes the other nine.
					using (Bitmap bmp = new Bitmap(160, 120))
					{
						AviFile.AviManager am = new AviFile.AviManager(source, false);
						AviFile.VideoStream vs = am.AddVideoStream(true, 5, bmp);
						for (int i = 1; i < 10; i++)
						{
							vs.AddFrame(bmp);
						}
						am.Close();
					}
					frmMain main = Connect(app, dvr);
					InBackup(main, "tpEdit", f =>
					{
						Ui.Get<TextBox>(f, "txtEditAviFile").Text = source;
						Ui.Click(f, "btnOpenEditFile_Click", null);
						Assert.Equal("10", Ui.Get<Label>(f, "lblTotalFrames").Text);
						NumericUpDown rate = Ui.Get<NumericUpDown>(f, "numEditFrameRate");
						Assert.Equal(5, rate.Value);
						// Rate 12 is set before preview and save; the saved file must keep 10
						// frames at 12.0 per second.
						rate.Value = 12;

						Ui.Click(f, "butPlayPreview_Click", null);
						Assert.True(Ui.Get<Button>(f, "butStopPreview").Enabled);
						Assert.True(Ui.Pump(() => Ui.Get<Label>(f, "lblCurFrame").Text != "0", 10000));
						Ui.Click(f, "butStopPreview_Click", null);
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butSaveEditFile").Enabled, 10000));

						// Answers the save dialog with the target path before the click opens it.
						Ui.WhenFileDialog(saved);
						Ui.Click(f, "butSaveEditFile_Click", null);
						// After a save the edit tab is reset, with total frames back at "0".
						Assert.Equal("0", Ui.Get<Label>(f, "lblTotalFrames").Text);
						Ui.Click(f, "butClose1_Click", null);
					});
					AviFile.VideoStream vsSaved = new AviFile.AviManager(saved, true).GetVideoStream();
					Assert.Equal(10, (int)vsSaved.CountFrames);
					Assert.Equal(12.0, vsSaved.FrameRate);
					main.Close();
				}
				dvr.Stop();
			});
		}
	}
}
