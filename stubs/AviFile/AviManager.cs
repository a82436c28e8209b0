// Stands in for the AviFile wrapper of the Windows AVIFile API (avifil32.dll). AviManager writes
// and reads RIFF AVI 1.0 files with one video stream and an idx1 index, in managed code.
using System;
using System.Collections.Generic;
using System.IO;

namespace AviFile
{
	/// <summary>
	/// One AVI file, opened for writing (a new file) or for reading (an existing file).
	/// </summary>
	public class AviManager
	{
		/// <summary>Bytes before the first frame chunk: RIFF, hdrl list and the movi list header.</summary>
		internal const int HeaderSize = 224;
		/// <summary>File position of the 'movi' code, the base of the idx1 offsets.</summary>
		private const int MoviPos = 220;

		private static readonly int m_iRIFF = Avi.mmioFOURCC("RIFF");
		private static readonly int m_iLIST = Avi.mmioFOURCC("LIST");

		private string m_strFileName;
		private bool m_bWrite;
		private FileStream m_fs;
		private BinaryWriter m_bw;
		private VideoStream m_stream;

		/// <summary>
		/// bOpen false creates or overwrites fileName for writing; true opens an existing AVI for reading.
		/// </summary>
		public AviManager(string fileName, bool open)
		{
			m_strFileName = fileName;
			m_bWrite = !open;
			if (m_bWrite)
			{
				m_fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
				m_bw = new BinaryWriter(m_fs);
			}
			else
			{
				m_stream = Parse(fileName);
			}
		}

		/// <summary>
		/// Starts the video stream of a new file; firstFrame is written as frame 0 and sets the frame size.
		/// </summary>
		public VideoStream AddVideoStream(bool compress, double frameRate, System.Drawing.Bitmap firstFrame)
		{
			if (!m_bWrite || m_stream != null)
				throw new InvalidOperationException("The file is not open for a new video stream.");
			m_stream = new VideoStream(this, compress, frameRate, firstFrame.Width, firstFrame.Height);
			WriteHeaders(0, 0);
			m_stream.AddFrame(firstFrame);
			return m_stream;
		}

		/// <summary>
		/// The (first) video stream of a file opened for reading.
		/// </summary>
		public VideoStream GetVideoStream()
		{
			return m_stream;
		}

		/// <summary>
		/// Finishes a written file (idx1, frame counts, sizes) or releases a read file.
		/// </summary>
		public void Close()
		{
			if (m_bWrite && m_fs != null)
			{
				if (m_stream != null)
				{
					long lIdx = m_fs.Seek(0, SeekOrigin.End);
					List<long> lstOff = m_stream.Offsets;
					List<int> lstSize = m_stream.Sizes;
					m_bw.Write(Avi.mmioFOURCC("idx1"));
					m_bw.Write(lstOff.Count * 16);
					for (int i = 0; i < lstOff.Count; i++)
					{
						m_bw.Write(m_stream.ChunkId);
						m_bw.Write(0x10);	// AVIIF_KEYFRAME
						m_bw.Write((uint)(lstOff[i] - 8 - MoviPos));
						m_bw.Write(lstSize[i]);
					}
					WriteHeaders(lIdx - MoviPos, m_fs.Length - 8);
				}
				m_bw.Close();
				m_fs = null;
			}
			else if (!m_bWrite && m_stream != null)
			{
				m_stream.Close();
			}
		}

		/// <summary>
		/// Writes a new AVI with every frame of stream at the stream's current rate. The frames are
		/// copied as they are stored, so nothing is encoded again.
		/// </summary>
		public static void MakeFileFromStream(string fileName, EditableVideoStream stream)
		{
			AviManager manager = new AviManager(fileName, false);
			try
			{
				manager.m_stream = new VideoStream(manager, stream);
				manager.WriteHeaders(0, 0);
				int iCount = stream.CountFrames;
				for (int i = 0; i < iCount; i++)
					manager.m_stream.AddChunk(stream.ReadChunk(i));
			}
			finally
			{
				manager.Close();
			}
		}

		/// <summary>
		/// Appends one frame chunk to the movi list and returns the file position of its data.
		/// </summary>
		internal long WriteChunk(int iChunkId, byte[] abData)
		{
			long lPos = m_fs.Seek(0, SeekOrigin.End);
			// RIFF sizes are 32 bits: refuse a frame that would leave no room for the index.
			if (lPos + abData.Length + 8 + (m_stream.Offsets.Count + 1) * 16L + 16 > uint.MaxValue)
				throw new IOException("The AVI file has reached its 4 GB limit.");
			m_bw.Write(iChunkId);
			m_bw.Write(abData.Length);
			m_bw.Write(abData);
			if ((abData.Length & 1) != 0)
				m_bw.Write((byte)0);
			m_bw.Flush();
			return lPos + 8;
		}

