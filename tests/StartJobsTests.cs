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
	/// The start, the stored DVR list, the settings, user management, the device panel and the
	/// close of the main window, through frmLogin and frmMain as Program joins them, on a
	/// database in a temp folder (each restart is a new frmLogin and frmMain on it), with the DVR
	/// stand-in where a job needs a device.
	/// </summary>
	[Collection("UI")]
	public class StartJobsTests
	{
		[Fact]
		public void Start_refuses_a_wrong_password_then_opens_the_main_window_for_the_user()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					List<string> shown = new List<string>();
					frmLogin login = new frmLogin();
					// The first OK, with the wrong password, is refused with one message box
					// answered OK and the dialog stays open. The second OK, with the admin's empty
					// password, ends ShowDialog with OK.
					Ui.WhenShown<frmLogin>(f =>
					{
						Ui.Get<TextBox>(f, "txtUserName").Text = "admin";
						Ui.Get<TextBox>(f, "txtPassword").Text = "nope";
						Ui.WhenMessageBox(DialogResult.OK, shown);
						Ui.Click(f, "butOK_Click", null);
						Ui.Get<TextBox>(f, "txtPassword").Text = "";
						Ui.Click(f, "butOK_Click", null);
					});
					Assert.Equal(DialogResult.OK, login.ShowDialog());
					Assert.Single(shown);
					Assert.Equal("admin", login.GetUserName());

					frmMain main = new frmMain(login.GetUserName());
					main.Show();
					// The UDP scan timer being enabled is taken as the sign that the main window
					// has finished loading.
					Assert.True(Ui.Pump(() => Ui.Get<Timer>(main, "timerUDPScan").Enabled, 20000));
					Assert.Equal("Ready....", Ui.Get<StatusBar>(main, "statusBar1").Panels[0].Text);
					main.Close();
				}
			});
		}

		[Fact]
		public void Cancel_at_the_login_ends_the_program()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmLogin login = new frmLogin();
					Ui.WhenShown<frmLogin>(f => Ui.Get<Button>(f, "butCancel").PerformClick());
					Assert.Equal(DialogResult.Cancel, login.ShowDialog());
				}
			});
		}

		[Fact]
		public void A_stored_dvr_is_listed_at_the_next_start_with_its_login_and_the_remote_marker()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					// Started with no log, since no requests are checked.
					DvrDevice dvr = StartDvr(null);
					try
					{
						frmMain main = app.Start("admin", "");
						AddDvr(main, dvr);
						main.Close();

						// The second start reads the stored DVR from the database; its device
						// login is kept in the item's DevicePacket.
						main = app.Start("admin", "");
						ListViewItem lvi = Listed(main, dvr);
						Assert.NotNull(lvi);
						DevicePacket dp = (DevicePacket)lvi.Tag;
						Assert.Equal("2234", dp.MachineCode);
						Assert.Equal("admin", dp.UserName);
						Assert.Equal("1234", dp.UserPassword);
						// 127.0.0.1 is in no network adapter's subnet: remote (8), not local (10).
						Assert.Equal(8, lvi.ImageIndex);
						main.Close();
					}
					finally
					{
						dvr.Stop();
					}
				}
			});
		}

		[Fact]
		public void Unchecking_a_model_in_the_filter_hides_its_dvrs_also_at_the_next_start()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					DvrDevice dvr = StartDvr(null);
					try
					{
						frmMain main = app.Start("admin", "");
						AddDvr(main, dvr);
						// Each supported model has a checkable item in ctxADevice, found by
						// machine code; clicking it toggles that model's filter.
						TELLALIXMenuItem mi = ModelItem(main, "2234");
						Assert.True(mi.Checked);
						Ui.Click(main, "menuSupportedDevices_Click", mi);
						Assert.Null(Listed(main, dvr));
						main.Close();

						// At the next start the item is still shown but unchecked, and the DVR
						// stays hidden until the item is clicked again.
						main = app.Start("admin", "");
						mi = ModelItem(main, "2234");
						Assert.True(mi.Visible);
						Assert.False(mi.Checked);
						Assert.Null(Listed(main, dvr));
						Ui.Click(main, "menuSupportedDevices_Click", mi);
						Assert.NotNull(Listed(main, dvr));
						main.Close();
					}
					finally
					{
						dvr.Stop();
					}
				}
			});
		}

		[Fact]
		public void A_deleted_dvr_is_neither_listed_nor_connected_at_the_next_start()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					DvrDevice dvr = StartDvr(null);
					try
					{
						frmMain main = app.Start("admin", "");
						AddDvr(main, dvr);
						main.Close();

						main = app.Start("admin", "");
						// Deletion works on the selected item of the device list.
						Listed(main, dvr).Selected = true;
						Ui.Click(main, "miDelDVRRec_Click", null);
						Assert.Null(Listed(main, dvr));
						main.Close();

						main = app.Start("admin", "");
						Assert.Null(Listed(main, dvr));
						// Waits 2 s so that a connection to the deleted DVR, had one started,
						// would have filled the tree.
						Ui.Pump(2000);
						Assert.Equal(0, Ui.Get<TreeView>(main, "tvStorage").Nodes.Count);
						main.Close();
					}
					finally
					{
						dvr.Stop();
					}
				}
			});
		}

		[Fact]
		public void Deleting_one_of_two_dvrs_on_one_address_keeps_the_other()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					DvrDevice kept = StartDvr(null);
					DvrDevice gone = LiveJobsTests.StartDvr("1340", 0);
					try
					{
						frmMain main = app.Start("admin", "");
						AddDvr(main, kept);
						AddDvr(main, gone);
						main.Close();

						main = app.Start("admin", "");
						Listed(main, gone).Selected = true;
						Ui.Click(main, "miDelDVRRec_Click", null);
						main.Close();

						main = app.Start("admin", "");
						Assert.Null(Listed(main, gone));
						Assert.NotNull(Listed(main, kept));
						main.Close();
					}
					finally
					{
						kept.Stop();
						gone.Stop();
					}
				}
			});
		}

		[Fact]
		public void The_settings_tab_is_kept_per_user_when_the_window_closes()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex = 1;		// Channel ID
					Ui.Get<ComboBox>(main, "cboDisplayMode2").SelectedIndex = 0;	// record time hidden
					Ui.Get<ComboBox>(main, "cboDisplayMode3").SelectedIndex = 1;	// DD/MM/YYYY
					Ui.Get<RadioButton>(main, "rdoAlarmBuzzerOff").Checked = true;
					Ui.Get<NumericUpDown>(main, "numWDInterval").Value = 4;
					// 120 here comes back as timerUDPScan.Interval 120000, the same value in
					// milliseconds.
					Ui.Get<NumericUpDown>(main, "numADInterval").Value = 120;
					// The answer is registered before the click that opens the colour dialog.
					WhenColorDialog(Color.FromArgb(0, 128, 255));
					Ui.Click(main, "butFillColor_Click", null);
					WhenColorDialog(Color.Yellow);
					Ui.Click(main, "butBorderColor2_Click", null);
					main.Close();

					main = app.Start("admin", "");
					DivisionMonitor dm1 = Ui.Get<DivisionMonitor>(main, "dm1");
					Assert.Equal(1, Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex);
					Assert.Equal(1, (int)dm1.DisplayCHMode);
					Assert.Equal(0, Ui.Get<ComboBox>(main, "cboDisplayMode2").SelectedIndex);
					Assert.Equal(1, Ui.Get<ComboBox>(main, "cboDisplayMode3").SelectedIndex);
					Assert.Equal(1, dm1.DisplayRecordData);
					Assert.False(dm1.AlarmBuzzerOn);
					Assert.Equal(4, Ui.Get<NumericUpDown>(main, "numWDInterval").Value);
					Assert.Equal(120000, Ui.Get<Timer>(main, "timerUDPScan").Interval);
					// The overlay fill gets alpha 125 so the video shows through it.
					Assert.Equal(Color.FromArgb(125, 0, 128, 255).ToArgb(), dm1.DisplayCHColor.ToArgb());
					Assert.Equal(Color.Yellow.ToArgb(), dm1.DisplayRTBorderColor.ToArgb());
					main.Close();
				}
			});
		}

		[Fact]
		public void The_admin_adds_edits_and_deletes_a_user_who_can_log_in_meanwhile()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					// The new user logs in through a separate frmLogin while the main window stays
					// open.
					SaveUser(main, null, "bob", "pw1");
					Assert.True(LogsIn("bob", "pw1"));

					// Editing bob's password replaces it: pw1 is then refused and pw2 accepted.
					SaveUser(main, "bob", "bob", "pw2");
					Assert.False(LogsIn("bob", "pw1"));
					Assert.True(LogsIn("bob", "pw2"));

					SelectUser(main, "bob");
					// The delete is confirmed by answering its message box with OK.
					Ui.WhenMessageBox(DialogResult.OK, null);
					Ui.Click(main, "btnDelUser_Click", null);
					Assert.False(LogsIn("bob", "pw2"));
					main.Close();
				}
			});
		}

		[Fact]
		public void The_device_panel_hides_and_shows_again_at_its_dragged_width_also_at_the_next_start()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					TabControl tab = Ui.Get<TabControl>(main, "tabDevices");
					tab.Width = 300;
					// The width is set directly and the splitter handler is then called as a drag
					// would call it, so the program takes 300 as the panel width.
					Ui.Call(main, "splitter1_SplitterMoved", Ui.Get(main, "splitter1"), new SplitterEventArgs(0, 0, 0, 0));
					// Shrink toggles: the first hides the panel down to 25 pixels, the second
					// restores the stored 300.
					Shrink(main);
					Assert.Equal(25, tab.Width);
					Shrink(main);
					Assert.Equal(300, tab.Width);
					main.Close();

					main = app.Start("admin", "");
					Assert.Equal(300, Ui.Get<TabControl>(main, "tabDevices").Width);
					main.Close();
				}
			});
		}

		[Fact]
		public void Close_stops_the_work_logs_out_and_keeps_the_layout()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					StringWriter log = new StringWriter();
					DvrDevice dvr = StartDvr(TextWriter.Synchronized(log));
					try
					{
						frmMain main = app.Start("admin", "");
						AddDvr(main, dvr);
						Ui.Call(main, "tbMain_ButtonClick", Ui.Get(main, "tbMain"), new ToolBarButtonClickEventArgs(Button(main, "Division4")));
						// The layout is stored once the device has answered in it again.
						DataRow dvrRow = Ui.Get<dsSetting>(main, "ds").OWNER_DVR.Rows[0];
						Assert.True(Ui.Pump(() => dvrRow["DIVISION_CODE"].Equals("D4"), 20000));
						// The bounds are set in the normal window state, so that they are the ones
						// stored on close.
						main.WindowState = FormWindowState.Normal;
						main.Bounds = new Rectangle(40, 30, 900, 600);
						// Closing must send sys.logout before Close returns.
						main.Close();
						Assert.Contains("sys.logout", log.ToString());
						// No request may follow in the 2.5 s after the close, so the log length
						// must not change.
						int iServed = log.ToString().Length;
						Ui.Pump(2500);
						Assert.Equal(iServed, log.ToString().Length);

						main = app.Start("admin", "");
						Assert.True(Ui.Pump(() => Channels(main) == dvr.NumberOfChannels, 30000));
						Assert.Equal(DivisionMode.Division4, Ui.Get<DivisionMonitor>(main, "dm1").DivisionMode);
						Assert.Equal(new Size(900, 600), main.Size);
						main.Close();
					}
					finally
					{
						dvr.Stop();
					}
				}
			});
		}

		[Fact]
		public void A_new_user_starts_with_the_default_settings_keeps_his_own_and_has_no_user_management()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					SaveUser(main, null, "bob", "pw1");
					main.Close();

					main = app.Start("bob", "pw1");
					SettingsTab(main);
					// The user group is hidden for a user who is not admin.
					Assert.False(Ui.Get<GroupBox>(main, "gbUsers").Visible);
					Assert.Equal(3, Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex);	// All
					Assert.Equal(1, Ui.Get<ComboBox>(main, "cboDisplayMode2").SelectedIndex);
					Assert.Equal(0, Ui.Get<ComboBox>(main, "cboDisplayMode3").SelectedIndex);
					Assert.True(Ui.Get<RadioButton>(main, "rdoAlarmBuzzerOn").Checked);
					Assert.Equal(1, Ui.Get<NumericUpDown>(main, "numWDInterval").Value);
					Assert.Equal(60, Ui.Get<NumericUpDown>(main, "numADInterval").Value);
					// bob's change to index 0 is kept for him, while admin still starts with 3.
					Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex = 0;
					main.Close();

					main = app.Start("bob", "pw1");
					Assert.Equal(0, Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex);
					main.Close();
					main = app.Start("admin", "");
					Assert.Equal(3, Ui.Get<ComboBox>(main, "cboDisplayMode").SelectedIndex);
					main.Close();
				}
			});
		}

		[Fact]
		public void The_admin_can_be_neither_deleted_nor_renamed_nor_added_twice()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					// Selecting admin disables the delete button and the ID box; the edit is then
					// cancelled.
					SelectUser(main, "admin");
					Assert.False(Ui.Get<Button>(main, "btnDelUser").Enabled);
					Assert.False(Ui.Get<TextBox>(main, "txtUSER_ID").Enabled);
					Ui.Click(main, "btnCancelEditUser_Click", null);

					List<string> shown = new List<string>();
					Ui.WhenMessageBox(DialogResult.OK, shown);
					// Adding a second admin is refused with one message box, one admin row
					// remains, and the admin's empty password still works.
					SaveUser(main, null, "admin", "other");
					Assert.Single(shown);
					Assert.Single(((DataView)Ui.Get<DataGrid>(main, "dataGrid1").DataSource).FindRows("admin"));
					Assert.True(LogsIn("admin", ""));
					main.Close();
				}
			});
		}

		private static DvrDevice StartDvr(TextWriter log)
		{
			// Always the 2234 model with login admin and 1234; the log is null or a writer the
			// caller has synchronised.
			DvrDevice dvr = new DvrDevice("2234", "admin", "1234");
			dvr.Log = log;
			dvr.Start(0, 0);
			return dvr;
		}

		/// <summary>
		/// Adds the stand-in by address as a user does ("Specify a EDVR", then the DVR's own
		/// login) and waits for its channels in the tree.
		/// </summary>
		private static void AddDvr(frmMain main, DvrDevice dvr)
		{
			LiveJobsTests.AddByAddress(main, dvr);
			Assert.True(Ui.Pump(() => Channels(main) == dvr.NumberOfChannels, 30000));
		}

		private static int Channels(frmMain main)
		{
			TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
			// 0 while the tree has no root node, otherwise the root's child count.
			return tv.Nodes.Count == 0 ? 0 : tv.Nodes[0].Nodes.Count;
		}

		/// <summary>The device list's item of the stand-in, or null.</summary>
		private static ListViewItem Listed(frmMain main, DvrDevice dvr)
		{
			foreach (ListViewItem lvi in Ui.Get<ListView>(main, "lvAvDevices").Items)
			{
				if (lvi.Text == "127.0.0.1:" + dvr.HttpPort)
				{
					return lvi;
				}
			}
			return null;
		}

		private static TELLALIXMenuItem ModelItem(frmMain main, string strCode)
		{
			foreach (MenuItem mi in Ui.Get<ContextMenu>(main, "ctxADevice").MenuItems)
			{
				// Only TELLALIXMenuItem entries carry a machine code; the other menu items are
				// skipped.
				if (mi is TELLALIXMenuItem && ((TELLALIXMenuItem)mi).MachineCode == strCode)
				{
					return (TELLALIXMenuItem)mi;
				}
			}
			return null;
		}

		private static ToolBarButton Button(frmMain main, string strTag)
		{
			// Calls frmMain's private FindToolBarButton with the tag, e.g. "Shrink" or
			// "Division4".
			return (ToolBarButton)Ui.Call(main, "FindToolBarButton", Ui.Get(main, "tbMain"), strTag);
		}

		private static void Shrink(frmMain main)
		{
			Ui.Call(main, "tbMain_ButtonClick", Ui.Get(main, "tbMain"), new ToolBarButtonClickEventArgs(Button(main, "Shrink")));
		}

		/// <summary>A click on the user's row in the user grid (on the settings tab).</summary>
		private static void SelectUser(frmMain main, string strUser)
		{
			SettingsTab(main);
			DataGrid grid = Ui.Get<DataGrid>(main, "dataGrid1");
			// Find gives the user's row index in the DataView; after the current cell is set, the
			// grid's MouseUp handler is called as a left click would call it.
			grid.CurrentCell = new DataGridCell(((DataView)grid.DataSource).Find(strUser), 0);
			Ui.Call(main, "dataGrid1_MouseUp", grid, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		/// <summary>Adds a user (strOld null) or edits the user strOld, then Save User.</summary>
		private static void SaveUser(frmMain main, string strOld, string strUser, string strPwd)
		{
			SettingsTab(main);
			// With strOld null no row is selected first and Save User adds a user; otherwise the
			// selected user is edited, ID included.
			if (strOld != null)
			{
				SelectUser(main, strOld);
			}
			Ui.Get<TextBox>(main, "txtUSER_ID").Text = strUser;
			Ui.Get<TextBox>(main, "txtUSER_PWD").Text = strPwd;
			Ui.Click(main, "btnSaveUser_Click", null);
		}

		private static void SettingsTab(frmMain main)
		{
			Ui.Get<TabControl>(main, "tabWork").SelectedIndex = 1;
			// Pumps 300 ms so the tab switch is handled before controls on the tab are used.
			Ui.Pump(300);
		}

		/// <summary>Whether frmLogin lets the user in (a refusal is answered and cancelled).</summary>
		private static bool LogsIn(string strUser, string strPwd)
		{
			// Disposed here: left to the finalizer, a dialog owned by the main window crashes Mono.
			using (frmLogin login = new frmLogin())
			{
				// A refused login is answered OK by the message-box handler registered here. The
				// dialog then stays open, and Cancel ends ShowDialog, so the result tells whether
				// the login was accepted.
				Ui.WhenShown<frmLogin>(f =>
				{
					Ui.Get<TextBox>(f, "txtUserName").Text = strUser;
					Ui.Get<TextBox>(f, "txtPassword").Text = strPwd;
					Ui.WhenMessageBox(DialogResult.OK, null);
					Ui.Click(f, "butOK_Click", null);
					if (f.DialogResult != DialogResult.OK)
					{
						Ui.Get<Button>(f, "butCancel").PerformClick();
					}
				});
				return login.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>Answers the next colour dialog with the colour and OK.</summary>
		private static void WhenColorDialog(Color c)
		{
			// The colour dialog is recognised by its form's type name, DialogForm. Its owner field
			// holds the ColorDialog, whose okButton is clicked after the colour is set.
			Ui.WhenShown(f => f.GetType().Name == "DialogForm", f =>
			{
				ColorDialog cd = (ColorDialog)Ui.Get(f, "owner");
				cd.Color = c;
				Ui.Get<Button>(cd, "okButton").PerformClick();
			});
		}
	}
}
