using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// Builds frames as the recorders send them: a 64-byte header (bytes 6..63 inside an APP1
	/// segment) followed by a JPEG without its own start marker.
	/// </summary>
	public static class Frames
	{
		public static byte[] Build(DateTime recordTime, Action<byte[]> setFields)
		{
			byte[] jpeg;
			using (Bitmap bmp = new Bitmap(32, 24))
			using (MemoryStream ms = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.SteelBlue);
				}
				bmp.Save(ms, ImageFormat.Jpeg);
				jpeg = ms.ToArray();
			}
			byte[] frame = new byte[64 + jpeg.Length - 2];
			frame[0] = 0xFF; frame[1] = 0xD8; frame[2] = 0xFF; frame[3] = 0xE1; frame[4] = 0x00; frame[5] = 0x3C;
			Array.Copy(jpeg, 2, frame, 64, jpeg.Length - 2);
			frame[8] = (byte)frame.Length;
			frame[9] = (byte)(frame.Length >> 8);
			frame[10] = (byte)(frame.Length >> 16);
			frame[11] = (byte)(frame.Length >> 24);
			frame[12] = (byte)recordTime.Year;
			frame[13] = (byte)(recordTime.Year >> 8);
			frame[14] = (byte)recordTime.Month;
			frame[15] = (byte)recordTime.Day;
			frame[16] = (byte)recordTime.Hour;
			frame[17] = (byte)recordTime.Minute;
			frame[18] = (byte)recordTime.Second;
			if (setFields != null)
			{
				setFields(frame);
			}
			return frame;
		}
	}
}
