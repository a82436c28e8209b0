/*
 * Reads and changes Windows Internet Connection Firewall settings through the NETCONLib sharing
 * manager. Every method works only on the first connection that EnumEveryConnection yields.
 * FirewallEnabled reads that connection's firewall flag, isUdpPortEnabled looks for a matching UDP
 * port mapping, AddPort maps a port to this host's first address, and RemovePort deletes a mapping
 * by name. The host's addresses are resolved once, in the constructor.
 */
using System;
using System.Net;
using NETCONLib;


namespace VALDATO
{
	public class ICF
	{
		private IPHostEntry m_ipEntry = null;

		public ICF()
		{
			// An exception from this lookup leaves the constructor, so no ICF is created.
			m_ipEntry = Dns.GetHostByName(Dns.GetHostName());
		}

		public bool FirewallEnabled
		{
			get
			{
				bool bFirewallEnabled = false;

				NetSharingManagerClass objNetSharingManager = new NetSharingManagerClass();
				System.Collections.IEnumerator objIEnm2 = objNetSharingManager.EnumEveryConnection.GetEnumerator();
				// With no connection at all the result stays false.
				if(objIEnm2.MoveNext())
				{
					INetSharingConfiguration objNetSharingConfiguration;
					objNetSharingConfiguration = objNetSharingManager.get_INetSharingConfigurationForINetConnection((INetConnection)(objIEnm2.Current));
					if(objNetSharingConfiguration.InternetFirewallEnabled)
					{
						bFirewallEnabled = true;
					}
				}
				return bFirewallEnabled;
			}
		}

		public bool isUdpPortEnabled(ushort usPortNumber)
		{
			NetSharingManagerClass objNetSharingManager;
			System.Collections.IEnumerator objIEnm2;

			objNetSharingManager = new NetSharingManagerClass();
			objIEnm2 = objNetSharingManager.EnumEveryConnection.GetEnumerator();

			if(!objIEnm2.MoveNext())
				return false;
			
			INetSharingConfiguration objNetSharingConfiguration = objNetSharingManager.get_INetSharingConfigurationForINetConnection((INetConnection)objIEnm2.Current);

			INetSharingPortMappingCollection objINetSharingPortMappingCollection;
			objINetSharingPortMappingCollection = objNetSharingConfiguration.get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS.ICSSC_DEFAULT);

			System.Collections.IEnumerator objPortMappings; 
			objPortMappings = objINetSharingPortMappingCollection.GetEnumerator();

			while(objPortMappings.MoveNext())
			{
				INetSharingPortMapping objINetSharingPortMapping = (INetSharingPortMapping) objPortMappings.Current;
				// A mapping counts only when its internal and external ports both equal the given
				// port and its protocol is 17, the IP protocol number of UDP. A TCP mapping on the
				// same port gives false.
				if(usPortNumber == objINetSharingPortMapping.Properties.InternalPort 
					&& usPortNumber == objINetSharingPortMapping.Properties.ExternalPort
					&& objINetSharingPortMapping.Properties.IPProtocol == 17)
				{
					return true;
				}
			}
			return false;

		}

		//Add the local ip address with port specified 
		public bool AddPort(string strPortName, bool bUdp, ushort usPort)
		{
			//get local ip
			if(m_ipEntry == null || m_ipEntry.AddressList.Length == 0)
				return false;
			IPAddress ipLocal = m_ipEntry.AddressList[0];
			// The first address is refused when it equals this fixed address value, and so is an
			// empty address list.
			if(ipLocal.Equals(new System.Net.IPAddress(16777343)))
				return false;


			NetSharingManagerClass objNetSharingManager = new NetSharingManagerClass();
			System.Collections.IEnumerator objIEnm2 = objNetSharingManager.EnumEveryConnection.GetEnumerator();
			if(objIEnm2.MoveNext())
			{
				INetSharingConfiguration objNetSharingConfiguration = objNetSharingManager.get_INetSharingConfigurationForINetConnection((INetConnection)objIEnm2.Current);
				// Protocol 17 is UDP and 6 is TCP. The same port number is used for both ends of
				// the mapping, aimed at the local address in text form.
				INetSharingPortMapping objINetSharingPortMapping = objNetSharingConfiguration.AddPortMapping(
					strPortName, 
					(byte)(bUdp?17:6),
					usPort,
					usPort,
					0,
					ipLocal.ToString(),
					(tagICS_TARGETTYPE)0);
				objINetSharingPortMapping.Enable();
				if(objINetSharingPortMapping == null)
					return false;
			}

			return true;
		}

		//Remove the specified port
		public bool RemovePort(string strPortName)
		{
			NetSharingManagerClass objNetSharingManager;
			System.Collections.IEnumerator objIEnm2;

			objNetSharingManager = new NetSharingManagerClass();
			objIEnm2 = objNetSharingManager.EnumEveryConnection.GetEnumerator();
		
			if(!objIEnm2.MoveNext())
				return false;

			INetSharingConfiguration objNetSharingConfiguration = objNetSharingManager.get_INetSharingConfigurationForINetConnection((INetConnection)objIEnm2.Current);
			INetSharingPortMappingCollection objINetSharingPortMappingCollection = objNetSharingConfiguration.get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS.ICSSC_DEFAULT);

			System.Collections.IEnumerator objPortMappings; 
			objPortMappings = objINetSharingPortMappingCollection.GetEnumerator();

			while(objPortMappings.MoveNext())
			{
				INetSharingPortMapping objINetSharingPortMapping = (INetSharingPortMapping) objPortMappings.Current;	
				// Names compare exactly. Only the first mapping with that name is removed, and
				// false means none was found.
				if(strPortName == objINetSharingPortMapping.Properties.Name)
				{
					objNetSharingConfiguration.RemovePortMapping(objINetSharingPortMapping);
					return true;
				}
			}
			return false;
		}
	}
}
