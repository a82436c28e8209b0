namespace VALDATO.Class
{
	/// <summary>
	/// The 4-channel model of the DvrWork3016 family (machine code 2236).
	/// </summary>
	public class DvrWork3004 : VALDATO.Class.DvrWork3016
	{
		public override int NumberOfChannels{get{return 4;}}
		public override string MachineCode{get{return DeviceFactory.MachineCode3004;}}
	}
}
