/*
 * Decodes the 64-byte header that begins each recorder frame into typed fields. SetData checks the
 * length and the JPEG or GIF signature, then runs a fixed series of protected virtual readers,
 * each taking a little-endian number or a bit flag from a fixed offset into a protected field that
 * a read-only property exposes. The readers share those fields, so order counts: getPlayRate reads
 * m_bForwarding, which checkForwarding must set first. Until SetData succeeds, the properties hold
 * the constructor's defaults.
 */
using System;
using System.IO;

namespace lordaTor
{
	/// <summary>
	/// Summary description for JpegHeader3016.
	/// </summary>
	public partial class JpegHeader3016 : IJpeg_Header
	{
		protected bool bImageValid;
		protected uint u32ImageSize;
		protected DateTime m_DateTime;
		protected uint m_u32SerialNumber;
		protected string m_strMachineCode;
		protected ImageQuality m_Quality;
		protected bool m_bSensorAlarm;
		protected bool m_bMotionAlarm;
		protected bool m_bVideolossAlarm;
		protected ushort m_u16ImageWidth;
		protected ushort m_u16ImageHeight;
		protected ImageStatus m_ImageStatus;
		protected bool m_bRecording;
		protected bool m_bPlaying;
		protected bool m_bDVRPlaying;
		protected bool m_bPaused;
		protected bool m_bDiskFull;
		protected int m_bDiskError;
		protected bool m_bForwarding;
		protected short m_s16PlayRate;
		protected byte[] m_JPEGHeaderArray;
		protected bool m_bGifIsPic;
		protected byte VdoLoss =0;

		public JpegHeader3016()
		{
			bImageValid = false;
			u32ImageSize = 0;
			m_u32SerialNumber = 0;
			m_strMachineCode = "";
			m_Quality = ImageQuality.Invalid;
			m_bSensorAlarm = false;
			m_bMotionAlarm = false;
			m_bVideolossAlarm = false;
			m_u16ImageWidth = 0;
			m_u16ImageHeight = 0;
			m_ImageStatus = ImageStatus.Invalid;
			m_bRecording = false;
			m_bPlaying = false;
			m_bDVRPlaying = false;
			m_bPaused = false;
			m_bForwarding = false;
			m_bDiskFull = false;
			m_s16PlayRate = 0;
			// Always 64 bytes, the header size; setJPEGHeader fills it with the frame's first 64
			// bytes.
			m_JPEGHeaderArray = new byte[64];
		}

		public virtual bool SetData (MemoryStream memStream)
		{
			if ( memStream == null ) {
				return false;
			}
			// Shorter data cannot hold the header; a false result leaves every field as it was.
			if ( memStream.Length < 64 ) {
				return false;
			}
			
			// ToArray copies the whole stream whatever its Position, so offsets count from the
			// stream's start.
			byte[] buffer = memStream.ToArray();

			if ( !checkValid (buffer) ) {
				return false;
			}

			getImageLength(buffer);
			getDateTime(buffer);
			getSerialNumber(buffer);
			getMachineCode(buffer);
			getQuality(buffer);
			checkSensorAlarm(buffer);
			checkMotionAlarm(buffer);
			checkVideoLossAlarm(buffer);
			getImageWidth(buffer);
			getImageHeight(buffer);
			getImageStatus(buffer);
			checkRecording(buffer);
			checkPlaying(buffer);
			checkDVRPlaying(buffer);
			checkPaused(buffer);
			checkForwarding(buffer);
			checkGifIsPic(buffer);
			checkDiskFull(buffer);
			checkDiskError(buffer);
			getPlayRate(buffer);
			setJPEGHeader(buffer);

			return true;

		}

		/// <summary>
		/// Accepts a JPEG start marker (FF D8) or the three-byte GIF signature; on failure
		/// bImageValid is not touched, so it stays false on a new object.
		/// </summary>
		protected virtual bool checkValid(byte[] buffer)
		{

			// Header[0]=0xff, Header[1]=0xd8
			if ( buffer[0] != 0xff || buffer[1] != 0xd8 ) {
				// Accept GIF as well.
				if ( buffer[0] != 0x47 || buffer[1] != 0x49 || buffer[2] != 0x46 ) {
					return false;
				}
			}
			bImageValid = true;
			
			return true;
		}

