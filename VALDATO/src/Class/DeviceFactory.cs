/*
 * Keeps a process-wide registry of supported devices as two parallel lists, machine codes and
 * descriptions, and maps a machine code to a new device worker. Callers reset the registry, add
 * pairs, then test codes with IsSupported. CreateDevice works from its own fixed codes and does
 * not consult the registry.
 */
using System;
using System.Collections;

namespace VALDATO.Class
{
	public class DeviceFactory
	{
		private const string DVR3016_MC = "2234";
		private const string DVR3009_MC = "2235";
		private const string DVR3004_MC = "2236";
        private const string DVR3024_MC = "1340";
        private const string DVR3014_MC = "1240";


		/// <summary>
		/// Parallel to m_SupportedDeviceDescriptions: the entry at index i in each list belongs to
		/// the same device. That holds only while both lists are changed together, as
		/// AddSupportedDevice and ResetSupportedDevices do.
		/// </summary>
		private static ArrayList m_SupportedMachineCodes = new ArrayList();
		private static ArrayList m_SupportedDeviceDescriptions = new ArrayList();

		public static void ResetSupportedDevices()
		{
			m_SupportedMachineCodes.RemoveRange(0, m_SupportedMachineCodes.Count);
			m_SupportedDeviceDescriptions.RemoveRange(0, m_SupportedDeviceDescriptions.Count);
		}

		public static void AddSupportedDevice(string strMachineCode, string strDeviceDescription)
		{
			m_SupportedMachineCodes.Add(strMachineCode);
			m_SupportedDeviceDescriptions.Add(strDeviceDescription);
		}

		/// <summary>
		/// Returns the live list, not a copy, so a caller's changes alter the registry.
		/// </summary>
		public static ArrayList SupportedMachineCodes
		{
			get{ return m_SupportedMachineCodes; }
		}

		public static ArrayList SupportedDeviceDescriptions
		{
			get{ return m_SupportedDeviceDescriptions; }
		}

		public static string MachineCode3016{ get{ return DVR3016_MC; } }
		public static string MachineCode3009{ get{ return DVR3009_MC; } }
		public static string MachineCode3004{ get{ return DVR3004_MC; } }
        public static string MachineCode3024 { get { return DVR3024_MC; } }
        public static string MachineCode3014 { get { return DVR3014_MC; } }


		/// <summary>
		/// Compares with string equality, so a code must match exactly. Any other code, null
		/// included, returns null.
		/// </summary>
		public static IDvrWorkOrg CreateDevice(string strMachineCode)
		{
			if(strMachineCode == DVR3016_MC)
			{
				return new DvrWork3016();
			}
			else if(strMachineCode == DVR3009_MC)
			{
				return new DvrWork3009();
			}
			else if(strMachineCode == DVR3004_MC)
			{
				return new DvrWork3004();
			}
            else if (strMachineCode == DVR3024_MC)
            {
                return new DvrWork3024();
            }
            else if (strMachineCode == DVR3014_MC)
            {
                return new DvrWork3014();
            }
			
			return null;
		}

		//test for support
		public static bool IsSupported(string strMachineCode)
		{
			// An empty string counts as supported once the list holds at least one code. With an
			// empty list every code, empty or not, gives false.
			for(int i=0; i < m_SupportedMachineCodes.Count; i++)
			{
				if(strMachineCode == (string)m_SupportedMachineCodes[i])
				{
					return true;
				}
				else if("" == strMachineCode)
				{
					return true;
				}
			}

			return false;
		}
    }
}
