/*
 * Runs the main window's device jobs end to end. Each test builds a Session, which starts a
 * DvrDevice, opens frmMain from an AppFolder, adds the recorder by address and waits for live
 * video. The test then calls handlers by name through Ui and checks what the window, the recorder
 * and the opened forms show. Any form a click opens is answered by a callback registered
 * beforehand with Ui.WhenShown or WhenMessageBoxes, so registration must come before the click
 * that opens the form. Session.Dispose closes the window before it stops the recorder and removes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DvrStandIn;
using lordaTor;
using VALDATO;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The device jobs of the main window (capture, full screen, record, PTZ, status display,
	/// web viewer, minimise), through frmMain and the forms it opens, against the DVR stand-in
	/// started by the test.
	/// </summary>
	[Collection("UI")]
	public class DeviceJobsTests
	{
		/// <summary>
		/// The program with a DVR added by address (frmAddNewDVR, then frmLoginDVR) and its live
		/// video on the tiles.
		/// </summary>
		internal class Session : IDisposable
		{
			/// <summary>
			/// The program runs from this folder, which is disposed last, after the window and the
			/// recorder are gone.
			/// </summary>
			public AppFolder App = new AppFolder();
			public DvrDevice Dvr;
			public frmMain Main;

			public Session(string code)
			{
				Dvr = new DvrDevice(code, "admin", "1234");
				// Silent by default; the PTZ test swaps in a synchronized writer and reads the
				// recorder's received commands back from it.
				Dvr.Log = null;
				Dvr.Start(0, 0);
				// Logs into the program as admin with an empty password.
				Main = App.Start("admin", "");
				LiveJobsTests.AddByAddress(Main, Dvr);
				// Waits up to 30 s for one recorder node, one child node per channel and a frame
				// on tile 1, so later asserts do not race the login. Channels are indexed from 1
				// here: tile 1 captures as "Front", the recorder's first title (ChannelTitles[0]
				// in the layer tests).
				Assert.True(Ui.Pump(() => Tree.Nodes.Count == 1 && Tree.Nodes[0].Nodes.Count == Dvr.NumberOfChannels
					&& Dm1.Channels[1].ScreenControl.Image != null, 30000), "no live video");
			}

			/// <summary>
			/// Each of these looks its field up by name on every read, so it follows whatever the
			/// window holds at that moment.
			/// </summary>
			public TreeView Tree { get { return Ui.Get<TreeView>(Main, "tvStorage"); } }
			public DivisionMonitor Dm1 { get { return Ui.Get<DivisionMonitor>(Main, "dm1"); } }
			public VALDATO.Class.IDvrWorkOrg Dw { get { return Ui.Get<VALDATO.Class.IDvrWorkOrg>(Main, "m_dw"); } }

			public void ClickToolBar(string tag)
			{
				ToolBar tb = Ui.Get<ToolBar>(Main, "tbMain");
				// The button is found by its current tag, so the tag must match the button's
				// state: while recording, the Record button's tag is "Stop record" (Job22).
				Ui.Call(Main, "tbMain_ButtonClick", tb, new ToolBarButtonClickEventArgs(Main.FindToolBarButton(tb, tag)));
			}

			/// <summary>A tile's context menu opened on the tile, then its item's handler.</summary>
			public void ClickTileMenu(string menu, PictureBox tile, string handler)
			{
				ContextMenu ctx = Ui.Get<ContextMenu>(Main, menu);
				// Setting src_control makes the handler act on this tile as if the menu had been
				// opened over it; the handler is then called with a null sender.
				Ui.Set(ctx, "src_control", tile);
				Ui.Click(Main, handler, null);
			}

			public void Dispose()
			{
				// The window is closed while the recorder is still up, then the recorder is
				// stopped, and only then is the folder removed.
				Main.Close();
				Dvr.Stop();
				App.Dispose();
			}
		}

		/// <summary>Answers the next n message boxes one after another, keeping their texts.</summary>
		internal static void WhenMessageBoxes(int n, DialogResult result, List<string> texts)
		{
			// The first box has no earlier box to skip.
			WhenMessageBoxes(n, result, texts, null);
		}

		private static void WhenMessageBoxes(int n, DialogResult result, List<string> texts, Form answered)
		{
			// The handler registers the wait for the next box before this box closes, and passes
			// this form as `answered` so that the new wait cannot catch it again. With n = 2, the
			// first box arms a wait for one more, and the second box arms nothing.
			Ui.WhenShown(f => f.GetType().Name == "MessageBoxForm" && f != answered, f =>
			{
				if (n > 1)
				{
					WhenMessageBoxes(n - 1, result, texts, f);
				}
				// The message text is not in Text, so the title and every private string field are
				// joined with "|", as in "Title|field|field". The asserts use Contains on that
				// string.
				string text = f.Text;
				foreach (System.Reflection.FieldInfo fi in f.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
				{
					if (fi.FieldType == typeof(string))
					{
						text += "|" + fi.GetValue(f);
					}
				}
				texts.Add(text);
				// Setting DialogResult closes the modal box with that answer.
				f.DialogResult = result;
			});
		}

		/// <summary>
		/// Captures tile 1 from its context menu, saves the frame through the viewer's file dialog,
		/// and then repeats the capture from the enlarged tile's menu.
		/// </summary>
		[Fact]
		public void Job17_capture_a_tile_and_save_the_frame_to_a_file()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("2234"))
				{
					PictureBox tile = s.Dm1.Channels[1].ScreenControl;
					string file = Path.Combine(s.App.Dir, "capture.jpg");
					string title = null;
					Ui.WhenShown<frmCaptureViewer>(f =>
					{
						title = f.Text;
						// The file dialog's answer is armed before butSave_Click opens it.
						Ui.WhenFileDialog(file);
						Ui.Click(f, "butSave_Click", null);
						f.Close();
					});
					s.ClickTileMenu("ctxChannel", tile, "miCapture_Click");

					Assert.Equal("Capture / Print - Front", title);
					using (Image img = Image.FromFile(file))
					{
						// The saved JPEG must have the same pixel size as the frame on the tile.
						Assert.Equal(tile.Image.Size, img.Size);
					}

					// The same from the enlarged tile's menu.
					Ui.Call(s.Main, "dm1_ScreenControl_MouseDown", tile, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
					DivisionMonitor dm2 = Ui.Get<DivisionMonitor>(s.Main, "dm2");
					// Waits up to 20 s for dm2 to be shown and for its tile 1 to report a record
					// time.
					Assert.True(Ui.Pump(() => dm2.Visible && dm2.Channels[1].ImageRecordTime != "", 20000), "not enlarged");
					Ui.WhenShown<frmCaptureViewer>(f =>
					{
						// The appended "|" tells this title apart from the value that the first
						// capture left in `title`, so the assert proves that the second viewer
						// opened.
						title = f.Text + "|";
						f.Close();
					});
					s.ClickTileMenu("ctxDm2Channel", dm2.Channels[1].ScreenControl, "miCapture2_Click");
					Assert.Equal("Capture / Print - Front|", title);
				}
			});
		}

		[Fact]
		public void Job18_full_screen_from_the_toolbar_and_a_tile_with_its_layout_menu()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("2234"))
				{
					List<string> seen = new List<string>();
					// Checks the layout three times in the full-screen form: the 16-way default
					// with tile 16 titled "Desk", then the 4-way layout with tile 4 titled "Yard",
					// then the current-item menu, which goes back to 16-way.
					Ui.WhenShown<frmFullScreen>(f =>
					{
						// The result is ignored, so a frame that never comes fails on the title
						// compare, not on a timeout.
						Ui.Pump(() => f.dm2.Channels[16].ScreenControl.Image != null, 20000);
						seen.Add(f.dm2.DivisionMode + " " + f.dm2.Channels[16].ChannelTitle);
						Ui.Click(f, "menuItemDiv4_Click", Ui.Get(f, "menuItemDiv4"));
						seen.Add(f.dm2.DivisionMode + " " + f.dm2.Channels[4].ChannelTitle);
						Ui.Click(f, "menuCurrentItem_Click", Ui.Get(f, "menuCurrentItem"));
						seen.Add(f.dm2.DivisionMode.ToString());
						Ui.Click(f, "menuClose_Click", null);
					});
					s.ClickToolBar("FullScreen");
					Assert.Equal(new[] { "Division16 Desk", "Division4 Yard", "Division16" }, seen);
					// After full screen closes, the main window's tile is running again.
					Assert.Equal(DivisionMonitor.ChannelStatus.Run, s.Dm1.Channels[1].ChannelState);

					Ui.WhenShown<frmFullScreen>(f =>
					{
						Ui.Pump(() => f.dm2.Channels[1].ScreenControl.Image != null, 20000);
						seen.Add(f.dm2.DivisionMode + " " + f.dm2.Channels[1].ChannelTitle);
						// This callback ends with the double-click instead of menuClose; the
						// tile-2 Run check afterwards expects the form to be gone.
						Ui.Call(f, "ScreenControl_DoubleClick", f.dm2.Channels[1].ScreenControl, EventArgs.Empty);
					});
					s.ClickTileMenu("ctxChannel", s.Dm1.Channels[2].ScreenControl, "miFull_Click");
					// The fourth entry, after the three from the toolbar visit: the tile-2 menu
					// opens a single-tile layout showing the recorder's second title, "Back".
					Assert.Equal("Division1 Back", seen[3]);
					Assert.Equal(DivisionMonitor.ChannelStatus.Run, s.Dm1.Channels[2].ChannelState);
				}
			});
		}

		[Fact]
		public void Job22_record_on_the_DVR_start_and_stop_then_disk_full_and_no_disk()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("2234"))
				{
					List<string> texts = new List<string>();
					// The same button object is kept across clicks; only its Tag flips between
					// "Record" and "Stop record".
					ToolBarButton button = s.Main.FindToolBarButton(Ui.Get<ToolBar>(s.Main, "tbMain"), "Record");
					WhenMessageBoxes(1, DialogResult.OK, texts);
					s.ClickToolBar("Record");
					Assert.True(s.Dvr.Recording);
					Assert.Equal("Stop record", button.Tag);

					WhenMessageBoxes(1, DialogResult.OK, texts);
					s.ClickToolBar("Stop record");
					Assert.False(s.Dvr.Recording);
					Assert.Equal("Record", button.Tag);

					s.Dvr.DiskState = DvrDiskState.Full;
					// Starting a recording on a full disk yields two boxes, as the missing disk
					// does below. Six texts in all: one each for start and stop, then two per
					// refusal. texts[3] and texts[5] are the second box of each refusal pair.
					WhenMessageBoxes(2, DialogResult.OK, texts);
					s.ClickToolBar("Record");
					s.Dvr.DiskState = DvrDiskState.None;
					WhenMessageBoxes(2, DialogResult.OK, texts);
					s.ClickToolBar("Record");
					Assert.False(s.Dvr.Recording);
					Assert.Equal("Record", button.Tag);
					Assert.Equal(6, texts.Count);
					Assert.Contains("The hard disk of the DVR is full.", texts[3]);
					Assert.Contains("The DVR has no hard disk.", texts[5]);
				}
			});
		}

		/// <summary>
		/// Presses the side panel's PTZ buttons on channel index 1, then the dialog's Up button on
		/// index 3, and reads the commands the recorder logged, in the order they were sent.
		/// </summary>
		[Fact]
		public void Job23_PTZ_side_panel_and_dialog_send_their_commands_for_the_chosen_channel()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("1340"))
				{
					StringWriter log = new StringWriter();
					// The recorder writes this log from its own threads while the test reads it,
					// hence the synchronized wrapper.
					s.Dvr.Log = TextWriter.Synchronized(log);
					PtzControl panel = Ui.Get<PtzControl>(s.Main, "PtzControlPanel");
					MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
					Ui.Get<ComboBox>(panel, "cboChannel").SelectedIndex = 1;
					foreach (string button in new[] { "btnleft", "btnzoomin", "btnfocusout", "btnaperturein" })
					{
						// Each button sends on both MouseDown and MouseUp, which gives two
						// commands per button.
						Ui.Call(panel, button + "_MouseDown", null, mouse);
						Ui.Call(panel, button + "_MouseUp", null, mouse);
					}
					Ui.Click(panel, "btnset2_Click", null);
					Ui.Click(panel, "btngoto2_Click", null);
					Ui.Click(panel, "btnpattern1_Click", null);

					Ui.WhenShown<frmPTZ>(f =>
					{
						PtzControl dialog = Ui.Get<PtzControl>(f, "ptzControl1");
						Ui.Get<ComboBox>(dialog, "cboChannel").SelectedIndex = 3;
						Ui.Call(dialog, "btnup_MouseDown", null, mouse);
						Ui.Call(dialog, "btnup_MouseUp", null, mouse);
						f.Close();
					});
					s.ClickToolBar("PTZ");

					List<string> sent = new List<string>();
					foreach (string line in log.ToString().Split('\n'))
					{
						if (line.Contains("ptz.set="))
						{
							// The offset 8 is the length of "ptz.set=". The value runs up to the
							// next space, e.g. "ptz.set=2:3 x" gives "2:3".
							sent.Add(line.Substring(line.IndexOf("ptz.set=") + 8).Split(' ')[0]);
						}
					}
					// The prefix is the combo index plus one: index 1 gives "2:" and index 3 gives
					// "4:". There are thirteen commands: eight from the four press/release pairs,
					// three from set, goto and pattern, and two from the dialog.
					Assert.Equal(new[] { "2:3", "2:11", "2:6", "2:13", "2:8", "2:15", "2:9", "2:14", "2:42", "2:22", "2:101", "4:1", "4:12" }, sent);
				}
			});
		}

		[Fact]
		public void Job27_status_display_of_record_video_loss_disks_alarms_fps_buzzer_and_popup()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("2234"))
				{
					frmMain m = s.Main;
					StatusBar bar = Ui.Get<StatusBar>(m, "statusBar1");
					// All five recorder flags are set at once, and a single Pump waits for every
					// sign of them together.
					s.Dvr.Recording = true;
					s.Dvr.MotionAlarm = true;
					// Bit 0x2 marks the second channel, so its tree node's icon must differ from
					// the first node's.
					s.Dvr.VideoLossMask = 0x2;
					s.Dvr.DiskFull = true;
					s.Dvr.DiskError = 4;
					Assert.True(Ui.Pump(() => Ui.Get<Label>(m, "lblRecState").Text == "Recording" && s.Dm1.Channels[1].ImageMotionEnable
						&& Ui.Get<PictureBox>(m, "picDiskFullState").Visible && Ui.Get<PictureBox>(m, "picDiskErrorState").Visible
						&& s.Tree.Nodes[0].Nodes[1].ImageIndex != s.Tree.Nodes[0].Nodes[0].ImageIndex, 20000), "no status shown");
					Assert.Equal("REC", bar.Panels[4].Text);
					Assert.Same(Ui.Get(m, "imgDiskFull"), Ui.Get<PictureBox>(m, "picDiskFullState").Image);
					Assert.Same(Ui.Get(m, "imgDiskError3"), Ui.Get<PictureBox>(m, "picDiskErrorState").Image);
					// The frame rate panel must read something like "12 fps", and never start with
					// "0 ".
					Assert.True(Ui.Pump(() => bar.Panels[5].Text.EndsWith(" fps") && !bar.Panels[5].Text.StartsWith("0 "), 5000));

					// The buzzer sounds while a channel is in alarm.
					object player = typeof(lordaTor.AudioPlayer.AudioPlayerProxy).GetField("wavePlayer",
						System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
					// The player keeps a clip only between InitialPlayer and DestoryPlayer, so a
					// non-null m_lastWave means that the proxy opened it and played a wave.
					Assert.True(Ui.Pump(() => Ui.Get(player, "m_lastWave") != null, 5000), "no buzzer");

					// A pop-up while minimised; a click on it restores the window.
					s.Dvr.MotionAlarm = false;
					// The motion alarm is cleared and seen gone before minimising, so the pop-up
					// that follows comes from the sensor alarm.
					Assert.True(Ui.Pump(() => !s.Dm1.Channels[1].ImageMotionEnable, 10000));
					Ui.Minimize(m);
					Assert.True(Ui.Pump(() => m.WindowState == FormWindowState.Minimized, 5000));
					Ui.Pump(2000);
					s.Dvr.SensorAlarm = true;
					PopupInfo popup = null;
					// The predicate assigns popup as it searches, so the form found is the one the
					// test then clicks.
					Assert.True(Ui.Pump(() => (popup = (PopupInfo)Array.Find(Ui.OpenForms(), f => f is PopupInfo && f.Visible)) != null, 20000), "no pop-up");
					Assert.Contains("sensor alarm", Ui.Get<Label>(popup, "lblText").Text);
					Ui.Click(popup, "lblText_Click", null);
					// (Set as asked: with no window manager the X window itself stays iconified.)
					Assert.True(Ui.Pump(() => (FormWindowState)Ui.Get(m, "window_state") == FormWindowState.Maximized, 5000));
				}
			});
		}

		[Fact]
		public void Job30_web_viewer_tab_shows_the_DVR_page_and_blanks_it_on_leaving()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("2234"))
				{
					// Tab 2 is the web viewer; selecting it navigates the browser and pauses the
					// live tiles.
					TabControl tab = Ui.Get<TabControl>(s.Main, "tabWork");
					AxSHDocVw.AxWebBrowser web = Ui.Get<AxSHDocVw.AxWebBrowser>(s.Main, "axWebBrowser1");
					tab.SelectedIndex = 2;
					// Lets the tab-change handlers run before the checks.
					Ui.Pump(200);
					// The expected address uses backslashes exactly as the program builds it from
					// the recorder's HttpPort.
					Assert.Equal(@"http:\\127.0.0.1:" + s.Dvr.HttpPort + @"\", web.LocationURL);
					Assert.Equal("networkviewer", ((mshtml.IHTMLDocument2)web.Document).title);
					Assert.Equal(DivisionMonitor.ChannelStatus.Pause, s.Dm1.Channels[1].ChannelState);

					tab.SelectedIndex = 0;
					Ui.Pump(200);
					// Leaving the tab loads blank.htm from the same host, and the tiles run again.
					Assert.Equal(@"http:\\127.0.0.1:" + s.Dvr.HttpPort + @"\blank.htm", web.LocationURL);
					Assert.Equal(DivisionMonitor.ChannelStatus.Run, s.Dm1.Channels[1].ChannelState);
				}
			});
		}

		[Fact]
		public void Job32_minimise_stops_playback_and_goes_back_to_live()
		{
			Ui.Run(GetType(), () =>
			{
				using (Session s = new Session("1340"))
				{
					// The playback dialog waits until butConfirm is enabled; DialogResult is set
					// before the handler is called, so the dialog closes with OK.
					PlayJobsTests.When<frmPlay3024>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						f.DialogResult = DialogResult.OK;
						Ui.Click(f, "butConfirm_Click", null);
					});
					s.ClickToolBar("Play");
					Assert.True(Ui.Pump(() => s.Dw.WorkState == VALDATO.Class.DvrWorkStatus.Play, 20000), "no playback");

					// Minimising alone must end playback: both the device work state and the
					// monitor go back to Live, and the status bar reports it.
					Ui.Minimize(s.Main);
					Assert.True(Ui.Pump(() => s.Dw.WorkState == VALDATO.Class.DvrWorkStatus.Live
						&& s.Dm1.MonitorWorkState == ImgWorkStatus.Live, 20000), "not back to live");
					Assert.Equal("Stop playing.", Ui.Get<StatusBar>(s.Main, "statusBar1").Panels[0].Text);
				}
			});
		}
	}
}
