/*
 * Checks the three JPEG header parsers on frames from Frames.Build, which writes the 0xFF 0xD8
 * start marker, the frame length at bytes 8..11 and the record time at bytes 12..18. Each test
 * then sets the state bytes its model uses, feeds the frame to SetData and reads the flags, rate
 * and status back. Two tests reuse one header object for a changed frame, and their later
 * assertions show that the flags follow the new bytes.
 */
using System;
using System.IO;
using lordaTor;
using Xunit;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// The three header parsers on frames built as each model sends them.
	/// </summary>
	public class FrameHeaderTests
	{
		/// <summary>
		/// Whole seconds only, because Frames.Build stores the time down to the second.
		/// </summary>
		private static readonly DateTime RecTime = new DateTime(2026, 12, 13, 9, 8, 7);

		[Fact]
		public void Header3016_reports_states_rate_disk_and_record_time()
		{
			byte[] frame = Frames.Build(RecTime, f =>
			{
				f[35] = 0x03;              // sensor + motion
				f[52] = 3;                 // end of stream
				f[53] = 0x01 | 0x02 | 0x08 | 0x10; // rec, playing, reverse, disk full
				f[54] = 4;
				f[56] = 0xE3; f[57] = 0x1D; f[58] = 0xE2;
			});
			JpegHeader3016 h = new JpegHeader3016();

			Assert.True(h.SetData(new MemoryStream(frame)));
			// Length is the little-endian count that Frames.Build wrote at bytes 8..11, so it
			// equals the array length.
			Assert.Equal((uint)frame.Length, h.Length);
			Assert.Equal(RecTime, h.DateAndTime);
			Assert.True(h.SensorAlarm && h.MotionAlarm && h.Recording && h.Playing && h.IsDiskFull);
			Assert.False(h.Paused);
			Assert.Equal(ImageStatus.EOF, h.Status);
			// Byte 54 holds 4 and bit 0x08 of byte 53 is set, so the rate reads -4; the next test
			// sets byte 54 to 2 without that bit and gets +2.
			Assert.Equal(-4, h.PlayRate);
			Assert.Equal(3, h.IsDiskError);
		}

		[Fact]
		public void Header3016_drops_a_disk_error_without_its_check_bytes_and_refuses_bad_frames()
		{
			byte[] frame = Frames.Build(RecTime, f => { f[56] = 0xE3; f[57] = 0x00; f[53] = 0x04; f[54] = 2; });
			JpegHeader3016 h = new JpegHeader3016();

			Assert.True(h.SetData(new MemoryStream(frame)));
			// Byte 56 is still 0xE3 here, but with byte 57 cleared the disk error reads 0, while
			// the first test, which also sets bytes 57 and 58, reads 3.
			Assert.Equal(0, h.IsDiskError);
			Assert.True(h.Paused);
			Assert.Equal(2, h.PlayRate);

			// Clearing byte 0 breaks the start marker, and a 40-byte buffer is shorter than the
			// 64-byte header; SetData returns false for both.
			frame[0] = 0x00;
			Assert.False(new JpegHeader3016().SetData(new MemoryStream(frame)));
			Assert.False(new JpegHeader3016().SetData(new MemoryStream(new byte[40])));
		}

		[Fact]
		public void Header3016_gives_MinValue_for_a_zero_record_time()
		{
			// Bytes 12..19 cover every record-time byte that Frames.Build wrote.
			byte[] frame = Frames.Build(RecTime, f => { for (int i = 12; i < 20; i++) f[i] = 0; });
			JpegHeader3016 h = new JpegHeader3016();

			Assert.True(h.SetData(new MemoryStream(frame)));
			Assert.Equal(DateTime.MinValue, h.DateAndTime);
		}

		[Fact]
		public void Header3024_reads_record_pause_alarms_and_video_loss()
		{
			byte[] frame = Frames.Build(RecTime, f => { f[34] = 0x02; f[35] = 0x14; f[40] = 0; f[47] = 3; });
			JpegHeader3024 h = new JpegHeader3024();

			Assert.True(h.SetData(new MemoryStream(frame)));
			Assert.True(h.Recording && h.Paused && h.SensorAlarm && h.MotionAlarm && h.VideolossAlarm);
			Assert.False(h.Playing);
			Assert.Equal(RecTime, h.DateAndTime);

			// The same header object parses the changed frame. Byte 40 at 0x0F reads as no video
			// loss, where 0 read as loss.
			frame[47] = 2; frame[40] = 0x0F; frame[34] = 0;
			Assert.True(h.SetData(new MemoryStream(frame)));
			Assert.True(h.Playing && !h.Paused && !h.Recording && !h.VideolossAlarm);
		}

		[Fact]
		public void Header3014_reads_its_state_byte_and_play_rate()
		{
			byte[] frame = Frames.Build(RecTime, f => { f[46] = 23; f[31] = 4; f[35] = 0x10; f[40] = 0x0F; });
			JpegHeader3014 h = new JpegHeader3014();

			Assert.True(h.SetData(new MemoryStream(frame)));
			Assert.True(h.Playing && h.MotionAlarm);
			Assert.False(h.VideolossAlarm);
			Assert.False(h.Recording || h.DVRPlaying);
			Assert.Equal(4, h.PlayRate);
			Assert.Equal(ImageStatus.Normal, h.Status);

			// Only byte 46 changes, from 23 to 1, and the state turns from playing to recording.
			frame[46] = 1;
			Assert.True(h.SetData(new MemoryStream(frame)));
			Assert.True(h.Recording);
			Assert.False(h.Playing);
		}
	}
}
