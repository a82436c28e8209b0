/*
 * Tests the device classes directly, with no window. A DvrDevice is started, a device object from
 * DeviceFactory is pointed at its HttpPort through StartWork, and the test checks login, info,
 * channel states, network scanning and PTZ commands. The recorder is stopped in finally, so a
 * failed assert does not leave it running. CallAndWait turns the callback-style requests into
 * blocking calls.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using DvrStandIn;
using lordaTor;
using VALDATO;
using VALDATO.Class;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The device layer (DvrWork3016 family, DvrWork3024, DvrWork3014 as DeviceFactory creates
	/// them, ScanNetDevices, PtzControl) against the DVR stand-in started by the test.
	/// </summary>
	[Collection("UI")]
	public class DeviceLayerTests
	{
		public static string CallAndWait(Action<DVRWorkCallBack> call)
		{
			string result = null;
			ManualResetEvent done = new ManualResetEvent(false);
			// Only the first result is kept and signalled; any later callback is ignored. A
			// missing callback fails after 20 s.
			call(o => { if (result == null) { result = (string)o; done.Set(); } });
			Assert.True(done.WaitOne(20000), "no callback");
			return result;
		}

		[Fact]
		public void Scan_finds_the_recorder_on_the_loopback_address()
		{
			DvrDevice dvr = new DvrDevice("2235", "admin", "1234");
			dvr.DeviceTitle = "Warehouse";
			dvr.Start(0, 8992);
			Environment.SetEnvironmentVariable("SYBEVEL_SCAN_ADDRESS", "127.0.0.1");
			ScanNetDevices scaner = new ScanNetDevices();
			try
			{
				DevicePacket found = null;
				ManualResetEvent done = new ManualResetEvent(false);
				scaner.OnDeviceFound += (s, dp) => { found = dp; done.Set(); };
				scaner.Scan();

				Assert.True(done.WaitOne(10000), "no reply to the scan");
				Assert.Equal(IPAddress.Loopback, found.DeviceIPAddress);
				Assert.Equal(dvr.HttpPort, found.Port);
				Assert.Equal("2235", found.MachineCode);
				Assert.Equal("Warehouse", found.Title);
			}
			finally
			{
				scaner.Stop();
				dvr.Stop();
			}
		}

		[Theory]
		[InlineData("2234", "Rev1.02", 16)]
		[InlineData("1340", "1.40", 4)]
		[InlineData("1240", "1.40", 4)]
		public void Each_family_logs_in_reads_its_info_and_channel_states(string code, string firmware, int channels)
		{
			DvrDevice dvr = new DvrDevice(code, "admin", "1234");
			dvr.VideoLossMask = 0x2;
			dvr.Start(0, 0);
			try
			{
				IDvrWorkOrg dw = DeviceFactory.CreateDevice(code);
				dw.StartWork("127.0.0.1", dvr.HttpPort, null, "");

				// Before login, the info request answers "UA".
				Assert.Equal("UA", CallAndWait(cb => dw.DoGetInfo(cb)));
				Assert.False(dw.DoLogin("admin", "wrong"));
				Assert.True(dw.DoLogin("admin", "1234"));
				// Only the 1340 reports true from GetNetID.
				Assert.Equal(code == "1340", dw.GetNetID());
				Assert.Equal("OK", CallAndWait(cb => dw.DoGetInfo(cb)));
				Assert.Equal(channels, dw.NumberOfChannels);
				// Only the last four characters are compared: "Rev1.02" gives "1.02", and "1.40"
				// stays "1.40".
				Assert.StartsWith(firmware.Substring(firmware.Length - 4), dw.FirmwareVersion);
				Assert.Equal("Front", dw.ChannelTitles[0].Trim());
				Assert.Equal("Back", dw.ChannelTitles[1].Trim());

				Assert.Equal("OK", CallAndWait(cb => dw.GetChannelsState(cb)));
				// Per-channel states are checked only for 2234, where mask 0x2 leaves the first
				// channel true and the second false.
				if (code == "2234")
				{
					Assert.True(dw.ChannelsState[0]);
					Assert.False(dw.ChannelsState[1]);
				}
				Assert.True(dw.DoLogout());
			}
			finally
			{
				dvr.Stop();
			}
		}

		[Fact]
		public void PtzControl_sends_its_command_for_the_chosen_channel()
		{
			DvrDevice dvr = new DvrDevice("2234", "admin", "1234");
			StringWriter log = new StringWriter();
			dvr.Log = TextWriter.Synchronized(log);
			dvr.Start(0, 0);
			try
			{
				IDvrWorkOrg dw = DeviceFactory.CreateDevice("2234");
				dw.StartWork("127.0.0.1", dvr.HttpPort, null, "");
				Assert.True(dw.DoLogin("admin", "1234"));
				PtzControl ptz = new PtzControl();
				ptz.InitPTZWork("127.0.0.1", dvr.HttpPort, null);
				ptz.SetcboChannel("2234");

				// Command "1" on the default channel is expected to reach the recorder as
				// "ptz.set=1:1".
				Assert.True(ptz.DoPTZCommand("1"));
				Assert.Contains("ptz.set=1:1", log.ToString());
			}
			finally
			{
				dvr.Stop();
			}
		}
	}
}
