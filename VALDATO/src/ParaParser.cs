/*
 * Parses a text reply from the device into typed fields. The reply is split into lines, and each
 * recognised "OK key" line takes its value from the next line, or from two lines on for the img
 * keys. Lines starting NG, NS, UW or UA mark the reply as failed and set a matching flag and
 * message. Only Success is reset at the start of Parse, so other fields keep their last parsed
 * value across calls.
 */
using System;

namespace VALDATO
{
	public class ParaParser
	{
		//parsed data
		private string m_sysTitle = "";
		private string m_connectstate = "";
		private string m_playstate = "";
		private string m_sysVer = "";
		private string m_vStandard = "";
		private int m_dateMode = 0;
		private int m_timeMode = 0;
		private bool m_dhcp = false;
		/*for IP address subnet mask gateway*/
		private byte[] m_ip = new byte[4];
		private byte[] m_mask = new byte[4];
		private byte[] m_gateway = new byte[4];	
		private ushort m_httpport = 0;
		/// <summary>
		/// Sixteen slots, filled in order by ch.title entries; a seventeenth title throws
		/// IndexOutOfRangeException out of Parse.
		/// </summary>
		private string[] m_strChannelsTitle = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""};
		private string m_strMAC = "00:00:00:00:00:00";
		private string m_currentYear = "";
		private string m_currentMonth = "";
		private string m_currentDay = "";
		private string m_currentHour = "";
		private string m_currentMinute = "";
		private string m_currentSecond = "";

		private bool m_bSuccess = false;
		private string m_strLastMessage = "Ready...";

        private bool m_imgFilter;
        private byte m_brightness;
        private byte m_contrast;
        private byte m_color;
        private byte m_hue;

		private int m_PlayListTotal;
		private string m_GetEntries;
		private string m_GetEntries2;
		private string m_GetLastStg;
		private string m_StgStatus = "";

        private string m_PlaySession;

		/// <summary>
		/// Set to true by the matching reply prefix and never cleared, so each reports whether any
		/// reply parsed by this instance carried that code.
		/// </summary>
		private bool m_UA, m_NG, m_NS, m_UW;

		public string SysTitle
		{
			get{ return m_sysTitle; }
		}

		public string ConnectState
		{
			get{ return m_connectstate; }
		}

		public string PlayState
		{
			get{ return m_playstate; }
		}

		public string SysVersion
		{
			get{ return m_sysVer; }
		}

		public string VideoStandard
		{
			get{ return m_vStandard; }
		}

		public int DateMode
		{
			get{ return m_dateMode; }
		}

		public int TimeMode
		{
			get{ return m_timeMode; }
		}

		public bool DHCPEnabled
		{
			get{ return m_dhcp; }
		}

		public byte[] IPAddress
		{
			get{ return m_ip; }
		}

		public byte[] NetMask
		{
			get{ return m_mask; }
		}

		public byte[] GatewayAddress
		{
			get{ return m_gateway; }
		}

		public ushort HTTPPort
		{
			get{ return m_httpport;}
		}

		public string[] ChannelsTitle
		{
			get{ return m_strChannelsTitle; }
		}

		public string MACAddress
		{
			get{ return m_strMAC; }
		}

		public string Year
		{
			get{ return m_currentYear; }
		}

		public string Month		
		{
			get{ return m_currentMonth; }
		}

		public string Day			
		{
			get{ return m_currentDay; }
		}

		public string Hour		
		{
			get{ return m_currentHour; }
		}

		public string Minute	
		{	
			get{ return m_currentMinute; }
		}

		public string Second	
		{
			get{ return m_currentSecond; }
		}

		public bool Success 
		{ 
			get{ return m_bSuccess; } 
			set{ m_bSuccess = value; }
		}

		public string LastMessage 
		{
			get{ return m_strLastMessage; } 
			set{ m_strLastMessage = value; }
		}

		public bool ImageFilter
                {
                        get{return m_imgFilter;}
                }
                public byte Brightness
                {
                        get{return m_brightness;}
                }
                public byte Contrast
                {
                        get{return m_contrast;}
                }
                public byte Color
                {
                        get{return m_color;}
                }
                public byte Hue
                {
                        get{return m_hue;}
                }

