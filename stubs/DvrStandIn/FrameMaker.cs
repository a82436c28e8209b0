// Stand-in for the DVR (digital video recorder) device: this part makes the binary replies of the
// device, the camera frames (a drawn JPEG behind the model's 64-byte frame header) and the
// getsystemdata settings block of models 1340 and 1240.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace DvrStandIn
{
	/// <summary>
	/// What one frame shows: taken from the device state under its lock, then drawn outside it.
	/// </summary>
	internal class FrameInfo
	{
		/// <summary>Recorder channel, 1-based.</summary>
		public int m_iChannel;
		public string m_strTitle;
		/// <summary>Record time of the frame (the current time in live view).</summary>
		public DateTime m_dtTime;
		/// <summary>0 live, 1 playing, 2 paused.</summary>
		public int m_iMode;
		/// <summary>Play rate, negative in reverse.</summary>
		public int m_iRate;
		/// <summary>3016 image status: 0 normal, 3 EOF, 4 TOP.</summary>
		public int m_iStatus;
		public bool m_bRecording;
		public bool m_bMotion;
		public bool m_bSensor;
		/// <summary>True when this channel has no video.</summary>
		public bool m_bVideoLoss;
		/// <summary>Video-present mask of channels 1-4 (bit n = channel n+1), for 1340/1240.</summary>
		public int m_iVideoMask;
		public bool m_bDiskFull;
		public int m_iDiskError;
	}

	/// <summary>
	/// Draws the frames and builds the headers and settings blocks. Frame layout: header bytes 0-5
	/// are FF D8 FF E1 00 3C, so bytes 6-63 sit inside an APP1 segment, and the JPEG follows
	/// without its own SOI; all multi-byte fields are little-endian.
	/// </summary>
	internal class FrameMaker
	{
		public const int Width = 352;
		public const int Height = 240;

		private static readonly Color[] m_aColors = new Color[] {
			Color.FromArgb(40, 70, 120), Color.FromArgb(40, 110, 60), Color.FromArgb(120, 60, 40), Color.FromArgb(100, 40, 110),
			Color.FromArgb(30, 100, 110), Color.FromArgb(110, 100, 30), Color.FromArgb(70, 70, 70), Color.FromArgb(120, 40, 70) };

		private string m_strCode;
		private ushort m_usCodeHex;
		private object m_oRenderLock = new object();
		private string[] m_astrKeys = new string[17];
		private byte[][] m_abJpegs = new byte[17][];
		private int m_iSerial;
		private ImageCodecInfo m_codec;
		private EncoderParameters m_encParams;

		public FrameMaker(string strCode)
		{
			m_strCode = strCode;
			m_usCodeHex = Convert.ToUInt16(strCode, 16);
			foreach(ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
			{
				if(ici.MimeType == "image/jpeg")
				{
					m_codec = ici;
				}
			}
			m_encParams = new EncoderParameters(1);
			m_encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 60L);
		}

		/// <summary>
		/// One complete frame: the model's 64-byte header followed by the JPEG without its SOI.
		/// Header bytes 8-11 hold the length of this frame.
		/// </summary>
		public byte[] MakeFrame(FrameInfo fi)
		{
			byte[] bJpeg = GetJpeg(fi);
			byte[] bFrame = new byte[64 + bJpeg.Length - 2];
			Array.Copy(bJpeg, 2, bFrame, 64, bJpeg.Length - 2);
			FillHeader(bFrame, fi);
			return bFrame;
		}

		/// <summary>
		/// Fills the header: the common fields, then the bytes of the model (lordator.md §2.5).
		/// </summary>
		private void FillHeader(byte[] h, FrameInfo fi)
		{
			h[0] = 0xFF; h[1] = 0xD8; h[2] = 0xFF; h[3] = 0xE1; h[4] = 0x00; h[5] = 0x3C;
			PutU32(h, 8, (uint)h.Length);
			PutU16(h, 12, (ushort)fi.m_dtTime.Year);
			h[14] = (byte)fi.m_dtTime.Month;
			h[15] = (byte)fi.m_dtTime.Day;
			h[16] = (byte)fi.m_dtTime.Hour;
			h[17] = (byte)fi.m_dtTime.Minute;
			h[18] = (byte)fi.m_dtTime.Second;
			PutU32(h, 20, (uint)System.Threading.Interlocked.Increment(ref m_iSerial));
			PutU16(h, 28, m_usCodeHex);
			PutU16(h, 36, Width);
			PutU16(h, 38, Height);
			if(m_strCode == "1340" || m_strCode == "1240")
			{
				h[30] = 1;	// High (the scale is reversed on these models)
				h[35] = (byte)((fi.m_bSensor ? 0x01 : 0) | (fi.m_bMotion ? 0x10 : 0));
				h[40] = (byte)fi.m_iVideoMask;
				if(m_strCode == "1340")
				{
					h[34] = (byte)(fi.m_bRecording ? 0x02 : 0);
					h[47] = (byte)(fi.m_iMode == 1 ? 2 : (fi.m_iMode == 2 ? 3 : 0));
				}
				else
				{
					h[31] = (byte)(fi.m_iMode == 0 ? 0 : 1);
					h[32] = (byte)fi.m_iChannel;
					h[46] = (byte)(fi.m_iMode != 0 ? 23 : (fi.m_bRecording ? 1 : 0));
				}
				return;
			}
			h[30] = 2;	// High
			h[35] = (byte)((fi.m_bSensor ? 0x01 : 0) | (fi.m_bMotion ? 0x02 : 0) | (fi.m_bVideoLoss ? 0x08 : 0));
			h[52] = (byte)fi.m_iStatus;
			int iFlags = (fi.m_bRecording ? 0x01 : 0) | (fi.m_bDiskFull ? 0x10 : 0);
			if(fi.m_iMode == 1)
			{
				iFlags |= 0x02;
			}
			else if(fi.m_iMode == 2)
			{
				iFlags |= 0x02 | 0x04;
			}
			if(fi.m_iMode != 0 && fi.m_iRate < 0)
			{
				iFlags |= 0x08;
			}
			h[53] = (byte)iFlags;
			PutU16(h, 54, (ushort)(fi.m_iMode == 0 ? 0 : Math.Abs(fi.m_iRate)));
			if(fi.m_iDiskError >= 1 && fi.m_iDiskError <= 7)
			{
				h[56] = (byte)(0xE0 + fi.m_iDiskError);
				h[57] = (byte)(256 - h[56]);
				h[58] = (byte)~h[57];
			}
		}

		/// <summary>
		/// The drawn JPEG (with its SOI). A channel keeps its last picture while nothing it shows
		/// has changed, so one picture is drawn at most every 100 ms of record time.
		/// </summary>
		private byte[] GetJpeg(FrameInfo fi)
		{
			long lTenths = fi.m_dtTime.Ticks / (TimeSpan.TicksPerMillisecond * 100);
			string strState;
			if(fi.m_iMode == 0)
			{
				strState = "LIVE";
			}
			else if(fi.m_iMode == 2)
			{
				strState = "PAUSE";
			}
			else
			{
				strState = (fi.m_iRate < 0 ? "REW x" : "PLAY x") + Math.Abs(fi.m_iRate);
			}
			if(fi.m_iStatus == 3)
			{
				strState += " EOF";
			}
			else if(fi.m_iStatus == 4)
			{
				strState += " TOP";
			}
			if(fi.m_bRecording)
			{
				strState += " REC";
			}
			int iSlot = fi.m_iChannel & 15;
			string strKey = lTenths + "|" + strState + "|" + fi.m_strTitle + "|" + fi.m_bVideoLoss + fi.m_bMotion + fi.m_bSensor;
			lock(m_oRenderLock)
			{
				if(m_astrKeys[iSlot] == strKey)
				{
					return m_abJpegs[iSlot];
				}
				byte[] bJpeg = Draw(fi, strState, lTenths);
				m_astrKeys[iSlot] = strKey;
				m_abJpegs[iSlot] = bJpeg;
				return bJpeg;
			}
		}

		private byte[] Draw(FrameInfo fi, string strState, long lTenths)
		{
			using(Bitmap bmp = new Bitmap(Width, Height, PixelFormat.Format24bppRgb))
			using(Graphics g = Graphics.FromImage(bmp))
			using(Font fBig = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold, GraphicsUnit.Pixel))
			using(Font fSmall = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Regular, GraphicsUnit.Pixel))
			{
				g.SmoothingMode = SmoothingMode.None;
				if(fi.m_bVideoLoss)
				{
					g.Clear(Color.FromArgb(0, 0, 90));
					g.DrawString("CH " + fi.m_iChannel + "  NO VIDEO", fBig, Brushes.White, 90, 105);
				}
				else
				{
					g.Clear(m_aColors[(fi.m_iChannel - 1) % m_aColors.Length]);
					int iX = (int)(lTenths % 50) * (Width - 40) / 50;
					g.FillRectangle(Brushes.LightGray, iX, 150, 40, 40);
					g.FillEllipse(Brushes.Gold, Width - 70, 30, 40, 40);
					g.DrawString("CH " + fi.m_iChannel + "  " + fi.m_strTitle, fBig, Brushes.White, 10, 10);
					g.DrawString(strState, fBig, Brushes.Yellow, 10, 40);
				}
				string strTime = String.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}.{6}",
					fi.m_dtTime.Year, fi.m_dtTime.Month, fi.m_dtTime.Day,
					fi.m_dtTime.Hour, fi.m_dtTime.Minute, fi.m_dtTime.Second, lTenths % 10);
				g.DrawString(strTime, fSmall, Brushes.White, 10, Height - 44);
				string strAlarm = (fi.m_bMotion ? "MOTION " : "") + (fi.m_bSensor ? "SENSOR" : "");
				g.DrawString("frame " + (lTenths % 100000) + "  " + strAlarm, fSmall, Brushes.White, 10, Height - 24);
				using(MemoryStream ms = new MemoryStream())
				{
					if(m_codec != null)
					{
						bmp.Save(ms, m_codec, m_encParams);
					}
					else
					{
						bmp.Save(ms, ImageFormat.Jpeg);
					}
					return ms.ToArray();
				}
			}
		}

		/// <summary>
		/// The getsystemdata settings block. 1340 (256 bytes): 0-7 user name, 8-15 password, 16-47
		/// FTP path, 48-63 device title, 64-127 the four channel titles (16 bytes each), 128-253
		/// zero. 1240 (861 bytes): channel titles 12 bytes each at 755+12*i, other bytes zero. Text
		/// is ASCII padded with spaces; the last two bytes are the CRC (see Crc16).
		/// </summary>
		public static byte[] MakeSystemData(string strCode, string strUser, string strPassword, string strTitle, string[] astrTitles)
		{
			byte[] b;
			if(strCode == "1240")
			{
				b = new byte[861];
				for(int i = 0; i < 4; i++)
				{
					PutText(b, 755 + 12 * i, 12, astrTitles[i]);
				}
			}
			else
			{
				b = new byte[256];
				PutText(b, 0, 8, strUser);
				PutText(b, 8, 8, strPassword);
				PutText(b, 16, 32, "/dvr");
				PutText(b, 48, 16, strTitle);
				for(int i = 0; i < 4; i++)
				{
					PutText(b, 64 + 16 * i, 16, astrTitles[i]);
				}
			}
			ushort usCrc = Crc16(b, b.Length - 2);
			b[b.Length - 2] = (byte)(usCrc >> 8);
			b[b.Length - 1] = (byte)usCrc;
			return b;
		}

		/// <summary>
		/// CRC-16/CCITT-FALSE (poly 0x1021, init 0xFFFF, no reflection, no final xor) over the
		/// first iCount bytes.
		/// </summary>
		public static ushort Crc16(byte[] b, int iCount)
		{
			int iCrc = 0xFFFF;
			for(int i = 0; i < iCount; i++)
			{
				iCrc ^= b[i] << 8;
				for(int j = 0; j < 8; j++)
				{
					iCrc = ((iCrc & 0x8000) != 0) ? ((iCrc << 1) ^ 0x1021) : (iCrc << 1);
					iCrc &= 0xFFFF;
				}
			}
			return (ushort)iCrc;
		}

		/// <summary>
		/// Writes ASCII text padded with spaces to a fixed field; longer text is cut.
		/// </summary>
		public static void PutText(byte[] b, int iOffset, int iLength, string strText)
		{
			byte[] bText = Encoding.ASCII.GetBytes(strText ?? "");
			for(int i = 0; i < iLength; i++)
			{
				b[iOffset + i] = (i < bText.Length) ? bText[i] : (byte)' ';
			}
		}

		private static void PutU16(byte[] b, int iOffset, ushort usValue)
		{
			b[iOffset] = (byte)usValue;
			b[iOffset + 1] = (byte)(usValue >> 8);
		}

		private static void PutU32(byte[] b, int iOffset, uint uValue)
		{
			b[iOffset] = (byte)uValue;
			b[iOffset + 1] = (byte)(uValue >> 8);
			b[iOffset + 2] = (byte)(uValue >> 16);
			b[iOffset + 3] = (byte)(uValue >> 24);
		}
	}
}
