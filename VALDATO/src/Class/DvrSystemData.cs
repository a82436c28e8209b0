using System;
using System.IO;
using System.Text;

namespace VALDATO.Class
{
	/// <summary>
	/// The recorder's system settings block, the binary reply to /vb.htm?getsystemdata.
	/// The block of machine code 1340 is DataLength (256) bytes long:
	/// 0-7 user name, 8-15 password, 16-47 FTP path, 48-63 device title,
	/// 64-127 the four channel titles (16 bytes each, at 64 + 16 * i), 128-253 reserved,
	/// 254-255 the CRC. Text is ASCII, padded with spaces or NULs.
	/// The CRC is CRC-16/CCITT (polynomial 0x1021, initial value 0xFFFF) of every byte before the
	/// last two, stored high byte first in the last two bytes.
	/// A model with another layout overrides the limits and SetData (DvrWork3014).
	/// </summary>
	public class DvrSystemData
	{
		protected MemoryStream m_memStream = null;
		protected string[] m_chTitles = new string[4] { "", "", "", "" };
		protected string m_devTitle = "";

		protected virtual int DataLength
		{
			get
			{
				return 256;
			}
		}

		protected virtual byte MaxUsernameLength
		{
			get
			{
				return 8;
			}
		}

		protected virtual byte MaxPasswordLength
		{
			get
			{
				return 8;
			}
		}

		protected virtual byte MaxFTPPathLength
		{
			get
			{
				return 32;
			}
		}

		protected virtual byte MaxTitleLength
		{
			get
			{
				return 16;
			}
		}

		/// <summary>
		/// True when the last two bytes hold the CRC of the bytes before them.
		/// </summary>
		public bool Check_crc(byte[] setting)
		{
			if(setting == null || setting.Length < 3)
			{
				return false;
			}

			ushort crc = 0xFFFF;
			for(int i = 0; i < setting.Length - 2; i++)
			{
				crc ^= (ushort)(setting[i] << 8);
				for(int bit = 0; bit < 8; bit++)
				{
					crc = ((crc & 0x8000) != 0) ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
				}
			}
			return setting[setting.Length - 2] == (byte)(crc >> 8) && setting[setting.Length - 1] == (byte)crc;
		}

		/// <summary>
		/// Takes the device title and the channel titles from the block; a block of another length
		/// or with a bad CRC is refused.
		/// </summary>
		protected virtual bool SetData(MemoryStream memStream)
		{
			if(memStream == null)
			{
				return false;
			}

			m_memStream = memStream;
			byte[] setting = m_memStream.ToArray();

			if(setting.Length != DataLength || !Check_crc(setting))
			{
				return false;
			}

			int iTitle = MaxUsernameLength + MaxPasswordLength + MaxFTPPathLength;
			m_devTitle = Encoding.ASCII.GetString(setting, iTitle, MaxTitleLength).Trim(' ', '\0');
			for(int i = 0; i < m_chTitles.Length; i++)
			{
				m_chTitles[i] = Encoding.ASCII.GetString(setting, iTitle + MaxTitleLength * (i + 1), MaxTitleLength).Trim(' ', '\0');
			}

			return true;
		}
	}
}
