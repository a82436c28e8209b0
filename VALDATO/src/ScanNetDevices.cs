using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;


namespace VALDATO
{
	/// <summary>
	/// Finds recorders by UDP broadcast to port 8992 and raises OnDeviceFound for each valid
	/// 88-byte reply.
	/// </summary>
	public class ScanNetDevices
	{
		public delegate void DelegateDeviceFound(ScanNetDevices sender, DevicePacket dp); 
		private DelegateDeviceFound m_OnDeviceFound;
		
		//Packet length
		private const int OutDatagramLength  = 84;
		private const int InDatagramLength = 88;

		private IPAddress m_ip;
		private IPEndPoint m_endp;

		private const int miEndPoint = 8992;

		//Use a random port for every udp scan
		private int miUDP_PORT;
		private string FirewallUdpName;

		//Thread and thread functions
		private UdpClient m_udpcli;

		private Thread m_tScan;

		public event DelegateDeviceFound OnDeviceFound
		{
			add
			{
				m_OnDeviceFound += value;
			}
			remove 
			{
				m_OnDeviceFound -= value;
			}
		}

		public ScanNetDevices()
		{
			//create a random port
			Random ran = new Random(DateTime.Now.Millisecond);
			// Tries up to five random ports from 1024 to 65534, and rethrows the socket error
			// after the fifth failure.
			for(int i = 1; i <= 5; i++)
			{
				miUDP_PORT = ran.Next(1024, 65535);
				try 
				{
					m_udpcli = new UdpClient(miUDP_PORT);
				}
				catch(SocketException e1)
				{
					if(i == 5)
						throw e1;
					continue;
				}
				break;
			}

			FirewallUdpName = "DVR " + miUDP_PORT + " UDP";
			// The setting SYBEVEL_SCAN_ADDRESS (environment), when given, replaces the broadcast
			// address the scan is sent to.
			string strScanAddress = Environment.GetEnvironmentVariable("SYBEVEL_SCAN_ADDRESS");
			m_ip = IPAddress.Parse((strScanAddress == null || strScanAddress == "") ? "255.255.255.255" : strScanAddress);
			m_endp = new IPEndPoint(m_ip, miEndPoint);
			m_tScan = new Thread(new ThreadStart(threadScan));
			m_tScan.Name = "ScanNetDevices Thread";
			m_tScan.IsBackground = true;

			//Add Port if needed
			//For windows XP and windows server 2003
			try
			{
				OSVersion osVer = new OSVersion();
				// On XP, XP SP1 and Server 2003 with the firewall on, the scan port is opened so
				// replies can get through. Stop removes it again.
				if(osVer.XP || osVer.XPSP1 || osVer.WIN2003)
				{
					ICF xpIcf = new ICF();
					
					//Firewall enabled but port not permitted
					if(xpIcf.FirewallEnabled && !xpIcf.isUdpPortEnabled((ushort)miUDP_PORT))
					{
						xpIcf.AddPort(FirewallUdpName, true, (ushort)miUDP_PORT);
					}
				}
			}
			catch(Exception)
			{}
		}

		public ScanNetDevices(IPAddress ipScan)
		{
		    m_ip = ipScan;
			m_endp = new IPEndPoint(m_ip, miEndPoint);

			// This constructor does not pick a port, so miUDP_PORT is 0 here and the system
			// chooses the port.
			m_udpcli = new UdpClient(miUDP_PORT);
			m_tScan = new Thread(new ThreadStart(threadScan));
			m_tScan.Name = "ScanNetDevices Thread.(assign ip)";
			m_tScan.IsBackground = true;
		}

		~ScanNetDevices()
		{
			try
			{
				m_udpcli.Close();
			}
			catch{}
		}

		public int UdpPort
		{
			get{ return miUDP_PORT; }
			set{ miUDP_PORT = value; }
		}

		public void Scan()
		{
			try
			{
				byte[] bSendBuf = new byte[ OutDatagramLength ];
				// The request is 84 bytes long; only these four bytes are non-zero.
				bSendBuf[ 0 ] = 0x55; 
				bSendBuf[ 1 ] = 0xaa; 
				bSendBuf[ 8 ] = 0x11; 
				bSendBuf[ 9 ] = 0x01; 
				m_udpcli.Send(bSendBuf, bSendBuf.Length, m_endp);

			
				if(!m_tScan.IsAlive)
				{
					m_tScan.Start();
				}
			}
			catch(Exception)
			{}
		}

		public void Stop()
		{
			// Closing the socket ends the blocking Receive with an exception, which finishes the
			// scan thread.
			m_udpcli.Close();
	

			m_tScan.Interrupt();

			//Remove Port if needed
			//For windows XP and windows server 2003
			try
			{
				OSVersion osVer = new OSVersion();
				if(osVer.XP || osVer.XPSP1 || osVer.WIN2003)
				{
					ICF xpIcf = new ICF();
					
					//Firewall enabled and port permitted
					if(xpIcf.FirewallEnabled && xpIcf.isUdpPortEnabled((ushort)miUDP_PORT))
					{
						xpIcf.RemovePort(FirewallUdpName);
					}
				}
			}
			catch(Exception)
			{}
		}

		private void threadScan()
		{
			for(;;)
			{
				try
				{
					IPEndPoint rep = null;
					byte[] bbuf = m_udpcli.Receive(ref rep);
					if(bbuf.Length == InDatagramLength)
					{
						// Byte 19 set to 0x41 marks an accepted reply; any other reply is ignored.
						if(bbuf[ 19 ] == 0x41) //Check the OK
						{
							DevicePacket dt = new DevicePacket(bbuf);
							if(dt != null && m_OnDeviceFound != null)
								m_OnDeviceFound(this, dt);
						}
					}
				}
				catch 
				{
					// Only Stop, which closes the socket, ends the loop; after a failed receive or
					// handler the next reply is still taken.
					if(m_udpcli.Client == null)
						return;
				}
			}
		}
	}
}
