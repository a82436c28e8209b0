using System;

namespace lordaTor
{
	public partial class JpegHeader3016
	{
		/// <summary>
		/// The record time of the frame sits in header bytes 12 to 19:
		/// 12-13 year (little-endian 16-bit), 14 month, 15 day, 16 hour, 17 minute, 18 second,
		/// 19 reserved (0). A time that is no date (e.g. all zero) gives DateTime.MinValue.
		/// </summary>
		protected virtual void getDateTime(byte[] buffer)
		{
			try
			{
				m_DateTime = new DateTime(buffer[12] + (buffer[13] << 8), buffer[14], buffer[15],
					buffer[16], buffer[17], buffer[18]);
			}
			catch(ArgumentOutOfRangeException)
			{
				m_DateTime = DateTime.MinValue;
			}
		}
	}
}
