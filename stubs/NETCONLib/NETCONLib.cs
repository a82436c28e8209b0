// Stand-in for NETCONLib, the COM interop of the Windows Internet Connection Firewall
// (Hnetcfg.dll) that ICF.cs drives. There is no such firewall here: the one connection reports
// the firewall off, and port mappings are only kept in memory.
using System.Collections;

namespace NETCONLib
{
	public enum tagSHARINGCONNECTION_ENUM_FLAGS
	{
		ICSSC_DEFAULT = 0,
		ICSSC_ENABLED = 1,
	}

	public enum tagICS_TARGETTYPE
	{
		ICSTT_NAME = 0,
		ICSTT_IPADDRESS = 1,
	}

	public interface INetConnection
	{
	}

	public class INetSharingPortMappingProps
	{
		public string Name;
		public byte IPProtocol;
		public int ExternalPort;
		public int InternalPort;
	}

	public class INetSharingPortMapping
	{
		private INetSharingPortMappingProps m_props = new INetSharingPortMappingProps();

		public INetSharingPortMappingProps Properties
		{
			get { return m_props; }
		}

		/// <summary>
		/// Does nothing here, whereas the real Enable turns the port mapping on.
		/// </summary>
		public void Enable()
		{
		}
	}

	public class INetSharingPortMappingCollection : IEnumerable
	{
		internal ArrayList m_alMappings = new ArrayList();

		public IEnumerator GetEnumerator()
		{
			return m_alMappings.GetEnumerator();
		}
	}

	public class INetSharingConfiguration
	{
		private INetSharingPortMappingCollection m_mappings = new INetSharingPortMappingCollection();

		public bool InternetFirewallEnabled
		{
			// Always false in this stub; the real property reports whether the firewall is on for
			// the connection.
			get { return false; }
		}

		public INetSharingPortMappingCollection get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS flags)
		{
			return m_mappings;
		}

		public INetSharingPortMapping AddPortMapping(string bstrName, byte ucIPProtocol, ushort usExternalPort,
			ushort usInternalPort, uint dwOptions, string bstrTargetNameOrIPAddress, tagICS_TARGETTYPE eTargetType)
		{
			INetSharingPortMapping mapping = new INetSharingPortMapping();
			mapping.Properties.Name = bstrName;
			mapping.Properties.IPProtocol = ucIPProtocol;
			mapping.Properties.ExternalPort = usExternalPort;
			mapping.Properties.InternalPort = usInternalPort;
			m_mappings.m_alMappings.Add(mapping);
			return mapping;
		}

		public void RemovePortMapping(INetSharingPortMapping mapping)
		{
			m_mappings.m_alMappings.Remove(mapping);
		}
	}

	public class NetSharingManagerClass
	{
		private class Connection : INetConnection
		{
			public INetSharingConfiguration m_config = new INetSharingConfiguration();
		}

		private static Connection m_connection = new Connection();

		public IEnumerable EnumEveryConnection
		{
			// Yields one shared connection, unlike the real property, which lists every network
			// connection.
			get { return new INetConnection[] { m_connection }; }
		}

		public INetSharingConfiguration get_INetSharingConfigurationForINetConnection(INetConnection connection)
		{
			return ((Connection)connection).m_config;
		}
	}
}