		public int PlayListTotal
		{
			get{ return m_PlayListTotal;}
		}

		public string GetEntries
		{
			get{ return m_GetEntries;}
		}

		public string GetEntries2
		{
			get{ return m_GetEntries2;}
		}

		public string GetLastStg
		{
			get{ return m_GetLastStg;}
		}
		public string StgStatus
		{
			get{ return m_StgStatus;}
		}
		public string PlaySession
		{
			get{ return m_PlaySession;}

		}

		public bool HasUA
		{
			get{return m_UA;}
		}
		public bool HasNG
		{
			get{return m_NG;}
		}
		public bool HasNS
		{
			get{return m_NS;}
		}
		public bool HasUW
		{
			get{return m_UW;}
		}

		/// <summary>
		/// Each delimiter character is a split point; with "\n", the reply "OK sys.title\nLobby\n"
		/// becomes "OK sys.title", "Lobby" and "". A key on the last line reads past the end and
		/// throws, as does a value that int.Parse or byte.Parse rejects; neither is caught here.
		/// </summary>
		public bool Parse(string strResponse, string delimStr)
		{
			//1. Parser
			char[] delim = delimStr.ToCharArray();
			string [] strLines = strResponse.Split(delim);

			//2. get value
			this.m_bSuccess = true;

			for(int i = 0; i < strLines.Length; ++i)
			{
				
				// A line holding only a NUL character ends parsing, and the lines after it are
				// ignored.
				if(strLines[i] == "\0")
				{
					break;   //the buffer is empty
				}
                else if (strLines[i] == "OK sys.title")
				{
					// ++i consumes the value line, so the loop's own ++i then moves on to the next
					// key.
					m_sysTitle = strLines[++i];
				}
				else if(strLines[i] == "OK ch.connectstate")
				{
					m_connectstate = strLines[++i];
				}
				else if(strLines[i] == "OK ch.playstate")
				{
					m_playstate = strLines[++i];
				}
				else if(strLines[i] == "OK sys.ver")
				{
					m_sysVer = strLines[++i];
				}
				else if(strLines[i] == "OK sys.vstandard")
				{
					// Only the first character counts: "0" gives NTSC and any other character
					// gives PAL, so "1" and "2" both become PAL. An empty value throws.
					if(strLines[++i].Substring(0, 1) == "0")
					{
                        m_vStandard = "NTSC";
					}
					else 
					{
						m_vStandard = "PAL";
					}
				}
				else if(strLines[i] == "OK display.datemode")
				{
					// Only the first digit is kept, so a value "12" gives 1.
					m_dateMode = int.Parse(strLines[++i].Substring(0, 1));
				}
				else if(strLines[i] == "OK display.timemode")
				{
					m_timeMode = int.Parse(strLines[++i].Substring(0, 1));
				}
				else if(strLines[i] == "OK net.dhcp")
				{
					m_dhcp = int.Parse(strLines[++i].Substring(0, 1)) != 0;
				}
				else if(strLines[i] == "OK net.ip")
				{
					delimStr = ".:";
					delim = delimStr.ToCharArray();
					string [] strArray = strLines[++i].Split(delim);
					m_ip[0] = byte.Parse(strArray[0]);
					m_ip[1] = byte.Parse(strArray[1]);
					m_ip[2] = byte.Parse(strArray[2]);
					m_ip[3] = byte.Parse(strArray[3]);
					m_mask[0] = byte.Parse(strArray[4]);
					m_mask[1] = byte.Parse(strArray[5]);
					m_mask[2] = byte.Parse(strArray[6]);
					m_mask[3] = byte.Parse(strArray[7]);
					m_gateway[0] = byte.Parse(strArray[8]);
					m_gateway[1] = byte.Parse(strArray[9]);
					m_gateway[2] = byte.Parse(strArray[10]);
					m_gateway[3] = byte.Parse(strArray[11]);
				}
				else if(strLines[i] == "OK net.httpport")
                {
					m_httpport = ushort.Parse(strLines[++i]);
                }
				else if(strLines[i] == "OK net.mac")
				{
					m_strMAC = strLines[++i];
				}
				else if(strLines[i] == "OK sys.date")
				{
					delimStr = ":";
					delim = delimStr.ToCharArray();
					// Three colon-separated parts fill Year, Month and Day in that order, as
					// strings with any leading zeros kept.
					string [] strArray = strLines[++i].Split(delim);
					m_currentYear = strArray[0];
					m_currentMonth = strArray[1];
					m_currentDay = strArray[2];
				}
				else if(strLines[i] == "OK sys.time")
				{
					delimStr = ":";
					delim = delimStr.ToCharArray();
					// Likewise fills Hour, Minute and Second from three colon-separated parts.
					string [] strArray = strLines[++i].Split(delim);
					m_currentHour = strArray[0];
					m_currentMinute = strArray[1];
					m_currentSecond = strArray[2];
				}
				else if(strLines[i] == "OK ch.title")
				{
					int index = 0;
					// This loop runs from the first ch.title to the next NUL line or the end,
					// reading only ch.title entries. Other keys in that span are passed over, and
					// any lines after a NUL line go back to the outer loop.
					for(; i < strLines.Length; ++i)
					{
						if(strLines[i] == "\0")
						{
							break;   //the buffer is empty
						}

						if(strLines[i] == "OK ch.title")
						{
							m_strChannelsTitle[index++] = strLines[++i];
						}
					}
				}
				else if ("OK img.noisefilter" == strLines[i])
				{
					// For img keys the value sits two lines after the key, skipping the line
					// between them.
					i=i+2;
					// Only the first character is read: "0" turns the filter off and any other
					// digit turns it on.
					m_imgFilter = byte.Parse(strLines[i].Substring(0, 1)) != 0;
				}
				else if ("OK img.brightness" == strLines[i])
				{
					i=i+2;
					m_brightness = byte.Parse(strLines[i]);
				}
				else if ("OK img.contrast" == strLines[i])
				{
					i=i+2;
					m_contrast = byte.Parse(strLines[i]);
				}
				else if ("OK img.color" == strLines[i])
				{
					i=i+2;
					m_color = byte.Parse(strLines[i]);
				}
				else if ("OK img.hue" == strLines[i])
				{
					i=i+2;
					m_hue = byte.Parse(strLines[i]);
				}
				else if ("OK playlist.total" == strLines[i])
				{
					m_PlayListTotal = int.Parse(strLines[++i]);
				}
				else if ("OK playlist.getentries" == strLines[i])
				{
					m_GetEntries = strLines[++i];
				}
				else if ("OK playlist.get" == strLines[i])
				{
					m_GetEntries2 = strLines[++i];
				}
				else if ("OK stg.last" == strLines[i])
				{
					m_GetLastStg = strLines[++i];
				}
				else if ("OK stg.status" == strLines[i])
				{
					m_StgStatus = strLines[++i];
                }
				else if ("OK op.play" == strLines[i])
				{
					string strTemp = strLines[++i];
                    // Keeps the text after the last colon: "abc:42" gives "42", and a value
                    // without a colon is kept whole.
                    m_PlaySession = strTemp.Substring(strTemp.LastIndexOf(':')+1);
				}

				else if(strLines[i].StartsWith("NG"))
				{
					// These are prefix matches, so "NG 123" and "NGX" both count. A reply may
					// carry several codes, and LastMessage keeps the last one seen.
					m_bSuccess = false;
					m_NG = true;
					m_strLastMessage = "NG: Request failed!";
				}
				else if(strLines[i].StartsWith("NS"))
				{
					m_bSuccess = false;
					m_NS = true;
					m_strLastMessage = "NS: Not supported request!";
				}
				else if(strLines[i].StartsWith("UW"))
				{
					m_bSuccess = false;
					m_UW = true;
					m_strLastMessage = "UW: Unknown request!";
				}
				else if(strLines[i].StartsWith("UA"))
                {
                    m_bSuccess = false;
					m_UA = true;
                    m_strLastMessage = "UA: Authorization needed!";
				}
			}

			// Success started true for this call and is false only if a failure line appeared. OK
			// lines after a failure line are still parsed.
			return m_bSuccess;
		}

	}
}
