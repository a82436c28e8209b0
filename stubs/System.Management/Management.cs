// Stand-in for WMI (System.Management), which NetInfo asks for the class
// Win32_NetworkAdapterConfiguration. Mono has no WMI; this answers that class from the real
// adapters of System.Net.NetworkInformation. It is compiled into SYBEVEL.exe.
using System.Collections;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
	public class ManagementObject
	{
		private Hashtable m_htProperties = new Hashtable(StringComparer.OrdinalIgnoreCase);

		internal ManagementObject(NetworkInterface ni)
		{
			ArrayList alIP = new ArrayList();
			ArrayList alMask = new ArrayList();
			ArrayList alGateway = new ArrayList();
			ArrayList alDNS = new ArrayList();
			IPInterfaceProperties props = ni.GetIPProperties();
			foreach(UnicastIPAddressInformation ua in props.UnicastAddresses)
			{
				// Only IPv4 addresses are kept in this stub, while WMI's IPAddress also lists the
				// adapter's IPv6 addresses.
				if(ua.Address.AddressFamily == AddressFamily.InterNetwork)
				{
					alIP.Add(ua.Address.ToString());
					alMask.Add(ua.IPv4Mask == null ? "255.255.255.255" : ua.IPv4Mask.ToString());
				}
			}
			foreach(GatewayIPAddressInformation ga in props.GatewayAddresses)
			{
				alGateway.Add(ga.Address.ToString());
			}
			foreach(System.Net.IPAddress dns in props.DnsAddresses)
			{
				alDNS.Add(dns.ToString());
			}
			m_htProperties["Caption"] = ni.Description;
			m_htProperties["IPEnabled"] = alIP.Count > 0;
			m_htProperties["IPAddress"] = alIP.Count > 0 ? (string[])alIP.ToArray(typeof(string)) : null;
			m_htProperties["IPSubnet"] = alMask.Count > 0 ? (string[])alMask.ToArray(typeof(string)) : null;
			m_htProperties["DefaultIPGateway"] = alGateway.Count > 0 ? (string[])alGateway.ToArray(typeof(string)) : null;
			m_htProperties["DNSServerSearchOrder"] = alDNS.Count > 0 ? (string[])alDNS.ToArray(typeof(string)) : null;
		}

		public object this[string propertyName]
		{
			// A property name that is not set gives null in this stub, unlike WMI, which throws a
			// ManagementException.
			get { return m_htProperties[propertyName]; }
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private ArrayList m_alObjects;

		internal ManagementObjectCollection(ArrayList alObjects)
		{
			m_alObjects = alObjects;
		}

		public IEnumerator GetEnumerator()
		{
			return m_alObjects.GetEnumerator();
		}
	}

	public class ManagementClass
	{
		private string m_strPath;

		public ManagementClass(string path)
		{
			m_strPath = path;
		}

		/// <summary>
		/// Only Win32_NetworkAdapterConfiguration is answered: one object per adapter. The
		/// loopback interface is no adapter there, so it is left out.
		/// </summary>
		public ManagementObjectCollection GetInstances()
		{
			if(m_strPath != "Win32_NetworkAdapterConfiguration")
			{
				throw new NotSupportedException(m_strPath);
			}
			ArrayList alObjects = new ArrayList();
			foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				if(ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
				{
					continue;
				}
				alObjects.Add(new ManagementObject(ni));
			}
			return new ManagementObjectCollection(alObjects);
		}
	}
}