		/// <summary>
		/// Writes RIFF, avih, strh, strf and the movi list header at the start of the file.
		/// </summary>
		private void WriteHeaders(long lMoviSize, long lRiffSize)
		{
			VideoStream s = m_stream;
			Avi.AVISTREAMINFO si = s.StreamInfo;
			int iMax = 0;
			foreach (int iSize in s.Sizes)
				iMax = Math.Max(iMax, iSize);
			int iImage = s.Compressed ? s.Width * s.Height * 3 : s.Stride * s.Height;
			BinaryWriter w = m_bw;
			m_fs.Seek(0, SeekOrigin.Begin);
			w.Write(m_iRIFF); w.Write((uint)lRiffSize); w.Write(Avi.mmioFOURCC("AVI "));
			w.Write(m_iLIST); w.Write(192); w.Write(Avi.mmioFOURCC("hdrl"));
			w.Write(Avi.mmioFOURCC("avih")); w.Write(56);
			w.Write((int)Math.Round(1000000.0 / s.FrameRate));
			w.Write((int)Math.Min(int.MaxValue, iMax * s.FrameRate));
			w.Write(0); w.Write(0x10);	// AVIF_HASINDEX
			w.Write(s.Offsets.Count); w.Write(0); w.Write(1); w.Write(iMax + 8);
			w.Write(s.Width); w.Write(s.Height); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
			w.Write(m_iLIST); w.Write(116); w.Write(Avi.mmioFOURCC("strl"));
			w.Write(Avi.mmioFOURCC("strh")); w.Write(56);
			w.Write(Avi.streamtypeVIDEO); w.Write(si.fccHandler); w.Write(0); w.Write(0); w.Write(0);
			w.Write(si.dwScale); w.Write(si.dwRate); w.Write(0); w.Write(s.Offsets.Count);
			w.Write(iMax + 8); w.Write(si.dwQuality); w.Write(0);
			w.Write((short)0); w.Write((short)0); w.Write((short)s.Width); w.Write((short)s.Height);
			w.Write(Avi.mmioFOURCC("strf")); w.Write(40);
			w.Write(40); w.Write(s.Width); w.Write(s.BottomUp ? s.Height : -s.Height);
			w.Write((short)1); w.Write((short)s.BitCount); w.Write(s.Compressed ? Avi.fccMJPG : 0);
			w.Write(iImage); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
			w.Write(m_iLIST); w.Write((uint)lMoviSize); w.Write(Avi.mmioFOURCC("movi"));
			w.Flush();
		}

