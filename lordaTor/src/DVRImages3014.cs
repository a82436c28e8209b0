using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;

namespace lordaTor
{
	/// <summary>
	/// Summary description for DVRImages3014 v3.0.14
	/// The SEQUENCE_PLAY reply carries one frame for each recorder channel, back to back. Each
	/// frame is a 64-byte header in the JpegHeader3014 layout followed by its JPEG data, where
	/// header bytes 8-11 hold the length of the whole frame (header included), byte 32 the
	/// recorder channel (1-based) and byte 40 the video-present mask (bit n set when channel n+1
	/// has video). A text reply (such as "UA") is the error message.
	/// </summary>
	public class DVRImages3014:IDVRImages
	{		
		public DVRImages3014()
		{
		}

		public bool GetImages(System.Uri SequencePlayUri, int millisecondTimeOutInterval, out SequenceImageData[] ImageDataArray, out string ErrorResponseMessage, WebProxy wp)
		{
			ImageDataArray = null;
			ErrorResponseMessage = "";

			DVRNetRequest dvrReq = new DVRNetRequest(SequencePlayUri.Host, SequencePlayUri.Port, wp);
			dvrReq.Timeout = millisecondTimeOutInterval;
			dvrReq.SpecifiedRespType = "image/jpeg";

			MemoryStream memStream;
			string s = dvrReq.WaitRequest(SequencePlayUri.AbsolutePath, SequencePlayUri.Query, out memStream);
			if(s == null || s.Trim() != "")
			{
				ErrorResponseMessage = (s == null) ? dvrReq.LastMessage : s;
				return false;
			}

			byte[] reply = memStream.ToArray();
			ArrayList alImages = new ArrayList();
			int offset = 0;
			while(offset + 64 <= reply.Length)
			{
				int length = reply[offset + 8] + (reply[offset + 9] << 8) + (reply[offset + 10] << 16) + (reply[offset + 11] << 24);
				if(length < 64 || offset + length > reply.Length)
				{
					break;
				}

				JpegHeader3014 ijh = new JpegHeader3014();
				if(ijh.SetData(new MemoryStream(reply, offset, length)))
				{
					ImgWorkStatus workState = ImgWorkStatus.Live;
					if(ijh.Paused)
					{
						workState = ImgWorkStatus.Pause;
					}
					else if(ijh.Playing)
					{
						workState = ImgWorkStatus.Play;
					}
					else if(ijh.DVRPlaying)
					{
						workState = ImgWorkStatus.DVRPlay;
					}

					Bitmap bmp = new Bitmap(new MemoryStream(reply, offset, length));
					alImages.Add(new SequenceImageData(bmp, reply[offset + 32],
						ijh.DateAndTime.ToString("MM/dd/yyyy HH:mm:ss"), workState, ijh.Status,
						(workState == ImgWorkStatus.Live) ? (short)0 : ijh.PlayRate, ijh.JPEGHeader,
						ijh.Recording ? ImgRecordState.Recording : ImgRecordState.NoRecord,
						ijh.MotionAlarm ? ImgMotionAlarmState.Motioning : ImgMotionAlarmState.NoMotion,
						ijh.SensorAlarm ? ImgSensorAlarmState.SensorAlarming : ImgSensorAlarmState.NoSensorAlarm,
						reply[offset + 40]));
				}
				offset += length;
			}

			if(alImages.Count == 0)
			{
				ErrorResponseMessage = "NG";
				return false;
			}
			ImageDataArray = (SequenceImageData[])alImages.ToArray(typeof(SequenceImageData));
			return true;
		}
	}
}
