namespace lordaTor
{
	/// <summary>
	/// Summary description for DVRImages3014 v3.0.14
	/// </summary>
	public class DVRImages3014:IDVRImages
	{		
		/// <summary>
		/// Empty class; it adds nothing to IDVRImages beyond a public parameterless constructor.
		/// </summary>
		public DVRImages3014()
		{
		}
	}
}
