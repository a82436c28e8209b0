using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VALDATO;
using VALDATO.Class;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The rules the play and backup jobs rest on: the time-search reply of both families, and
	/// frmBackup's size limit and status panels.
	/// </summary>
	public class PlayRulesTests
	{
		private static IDvrWorkOrg Device(string code, LoopbackHttp http)
		{
			IDvrWorkOrg dw = DeviceFactory.CreateDevice(code);
			dw.StartWork("127.0.0.1", http.Port, null, "");
			return dw;
		}

		[Fact]
		public void TimeSearch3016_asks_again_while_busy_and_keeps_the_status_as_the_session()
		{
			Queue<string> replies = new Queue<string>();
			List<string> targets = new List<string>();
			using (LoopbackHttp http = new LoopbackHttp(t =>
			{
				targets.Add(t);
				return LoopbackHttp.Reply.Text(replies.Count > 0 ? replies.Dequeue() : "OK op.pause\n");
			}))
			{
				IDvrWorkOrg dw = Device("2234", http);

				replies.Enqueue("OK playlist.search=2026:12:13:09:30:00:1\n");
				replies.Enqueue("OK playlist.search=2026:12:13:09:30:00:2\n");
				replies.Enqueue("OK playlist.search=2026:12:13:09:30:00:0\n");
				Assert.True(dw.DoSearch("2026:12:13:09:30:00"));
				Assert.Equal(3, targets.Count);
				Assert.Equal("/api.htm?playlist.search=2026:12:13:09:30:00", targets[2]);
				dw.WorkState = DvrWorkStatus.Play;
				Assert.True(dw.DoPause(true));
				Assert.Equal("/api.htm?op.pause=0:0", http.LastTarget);

				// Status 3: nothing recorded at that time.
				replies.Enqueue("OK playlist.search=2026:12:14:09:30:00:3\n");
				Assert.False(dw.DoSearch("2026:12:14:09:30:00"));

				replies.Enqueue("NG playlist.search\n");
				Assert.False(dw.DoSearch("2026:12:13:09:30:00"));
				replies.Enqueue("OK");
				Assert.False(dw.DoSearch("2026:12:13:09:30:00"));
			}
		}

		[Fact]
		public void TimeSearch3024_plays_at_rate_one_on_OK_only()
		{
			string reply = "OK timesearch\n";
			using (LoopbackHttp http = new LoopbackHttp(t => LoopbackHttp.Reply.Text(reply)))
			{
				IDvrWorkOrg dw = Device("1340", http);
				dw.PlayRate = 4;

				Assert.True(dw.DoSearch("12:13:2026:09:30:00"));
				Assert.Equal("/timesearch?value=12:13:2026:09:30:00", http.LastTarget);
				Assert.Equal(DvrWorkStatus.Play, dw.WorkState);
				Assert.Equal(1, dw.PlayRate);

				dw.WorkState = DvrWorkStatus.Live;
				reply = "NG timesearch\n";
				Assert.False(dw.DoSearch("12:13:2026:09:30:00"));
				Assert.Equal(DvrWorkStatus.Live, dw.WorkState);
			}
		}
	}

	/// <summary>frmBackup's limits and status bar, on a form that is not shown.</summary>
	[Collection("UI")]
	public class BackupRulesTests
	{
		[Fact]
		public void Backup_size_limit_follows_the_free_disk_and_the_status_shows_frames_and_size()
		{
			Ui.Run(GetType(), () =>
			{
				frmBackup f = new frmBackup(DeviceFactory.CreateDevice("2236"), 0, null, new[] { "A", "B", "C", "D" });
				NumericUpDown size = Ui.Get<NumericUpDown>(f, "numMaxSize");

				// At most the free megabytes, the whole of them by default.
				Ui.Call(f, "SetMaxSizeControl", 2048.7m);
				Assert.Equal(new decimal[] { 1, 2048, 2048 }, new[] { size.Minimum, size.Maximum, size.Value });

				// With a megabyte or less free no backup size can be chosen.
				Ui.Call(f, "SetMaxSizeControl", 0.9m);
				Assert.Equal(new decimal[] { 0, 0, 0 }, new[] { size.Minimum, size.Maximum, size.Value });

				// Frames under "Total frames", the file size under "File size".
				Ui.Call(f, "UpdateStateBar", "10.00 MB", "1.50 MB", "7 frames");
				StatusBar sb = Ui.Get<StatusBar>(f, "statusBar1");
				Assert.Equal("Total frames", sb.Panels[2].ToolTipText);
				Assert.Contains("7 frames", sb.Panels[2].Text);
				Assert.Equal("File size", sb.Panels[3].ToolTipText);
				Assert.Contains("1.50 MB", sb.Panels[3].Text);

				Ui.Call(f, "UpdateJpgStateBar", "10.00 MB", null, "3 frames");
				StatusBar sbJpg = Ui.Get<StatusBar>(f, "statusBar2");
				Assert.Equal("Total frames", sbJpg.Panels[2].ToolTipText);
				Assert.Contains("3 frames", sbJpg.Panels[2].Text);
				f.Dispose();
			});
		}
	}
}
