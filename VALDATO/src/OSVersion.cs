/*
 * Calls the Win32 GetVersionEx once per instance and exposes the filled OSVERSIONINFOEX fields as
 * properties, plus flags for Windows 98, ME, XP and Server 2003 with their service pack levels.
 * The flags are set only in the constructor, and at most one is true. If the call fails, every
 * field and flag keeps its zero or false value.
 */
using System.Runtime.InteropServices;

namespace VALDATO
{
	public class OSVersion
	{
		/// <summary>
		/// Sequential layout makes the fields marshal in declaration order, matching the native
		/// structure field by field. szCSDVersion is an inline 128-character buffer.
		/// </summary>
		[ StructLayout(LayoutKind.Sequential) ]
		private class OSVERSIONINFOEX
		{
			public uint   dwOSVersionInfoSize;
			public uint   dwMajorVersion;
			public uint   dwMinorVersion;
			public uint   dwBuildNumber;
			public uint   dwPlatformId;
			[ MarshalAs(UnmanagedType.ByValTStr, SizeConst=128) ]
			public string szCSDVersion;
			public ushort wServicePackMajor;
			public ushort wServicePackMinor;
			public ushort wSuiteMask;
			public byte   wProductType;
			public byte   wReserved;

			public OSVERSIONINFOEX()
			{
				// GetVersionEx reads this size first to learn which structure it was handed, so it
				// must be set before the call.
				dwOSVersionInfoSize = (uint)Marshal.SizeOf(this);
				dwMajorVersion = 0;
				dwMinorVersion = 0;
				dwBuildNumber = 0;
				dwPlatformId = 0;
				szCSDVersion = "";
				wServicePackMajor = 0;
				wServicePackMinor = 0;
				wSuiteMask = 0;
				wProductType = 0;
				wReserved = 0;
			}
		}

		[ DllImport("Kernel32.dll") ]
		private static extern bool GetVersionEx(
			[ In, Out, MarshalAs(UnmanagedType.LPStruct) ] 
			OSVERSIONINFOEX lpVersionInfo);

		private OSVERSIONINFOEX m_ver = new OSVERSIONINFOEX();
		
		private bool m_b98 = false;
		private bool m_bME = false;
		private bool m_bXP = false;
		private bool m_bXPSP1 = false;
		private bool m_bXPSP2 = false;
		private bool m_bWin2003 = false;
		private bool m_bWin2003SP1 = false;

		public OSVersion()
		{
			if(m_ver == null) return;

			if(! GetVersionEx(m_ver))
			{
				return;
			}

			// Major 4 with minor 10 marks Windows 98, and minor 90 marks ME.
			if(m_ver.dwMajorVersion == 4 && m_ver.dwMinorVersion == 10)
			{
				m_b98 = true;
			}

			if(m_ver.dwMajorVersion == 4 && m_ver.dwMinorVersion == 90)
			{
				m_bME = true;
			}
			
			// For major 5 minor 1, the service pack picks one flag. XP with SP2 reports
			// wServicePackMajor 2 and sets only XPSP2, and any later pack also lands there.
			if(m_ver.dwMajorVersion == 5 && m_ver.dwMinorVersion == 1)
			{
				if(m_ver.wServicePackMajor == 0)
				{
					m_bXP = true;
				}
				else if(m_ver.wServicePackMajor == 1)
				{
					m_bXPSP1 = true;
				}
				else if(m_ver.wServicePackMajor >= 2)
				{
					m_bXPSP2 = true;
				}
			}
			
			// Minor 2 or above counts as Server 2003. A version such as 6.0 matches none of these
			// branches and leaves all flags false.
			if(m_ver.dwMajorVersion == 5 && m_ver.dwMinorVersion >= 2)
			{
				if(m_ver.wServicePackMajor == 0)
				{
					m_bWin2003 = true;
				}
				else if(m_ver.wServicePackMajor >= 1)
				{
					m_bWin2003SP1 = true;
				}
			}
		}

		public uint Major
		{
			get
			{
				if(m_ver != null)
				{
					return m_ver.dwMajorVersion;
				}
				return 0;
			}
		}

		public uint Minor
		{
			get
			{
				return m_ver.dwMinorVersion;
			}
		}

		public uint Build
		{
			get
			{
				return m_ver.dwBuildNumber;
			}
		}

		public uint Platform
		{
			get
			{
				return m_ver.dwPlatformId;
			}
		}

		public string CSDVersion
		{
			get
			{
				return m_ver.szCSDVersion;
			}
		}

		public ushort ServicePackMajor
		{
			get
			{
				return m_ver.wServicePackMajor;
			}
		}

		public ushort ServicePackMinor
		{
			get
			{
				return m_ver.wServicePackMinor;
			}
		}

		public ushort SuiteMask
		{
			get
			{
				return m_ver.wSuiteMask;
			}
		}

		public byte ProductType
		{
			get
			{
				return m_ver.wProductType;
			}
		}

		public bool WIN98
		{
			get{ return m_b98; }
		}

		public bool WINME
		{
			get{ return m_bME; }
		}

		public bool XP
		{
			get{ return m_bXP; }
		}

		public bool XPSP1
		{
			get{ return m_bXPSP1; }
		}

		public bool XPSP2
		{
			get{ return m_bXPSP2; }
		}

		public bool WIN2003
		{
			get{ return m_bWin2003; }
		}
		
		public bool WIN2003SP1
		{
			get{ return m_bWin2003SP1; }
		}

	}
}
