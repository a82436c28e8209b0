using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;

namespace lordaTor
{
    /// <summary>
    /// Result of fetching one image; only Normal means a usable frame.
    /// </summary>
    public enum ImageStatus
    {
        Normal = 0,
        None = 1,
        Bad = 2,
        EOF = 3,
        TOP = 4,
        Denied = 5,
        Invalid = 6
    }
        
    /// <summary>
    /// Ordered from lowest to highest quality; Invalid sits outside that range for unknown
    /// header values.
    /// </summary>
    public enum ImageQuality
    {
        Basic = 0,
        Standard = 1,
        High = 2,
        Best = 3,
        Invalid = 4
    }

    public enum ImageSizeMode
    {
        //Summary:
        //Image is stretched to fill the picture box. If the Image property is null, no image is drawn.
        StretchImage = 0,
        CenterImage = 1,
        Normal = 2
    }

    /// <summary>
    /// Each value equals the number of panes in the layout, e.g. Division9 gives a 3 by 3 grid.
    /// </summary>
    public enum DivisionMode
    {
        Division16 = 16,
        Division9 = 9,
        Division4 = 4,
        Division1 = 1,
        Division6 = 6,
		Division8 = 8,
        Division10 = 10,
        Division13 = 13
    }

    /// <summary>
    /// Flags: All is RealChannelID combined with ChannelTitle, so test these values with
    /// bitwise AND.
    /// </summary>
    public enum DisplayChannelMode
    {
        None = 0,
        RealChannelID = 0x01,
        ChannelTitle = 0x02,
        All = 0x03
    }

	/******************************************
	 * Enum Added for Image Header information
	 ******************************************/
	public enum ImgWorkStatus
	{
		None = 0,
		Live = 1,
		Play = 2,
		Pause = 3,
		DVRPlay = 4
	}
	
	public enum ImgSensorAlarmState
	{
		NoSensorAlarm = 0,
		SensorAlarming = 1
	}

	public enum ImgMotionAlarmState
	{
		NoMotion = 0,
		Motioning = 1
	}

	public enum ImgRecordState
	{
		NoRecord = 0,
		Recording = 1
	}

	///<summary>current hard disk Given Full</summary>
	public enum ImgDiskFullState
	{
		NoDiskFull = 0,
		DiskFulled = 1
	}
	///<summary>if more one HardDisk to check will if helf will check the other disk drive</summary>
	public enum ImgDiskErrorState
	{
		/// <summary>
		/// The number names the failed disks, so DiskError12 is disks 1 and 2; the values are
		/// sequential, not a bit mask.
		/// </summary>
		NoDiskError = 0,
		DiskError1 = 1,
		DiskError2 = 2,
		DiskError3 = 3,
		DiskError12 = 4,
		DiskError23 = 5,
		DiskError13 = 6,
		DiskError123 = 7
	}

	/// <summary>
	/// The interface of the data header.
	/// </summary>
	public interface IJpeg_Header
	{
		/// <summary>
		/// Parses the header from the stream; returns whether parsing succeeded, and this is also
		/// reported by Valid.
		/// </summary>
		bool SetData (MemoryStream memStream);
		bool Valid { get; }
		uint Length { get; }
		DateTime DateAndTime { get; }
		uint SerialNumber { get; }
		string MachineCode { get; }
		ImageQuality Quality { get; }		
		bool SensorAlarm { get; }
		bool MotionAlarm { get; }
		bool VideolossAlarm { get; }
        ushort ImageWidth { get; }
        ushort ImageHeight { get; }
        ImageStatus Status { get; }
		bool Recording { get; }		
		bool Playing { get; }
		bool DVRPlaying { get; }
		bool Paused { get; }
		bool Forwarding { get; }
		short PlayRate { get; }
		byte[] JPEGHeader { get; }			
		bool GifIsPic { get; }
		bool IsDiskFull { get; }
		/// <summary>
		/// Given as an int rather than ImgDiskErrorState so raw codes can be passed on; the headers
		/// shown here always give 0.
		/// </summary>
		int IsDiskError { get; }		
	}

}
