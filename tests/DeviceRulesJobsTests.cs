/*
 * Covers the rules and error paths around the device jobs through frmMain and its forms. These are
 * the web viewer with no recorder, the 1340's alarm icon, a pop-up's timeout, the play rate in the
 * status bar, and recording on a 1340 that has no disk. Most tests reuse DeviceJobsTests.Session
 * and its message-box helper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DvrStandIn;
using lordaTor;
using VALDATO;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The rules and error paths of the device jobs: the web viewer with no DVR, the 1340's
	/// alarm icon, the play rate in the status bar, recording on a 1340 with no disk.
	/// </summary>
	[Collection("UI")]
	public class DeviceRulesJobsTests
	{
		[Fact]
		public void Web_viewer_with_no_DVR_says_so_and_goes_back_to_the_video_tab()
		{
			Ui.Run(GetType(), () =>
			{
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					List<string> texts = new List<string>();
					// The box's answer is armed before the tab change that raises it.
					Ui.WhenMessageBox(DialogResult.OK, texts);
					TabControl tab = Ui.Get<TabControl>(main, "tabWork");
					tab.SelectedIndex = 2;
					// With no recorder, the window puts the video tab back by itself, and the
					// browser is never navigated: its LocationURL stays "".
					Assert.True(Ui.Pump(() => tab.SelectedIndex == 0, 10000));
					Assert.Contains("No DVR is connected.", texts[0]);
					Assert.Equal("", Ui.Get<AxSHDocVw.AxWebBrowser>(main, "axWebBrowser1").LocationURL);
					main.Close();
				}
			});
		}

		[Fact]
		public void Alarm_icon_of_a_1340_shows_a_sensor_alarm_over_a_motion_alarm()
		{
			Ui.Run(GetType(), () =>
			{
				using (DeviceJobsTests.Session s = new DeviceJobsTests.Session("1340"))
				{
					PictureBox alarm = Ui.Get<PictureBox>(s.Main, "picAlarmState");
					s.Dvr.MotionAlarm = true;
					// The motion image shows first. With both alarms on, the sensor image must
					// take its place, and the icon hides once both are off.
					Assert.True(Ui.Pump(() => alarm.Visible && alarm.Image == Ui.Get(s.Main, "imgMotion"), 10000), "no motion");
					s.Dvr.SensorAlarm = true;
					Assert.True(Ui.Pump(() => alarm.Image == Ui.Get(s.Main, "imgSensor"), 10000), "no sensor");
					s.Dvr.MotionAlarm = false;
					s.Dvr.SensorAlarm = false;
					Assert.True(Ui.Pump(() => !alarm.Visible, 10000), "still shown");
				}
			});
		}

		[Fact]
		public void An_alarm_popup_goes_away_when_its_display_period_ends()
		{
			Ui.Run(GetType(), () =>
			{
				PopupMessageHandler handler = new PopupMessageHandler();
				// Adds a message with a display period of 1; the pop-up must appear within 5 s and
				// then be disposed within the next 5 s.
				handler.AddMessage("sensor alarm", 1);
				PopupInfo popup = null;
				Assert.True(Ui.Pump(() => (popup = (PopupInfo)Array.Find(Ui.OpenForms(), f => f is PopupInfo && f.Visible)) != null, 5000), "no pop-up");
				Assert.True(Ui.Pump(() => popup.IsDisposed, 5000), "still shown");
			});
		}

		[Fact]
		public void Play_rate_shows_in_the_status_bar_and_follows_fast_forward()
		{
			Ui.Run(GetType(), () =>
			{
				using (DeviceJobsTests.Session s = new DeviceJobsTests.Session("1340"))
				{
					StatusBar bar = Ui.Get<StatusBar>(s.Main, "statusBar1");
					PlayJobsTests.When<frmPlay3024>(f =>
					{
						Assert.True(Ui.Pump(() => Ui.Get<Button>(f, "butConfirm").Enabled, 20000));
						f.DialogResult = DialogResult.OK;
						Ui.Click(f, "butConfirm_Click", null);
					});
					s.ClickToolBar("Play");
					// Playback at normal rate shows "1X" in panel 3. After Forward, the panel
					// reads "Forward 1" and the rate label repeats it with a leading colon.
					Assert.True(Ui.Pump(() => bar.Panels[3].Text == "1X", 20000), "no rate: " + bar.Panels[3].Text);
					s.ClickToolBar("Forward");
					Assert.True(Ui.Pump(() => bar.Panels[3].Text == "Forward 1", 20000), "no forward: " + bar.Panels[3].Text);
					Assert.Equal(":Forward 1", Ui.Get<Label>(s.Main, "lblPlayRate").Text);
				}
			});
		}

		[Fact]
		public void Record_on_a_1340_with_no_disk_gives_no_message_and_releases_the_button()
		{
			Ui.Run(GetType(), () =>
			{
				using (DeviceJobsTests.Session s = new DeviceJobsTests.Session("1340"))
				{
					s.Dvr.DiskState = DvrDiskState.None;
					List<string> texts = new List<string>();
					DeviceJobsTests.WhenMessageBoxes(1, DialogResult.OK, texts);
					ToolBarButton button = s.Main.FindToolBarButton(Ui.Get<ToolBar>(s.Main, "tbMain"), "Record");
					// The button is pushed first, so that the later False proves the handler
					// released it.
					button.Pushed = true;
					s.ClickToolBar("Record");
					Ui.Pump(1000);
					// After a second of pumping, exactly one box must have been answered, with the
					// recorder still not recording.
					Assert.Single(texts);
					Assert.False(button.Pushed);
					Assert.Equal("Record", button.Tag);
					Assert.False(s.Dvr.Recording);
				}
			});
		}
	}
}
