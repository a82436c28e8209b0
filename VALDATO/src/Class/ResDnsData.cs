using System;

namespace VALDATO.Class
{
	/// <summary>
	/// In and out data of one DNStoIP.SearchDNStoIp call: the name to resolve, and the IPv4
	/// address found for it.
	/// </summary>
	public class ResDnsData
	{
		private string m_strDNS = "";
		private bool m_bSearchIP = false;
		private string m_strNetIP = "";

		public ResDnsData()
		{
		}

		/// <summary>
		/// In: the DNS name to resolve.
		/// </summary>
		public string StrDNS
		{
			get { return m_strDNS; }
			set { m_strDNS = value; }
		}

		/// <summary>
		/// Out: true when an IPv4 address was found; StrNetIP then holds it.
		/// </summary>
		public bool bSearchIP
		{
			get { return m_bSearchIP; }
			set { m_bSearchIP = value; }
		}

		/// <summary>
		/// Out: the IPv4 address in dotted form (IPAddress.Parse accepts it), or "" when none
		/// was found.
		/// </summary>
		public string StrNetIP
		{
			get { return m_strNetIP; }
			set { m_strNetIP = value; }
		}
	}
}