		/// <summary>
		/// Reads the headers and the frame index of the first video stream. A file whose writer
		/// never closed it (no idx1, zero sizes) is read by walking its movi list.
		/// </summary>
		private static VideoStream Parse(string strFileName)
		{
			FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			try
			{
				BinaryReader br = new BinaryReader(fs);
				long lLen = fs.Length;
				if (lLen < 12 || br.ReadInt32() != m_iRIFF)
					throw new InvalidDataException("Not a RIFF file.");
				long lRiff = br.ReadUInt32();
				if (br.ReadInt32() != Avi.mmioFOURCC("AVI "))
					throw new InvalidDataException("Not an AVI file.");
				long lEnd = (lRiff == 0) ? lLen : Math.Min(lLen, 8 + lRiff);
				long lPos = 12, lMovi = -1, lMoviEnd = 0, lIdx = -1, lIdxSize = 0;
				VideoStream vs = null;
				int iStream = 0;
				while (lPos + 12 <= lEnd)
				{
					fs.Position = lPos;
					int iId = br.ReadInt32();
					long lSize = br.ReadUInt32();
					long lNext = lPos + 8 + lSize + (lSize & 1);
					int iType = br.ReadInt32();
					if (iId == m_iLIST && iType == Avi.mmioFOURCC("hdrl"))
					{
						// Each strl list is one stream; the first video stream is taken.
						for (long p = lPos + 12; p + 12 <= lPos + 8 + lSize; )
						{
							fs.Position = p;
							int iSub = br.ReadInt32();
							long lSub = br.ReadUInt32();
							if (iSub == m_iLIST && br.ReadInt32() == Avi.mmioFOURCC("strl"))
							{
								if (vs == null)
									vs = ParseStreamList(br, p + 12, p + 8 + lSub, iStream);
								iStream++;
							}
							p += 8 + lSub + (lSub & 1);
						}
					}
					else if (iId == m_iLIST && iType == Avi.mmioFOURCC("movi"))
					{
						lMovi = lPos + 8;
						lMoviEnd = lPos + 8 + lSize;
						if (lSize == 0 || lMoviEnd > lLen)
						{
							lMoviEnd = lLen;
							break;
						}
					}
					else if (iId == Avi.mmioFOURCC("idx1"))
					{
						lIdx = lPos + 8;
						lIdxSize = Math.Min(lSize, lLen - lIdx);
					}
					lPos = lNext;
				}
				if (vs == null || lMovi < 0)
					throw new InvalidDataException("The AVI file has no video stream.");

				if (lIdx >= 0 && lIdxSize >= 16)
				{
					fs.Position = lIdx;
					long lBase = -1;
					for (long n = 0; n < lIdxSize / 16; n++)
					{
						int iId = br.ReadInt32();
						br.ReadInt32();
						long lOff = br.ReadUInt32();
						int iSize = br.ReadInt32();
						// Offsets count from the 'movi' code, or (some writers) from the file start.
						if (lBase < 0)
							lBase = (lOff < lMovi) ? lMovi : 0;
						if (vs.IsOwnChunk(iId) && lBase + lOff + 8 + iSize <= lLen)
							vs.AddIndex(lBase + lOff + 8, iSize);
					}
				}
				else
				{
					for (long p = lMovi + 4; p + 8 <= lMoviEnd; )
					{
						fs.Position = p;
						int iId = br.ReadInt32();
						long lSize = br.ReadUInt32();
						if (iId == m_iLIST)
						{
							p += 12;	// step into a 'rec ' list
							continue;
						}
						if (vs.IsOwnChunk(iId) && p + 8 + lSize <= lLen)
							vs.AddIndex(p + 8, (int)lSize);
						p += 8 + lSize + (lSize & 1);
					}
				}
				vs.SetFile(strFileName, fs);
				return vs;
			}
			catch
			{
				fs.Close();
				throw;
			}
		}

		/// <summary>
		/// Reads strh and strf of one stream list; returns null for a stream that is not video.
		/// </summary>
		private static VideoStream ParseStreamList(BinaryReader br, long lStart, long lEnd, int iStream)
		{
			Avi.AVISTREAMINFO si = new Avi.AVISTREAMINFO();
			int iWidth = 0, iHeight = 0, iBits = 0, iCompression = -1;
			for (long p = lStart; p + 8 <= lEnd; )
			{
				br.BaseStream.Position = p;
				int iId = br.ReadInt32();
				long lSize = br.ReadUInt32();
				if (iId == Avi.mmioFOURCC("strh") && lSize >= 48)
				{
					si.fccType = br.ReadInt32();
					si.fccHandler = br.ReadInt32();
					br.ReadInt32(); br.ReadInt32(); br.ReadInt32();
					si.dwScale = br.ReadInt32();
					si.dwRate = br.ReadInt32();
					br.ReadInt32();
					si.dwLength = br.ReadInt32();
					si.dwSuggestedBufferSize = br.ReadInt32();
					si.dwQuality = br.ReadInt32();
				}
				else if (iId == Avi.mmioFOURCC("strf") && lSize >= 20)
				{
					br.ReadInt32();
					iWidth = br.ReadInt32();
					iHeight = br.ReadInt32();
					br.ReadInt16();
					iBits = br.ReadInt16();
					iCompression = br.ReadInt32();
				}
				p += 8 + lSize + (lSize & 1);
			}
			if (si.fccType != Avi.streamtypeVIDEO)
				return null;
			bool bMjpg = Avi.FourCCToString(iCompression).ToUpperInvariant() == "MJPG";
			if (!bMjpg && !(iCompression == 0 && (iBits == 24 || iBits == 32)))
				throw new NotSupportedException("Only MJPG and 24/32-bit uncompressed video can be read.");
			if (si.dwRate <= 0 || si.dwScale <= 0)
			{
				si.dwRate = 15;
				si.dwScale = 1;
			}
			return new VideoStream(si, iStream, bMjpg, iWidth, iHeight, iBits);
		}
	}
}
