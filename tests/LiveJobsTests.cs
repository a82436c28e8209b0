using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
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
		public static DvrDevice StartDvr(string code, int udpPort)
		{
			DvrDevice dvr = new DvrDevice(code, "admin", "1234");
			dvr.Log = null;
			dvr.Start(0, udpPort);
			return dvr;
		}

		/// <summary>The login dialog of the DVR, answered with the user and password.</summary>
		public static void WhenLoginDvr(string user, string password)
		{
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
			return Ui.Pump(() =>
			{
				TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
				DivisionMonitor dm = Ui.Get<DivisionMonitor>(main, "dm1");
				if (tv.Nodes.Count == 0 || tv.Nodes[0].Nodes.Count != channels)
				{
					return false;
				}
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

		public static void ClickToolBar(frmMain main, string tag)
		{
			ToolBar tb = Ui.Get<ToolBar>(main, "tbMain");
			ToolBarButton b = main.FindToolBarButton(tb, tag);
			Ui.Call(main, "tbMain_ButtonClick", tb, new ToolBarButtonClickEventArgs(b));
		}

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
					string expected = "127.0.0.1:" + dvr.HttpPort + " (DVR-2234)";
					Assert.True(Ui.Pump(() => lv.Items.Count == 1 && lv.Items[0].Text == expected, 10000));

					Ui.Click(main, "btnReseach_Click", null);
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
				DvrDevice dvr = StartDvr("1340", 0);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					AddByAddress(main, dvr);
					Assert.True(WaitLive(main, 4));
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
					Ui.Click(main, "lvAvDevices_DoubleClick", lv);
					Assert.True(WaitLive(main, 16));
					main.Close();

					// The next start logs in again with the stored user and password.
					string[] filled = null;
					Ui.WhenShown<frmLoginDVR>(f =>
					{
						filled = new string[] { f.txtUsername.Text, f.txtPassword.Text };
						Ui.Click(f, "butOK_Click", null);
					});
					main = app.Start("admin", "");
					Assert.True(WaitLive(main, 16));
					Assert.Equal(new string[] { "admin", "1234" }, filled);
					main.Close();
				}
				dvr.Stop();
			});
		}
	}
}
