/*
 * Carries one decoded frame from a sequence reply, together with its recorder channel, record time
 * text, work, record and alarm states, play rate and raw header bytes. DVRImages3014.GetImages
 * builds one for each parsed frame. It passes the channel byte and the video mask straight from
 * the header, and a zero play rate for live frames, which the constructor's checks require. The
 * work, record, alarm and video-loss states can be changed after construction; the rest stay
 * fixed.
 */
using System;
using System.Drawing;

namespace lordaTor
{
	/// <summary>
	/// Summary description for SequenceImageData.
	/// </summary>
	public struct SequenceImageData
	{
		private Bitmap bmpData;
		private int intRealChannelID;
		private string strImageRecordTime;
		private ImgWorkStatus iwState;
		private ImgRecordState iwRecordState;
		private ImgMotionAlarmState iwMotionState;
		private ImgSensorAlarmState iwSensorState;
		/// <summary>
		/// Video-present mask, with bit n set when channel n+1 has video; for example 0x05 means
		/// channels 1 and 3 have video.
		/// </summary>
		private byte iwVlossState;
		private ImageStatus imgState;
		private short sPlayRate;
		/// <summary>
		/// Stored as the same array reference that was passed in, not a copy.
		/// </summary>
		private byte[] btJPEGHeader;

	
		public SequenceImageData(Bitmap bmpData,int RealChannelID,string ImageRecordTime,ImgWorkStatus WorkState,ImageStatus ImgState,short currentPlayRate,byte[] JPEGHeader,ImgRecordState ImgRecordState,ImgMotionAlarmState ImgMotionState,ImgSensorAlarmState ImgSensorState,byte ImgVlossState)
		{
			// Channel IDs start at 1; a null bitmap or time is rejected.
			if((bmpData ==null) || (RealChannelID <= 0) || (ImageRecordTime == null))
			{
				throw new System.ArgumentException();
			}
			// A live image cannot carry a play rate; only non-live states may have a non-zero one.
			if((currentPlayRate != 0) && (WorkState == ImgWorkStatus.Live))
			{
				throw new System.ArgumentException();
			}
			
			this.bmpData = bmpData;
			this.intRealChannelID = RealChannelID;
			this.strImageRecordTime = ImageRecordTime;
			this.iwState = WorkState;
			this.iwRecordState = ImgRecordState;
			this.iwMotionState = ImgMotionState;
			this.iwSensorState = ImgSensorState;
			this.iwVlossState = ImgVlossState;
			this.imgState = ImgState;
			this.sPlayRate = currentPlayRate;
			this.btJPEGHeader = JPEGHeader;
		}

		public Bitmap BitmapData 
		{ get { return bmpData; } }

		public int RealChannelID
		{ get { return intRealChannelID; } }

		public string ImageRecordTime
		{ get { return strImageRecordTime; } }

		/// <summary>
		/// SequenceImageData is a struct, so setting this on a copy, such as a local taken from an
		/// array element, leaves the array's element unchanged.
		/// </summary>
		public ImgWorkStatus ImageWorkState
		{ 
			get { return iwState; } 
			set { iwState = value; }
		}

		public ImgRecordState ImageRecordState
		{ 
			get { return iwRecordState; }
			set { iwRecordState = value; }
		}

		public ImgMotionAlarmState ImageMotionAlarmState
		{ 
			get { return iwMotionState; } 
			set { iwMotionState = value; }
		}

		public ImgSensorAlarmState ImageSensorAlarmState
		{ 
			get { return iwSensorState; } 
			set { iwSensorState = value; }
		}

		public byte ImageVlossState
		{ 
			get { return iwVlossState; } 
			set { iwVlossState = value; }
		}

		public ImageStatus ImageState
		{ get { return imgState; } }

		public short currentPlayRate
		{ get { return sPlayRate; } }

		public byte[] JPEGHeader
		{ get { return btJPEGHeader; } }
	}
}
