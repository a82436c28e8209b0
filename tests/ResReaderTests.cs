/*
 * Checks that ResReader sets the thread's culture from the first line of Language.txt in the
 * current folder. Here that is fr-FR, while the captions checked still read in English. It also
 * checks that the culture is left alone when the line names no culture. The test runs in a fresh
 * temp folder and restores the folder and the culture in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using ImageViewer;
using Xunit;

namespace SYBEVEL.Tests
{
	public class ResReaderTests
	{
		[Fact]
		public void ResReader_gives_captions_in_the_culture_that_Language_txt_names()
		{
			string oldDir = Directory.GetCurrentDirectory();
			CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
			string dir = Path.Combine(Path.GetTempPath(), "resreader" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				Directory.SetCurrentDirectory(dir);
				File.WriteAllText("Language.txt", "fr-FR\nde-DE\n");
				ResReader rr = new ResReader();
				Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
				Assert.Equal("Reload", rr.btnReload);
				Assert.Equal("Loading thumbnails...", rr.LoadThumbnails);

				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				File.WriteAllText("Language.txt", "no-such-culture\n");
				new ResReader();
				Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);
			}
			finally
			{
				Directory.SetCurrentDirectory(oldDir);
				Thread.CurrentThread.CurrentCulture = oldCulture;
				Directory.Delete(dir, true);
			}
		}
	}
}
