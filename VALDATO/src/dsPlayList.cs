using System;
using System.Data;

namespace VALDATO
{
	/// <summary>
	/// The play list of a recorder: table PlayList, one row per recording.
	/// Column 3 is the EntryID that DoPlay sends; RecordNumber is numeric so that the list sorts
	/// by "RecordNumber Desc".
	/// </summary>
	public class dsPlayList : DataSet
	{
		public dsPlayList()
		{
			DataSetName = "dsPlayList";
			DataTable dtPlayList = new DataTable("PlayList");
			dtPlayList.Columns.Add("RecordNumber", typeof(int));
			dtPlayList.Columns.Add("StartTime", typeof(string));
			dtPlayList.Columns.Add("EndTime", typeof(string));
			dtPlayList.Columns.Add("EntryID", typeof(int));
			dtPlayList.Columns.Add("HardiskNumber", typeof(string));
			dtPlayList.Columns.Add("Recordby", typeof(string));
			Tables.Add(dtPlayList);
		}
	}
}
