/*
 * Runs DVRNetRequest and DVRImages3014 against LoopbackHttp servers whose handlers fix the reply
 * status, content type, body and delay. The tests cover text and binary replies, a 407 reply, a
 * timeout, a completed asynchronous request followed by a blocking one, a call made on a thread
 * with a WinForms context, and the split of a sequence reply into one image per channel.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using lordaTor;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// DVRNetRequest and DVRImages3014 against a loopback HTTP server made by the test.
	/// </summary>
	public class NetRequestTests
	{
		[Fact]
		public void WaitRequest_returns_a_text_reply_and_the_target_as_sent()
		{
			using (LoopbackHttp http = new LoopbackHttp(t => LoopbackHttp.Reply.Text("OK sys.title=Lobby\n")))
			{
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
				req.SpecifiedRespType = "text/html";

				Assert.Equal("OK sys.title=Lobby\n", req.WaitRequest("/api.htm?", "sys.title"));
				// The target is the path followed directly by the command, with nothing added
				// between them.
				Assert.Equal("/api.htm?sys.title", http.LastTarget);
			}
		}

		[Fact]
		public void WaitRequest_gives_a_binary_reply_as_a_stream_and_a_text_reply_as_the_error()
		{
			byte[] body = { 1, 2, 3, 4, 5 };
			string answer = "bin";
			using (LoopbackHttp http = new LoopbackHttp(t =>
			{
				if (answer == "bin")
				{
					LoopbackHttp.Reply r = new LoopbackHttp.Reply();
					r.ContentType = "image/jpeg";
					r.Body = body;
					return r;
				}
				return LoopbackHttp.Reply.Text("UA\n");
			}))
			{
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
				req.SpecifiedRespType = "image/jpeg";
				MemoryStream ms;

				// A body of the expected type is returned in the stream along with an empty
				// string; a text body is returned as the string.
				Assert.Equal("", req.WaitRequest("/dms0100", "", out ms));
				Assert.Equal(body, ms.ToArray());

				answer = "UA";
				Assert.Equal("UA\n", req.WaitRequest("/dms0100", "", out ms));
			}
		}

		[Fact]
		public void WaitRequest_after_a_finished_DoRequest_waits_for_its_own_reply()
		{
			using (LoopbackHttp http = new LoopbackHttp(t =>
			{
				LoopbackHttp.Reply r = LoopbackHttp.Reply.Text("OK " + t + "\n");
				r.DelayMs = t.EndsWith("getstate") ? 500 : 0;
				return r;
			}))
			{
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
				req.SpecifiedRespType = "text/html";
				ManualResetEvent done = new ManualResetEvent(false);
				// The handler marks when DoRequest has finished, so the keepalive reply has fully
				// arrived before WaitRequest starts.
				req.AddOnRequestComplete((s, e) => done.Set());

				req.DoRequest("/vb.htm?", "keepalive");
				Assert.True(done.WaitOne(5000));
				Thread.Sleep(200);

				// getstate is delayed by 500 ms, and the result must be its own reply, not the
				// keepalive reply that arrived earlier.
				Assert.Equal("OK /vb.htm?getstate\n", req.WaitRequest("/vb.htm?", "getstate"));
			}
		}

		[Fact]
		public void WaitRequest_flags_a_proxy_authentication_demand()
		{
			using (LoopbackHttp http = new LoopbackHttp(t => { LoopbackHttp.Reply r = new LoopbackHttp.Reply(); r.Status = 407; return r; }))
			{
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
				req.SpecifiedRespType = "text/html";
				bool bProxy;

				// A 407 status sets bProxy and returns an empty string.
				Assert.Equal("", req.WaitRequest("/vb.htm?", "getmachinecode", out bProxy));
				Assert.True(bProxy);
			}
		}

		[Fact]
		public void DoRequest_reports_a_timeout()
		{
			using (LoopbackHttp http = new LoopbackHttp(t => { LoopbackHttp.Reply r = LoopbackHttp.Reply.Text("OK"); r.DelayMs = 3000; return r; }))
			{
				DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
				req.SpecifiedRespType = "text/html";
				// The timeout of 300 ms is far below the server's 3000 ms delay.
				req.Timeout = 300;
				DVRNetCompleteEventArgs result = null;
				ManualResetEvent done = new ManualResetEvent(false);
				// Only the first completion is recorded, so a later event cannot replace the
				// timeout result.
				req.AddOnRequestComplete((s, e) => { if (result == null) { result = e; done.Set(); } });

				req.DoRequest("/vb.htm?", "keepalive");

				Assert.True(done.WaitOne(5000));
				Assert.True(result.IsTimedOut);
				Assert.False(result.IsSuccess);
			}
		}

		[Fact]
		public void WaitRequest_returns_on_a_thread_that_has_a_WinForms_context()
		{
			using (LoopbackHttp http = new LoopbackHttp(t => LoopbackHttp.Reply.Text("OK keepalive\n")))
			{
				string reply = null;
				Thread ui = new Thread(() =>
				{
					// The thread runs no message loop, so the reply must reach WaitRequest without
					// being posted to this context; the 15 s Join catches a hang.
					SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
					DVRNetRequest req = new DVRNetRequest("127.0.0.1", http.Port, null);
					req.SpecifiedRespType = "text/html";
					reply = req.WaitRequest("/vb.htm?", "keepalive");
				});
				ui.SetApartmentState(ApartmentState.STA);
				ui.IsBackground = true;
				ui.Start();

				Assert.True(ui.Join(15000), "WaitRequest did not return");
				Assert.Equal("OK keepalive\n", reply);
			}
		}

		[Fact]
		public void DVRImages3014_splits_a_sequence_play_reply_into_one_image_per_channel()
		{
			DateTime recTime = new DateTime(2026, 12, 13, 9, 8, 7);
			MemoryStream body = new MemoryStream();
			for (int ch = 1; ch <= 4; ch++)
			{
				int channel = ch;
				// Each frame carries its channel in byte 32, state 23, rate 2 and 0x0B in byte 40,
				// and the four frames are concatenated into one body.
				byte[] frame = Frames.Build(recTime, f => { f[32] = (byte)channel; f[46] = 23; f[31] = 2; f[40] = 0x0B; });
				body.Write(frame, 0, frame.Length);
			}
			string answer = "frames";
			using (LoopbackHttp http = new LoopbackHttp(t =>
			{
				if (answer != "frames")
				{
					return LoopbackHttp.Reply.Text("UA\n");
				}
				LoopbackHttp.Reply r = new LoopbackHttp.Reply();
				r.ContentType = "image/jpeg";
				r.Body = body.ToArray();
				return r;
			}))
			{
				SequenceImageData[] images;
				string error;
				Uri uri = new Uri("http://127.0.0.1:" + http.Port + "/dms0200");

				Assert.True(new DVRImages3014().GetImages(uri, 5000, out images, out error, null));
				Assert.Equal("/dms0200", http.LastTarget);
				Assert.Equal(4, images.Length);
				for (int i = 0; i < 4; i++)
				{
					Assert.Equal(i + 1, images[i].RealChannelID);
					Assert.Equal(ImgWorkStatus.Play, images[i].ImageWorkState);
					Assert.Equal(2, images[i].currentPlayRate);
					Assert.Equal(0x0B, images[i].ImageVlossState);
					// The record time is formatted as month/day/year with 24-hour time, and the
					// width of 32 comes from the bitmap that Frames.Build encodes.
					Assert.Equal("12/13/2026 09:08:07", images[i].ImageRecordTime);
					Assert.Equal(32, images[i].BitmapData.Width);
				}

				answer = "UA";
				// A text reply makes GetImages return false and pass the reply on as the error.
				Assert.False(new DVRImages3014().GetImages(uri, 5000, out images, out error, null));
				Assert.StartsWith("UA", error);
			}
		}
	}
}
