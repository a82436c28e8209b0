/*
 * Checks parsing and failure rules with small fixtures. ParaParser gets literal replies. Play
 * lists come from a LoopbackHttp whose reply text the test changes between calls. System data
 * blocks are read from a DvrDevice and fed back through SetData by small subclasses. DoGetInfo is
 * checked for its short result codes on an HTTP error, a slow reply and a closed port.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DvrStandIn;
using lordaTor;
using VALDATO;
using VALDATO.Class;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The rules the device jobs rest on: reply parsing, the play lists, the system data block and
	/// the result codes of a failed request.
	/// </summary>
	public class DeviceRulesTests
	{
		private class DvrWork3024Block : DvrWork3024
		{
			/// <summary>
			/// This subclass reaches SetData, feeding it the byte array as a stream;
			/// DvrWork3014Block does the same for its class.
			/// </summary>
			public bool Set(byte[] block) { return SetData(new MemoryStream(block)); }
		}

		private class DvrWork3014Block : DvrWork3014
		{
			public bool Set(byte[] block) { return SetData(new MemoryStream(block)); }
		}

		private static IDvrWorkOrg Device(string code, LoopbackHttp http)
		{
			IDvrWorkOrg dw = DeviceFactory.CreateDevice(code);
			dw.StartWork("127.0.0.1", http.Port, null, "");
			return dw;
		}

		[Fact]
		public void ParaParser_reads_values_and_flags_an_unauthorized_reply()
		{
			ParaParser pp = new ParaParser();
			// With "\n=" as separators, "OK sys.title=Lobby" yields SysTitle "Lobby", and a good
			// reply parses true with no UA flag.
			Assert.True(pp.Parse("OK sys.title=Lobby\nOK ch.connectstate=0101\n", "\n="));
			Assert.Equal("Lobby", pp.SysTitle);
			Assert.Equal("0101", pp.ConnectState);
			Assert.False(pp.HasUA);

			ParaParser ua = new ParaParser();
			// A bare "UA" reply makes Parse fail and sets HasUA.
			Assert.False(ua.Parse("UA\n", "\n="));
			Assert.True(ua.HasUA);
		}

		[Fact]
		public void PlayList3016_keeps_seven_token_entries_in_the_chosen_date_order()
		{
			// The reply holds two entries of seven tokens each. The first entry's date pair
			// 2026/12/13 09/30 comes back as "12/13/2026 09", keeping only the hour. The second
			// entry's all-zero start gives DBNull.
			string reply = "OK playlist.getentries=0 3 12 2026/12/13 09/30 2026/12/13 10/45 0 2 11 0000/00/00 00/00 2026/12/12 23/10\n";
			using (LoopbackHttp http = new LoopbackHttp(t => LoopbackHttp.Reply.Text(reply)))
			{
				IDvrWorkOrg dw = Device("2234", http);

				Assert.True(dw.GetPlayList(0, 0, 2, 0));
				// The first three arguments go into the request target joined by colons.
				Assert.Equal("/api.htm?playlist.getentries=0:0:2", http.LastTarget);
				DataRow first = dw.PlayList.Tables[0].Rows[0];
				Assert.Equal(3, first["RecordNumber"]);
				Assert.Equal(12, first[3]);
				Assert.Equal("12/13/2026 09", first["StartTime"]);
				Assert.Equal("12/13/2026 10", first["EndTime"]);
				Assert.Equal(DBNull.Value, dw.PlayList.Tables[0].Rows[1]["StartTime"]);

				// Order 1 turns the same start into day-first "13/12/2026 09".
				Assert.True(dw.GetPlayList(0, 0, 2, 1));
				Assert.Equal("13/12/2026 09", dw.PlayList.Tables[0].Rows[0]["StartTime"]);

				reply = "OK playlist.getentries=0 3 12 2026/12/13 09/30 2026/12/13\n";
				// A reply cut short mid-entry makes GetPlayList fail.
				Assert.False(dw.GetPlayList(0, 0, 1, 0));
			}
		}

		[Fact]
		public void PlayList3024_reads_the_disk_count_and_items()
		{
			string list = "0102" + "0A0001 12/13/26 09:30:00" + "0M0002 12/14/26 10:00:05";
			// Requests whose target contains "ntsc" get "0"; every other request gets the current
			// list text.
			using (LoopbackHttp http = new LoopbackHttp(t => LoopbackHttp.Reply.Text(t.Contains("ntsc") ? "0" : list)))
			{
				IDvrWorkOrg dw = Device("1340", http);

				Assert.True(dw.GetPlayList(0, 0, 0, 0));
				// The header "0102" gives HardNumber "01", and two items follow. Changing only its
				// first character, as below, makes GetPlayList fail.
				Assert.Equal("01", dw.HardNumber);
				DataTable dt = dw.PlayList.Tables[0];
				Assert.Equal(2, dt.Rows.Count);
				Assert.Equal("Alarm", dt.Rows[0]["Recordby"]);
				Assert.Equal("Manual", dt.Rows[1]["Recordby"]);
				Assert.Equal(2, dt.Rows[1]["RecordNumber"]);
				Assert.Equal(2, dt.Rows[1][3]);
				// The start time is kept whole, as "12/13/26 09:30:00", unlike the 3016 list.
				Assert.Equal("12/13/26 09:30:00", dt.Rows[0]["StartTime"]);

				Assert.True(dw.GetPlayList(0, 0, 0, 1));
				Assert.Equal("13/12/26 09:30:00", dw.PlayList.Tables[0].Rows[0]["StartTime"]);

				list = "1102" + "0A0001 12/13/26 09:30:00" + "0M0002 12/14/26 10:00:05";
				Assert.False(dw.GetPlayList(0, 0, 0, 0));
			}
		}

		[Fact]
		public void SystemData_takes_titles_from_a_good_block_and_refuses_a_bad_one()
		{
			byte[] block1340 = ReadSystemData("1340");
			DvrWork3024Block dw1340 = new DvrWork3024Block();
			// The 1340 block must be exactly 256 bytes to parse; one byte short is refused below.
			Assert.Equal(256, block1340.Length);
			Assert.True(dw1340.Set(block1340));
			Assert.Equal(new[] { "Front", "Back", "Gate", "Yard" }, dw1340.ChannelTitles);

			// A single flipped bit inside the block must make SetData refuse it; likewise for the
			// first byte of the 861-byte 1240 block.
			block1340[70] ^= 0x20;
			Assert.False(new DvrWork3024Block().Set(block1340));
			Assert.False(new DvrWork3024Block().Set(new byte[255]));

			byte[] block1240 = ReadSystemData("1240");
			Assert.Equal(861, block1240.Length);
			DvrWork3014Block dw1240 = new DvrWork3014Block();
			Assert.True(dw1240.Set(block1240));
			Assert.Equal("Yard", dw1240.ChannelTitles[3]);

			block1240[0] ^= 0x01;
			Assert.False(new DvrWork3014Block().Set(block1240));
			Assert.False(new DvrWork3014Block().Set(new byte[300]));
		}

		/// <summary>
		/// Logs in, then fetches "getsystemdata" from /vb.htm? as an octet stream and returns its
		/// raw bytes.
		/// </summary>
		private static byte[] ReadSystemData(string code)
		{
			DvrDevice dvr = new DvrDevice(code, "admin", "1234");
			dvr.Start(0, 0);
			try
			{
				IDvrWorkOrg dw = DeviceFactory.CreateDevice(code);
				dw.StartWork("127.0.0.1", dvr.HttpPort, null, "");
				Assert.True(dw.DoLogin("admin", "1234"));
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", dvr.HttpPort, null);
				req.SpecifiedRespType = "application/octet-stream";
				MemoryStream ms;
				req.WaitRequest("/vb.htm?", "getsystemdata", out ms);
				return ms.ToArray();
			}
			finally
			{
				dvr.Stop();
			}
		}

		/// <summary>
		/// The same server is tuned between calls. Status 200 with "UA" gives UA, status 407 gives
		/// PA, and a 12 s delay gives TE. The TE code must arrive within CallAndWait's 20 s limit.
		/// </summary>
		[Fact]
		public void A_failed_info_request_gives_UA_PA_TE_or_NE()
		{
			int status = 200;
			int delay = 0;
			using (LoopbackHttp http = new LoopbackHttp(t =>
			{
				LoopbackHttp.Reply r = LoopbackHttp.Reply.Text("UA\n");
				r.Status = status;
				r.DelayMs = delay;
				return r;
			}))
			{
				IDvrWorkOrg dw = Device("2234", http);
				Assert.Equal("UA", DeviceLayerTests.CallAndWait(cb => dw.DoGetInfo(cb)));

				status = 407;
				Assert.Equal("PA", DeviceLayerTests.CallAndWait(cb => dw.DoGetInfo(cb)));

				status = 200;
				delay = 12000;
				Assert.Equal("TE", DeviceLayerTests.CallAndWait(cb => dw.DoGetInfo(cb)));
			}

			// Binding port 0 picks a free port, and stopping the listener leaves that port closed,
			// so the request there must give NE.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			IDvrWorkOrg gone = DeviceFactory.CreateDevice("1340");
			gone.StartWork("127.0.0.1", port, null, "");
			Assert.Equal("NE", DeviceLayerTests.CallAndWait(cb => gone.DoGetInfo(cb)));
		}
	}
}
