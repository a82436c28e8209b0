using System;
using System.Net;
using System.Net.Sockets;

namespace VALDATO.Class
{
	/// <summary>
	/// Resolves a recorder's DNS name to the IPv4 address the program connects to.
	/// </summary>
	public class DNStoIP
	{
		public DNStoIP()
		{
		}

		/// <summary>
		/// Looks up resDns.StrDNS with System.Net.Dns and puts the first IPv4 address into
		/// resDns.StrNetIP, setting resDns.bSearchIP to true. When the name is empty or cannot be
		/// resolved, bSearchIP is false and StrNetIP is "". The call blocks until the lookup ends.
		/// </summary>
		public void SearchDNStoIp(ResDnsData resDns)
		{
			if (resDns == null)
			{
				return;
			}

			resDns.bSearchIP = false;
			resDns.StrNetIP = "";

			string strName = (resDns.StrDNS == null) ? "" : resDns.StrDNS.Trim();
			if (strName == "")
			{
				return;
			}

			IPAddress[] addrs;
			try
			{
				addrs = Dns.GetHostAddresses(strName);
			}
			catch (SocketException)
			{
				return;
			}
			catch (ArgumentException)
			{
				return;
			}

			// The recorders are reached over IPv4 only, so IPv6 answers are skipped.
			foreach (IPAddress addr in addrs)
			{
				if (addr.AddressFamily == AddressFamily.InterNetwork)
				{
					resDns.StrNetIP = addr.ToString();
					resDns.bSearchIP = true;
					return;
				}
			}
		}
	}
}
