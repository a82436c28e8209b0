/*
 * Adapts the DvrWork3024 device worker to the 3014 model. It reports no rights, no net ID and no
 * multi-play support, sets smaller field limits and an 861-byte settings block, and reads only
 * four channel titles from that block.
 */
using System;
using System.Text;

using System.IO;

namespace VALDATO.Class
{
    public class DvrWork3014 : VALDATO.Class.DvrWork3024
    {	
		public override string DvrRight {				//machine right, default = "0";
				get{return "0";}
				set{}										//WDVR has owner/user right seperate
			}

		public override bool DestroyNetID()
		{
			return false;
		}

		public override bool GetNetID()
		{
			return false;
		}

		public override bool SupportMultiPlay
		{
			get
			{
				return false;
			}
		}

		public override string MachineCode 
		{ 
			get 
			{ 
				return DeviceFactory.MachineCode3014; 
			} 
		}

		public override string MainPageUrl
		{
			get 
			{ 
				return "http:\\\\" + IPAddress + ":" + NetPort + "\\" + "main.htm"; 
			}
		}

		protected override int DataLength 
		{
			get 
			{
				return 861;
			}
		}

		protected override byte MaxUsernameLength 
		{
			get 
			{
				return 8;
			}
		}

		protected override byte MaxPasswordLength 
		{
			get 
			{
				return 4;
			}
		}

		protected override byte MaxFTPPathLength 
		{
			get 
			{
				return 20;
			}
		}

		protected override byte MaxTitleLength 
		{
			get 
			{
				return 12;
			}
		}

		protected override bool SetData(MemoryStream memStream)
		{
			if(memStream == null)
			{
				return false;
			}

			// The stream is kept even when the checks below reject it.
			m_memStream = memStream;
			byte[] setting = m_memStream.ToArray();

            // The block is refused when its length is not 861 or its CRC check fails.
            if (m_memStream.Length != DataLength || !Check_crc(setting))
			{
				return false;
			}

			// Four 12-byte ASCII titles sit back to back at offsets 755, 767, 779 and 791, ending
			// at byte 803 of the 861. Trim drops surrounding whitespace.
			m_chTitles[0] = Encoding.ASCII.GetString(setting, 755, MaxTitleLength).Trim();
			m_chTitles[1] = Encoding.ASCII.GetString(setting, 767, MaxTitleLength).Trim();
			m_chTitles[2] = Encoding.ASCII.GetString(setting, 779, MaxTitleLength).Trim();
			m_chTitles[3] = Encoding.ASCII.GetString(setting, 791, MaxTitleLength).Trim();
			
			return true;
		}

    }
}