		protected virtual void getImageLength(byte[] buffer)
		{
			// Little-endian 32-bit value; bytes 00 10 00 00 give 4096.
			u32ImageSize = (uint)(buffer[8] + (buffer[9] << 8) + (buffer[10] << 16) + (buffer[11] << 24));

	
		}

		protected virtual void getSerialNumber(byte[] buffer)
		{
			m_u32SerialNumber= (uint)(buffer[20] + (buffer[21] << 8) + (buffer[22] << 16) + (buffer[23] << 24));
		}

		protected virtual void getMachineCode(byte[] buffer)
		{
			// Two little-endian bytes formatted as upper-case hex, left-aligned in four places and
			// trimmed; bytes 0A 00 give "A", bytes 34 12 give "1234".
			m_strMachineCode = String.Format("{0,-4:X}",(ushort)(buffer[28] + (buffer[29] << 8))).Trim();
		}
		
		protected virtual void getQuality(byte[] buffer)
		{		
			// Values 0 to 3 map to the four quality levels; anything else is Invalid.
			switch ( buffer[30] ) {
				case 0:
					m_Quality = ImageQuality.Basic;
					break;
				case 1:
					m_Quality = ImageQuality.Standard;
					break;
				case 2:
					m_Quality = ImageQuality.High;
					break;
				case 3:
					m_Quality = ImageQuality.Best;
					break;
				default:
					m_Quality = ImageQuality.Invalid;
					break;
			}
		}

		protected virtual void checkSensorAlarm(byte[] buffer)
		{
			// Byte 35 holds the alarm bits: 0x01 sensor, 0x02 motion and 0x08 video loss.
			m_bSensorAlarm = ((buffer[35] & 0x01) > 0);
		}

		protected virtual void checkMotionAlarm(byte[] buffer)
		{
			m_bMotionAlarm = ((buffer[35] & 0x02) > 0);
		}

		protected virtual void checkVideoLossAlarm(byte[] buffer)
		{
			
			m_bVideolossAlarm = ((buffer[35] & 0x08) > 0);
					
		}
		
		protected virtual void getImageWidth(byte[] buffer)
		{
			m_u16ImageWidth = (ushort)(buffer[36] + (buffer[37] << 8));
		}

		protected virtual void getImageHeight(byte[] buffer)
		{
			m_u16ImageHeight = (ushort)(buffer[38] + (buffer[39] << 8));
		}

		protected virtual void getImageStatus(byte[] buffer)
		{
			
			// Values 0 to 5 map to the listed statuses; anything else is Invalid.
			switch ( buffer[52] ) {
			
				case 0:
					m_ImageStatus = ImageStatus.Normal;
					break;
				case 1:
					m_ImageStatus = ImageStatus.None;
					break;
				case 2:
					m_ImageStatus = ImageStatus.Bad;
					break;
				case 3:
					m_ImageStatus = ImageStatus.EOF;
					break;
				case 4:
					m_ImageStatus = ImageStatus.TOP;
					break;
				case 5:
					m_ImageStatus = ImageStatus.Denied;
					break;
				default:
					m_ImageStatus = ImageStatus.Invalid;
					break;
			}
		}
		
		protected virtual void checkRecording(byte[] buffer)
		{
			// Byte 53 holds the state bits: 0x01 recording, 0x02 playing, 0x04 paused, 0x08
			// reverse play and 0x10 disk full.
			m_bRecording = ((buffer[53] & 0x01)  > 0 );
		}

		protected virtual void checkDVRPlaying(byte[] buffer)
		{
			// Reads the same 0x02 bit as checkPlaying, so in this class DVRPlaying and Playing are
			// always equal.
			m_bDVRPlaying = ((buffer[53] & 0x02)  == 2);
		}

		
		protected virtual void checkPlaying(byte[] buffer)
		{
			m_bPlaying = ((buffer[53] & 0x02)  == 2);
		}

		protected virtual void checkPaused(byte[] buffer)
		{
			m_bPaused = ((buffer[53] & 0x04)  == 4);
		}

		protected virtual void checkForwarding(byte[] buffer)
		{
			// A set 0x08 bit means reverse; getPlayRate relies on this result.
			m_bForwarding = ((buffer[53] & 0x08)  == 0);
		}


