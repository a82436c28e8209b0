/*
 * Drives the main window's live-view jobs by calling its event handlers through Ui and answering
 * each dialog it opens, against a DvrDevice started on loopback. Most tests go through Connect,
 * which adds the device by address, answers the login and waits until the channel tree and every
 * occupied tile are live. The assertions then read controls and the dsSetting tables through
 * Ui.Get. A test that can see video must use NewFrame, which waits for a newer image, because a
 * single image does not prove frames are still arriving. Every test closes the window inside its
 * AppFolder and stops the device afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
	/// The live-view jobs of the main window (scan, add, launch, DVR login, live view, refresh,
	/// mode, layouts, sequence, enlarge, close, drag), through frmMain and the dialogs it opens,
	/// against the DVR stand-in started by the test.
	/// </summary>
	[Collection("UI")]
	public class LiveJobsTests
	{
		/// <summary>
		/// The tests read the HTTP port back from HttpPort. The ones that rely on the scan list
		/// pass UDP port 8992, and the ones that add the device by address pass 0.
		/// </summary>
		public static DvrDevice StartDvr(string code, int udpPort)
		{
			DvrDevice dvr = new DvrDevice(code, "admin", "1234");
			// Logging is off by default; the tests that inspect the traffic install a synchronized
			// StringWriter before the step they check.
			dvr.Log = null;
			dvr.Start(0, udpPort);
			return dvr;
		}

		/// <summary>The login dialog of the DVR, answered with the user and password.</summary>
		public static void WhenLoginDvr(string user, string password)
		{
			// The handler is registered before the click that opens the dialog, so the dialog is
			// answered as soon as it appears.
			Ui.WhenShown<frmLoginDVR>(f =>
			{
				f.txtUsername.Text = user;
				f.txtPassword.Text = password;
				Ui.Click(f, "butOK_Click", null);
			});
		}

		/// <summary>
		/// "Specify a EDVR" (frmAddNewDVR) with the stand-in's address, then its login: the
		/// working device the other jobs start from.
		/// </summary>
		public static void AddByAddress(frmMain main, DvrDevice dvr)
		{
			// The login handler is registered inside this handler, before OK is clicked, because
			// that click leads to the DVR login dialog.
			Ui.WhenShown<frmAddNewDVR>(f =>
			{
				Ui.Get<TextBox>(f, "txtAddress").Text = "127.0.0.1";
				Ui.Get<TextBox>(f, "txtPort").Text = dvr.HttpPort.ToString();
				WhenLoginDvr("admin", "1234");
				Ui.Click(f, "butOK_Click", null);
			});
			Ui.Click(main, "butAddNewDvr_Click", null);
		}

		/// <summary>Waits until every tile of dm1 that holds a channel shows its video.</summary>
		public static bool WaitLive(frmMain main, int channels)
		{
			// Pumps for up to 30 s. The first tree node must have exactly the given number of
			// channel nodes, and every tile with a nonzero RealChannelID must hold an image; tiles
			// holding channel 0 are skipped.
			return Ui.Pump(() =>
			{
				TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
				DivisionMonitor dm = Ui.Get<DivisionMonitor>(main, "dm1");
				if (tv.Nodes.Count == 0 || tv.Nodes[0].Nodes.Count != channels)
				{
					return false;
				}
				// Channels is indexed from 1 to Count, not from 0.
				for (int i = 1; i <= dm.Channels.Count; i++)
				{
					if (dm.Channels[i].RealChannelID != 0 && dm.Channels[i].ScreenControl.Image == null)
					{
						return false;
					}
				}
				return true;
			}, 30000);
		}

		/// <summary>
		/// Looks the button up by its tag and calls the handler directly, the same way a real click
		/// would reach it.
		/// </summary>
		public static void ClickToolBar(frmMain main, string tag)
		{
			ToolBar tb = Ui.Get<ToolBar>(main, "tbMain");
			ToolBarButton b = main.FindToolBarButton(tb, tag);
			Ui.Call(main, "tbMain_ButtonClick", tb, new ToolBarButtonClickEventArgs(b));
		}

		/// <summary>
		/// Returns the first OWNER_DVR row marked as the working device, or null when no row is
		/// marked.
		/// </summary>
		private static DataRow WorkRow(frmMain main)
		{
			DataRow[] rows = Ui.Get<dsSetting>(main, "ds").OWNER_DVR.Select("WORK_DVR=true");
			return rows.Length == 0 ? null : rows[0];
		}

		[Fact]
		public void Job02_scan_lists_the_found_DVR()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 8992);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					ListView lv = Ui.Get<ListView>(main, "lvAvDevices");
					// The list text is the address and HTTP port followed by the machine code in
					// parentheses.
					string expected = "127.0.0.1:" + dvr.HttpPort + " (DVR-2234)";
					Assert.True(Ui.Pump(() => lv.Items.Count == 1 && lv.Items[0].Text == expected, 10000));

					Ui.Click(main, "btnResearch_Click", null);
					// The check after the rescan accepts only one entry, so a duplicate listing of
					// the same device fails it.
					Assert.True(Ui.Pump(() => lv.Items.Count == 1 && lv.Items[0].Text == expected, 10000));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job05_add_a_DVR_by_address_and_connect()
		{
			Ui.Run(GetType(), () =>
			{
				// Machine code 1340 gives a four-channel device, which is why WaitLive expects 4.
				DvrDevice dvr = StartDvr("1340", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					AddByAddress(main, dvr);
					Assert.True(WaitLive(main, 4));
					// The connect stores the address, port, machine code and DVR user in the
					// working row.
					DataRow row = WorkRow(main);
					Assert.Equal("127.0.0.1", row["DVR_IP"].ToString());
					Assert.Equal(dvr.HttpPort.ToString(), row["DVR_PORT"].ToString());
					Assert.Equal("1340", row["MACHINE_CODE"].ToString());
					Assert.Equal("admin", row["DVR_ID"].ToString());
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job06_launch_a_listed_DVR_and_it_reconnects_at_the_next_start()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 8992);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					ListView lv = Ui.Get<ListView>(main, "lvAvDevices");
					Assert.True(Ui.Pump(() => lv.Items.Count == 1, 10000));
					lv.Items[0].Selected = true;
					WhenLoginDvr("admin", "1234");
					// The double click on the selected scan entry opens the login dialog answered
					// above; code 2234 gives 16 channels.
					Ui.Click(main, "lvAvDevices_DoubleClick", lv);
					Assert.True(WaitLive(main, 16));
					main.Close();

					// The next start logs in again (the close logged out) with the stored user and
					// password, without asking.
					StringWriter log = new StringWriter();
					// The log is installed only now, so it holds only the traffic of the second
					// start.
					dvr.Log = TextWriter.Synchronized(log);
					main = app.Start("admin", "");
					Assert.True(WaitLive(main, 16));
					Assert.Contains("sys.login=admin:1234", log.ToString());
					main.Close();
				}
				dvr.Stop();
			});
		}

		/// <summary>The stand-in and the main window connected to it by address, live.</summary>
		private static frmMain Connect(AppFolder app, DvrDevice dvr)
		{
			frmMain main = app.Start("admin", "");
			// numWDInterval is set to 1 before the device is added.
			Ui.Get<NumericUpDown>(main, "numWDInterval").Value = 1;
			AddByAddress(main, dvr);
			// Waits for as many channels as the device reports, so the same helper works for the
			// 4- and 16-channel codes.
			Assert.True(WaitLive(main, dvr.NumberOfChannels));
			return main;
		}

		/// <summary>
		/// Builds a tile=channel/state/has-image listing, used as the failure message in Job12.
		/// </summary>
		private static string Tiles(DivisionMonitor dm)
		{
			string text = "";
			for (int i = 1; i <= dm.Channels.Count; i++)
			{
				text += i + "=" + dm.Channels[i].RealChannelID + "/" + dm.Channels[i].ChannelState + "/" + (dm.Channels[i].ScreenControl.Image != null) + " ";
			}
			return text;
		}

		private static DivisionMonitor Dm(frmMain main, string name)
		{
			return Ui.Get<DivisionMonitor>(main, name);
		}

		/// <summary>True once the tile shows a frame other than the one it shows now.</summary>
		private static bool NewFrame(DivisionMonitor dm, int tile)
		{
			// Compares references: only an image object other than the one held now counts.
			Image old = dm.Channels[tile].ScreenControl.Image;
			return Ui.Pump(() => dm.Channels[tile].ScreenControl.Image != null && dm.Channels[tile].ScreenControl.Image != old, 10000);
		}

		[Fact]
		public void Job08_relogin_from_the_tree_menu()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					List<string> shown = new List<string>();
					// The first OK with the wrong password must raise exactly one message box,
					// which is answered with OK and recorded in shown. The second OK uses the
					// right password.
					Ui.WhenShown<frmLoginDVR>(f =>
					{
						f.txtUsername.Text = "admin";
						f.txtPassword.Text = "wrong";
						Ui.WhenMessageBox(DialogResult.OK, shown);
						Ui.Click(f, "butOK_Click", null);
						f.txtPassword.Text = "1234";
						Ui.Click(f, "butOK_Click", null);
					});
					Ui.Click(main, "miLoginDVR_Click", null);
					Assert.Single(shown);
					Assert.True(WaitLive(main, 16));
					Assert.True(NewFrame(Dm(main, "dm1"), 1));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job09_live_view_shows_the_device_the_channel_tree_and_video()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				// Bit 0x2 marks the second channel, so tree node 1 gets the no-video icon 18 while
				// node 0 keeps 17.
				dvr.VideoLossMask = 0x2;
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
					Assert.True(Ui.Pump(() => tv.Nodes[0].Text == "127.0.0.1:" + dvr.HttpPort + " (DVR-2234)", 10000));
					Assert.Equal("Front", tv.Nodes[0].Nodes[0].Text.Trim());
					Assert.Equal("Desk", tv.Nodes[0].Nodes[15].Text.Trim());
					// Live icons: 17 with video (the stand-in has PTZ on every channel), 18 without.
					Assert.Equal(17, tv.Nodes[0].Nodes[0].ImageIndex);
					Assert.Equal(18, tv.Nodes[0].Nodes[1].ImageIndex);
					Assert.Equal("Live", Ui.Get<StatusBar>(main, "statusBar1").Panels[2].Text);
					DivisionMonitor dm1 = Dm(main, "dm1");
					Assert.Equal(DivisionMode.Division16, dm1.DivisionMode);
					Assert.True(NewFrame(dm1, 1));
					Assert.True(NewFrame(dm1, 16));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job10_refresh_and_poll_follow_the_channel_states_until_the_DVR_times_out()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
					dvr.VideoLossMask = 0x4;
					Ui.Click(main, "butRefresh_Click", null);
					// With bit 0x4 set, the third channel (node 2) may show icon 3 or 18 after the
					// refresh.
					Assert.True(Ui.Pump(() => tv.Nodes[0].Nodes.Count == 16 && (tv.Nodes[0].Nodes[2].ImageIndex == 3 || tv.Nodes[0].Nodes[2].ImageIndex == 18), 10000));

					dvr.VideoLossMask = 0;
					// No refresh is clicked here: the icon must return to 17 through the poll
					// alone.
					Assert.True(Ui.Pump(() => tv.Nodes[0].Nodes[2].ImageIndex == 17, 10000));

					dvr.Stop();
					// After the device stops, the channel nodes must disappear within 30 s and the
					// status panel must show the timeout text.
					Assert.True(Ui.Pump(() => tv.Nodes[0].Nodes.Count == 0, 30000));
					Assert.Equal("Connection timed out ...!", Ui.Get<StatusBar>(main, "statusBar1").Panels[1].Text);
					main.Close();
				}
			});
		}

		[Fact]
		public void Job11_connection_mode_LAN_or_Internet()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					ComboBox cmb = main.cmbMode;
					DivisionMonitor dm1 = Dm(main, "dm1");
					Assert.True(cmb.Enabled);
					// Index 0 goes with UseMultiPlay on and index 1 with it off; setting
					// SelectedIndex switches dm1 at once.
					Assert.Equal(0, cmb.SelectedIndex);
					Assert.True(dm1.UseMultiPlay);

					cmb.SelectedIndex = 1;
					Assert.False(dm1.UseMultiPlay);
					Assert.True(NewFrame(dm1, 1));
					Assert.True(NewFrame(dm1, 16));

					Ui.Click(main, "butRefresh_Click", null);
					// false.Equals is used because the cell may still hold another value, such as
					// DBNull, while the setting is being stored.
					Assert.True(Ui.Pump(() => false.Equals(WorkRow(main)["USE_MULTIPLAY"]), 10000));
					cmb.SelectedIndex = 0;
					Assert.True(dm1.UseMultiPlay);
					Assert.True(NewFrame(dm1, 16));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job12_division_layouts_kept_per_DVR()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					DivisionMonitor dm1 = Dm(main, "dm1");
					foreach (int n in new int[] { 1, 4, 6, 8, 10, 13, 16, 9 })
					{
						// The button tags are "Division" plus the tile count, and the cast shows
						// that the enum values equal those counts.
						ClickToolBar(main, "Division" + n);
						Assert.Equal((DivisionMode)n, dm1.DivisionMode);
						Assert.Equal(n, dm1.Channels.Count);
						Assert.True(WaitLive(main, 16), "layout " + n + ": " + Tiles(dm1));
						// In each layout the last tile shows the channel with its own number, so
						// tile 13 shows channel 13.
						Assert.Equal(n, dm1.Channels[n].RealChannelID);
						Assert.True(NewFrame(dm1, n));
					}
					main.Close();

					WhenLoginDvr("admin", "1234");
					main = app.Start("admin", "");
					Assert.True(WaitLive(main, 16));
					// The last layout of the loop, 9 tiles, is the one restored for this device at
					// the next start.
					Assert.Equal(DivisionMode.Division9, Dm(main, "dm1").DivisionMode);
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job13_view_the_channels_of_a_1240_sequentially()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("1240", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					DivisionMonitor dm1 = Dm(main, "dm1");
					ClickToolBar(main, "Division1");
					Assert.True(WaitLive(main, 4));
					Assert.Equal(1, dm1.Channels[1].RealChannelID);
					// Two rounds: each click stops the sequence request that is under way.
					foreach (int next in new int[] { 2, 3, 4, 1, 2, 3, 4, 1 })
					{
						ClickToolBar(main, "Reconfigure");
						Assert.Equal(next, dm1.Channels[1].RealChannelID);
						Assert.Equal(dvr.ChannelTitles[next - 1], dm1.Channels[1].ChannelTitle.Trim());
						Assert.True(NewFrame(dm1, 1));
					}
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job14_enlarge_a_tile_and_back()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					DivisionMonitor dm1 = Dm(main, "dm1");
					DivisionMonitor dm2 = Dm(main, "dm2");
					// A left click on tile 6 hides dm1 and shows dm2 with one tile holding channel
					// 6.
					Ui.Call(main, "dm1_ScreenControl_MouseDown", dm1.Channels[6].ScreenControl, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
					Assert.True(dm2.Visible);
					Assert.False(dm1.Visible);
					Assert.Equal(1, dm2.Channels.Count);
					Assert.Equal(6, dm2.Channels[1].RealChannelID);
					Assert.True(NewFrame(dm2, 1));

					// A click on the enlarged tile returns to dm1, and the NewFrame checks show
					// that its tiles run again.
					Ui.Call(main, "dm2_ScreenControl_MouseDown", dm2.Channels[1].ScreenControl, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
					Assert.True(dm1.Visible);
					Assert.False(dm2.Visible);
					Assert.True(NewFrame(dm1, 6));
					Assert.True(NewFrame(dm1, 16));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job15_close_a_tile()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					DivisionMonitor dm1 = Dm(main, "dm1");
					ContextMenu ctx = Ui.Get<ContextMenu>(main, "ctxChannel");
					// The menu opened over tile 7 (Mono keeps its source control in src_control).
					Ui.Set(ctx, "src_control", dm1.Channels[7].ScreenControl);
					Ui.Click(main, "miClose_Click", ctx.MenuItems[0]);
					// Closing a tile clears its channel and writes 0 to the D16 layout row for
					// screen 7.
					Assert.Equal(DivisionMonitor.ChannelStatus.Close, dm1.Channels[7].ChannelState);
					Assert.Equal(0, dm1.Channels[7].RealChannelID);
					DataRow[] set = Ui.Get<dsSetting>(main, "ds").DIVISION_SET.Select("DIVISION_CODE='D16' and SCREEN_ID=7");
					Assert.Equal(0, (int)set[0]["CHANNEL_ID"]);

					// The poll keeps the tile closed and the others running.
					Ui.Pump(2500);
					Assert.Equal(DivisionMonitor.ChannelStatus.Close, dm1.Channels[7].ChannelState);
					Assert.True(NewFrame(dm1, 8));
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void Job16_drag_a_channel_from_the_tree_onto_a_tile()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = StartDvr("2234", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = Connect(app, dvr);
					DivisionMonitor dm1 = Dm(main, "dm1");
					TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
					TreeNode garage = tv.Nodes[0].Nodes[6];
					// The mouse-down point lies 5 pixels inside node 6, the seventh channel, which
					// the handler then holds as the node to drag.
					Ui.Call(main, "tvStorage_MouseDown", tv, new MouseEventArgs(MouseButtons.Left, 1, garage.Bounds.X + 5, garage.Bounds.Y + 5, 0));
					TreeNode dragged = Ui.Get<TreeNode>(main, "TreeNodeUnderMouseToDrag");
					Assert.Same(garage, dragged);

					// Mono's drag reports no button in KeyState while the left button is held.
					Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
					System.Reflection.FieldInfo state = x11.GetField("MouseState", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
					// Restored right after DragOver so that no later code sees a held left button.
					state.SetValue(null, MouseButtons.Left);
					PictureBox tile = dm1.Channels[1].ScreenControl;
					// The allowed effects are Move, Copy and Link; DragOver must pick Move for a
					// tree node.
					DragEventArgs e = new DragEventArgs(new DataObject(dragged), 0, 0, 0, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link, DragDropEffects.None);
					Ui.Call(dm1, "picScreen_DragOver", tile, e);
					state.SetValue(null, MouseButtons.None);
					Assert.Equal(DragDropEffects.Move, e.Effect);
					Ui.Call(dm1, "picScreen_DragDrop", tile, e);

					// The drop puts channel 7, titled Garage, on tile 1.
					Assert.Equal(7, dm1.Channels[1].RealChannelID);
					Assert.Equal("Garage", dm1.Channels[1].ChannelTitle.Trim());
					Assert.True(NewFrame(dm1, 1));
					main.Close();
				}
				dvr.Stop();
			});
		}
	}
}
