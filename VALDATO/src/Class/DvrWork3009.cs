namespace VALDATO.Class
{
	/// <summary>
	/// The 9-channel model of the DvrWork3016 family (machine code 2235).
	/// </summary>
	public class DvrWork3009 : VALDATO.Class.DvrWork3016
	{
		public override int NumberOfChannels{get{return 9;}}
		public override string MachineCode{get{return DeviceFactory.MachineCode3009;}}
	}
}
