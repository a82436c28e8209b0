/*
 * Decodes header bytes by overriding the hooks of JpegHeader3016, reading quality, sensor, motion
 * and video-loss bytes the same way JpegHeader3014 does. The run state comes from byte 47 instead:
 * value 2 sets both playing and DVR playing, and value 3 sets paused. Status, play rate,
 * forwarding and disk state are constants.
 */
namespace lordaTor
{
	public class JpegHeader3024 : JpegHeader3016
	{
		#region 虛擬函數

		protected override void getQuality(byte[] buffer)
		{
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
			m_bSensorAlarm = (buffer[35] & 0xF)>0;
		}

		protected override void checkMotionAlarm(byte[] buffer)
		{
			m_bMotionAlarm = (buffer[35] & 0x10)>0;
		}

		protected override void checkVideoLossAlarm(byte[] buffer)
		{			
			// A zero byte 40 means video loss, and any nonzero value clears it.
			if ( buffer[40] > 0)
			{
				m_bVideolossAlarm = false;		
			}
			else
			{		
				m_bVideolossAlarm = true;      		
			}
		}

		protected override void getImageStatus(byte[] buffer)
		{
			m_ImageStatus = ImageStatus.Normal;
		}

		protected override void checkDVRPlaying(byte[] buffer)
		{
            if (buffer[47] == 2)
                m_bDVRPlaying = true;
            else
                m_bDVRPlaying = false;
		}

		protected override void checkPlaying(byte[] buffer)
		{
            if (buffer[47] == 2)
                m_bPlaying = true;
            else
                m_bPlaying = false;
		}

		protected override void checkRecording(byte[] buffer)
		{
			// Recording is bit 1 (mask 2) of byte 34, so 0x02 and 0x03 both set it, independently
			// of the run state in byte 47.
			if( (buffer[34] & 2)>0 )
				m_bRecording = true;
			else
				m_bRecording = false;
		}

		protected override void checkPaused(byte[] buffer)
		{
            if (buffer[47] == 3)
                m_bPaused = true;
            else
                m_bPaused = false;
		}

		protected override void checkForwarding(byte[] buffer)
		{
			m_bForwarding = false;
		}

		protected override void getPlayRate(byte[] buffer)
		{
            // The rate is fixed at 1 whatever the buffer holds.
            m_s16PlayRate = 1;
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
