using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace VALDATO
{
	public partial class frmBackup : System.Windows.Forms.Form
	{
		#region Strings

		/// <summary>
		/// Loads the texts the form shows from the VALDATO.Viewer resources, for the culture of the
		/// thread that builds the form. Only the fields the form reads are filled; the designer
		/// already sets every control text, so none is set here. Ui52 to Ui56 are format strings
		/// with one {0}.
		/// </summary>
		private void InitializeString()
		{
			rm = new ResourceManager("VALDATO.Viewer", Assembly.GetExecutingAssembly());
			ci = Thread.CurrentThread.CurrentCulture;

			MsgClosing				=	rm.GetString("frmBackupMsg1", ci);
			MsgReachSizeWork1		=	rm.GetString("frmBackupMsg2", ci);
			MsgJpgReachSizeWork1	=	rm.GetString("frmBackupMsg3", ci);
			MsgReachSizeWork2		=	rm.GetString("frmBackupMsg4", ci);
			MsgReachSizeWork3		=	rm.GetString("frmBackupMsg5", ci);
			MsgJpgReachSizeWork2	=	rm.GetString("frmBackupMsg6", ci);
			MsgShowErrorMsg1		=	rm.GetString("frmBackupMsg7", ci);
			MsgShowErrorMsg2		=	rm.GetString("frmBackupMsg8", ci);
			MsgSetDvrWorkUI1		=	rm.GetString("frmBackupMsg9", ci);
			MsgbutBrowse			=	rm.GetString("frmBackupMsg10", ci);
			MsgtabBackup1			=	rm.GetString("frmBackupMsg11", ci);
			MsgtabBackup2			=	rm.GetString("frmBackupMsg12", ci);
			MsgtabBackup3			=	rm.GetString("frmBackupMsg13", ci);
			MsgtabBackup4			=	rm.GetString("frmBackupMsg14", ci);
			MsgbutStartPlay1		=	rm.GetString("frmBackupMsg15", ci);
			MsgbutJpgStartPlay1		=	rm.GetString("frmBackupMsg16", ci);
			MsgbutStartPlay2		=	rm.GetString("frmBackupMsg17", ci);
			MsgbutJpgStartPlay2		=	rm.GetString("frmBackupMsg18", ci);
			Msgdm1ConnectFail		=	rm.GetString("frmBackupMsg19", ci);
			Msgdm2ConnectFail		=	rm.GetString("frmBackupMsg20", ci);

			// Form captions of the AVI, Edit and JPG tabs.
			Ui3		=	rm.GetString("frmBackupUi3", ci);
			Ui20	=	rm.GetString("frmBackupUi20", ci);
			Ui33	=	rm.GetString("frmBackupUi33", ci);

			// Status bar texts: running, finished, disk/size/frame formats, idle, playing, paused.
			Ui49	=	rm.GetString("frmBackupUi49", ci);
			Ui50	=	rm.GetString("frmBackupUi50", ci);
			Ui51	=	rm.GetString("frmBackupUi51", ci);
			Ui52	=	rm.GetString("frmBackupUi52", ci);
			Ui53	=	rm.GetString("frmBackupUi53", ci);
			Ui54	=	rm.GetString("frmBackupUi54", ci);
			Ui55	=	rm.GetString("frmBackupUi55", ci);
			Ui56	=	rm.GetString("frmBackupUi56", ci);
			Ui57	=	rm.GetString("frmBackupUi57", ci);
			Ui58	=	rm.GetString("frmBackupUi58", ci);
			Ui59	=	rm.GetString("frmBackupUi59", ci);
			Ui60	=	rm.GetString("frmBackupUi60", ci);
			Ui61	=	rm.GetString("frmBackupUi61", ci);
			Ui62	=	rm.GetString("frmBackupUi62", ci);
			Ui63	=	rm.GetString("frmBackupUi63", ci);

			// Stopping and stopped texts of the AVI and JPG backups.
			Ui67	=	rm.GetString("frmBackupUi67", ci);
			Ui68	=	rm.GetString("frmBackupUi68", ci);
			Ui69	=	rm.GetString("frmBackupUi69", ci);
			Ui70	=	rm.GetString("frmBackupUi70", ci);

			// Date labels, month first and day first.
			Ui75	=	rm.GetString("frmBackupUi75", ci);
			Ui76	=	rm.GetString("frmBackupUi76", ci);

			// Play monitor captions. Ui84 is followed by the rate and Ui85, or by EOF/TOP.
			Ui78	=	rm.GetString("frmBackupUi78", ci);
			Ui79	=	rm.GetString("frmBackupUi79", ci);
			Ui80	=	rm.GetString("frmBackupUi80", ci);
			Ui81	=	rm.GetString("frmBackupUi81", ci);
			Ui82	=	rm.GetString("frmBackupUi82", ci);
			Ui83	=	rm.GetString("frmBackupUi83", ci);
			Ui84	=	rm.GetString("frmBackupUi84", ci);
			Ui85	=	rm.GetString("frmBackupUi85", ci);
			Ui86	=	rm.GetString("frmBackupUi86", ci);

			// Play button tooltips: play from a time, and resume.
			Tip19	=	rm.GetString("frmBackupTip19", ci);
			Tip20	=	rm.GetString("frmBackupTip20", ci);
		}

		#endregion

		#region Delegates

		// Signatures of the calls that the worker threads and the preview player marshal to the UI
		// thread with Invoke or BeginInvoke (targets in frmBackup.BackupWorkers.cs and frmBackup.EventsAndAviEdit.cs).
		private delegate void OpenVideoInvoker(Bitmap bmpFirst);
		private delegate bool AddVideoInvoker(Bitmap newBitmap);
		private delegate void UpdateStateBarInvoker(string strFreeDiskSpace, string strAviFileSize, string strBackupTotalFrames);
		private delegate void ReachSizeInvoker(string strInfoMessage);
		private delegate void ErrorMsgInvoker(string strErrorMessage);
		private delegate bool AddJpegInvoker(Bitmap newBitmap, int tmpCount, byte[] btJPEGHeader);
		private delegate void UpdateEndUIInvoker(string sInfo);
		private delegate void StopPreviewDelegate();

		#endregion
	}
}
