// Stand-in for Scripting.FileSystemObject (the scrrun COM library) that frmBackup asks for the
// free space of a drive. Only that is served: the free space comes from System.IO.DriveInfo.
using System.IO;

namespace Scripting
{
	public class Drive
	{
		private string m_strName;

		public Drive(string name)
		{
			m_strName = name;
		}

		public object FreeSpace
		{
			get { return new DriveInfo(m_strName).AvailableFreeSpace; }
		}
	}

	public class Drives
	{
		public Drive this[object driveSpec]
		{
			get { return new Drive(driveSpec.ToString()); }
		}
	}

	public interface FileSystemObject
	{
		Drives Drives { get; }
	}

	public class FileSystemObjectClass : FileSystemObject
	{
		public Drives Drives
		{
			get { return new Drives(); }
		}
	}
}
