// Stands in for the AviFile wrapper of the Windows AVIFile API (avifil32.dll). This part holds the
// Win32 stream header struct that the callers edit, and the RIFF four-character codes.
using System;

namespace AviFile
{
	/// <summary>
	/// Win32 names and constants of the AVI file format.
	/// </summary>
	public static class Avi
	{
		/// <summary>
		/// The fields of the Win32 AVISTREAMINFO that are used. The frame rate is dwRate / dwScale.
		/// </summary>
		public struct AVISTREAMINFO
		{
			public Int32 fccType;
			public Int32 fccHandler;
			public Int32 dwScale;
			public Int32 dwRate;
			public Int32 dwLength;
			public Int32 dwSuggestedBufferSize;
			public Int32 dwQuality;
		}

		/// <summary>'vids': a video stream.</summary>
		public static readonly int streamtypeVIDEO = mmioFOURCC("vids");
		/// <summary>'MJPG': every frame is a JPEG picture.</summary>
		public static readonly int fccMJPG = mmioFOURCC("MJPG");
		/// <summary>'DIB ': uncompressed bottom-up device independent bitmaps.</summary>
		public static readonly int fccDIB = mmioFOURCC("DIB ");

		/// <summary>
		/// Packs four ASCII characters into a little-endian code, like mmioFOURCC.
		/// </summary>
		public static int mmioFOURCC(string strCode)
		{
			return strCode[0] | (strCode[1] << 8) | (strCode[2] << 16) | (strCode[3] << 24);
		}

		/// <summary>
		/// Unpacks a four-character code.
		/// </summary>
		public static string FourCCToString(int iCode)
		{
			return new string(new char[] { (char)(iCode & 0xFF), (char)((iCode >> 8) & 0xFF), (char)((iCode >> 16) & 0xFF), (char)((iCode >> 24) & 0xFF) });
		}
	}
}
