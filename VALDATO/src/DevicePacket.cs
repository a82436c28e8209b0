using System;
using System.Net;
using System.Text;

namespace VALDATO
{
	/// <summary>
	/// A recorder found by the UDP scan or given by its address.
	/// The 88-byte scan reply (ScanNetDevices) is laid out as:
	/// 0-1 55 AA, 8-9 11 01 (the request's command), 19 0x41 (OK),
	/// 20-23 the recorder's IPv4 address (network order), 24-25 its HTTP port (big-endian),
	/// 26-29 the machine code (4 ASCII digits), 30-61 the title (ASCII, NUL-padded);
	/// every other byte is 0.
	/// </summary>
	public class DevicePacket
	{
		private IPAddress m_ipAddress;
		private ushort m_usPort;
		private string m_strDNS = "";
		private string m_strTitle = null;
		private string m_strMachineCode = null;
		private string m_strUserName = "";
		private string m_strUserPassword = "";

		public DevicePacket(byte[] bbuf)
		{
			byte[] btIP = new byte[4];
			Array.Copy(bbuf, 20, btIP, 0, 4);
			m_ipAddress = new IPAddress(btIP);
			m_usPort = (ushort)((bbuf[24] << 8) + bbuf[25]);
			m_strMachineCode = Encoding.ASCII.GetString(bbuf, 26, 4).TrimEnd('\0', ' ');
			m_strTitle = Encoding.ASCII.GetString(bbuf, 30, 32).TrimEnd('\0', ' ');
		}

		/// <summary>
		/// A packet built by hand has no title (null), which tells it from a scanned one.
		/// </summary>
		public DevicePacket(IPAddress ipAddress, ushort usPort, string strDNS)
		{
			m_ipAddress = ipAddress;
			m_usPort = usPort;
			m_strDNS = strDNS;
		}

		public IPAddress DeviceIPAddress
		{
			get { return m_ipAddress; }
			set { m_ipAddress = value; }
		}

		public ushort Port
		{
			get { return m_usPort; }
			set { m_usPort = value; }
		}

		public string DNS
		{
			get { return m_strDNS; }
			set { m_strDNS = value; }
		}

		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}

		public string MachineCode
		{
			get { return m_strMachineCode; }
			set { m_strMachineCode = value; }
		}

		public string UserName
		{
			get { return m_strUserName; }
			set { m_strUserName = value; }
		}

		public string UserPassword
		{
			get { return m_strUserPassword; }
			set { m_strUserPassword = value; }
		}
	}
}
