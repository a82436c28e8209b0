// Stands in for the AviFile wrapper of the Windows AVIFile API (avifil32.dll). VideoStream and
// EditableVideoStream hold one video stream: its format, rate and frame index, and they encode and
// decode frames (Motion-JPEG through System.Drawing, or uncompressed 24-bit DIB).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace AviFile
{
	/// <summary>
	/// A video stream of an AVI file, being written (AddFrame) or read (GetBitmap).
	/// </summary>
	public class VideoStream
	{
		private AviManager m_manager;
		private string m_strFileName;
		private FileStream m_fs;
		private readonly object m_lock = new object();
		protected Avi.AVISTREAMINFO m_info;
		private int m_iStream;
		private bool m_bCompressed;
		private bool m_bBottomUp = true;
		private int m_iWidth;
		private int m_iHeight;
		private int m_iBitCount = 24;
		private List<long> m_lstOffsets = new List<long>();
		private List<int> m_lstSizes = new List<int>();

		/// <summary>
		/// A new stream written through manager; frameRate becomes dwRate / dwScale.
		/// </summary>
		internal VideoStream(AviManager manager, bool bCompress, double dFrameRate, int iWidth, int iHeight)
		{
			if (dFrameRate <= 0)
				throw new ArgumentOutOfRangeException("frameRate");
			m_manager = manager;
			m_bCompressed = bCompress;
			m_iWidth = iWidth;
			m_iHeight = iHeight;
			m_info.fccType = Avi.streamtypeVIDEO;
			m_info.fccHandler = bCompress ? Avi.fccMJPG : Avi.fccDIB;
			m_info.dwQuality = -1;
			if (Math.Abs(dFrameRate - Math.Round(dFrameRate)) < 1e-9)
			{
				m_info.dwRate = (int)Math.Round(dFrameRate);
				m_info.dwScale = 1;
			}
			else
			{
				m_info.dwRate = (int)Math.Round(dFrameRate * 1000);
				m_info.dwScale = 1000;
			}
		}

		/// <summary>
		/// A new stream written through manager with the format and rate of source.
		/// </summary>
		internal VideoStream(AviManager manager, VideoStream source)
		{
			m_manager = manager;
			CopyFormat(source);
		}

		/// <summary>
		/// A stream read from a file; AviManager fills the index and the file.
		/// </summary>
		internal VideoStream(Avi.AVISTREAMINFO info, int iStream, bool bMjpg, int iWidth, int iHeight, int iBitCount)
		{
			m_info = info;
			m_iStream = iStream;
			m_bCompressed = bMjpg;
			m_iWidth = iWidth;
			m_iHeight = Math.Abs(iHeight);
			m_bBottomUp = iHeight > 0;
			m_iBitCount = bMjpg ? 24 : iBitCount;
		}

		/// <summary>
		/// A reading copy of source with its own handle on the file.
		/// </summary>
		protected VideoStream(VideoStream source)
		{
			if (source.m_strFileName == null)
				throw new InvalidOperationException("The stream has no file to read.");
			CopyFormat(source);
			m_iStream = source.m_iStream;
			m_lstOffsets.AddRange(source.m_lstOffsets);
			m_lstSizes.AddRange(source.m_lstSizes);
			m_strFileName = source.m_strFileName;
			m_fs = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		/// <summary>Frames per second: dwRate / dwScale.</summary>
		public double FrameRate
		{
			get { return (double)m_info.dwRate / m_info.dwScale; }
		}

		/// <summary>Number of frames in the stream.</summary>
		public int CountFrames
		{
			get { return m_lstOffsets.Count; }
		}

		/// <summary>The stream header; dwLength is the frame count.</summary>
		public Avi.AVISTREAMINFO StreamInfo
		{
			get
			{
				Avi.AVISTREAMINFO si = m_info;
				si.dwLength = m_lstOffsets.Count;
				return si;
			}
		}

		public int Width
		{
			get { return m_iWidth; }
		}

		public int Height
		{
			get { return m_iHeight; }
		}

		/// <summary>Bits per pixel of the decoded frames.</summary>
		public int BitCount
		{
			get { return m_iBitCount; }
		}

		internal bool Compressed
		{
			get { return m_bCompressed; }
		}

		internal bool BottomUp
		{
			get { return m_bBottomUp; }
		}

		/// <summary>Bytes per uncompressed row, padded to 4.</summary>
		internal int Stride
		{
			get { return ((m_iWidth * m_iBitCount + 31) / 32) * 4; }
		}

		internal List<long> Offsets
		{
			get { return m_lstOffsets; }
		}

		internal List<int> Sizes
		{
			get { return m_lstSizes; }
		}

		/// <summary>The chunk code of this stream's frames: "00dc" (compressed) or "00db".</summary>
		internal int ChunkId
		{
			get { return Avi.mmioFOURCC(m_iStream.ToString("00") + (m_bCompressed ? "dc" : "db")); }
		}

		/// <summary>
		/// Encodes and appends a frame. A frame of another size is scaled to the stream size.
		/// </summary>
		public void AddFrame(Bitmap frame)
		{
			if (m_manager == null)
				throw new InvalidOperationException("The stream is not open for writing.");
			Bitmap bmp = frame;
			PixelFormat pf = m_bCompressed ? frame.PixelFormat : PixelFormat.Format24bppRgb;
			if (frame.Width != m_iWidth || frame.Height != m_iHeight || frame.PixelFormat != pf)
			{
				bmp = new Bitmap(m_iWidth, m_iHeight, PixelFormat.Format24bppRgb);
				using (Graphics g = Graphics.FromImage(bmp))
					g.DrawImage(frame, 0, 0, m_iWidth, m_iHeight);
			}
			try
			{
				AddChunk(m_bCompressed ? EncodeJpeg(bmp) : EncodeDib(bmp));
			}
			finally
			{
				if (bmp != frame)
					bmp.Dispose();
			}
		}

		/// <summary>
		/// Decodes frame iPosition. An empty chunk (a dropped frame) repeats the frame before it.
		/// </summary>
		public Bitmap GetBitmap(int iPosition)
		{
			while (iPosition > 0 && m_lstSizes[iPosition] == 0)
				iPosition--;
			byte[] abData = ReadChunk(iPosition);
			if (abData.Length == 0)
				return new Bitmap(m_iWidth, m_iHeight);
			if (m_bCompressed)
			{
				using (MemoryStream ms = new MemoryStream(abData))
				using (Image img = Image.FromStream(ms))
					return new Bitmap(img);
			}
			PixelFormat pf = (m_iBitCount == 32) ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb;
			Bitmap bmp = new Bitmap(m_iWidth, m_iHeight, pf);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, m_iWidth, m_iHeight), ImageLockMode.WriteOnly, pf);
			int iRow = m_iWidth * m_iBitCount / 8;
			for (int y = 0; y < m_iHeight; y++)
			{
				int iSrc = (m_bBottomUp ? m_iHeight - 1 - y : y) * Stride;
				if (iSrc + iRow <= abData.Length)
					Marshal.Copy(abData, iSrc, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), iRow);
			}
			bmp.UnlockBits(bd);
			return bmp;
		}

		/// <summary>
		/// Releases the file handle of a reading stream.
		/// </summary>
		public void Close()
		{
			lock (m_lock)
			{
				if (m_fs != null)
					m_fs.Close();
				m_fs = null;
			}
		}

		/// <summary>
		/// The stored bytes of frame iPosition.
		/// </summary>
		internal byte[] ReadChunk(int iPosition)
		{
			lock (m_lock)
			{
				if (m_fs == null)
					throw new ObjectDisposedException("VideoStream");
				byte[] abData = new byte[m_lstSizes[iPosition]];
				m_fs.Position = m_lstOffsets[iPosition];
				int iRead = 0;
				while (iRead < abData.Length)
				{
					int n = m_fs.Read(abData, iRead, abData.Length - iRead);
					if (n <= 0)
						throw new EndOfStreamException();
					iRead += n;
				}
				return abData;
			}
		}

		/// <summary>
		/// Appends stored frame bytes to the file being written.
		/// </summary>
		internal void AddChunk(byte[] abData)
		{
			long lPos = m_manager.WriteChunk(ChunkId, abData);
			m_lstOffsets.Add(lPos);
			m_lstSizes.Add(abData.Length);
		}

		/// <summary>
		/// True for a frame chunk of this stream: "NNdc" or "NNdb" with NN the stream number.
		/// </summary>
		internal bool IsOwnChunk(int iId)
		{
			string strId = Avi.FourCCToString(iId);
			return strId.StartsWith(m_iStream.ToString("00")) && (strId.EndsWith("dc") || strId.EndsWith("db"));
		}

		internal void AddIndex(long lOffset, int iSize)
		{
			m_lstOffsets.Add(lOffset);
			m_lstSizes.Add(iSize);
		}

		internal void SetFile(string strFileName, FileStream fs)
		{
			m_strFileName = strFileName;
			m_fs = fs;
		}

		private void CopyFormat(VideoStream source)
		{
			m_info = source.m_info;
			m_bCompressed = source.m_bCompressed;
			m_bBottomUp = source.m_bBottomUp;
			m_iWidth = source.m_iWidth;
			m_iHeight = source.m_iHeight;
			m_iBitCount = source.m_iBitCount;
		}

		private static byte[] EncodeJpeg(Bitmap bmp)
		{
			ImageCodecInfo codec = null;
			foreach (ImageCodecInfo c in ImageCodecInfo.GetImageEncoders())
				if (c.FormatID == ImageFormat.Jpeg.Guid)
					codec = c;
			using (MemoryStream ms = new MemoryStream())
			using (EncoderParameters ep = new EncoderParameters(1))
			{
				ep.Param[0] = new EncoderParameter(Encoder.Quality, 85L);
				bmp.Save(ms, codec, ep);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// A 24-bit bitmap as bottom-up BGR rows padded to 4 bytes.
		/// </summary>
		private byte[] EncodeDib(Bitmap bmp)
		{
			byte[] abData = new byte[Stride * m_iHeight];
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, m_iWidth, m_iHeight), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < m_iHeight; y++)
				Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), abData, (m_iHeight - 1 - y) * Stride, m_iWidth * 3);
			bmp.UnlockBits(bd);
			return abData;
		}
	}

	/// <summary>
	/// A reading copy of a video stream whose rate can be changed; it keeps its own handle on the
	/// file, so it stays usable after the AviManager that opened the file is closed.
	/// </summary>
	public class EditableVideoStream : VideoStream
	{
		public EditableVideoStream(VideoStream stream) : base(stream)
		{
		}

		/// <summary>
		/// Takes the rate (dwRate / dwScale) and quality of info.
		/// </summary>
		public void SetInfo(Avi.AVISTREAMINFO info)
		{
			if (info.dwRate <= 0 || info.dwScale <= 0)
				throw new ArgumentOutOfRangeException("info", "dwRate and dwScale must be positive.");
			m_info.dwRate = info.dwRate;
			m_info.dwScale = info.dwScale;
			m_info.dwQuality = info.dwQuality;
		}
	}
}
