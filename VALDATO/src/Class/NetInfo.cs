/*
 * Lists the local network adapters that WMI reports as IP-enabled. Each one's caption, addresses,
 * subnets, gateways and DNS servers are copied into a PCNetDataInfo entry of the returned list.
 */
using System.Collections;
using System.Management;

namespace VALDATO.Class
{
	public class NetInfo
	{
		public NetInfo()
		{
		}

		public ArrayList GetIP()
		{
			ArrayList list = new ArrayList();

			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObjectCollection moc = mc.GetInstances();

			foreach(ManagementObject mo in moc)
			{
				// Adapters with ipEnabled false are skipped, so a machine with none yields an
				// empty list.
				if((bool)mo["ipEnabled"])
				{
					PCNetDataInfo infData = new PCNetDataInfo();
					infData.NetCard = (string)mo["Caption"];
					infData.IPAddress = (string[])mo["IPAddress"];
					infData.IPSubnet = (string[])mo["IPSubnet"];
					infData.DefaultIPGateway = (string[])mo["DefaultIPGateway"];
					infData.DNSServerSearchOrder = (string[])mo["DNSServerSearchOrder"];

					list.Add(infData);
				}
			}

			return list;
		}
	}

	public class PCNetDataInfo
	{
		/// <summary>
		/// All fields stay null until GetIP fills them.
		/// </summary>
		public string NetCard = null;
		public string[] IPAddress = null;
		public string[] IPSubnet = null;
		public string[] DefaultIPGateway = null;
		public string[] DNSServerSearchOrder = null;

		public PCNetDataInfo()
		{
		}
	}
}
