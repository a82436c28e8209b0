/*
 * Covers the replies that the connect and launch paths branch on: a cancelled DVR login, a proxy
 * refusal, a device that stops answering, and a device of another brand. A LoopbackHttp gateway is
 * placed in front of the DvrDevice, and its handler either forwards each target through Forward or
 * returns a crafted reply. The tests set the gateway's port in the add dialog in place of the
 * device's own port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DvrStandIn;
using VALDATO;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The replies the live jobs branch on: UA (the DVR login), PA (the proxy dialog), TE (timed
	/// out) and a refused brand, through frmMain against the DVR stand-in.
	/// </summary>
	[Collection("UI")]
	public class LiveRulesTests
	{
		/// <summary>A gateway in front of the DVR: passes each request on and gives its reply.</summary>
		private static LoopbackHttp.Reply Forward(DvrDevice dvr, string target)
		{
			// Proxy is set to null so that the forwarded call goes straight to the device on
			// loopback.
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + dvr.HttpPort + target);
			req.Proxy = null;
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			using (MemoryStream ms = new MemoryStream())
			{
				resp.GetResponseStream().CopyTo(ms);
				// Only the content type and body are copied; the status stays at the Reply default
				// of 200.
				LoopbackHttp.Reply r = new LoopbackHttp.Reply();
				r.ContentType = resp.ContentType;
				r.Body = ms.ToArray();
				return r;
			}
		}

		[Fact]
		public void UA_asks_for_the_DVR_login_and_a_cancel_shows_no_channels()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = LiveJobsTests.StartDvr("2234", 0);
				StringWriter log = new StringWriter();
				dvr.Log = TextWriter.Synchronized(log);
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					bool asked = false;
					Ui.WhenShown<frmAddNewDVR>(f =>
					{
						Ui.Get<TextBox>(f, "txtAddress").Text = "127.0.0.1";
						Ui.Get<TextBox>(f, "txtPort").Text = dvr.HttpPort.ToString();
						Ui.WhenShown<frmLoginDVR>(l =>
						{
							asked = true;
							// Cancelling the login must leave the device node in the tree with no
							// channels, and no liveimage request may reach the device.
							Ui.Get<Button>(l, "butCancel").PerformClick();
						});
						Ui.Click(f, "butOK_Click", null);
					});
					Ui.Click(main, "butAddNewDvr_Click", null);
					Assert.True(Ui.Pump(() => asked, 10000));
					// Pumps another 2 s so that a late channel load would still be seen before the
					// tree is checked.
					Ui.Pump(2000);
					TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
					Assert.Equal(1, tv.Nodes.Count);
					Assert.Equal(0, tv.Nodes[0].Nodes.Count);
					Assert.DoesNotContain("liveimage", log.ToString());
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void PA_opens_the_proxy_dialog_and_connects_without_a_proxy()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = LiveJobsTests.StartDvr("2234", 0);
				int refusals = 1;
				using (LoopbackHttp gateway = new LoopbackHttp(target =>
				{
					// refusals starts at 1, so only the first ch.title request gets the 502 reply
					// and every later one is forwarded.
					if (target.Contains("ch.title") && refusals-- > 0)
					{
						LoopbackHttp.Reply r = LoopbackHttp.Reply.Text("proxy authentication");
						r.Status = 502;
						return r;
					}
					return Forward(dvr, target);
				}))
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					bool asked = false;
					Ui.WhenShown<frmProxyAuthentication>(f =>
					{
						asked = true;
						// Choosing no proxy in the dialog lets the connect go on to 16 live
						// channels.
						Ui.Get<CheckBox>(f, "chkNoProxy").Checked = true;
						Ui.Click(f, "butOK_Click", null);
					});
					Ui.WhenShown<frmAddNewDVR>(f =>
					{
						Ui.Get<TextBox>(f, "txtAddress").Text = "127.0.0.1";
						Ui.Get<TextBox>(f, "txtPort").Text = gateway.Port.ToString();
						LiveJobsTests.WhenLoginDvr("admin", "1234");
						Ui.Click(f, "butOK_Click", null);
					});
					Ui.Click(main, "butAddNewDvr_Click", null);
					Assert.True(LiveJobsTests.WaitLive(main, 16));
					Assert.True(asked);
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void TE_when_the_stored_DVR_does_not_answer_at_start_shows_the_timed_out_state()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = LiveJobsTests.StartDvr("2234", 0);
				bool hang = false;
				using (LoopbackHttp gateway = new LoopbackHttp(target =>
				{
					// While hang is set, every request waits 15 s before its reply.
					if (hang)
					{
						LoopbackHttp.Reply r = LoopbackHttp.Reply.Text("late");
						r.DelayMs = 15000;
						return r;
					}
					return Forward(dvr, target);
				}))
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					Ui.WhenShown<frmAddNewDVR>(f =>
					{
						Ui.Get<TextBox>(f, "txtAddress").Text = "127.0.0.1";
						Ui.Get<TextBox>(f, "txtPort").Text = gateway.Port.ToString();
						LiveJobsTests.WhenLoginDvr("admin", "1234");
						Ui.Click(f, "butOK_Click", null);
					});
					Ui.Click(main, "butAddNewDvr_Click", null);
					Assert.True(LiveJobsTests.WaitLive(main, 16));

					main.Close();

					// At the next start the stored DVR takes no call any more.
					hang = true;
					main = app.Start("admin", "");
					StatusBar sb = Ui.Get<StatusBar>(main, "statusBar1");
					TreeView tv = Ui.Get<TreeView>(main, "tvStorage");
					// Up to 60 s is allowed, since the start waits on the delayed replies.
					// Afterwards the node shows icon 6 with no channels.
					Assert.True(Ui.Pump(() => sb.Panels[1].Text == "Connection timed out ...!", 60000));
					Assert.Equal(0, tv.Nodes[0].Nodes.Count);
					Assert.Equal(6, tv.Nodes[0].ImageIndex);
					main.Close();
				}
				dvr.Stop();
			});
		}

		[Fact]
		public void A_DVR_of_another_brand_is_refused_at_launch()
		{
			Ui.Run(GetType(), () =>
			{
				DvrDevice dvr = LiveJobsTests.StartDvr("2234", 8992);
				// Any brand other than the default makes the launch show a single unknown-device
				// message and add nothing to the tree.
				dvr.Brand = "Other";
				using (AppFolder app = new AppFolder())
				{
					frmMain main = app.Start("admin", "");
					ListView lv = Ui.Get<ListView>(main, "lvAvDevices");
					Assert.True(Ui.Pump(() => lv.Items.Count == 1, 10000));
					lv.Items[0].Selected = true;
					List<string> shown = new List<string>();
					Ui.WhenMessageBox(DialogResult.OK, shown);
					Ui.Click(main, "lvAvDevices_DoubleClick", lv);
					Assert.Single(shown);
					Assert.Contains("127.0.0.1 is an unknown device.", shown[0]);
					Assert.Equal(0, Ui.Get<TreeView>(main, "tvStorage").Nodes.Count);
					main.Close();
				}
				dvr.Stop();
			});
		}
	}
}
