using System;
using System.Windows.Forms;

namespace VALDATO.Class
{
	/// <summary>
	/// One recorder model in the device-filter menu (ctxADevice): a check item made from a
	/// MACHINE row. Checked models are kept in SUPPORT_MACH and shown in the device list.
	/// </summary>
	/// <remarks>
	/// frmMain finds these items by comparing GetType().ToString() with
	/// "VALDATO.Class.TELLALIXMenuItem", so the namespace and name must stay as they are.
	/// </remarks>
	public class TELLALIXMenuItem : MenuItem
	{
		private string m_strMachineCode = null;
		private string m_strMachineDesc = null;

		public TELLALIXMenuItem() : base()
		{
		}

		/// <summary>
		/// The model's machine code (MACHINE.MACHINE_CODE), e.g. "2234".
		/// </summary>
		public string MachineCode
		{
			get { return m_strMachineCode; }
			set { m_strMachineCode = value; }
		}

		/// <summary>
		/// The model's description (the second MACHINE column).
		/// </summary>
		public string MachineDesc
		{
			get { return m_strMachineDesc; }
			set { m_strMachineDesc = value; }
		}
	}
}