		protected virtual void getPlayRate(byte[] buffer)
		{
			// Little-endian 16-bit rate, made negative for reverse play; bytes 02 00 with bit 0x08
			// of byte 53 set give -2.
			m_s16PlayRate = (short)(buffer[54] + (buffer[55] << 8 ));
			if ( ! m_bForwarding ) {
				m_s16PlayRate = (short)(-m_s16PlayRate);
			}
		}

		protected virtual void setJPEGHeader(byte[] buffer)
		{
			// Copies the first 64 bytes; SetData has already ensured at least that many.
			Array.Copy (buffer, m_JPEGHeaderArray, m_JPEGHeaderArray.Length);
		}

		protected virtual void checkGifIsPic(byte[] buffer)
		{
			if ( buffer[0] == 0x47 && buffer[1] == 0x49 && buffer[2] == 0x46)
			{
				m_bGifIsPic = true;
			}
			else
			{
				m_bGifIsPic = false;
			}

		}
		protected virtual void checkDiskFull(byte[] buffer)
		{
			m_bDiskFull = ((buffer[53] & 0x10)  > 0);
		}

		protected virtual void checkDiskError(byte[] buffer)
		{
			
			// Codes E1 to E7 in byte 56 become disk error 1 to 7; any other value means no error.
			if (buffer[56] == 0xe1)
			{
				m_bDiskError = 1;
			}
			else if (buffer[56] == 0xe2)
			{
				m_bDiskError = 2;				
			}
			else if (buffer[56] == 0xe3)
			{
				m_bDiskError = 3;				
			}
			else if (buffer[56] == 0xe4)
			{
				m_bDiskError = 4;				
			}
			else if (buffer[56] == 0xe5)
			{
				m_bDiskError = 5;				
			}
			else if (buffer[56] == 0xe6)
			{
				m_bDiskError = 6;				
			}
			else if (buffer[56] == 0xe7)
			{
				m_bDiskError = 7;				
			}
			else
			{
				m_bDiskError = 0;
			}
			if (m_bDiskError != 0)
			{
				// A code counts only if byte 57 is its two's complement and byte 58 the bit
				// inverse of byte 57; for E3 that needs 1D and E2, otherwise the error is reset to
				// 0.
				if (buffer[57] == 256 - buffer[56] && buffer[58] == (byte)~buffer[57] )
				{
					//Disk Error
				}
				else
				{
					m_bDiskError = 0;
				}
			}

		}

		public bool Valid
		{ get { return bImageValid; } }

		public uint Length
		{ get { return u32ImageSize; } }

		/// <summary>
		/// The record time, set by SetData from header bytes 12 to 19 (getDateTime).
		/// </summary>
		public DateTime DateAndTime
		{ get { return m_DateTime; } }

		public uint SerialNumber
		{ get { return m_u32SerialNumber; } }

		public string MachineCode
		{ get { return m_strMachineCode; } }

		public ImageQuality Quality
		{ get { return m_Quality; } }

		public bool SensorAlarm
		{ get { return m_bSensorAlarm; } }

		public bool MotionAlarm
		{ get { return m_bMotionAlarm; } }

		public bool VideolossAlarm
		{ get { return m_bVideolossAlarm; } }

		public ushort ImageWidth
		{ get { return m_u16ImageWidth; } }

		public ushort ImageHeight
		{ get { return m_u16ImageHeight; } }

		public ImageStatus Status
		{ get { return m_ImageStatus; } }

		public bool Recording
		{ get { return m_bRecording; } }

		public bool Playing
		{ get { return m_bPlaying; } }

		public bool DVRPlaying
		{ get { return m_bDVRPlaying; } }

		public bool Paused
		{ get { return m_bPaused; } }

		public bool Forwarding
		{ get { return m_bForwarding; } }

		public short PlayRate
		{ get { return m_s16PlayRate; } }

		public byte[] JPEGHeader
		{ get { return m_JPEGHeaderArray; } }

		public bool GifIsPic
		{ get { return m_bGifIsPic; } }

		public bool IsDiskFull
		{ get { return m_bDiskFull; } }

		public int IsDiskError
		{ get { return m_bDiskError; } }
	}

}
