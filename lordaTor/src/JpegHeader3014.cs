/*
 * Decodes header fields from fixed byte offsets by overriding the per-field hooks of
 * JpegHeader3016, with each hook reading at most one byte of the buffer. Several hooks ignore the
 * buffer and store constants: status is Normal, and paused, forwarding, disk-full and disk-error
 * are false or zero. Recording, playing and DVR playing all test byte 46 for different values, so
 * at most one of them is set.
 */
using System;

namespace lordaTor
{
	public class JpegHeader3014 : JpegHeader3016
	{
		#region 虛擬函數

		protected override void getQuality(byte[] buffer)
		{
			// Quality codes run opposite to the enum order, so 0 is Best and 3 is Basic, and any
			// byte above 3 maps to Invalid.
			switch(buffer[30])
			{
				case 0:
					m_Quality = ImageQuality.Best;
					break;
				case 1:
					m_Quality = ImageQuality.High;
					break;
				case 2:
					m_Quality = ImageQuality.Standard;
					break;
				case 3:
					m_Quality = ImageQuality.Basic;
					break;
				default:
					m_Quality = ImageQuality.Invalid;
					break;
			}
		}

		protected override void checkSensorAlarm(byte[] buffer)
		{
			// The low four bits of byte 35 are sensor flags; for example, 0x12 masks to 0x2, which
			// sets the sensor alarm.
			m_bSensorAlarm = (buffer[35] & 0xF)>0;
		}

		protected override void checkMotionAlarm(byte[] buffer)
		{
			// Bit 4 of the same byte marks motion, so 0x12 also sets the motion alarm.
			m_bMotionAlarm = (buffer[35] & 0x10)>0;
		}

		protected override void checkVideoLossAlarm(byte[] buffer)
		{
			// Byte 40 is the video-present mask, as in the sequence reply; only a zero byte
			// raises video loss.
			m_bVideolossAlarm = buffer[40] == 0;
		}

		protected override void getImageStatus(byte[] buffer)
		{
			m_ImageStatus = ImageStatus.Normal;
		}

		protected override void checkDVRPlaying(byte[] buffer)
		{
			if( buffer[46] == 3 )
			{
				m_bDVRPlaying = true;
			}
			else
			{
				m_bDVRPlaying = false;
			}
		}

		protected override void checkPlaying(byte[] buffer)
		{
			if( buffer[46] == 23 )
				m_bPlaying = true;
			else
				m_bPlaying = false;
		}

		protected override void checkRecording(byte[] buffer)
		{
			if( buffer[46] == 1 )
			{
				m_bRecording = true;
			}
			else
			{
				m_bRecording = false;
			}
		}

		protected override void checkPaused(byte[] buffer)
		{
			m_bPaused = false;
		}

		protected override void checkForwarding(byte[] buffer)
		{
			m_bForwarding = false;
		}

		protected override void getPlayRate(byte[] buffer)
		{
			// Byte 31 is widened to short unchanged, which gives a rate from 0 to 255.
			m_s16PlayRate = buffer[31];
		}

		protected override void checkDiskFull(byte[] buffer)
		{
			m_bDiskFull = false;
		}

		protected override void checkDiskError(byte[] buffer)
		{
			m_bDiskError = 0;
		}
		#endregion
	
	}
}
