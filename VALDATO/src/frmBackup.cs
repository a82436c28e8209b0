/*
 * Backs a form with two parallel sets of worker-thread, stop-flag and wait-event fields, one set
 * with Jpg in its names, plus two DivisionMonitor views and many string fields for text. The
 * constructor builds the controls, then the strings, and then adapts both tabs to the caller's
 * settings. DisplayNPterm picks month-first or day-first date pickers and the DisplayRecordData
 * mode of both monitors, while dw.NPterm picks the first entry of both frame-size lists. It ends
 * by creating the lock object, raising both stop flags and keeping dw. Dispose releases designer
 * components and hands on to the base form only on an explicit dispose.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using AviFile;
using lordaTor;
using Scripting;

namespace VALDATO
{
	public partial class frmBackup : Form
	{
		/// <summary>
		/// Thread handle, null until one is assigned; tJpgBackupWork below is its counterpart.
		/// </summary>
		private Thread tBackupWork;

		private Thread tJpgBackupWork;

		/// <summary>
		/// Both AVI fields start null, so code reading them must allow for no file being open yet.
		/// </summary>
		private AviManager aviManager = null;

		private VideoStream aviStream = null;

		/// <summary>
		/// Created eagerly with the form, so the COM Scripting object exists even if no file work
		/// is ever done.
		/// </summary>
		private FileSystemObject fso = new FileSystemObjectClass();

		/// <summary>
		/// Starts unsignaled, so a wait on it blocks until Set is called; each Set releases one
		/// waiter and the event then resets by itself.
		/// </summary>
		private AutoResetEvent CompleteEndBackupWork = new AutoResetEvent(initialState: false);

		private AutoResetEvent CompleteJpgEndBackupWork = new AutoResetEvent(initialState: false);

		/// <summary>
		/// Volatile so a flag written on one thread is seen at once by a loop polling it on
		/// another; the constructor sets both to true.
		/// </summary>
		private volatile bool bStopBackupWork;

		private volatile bool bJpgStopBackupWork;

		/// <summary>
		/// Readonly and assigned once in the constructor, so every lock on it uses the same object
		/// for the form's lifetime.
		/// </summary>
		private readonly object syncRoot;

		/// <summary>
		/// Starts as an empty string, not null, so it can be compared or measured without a null
		/// check.
		/// </summary>
		private string msLastBackupFile;

		/// <summary>
		/// The drive of the default backup folder C:\BackUp; where paths have no drive letters,
		/// the user's home folder takes its place.
		/// </summary>
		private static readonly string msBackUpDrive = (System.IO.Path.DirectorySeparatorChar == '\\') ? "C:" : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		private Class.IDvrWorkOrg m_dw;

		private PictureBox picWaiting;

		private OSVersion osv;

		private IContainer components;

		private DivisionMonitor dm1;

		private TextBox txtAviPath;

		private Label label1;

		private Label label2;

		private Label label3;

		private Button butBrowse;

		private NumericUpDown numMaxSize;

		private Label label6;

		private Label label7;

		private Button butStopPlay;

		private Button butStartPlay;

		private Button butStartBackup;

		private NumericUpDown numFrameRate;

		private Button butStopBackup;

		private Label label8;

		private TabPage tpBackup;

		private TabPage tpEdit;

		private GroupBox groupBox3;

		private StatusBar statusBar1;

		private StatusBarPanel statusBarPanel1;

		private StatusBarPanel statusBarPanel2;

		private StatusBarPanel statusBarPanel3;

		private StatusBarPanel statusBarPanel4;

		private ComboBox cboFrameSize;

		private CheckBox chkMarkRecTime;

		private Label label9;

		private GroupBox gbBackupSettings;

		private GroupBox gbPlayOptions;

		private Button butReward;

		private Button butForward;

		private GroupBox gbPlayMonitor;

		private ImageList imglTools;

		private ToolTip toolTip1;

		private Button butPause;

		private Label label10;

		private Button butBrowse2;

		private Button btnOpenEditFile;

		private Panel pnlEditor;

		private TextBox txtEditAviFile;

		private Label label11;

		private NumericUpDown numEditFrameRate;

		private Label label12;

		private PictureBox picPreview;

		private GroupBox groupBox2;

		private Label lblFrameIndex;

		private Button butPlayPreview;

		private Button butStopPreview;

		private GroupBox gbChangeFrameRate;

		private Panel pnlOpen;

		private Button butCancelEdit;

		private Button butSaveEditFile;

		private ProgressBar progressBar1;

		private Label label15;

		private Label lblTotalFrames;

		private Label Lable16;

		private Label lblCurFrame;

		private Label lblTimeSpan;

		private DateTimePicker dtPicker1;

		private DateTimePicker dtPicker2;

		private Button butClose1;

		private ComboBox cboSelChannel;

		private Label label13;

		private Label label16;

		private NumericUpDown numMaxFrame;

		private Label lblMax1;

		private Label lblMax2;

		private Label lblMb1;

		private Panel panel1;

		private TabPage tpBackupJPG;

		private Panel panel2;

		private GroupBox groupBox4;

		private Label label4;

		private Label label5;

		private Label label14;

		private Button butJpgBrowse;

		private Label label21;

		private TextBox txtJpgPath;

		private Label label22;

		private Label label23;

		private Label label24;

		private Label label25;

		private NumericUpDown numJpgMaxFrame;

		private Button butCloseJpg;

		private Button butJpgPause;

		private Button butJpgForward;

		private Button butJpgReward;

		private Button butJpgStartPlay;

		private Button butJpgStopPlay;

		private Button butStartBackupJpg;

		private Button butStopBackupJpg;

		private CheckBox chkJpgMarkRecTime;

		private CheckBox chkMarkChTitle;

		private CheckBox chkJpgMarkChTitle;

		private ComboBox cboJpgFrameSize;

		private DateTimePicker JpgdtPicker2;

		private DateTimePicker JpgdtPicker1;

		private ComboBox cboJpgSelChannel;

		private TabControl tabBackup;

		private DivisionMonitor dm2;

		private GroupBox gbJpgPlayMonitor;

		private StatusBar statusBar2;

		private StatusBarPanel statusBarPanel5;

		private StatusBarPanel statusBarPanel6;

		private StatusBarPanel statusBarPanel7;

		private StatusBarPanel statusBarPanel8;

		private GroupBox gbJpgPlayOptions;

		private GroupBox gbJpgBackupSettings;

		private ResourceManager rm;

		private CultureInfo ci;

		private string MsgClosing;

		private string MsgReachSizeWork1;

		private string MsgJpgReachSizeWork1;

		private string MsgReachSizeWork2;

		private string MsgReachSizeWork3;

		private string MsgJpgReachSizeWork2;

		private string MsgShowErrorMsg1;

		private string MsgShowErrorMsg2;

		private string MsgSetDvrWorkUI1;

		private string MsgbutBrowse;

		private string MsgtabBackup1;

		private string MsgtabBackup2;

		private string MsgtabBackup3;

		private string MsgtabBackup4;

		private string MsgbutStartPlay1;

		private string MsgbutJpgStartPlay1;

		private string MsgbutStartPlay2;

		private string MsgbutJpgStartPlay2;

		private string Msgdm1ConnectFail;

		private string Msgdm2ConnectFail;

		private string MsgbtnOpenEditFile;

		private string MsgbtnOpenEditFileErr;

		private string MsgbutSaveEditFile;

		private string Ui1;

		private string Ui2;

		private string Ui3;

		private string Ui5;

		private string Ui6;

		private string Ui7;

		private string Ui8;

		private string Ui9;

		private string Ui10;

		private string Ui11;

		private string Ui12;

		private string Ui13;

		private string Ui14;

		private string Ui15;

		private string Ui16;

		private string Ui17;

		private string Ui18;

		private string Ui19;

		private string Ui20;

		private string Ui21;

		private string Ui22;

		private string Ui23;

		private string Ui24;

		private string Ui25;

		private string Ui26;

		private string Ui27;

		private string Ui28;

		private string Ui29;

		private string Ui30;

		private string Ui31;

		private string Ui32;

		private string Ui33;

		private string Ui34;

		private string Ui35;

		private string Ui36;

		private string Ui37;

		private string Ui38;

		private string Ui39;

		private string Ui40;

		private string Ui41;

		private string Ui42;

		private string Ui43;

		private string Ui44;

		private string Ui45;

		private string Ui46;

		private string Ui47;

		private string Ui48;

		private string Ui49;

		private string Ui50;

		private string Ui51;

		private string Ui52;

		private string Ui53;

		private string Ui54;

		private string Ui55;

		private string Ui56;

		private string Ui57;

		private string Ui58;

		private string Ui59;

		private string Ui60;

		private string Ui61;

		private string Ui62;

		private string Ui63;

		private string Ui67;

		private string Ui68;

		private string Ui69;

		private string Ui70;

		private string Ui71;

		private string Ui72;

		private string Ui73;

		private string Ui74;

		private string Ui75;

		private string Ui76;

		private string Ui77;

		private string Ui78;

		private string Ui79;

		private string Ui80;

		private string Ui81;

		private string Ui82;

		private string Ui83;

		private string Ui84;

		private string Ui85;

		private string Ui86;

		private string Ui87;

		private string Ui88;

		private string Ui89;

		private string Tip1;

		private string Tip2;

		private string Tip3;

		private string Tip4;

		private string Tip5;

		private string Tip6;

		private string Tip7;

		private string Tip8;

		private string Tip9;

		private string Tip10;

		private string Tip11;

		private string Tip12;

		private string Tip13;

		private string Tip14;

		private string Tip15;

		private string Tip16;

		private string Tip17;

		private string Tip18;

		private string Tip19;

		private string Tip20;

		/// <summary>
		/// Holds the caller's array itself, so later changes the caller makes to its elements show
		/// here too.
		/// </summary>
		private string[] m_ChannelTitle;

		private AviPlayer player;

		private EditableVideoStream editableStream;

		/// <summary>
		/// Overwritten by the constructor with wp, which may itself be null.
		/// </summary>
		private WebProxy m_WebProxy = null;

		/// <summary>
		/// Set when the form object is constructed, in local time, before any play starts.
		/// </summary>
		private DateTime dtStartPlay = DateTime.Now;

		/// <summary>
		/// DisplayNPterm and dw.NPterm are separate switches: the first picks the date order,
		/// labels and monitor mode, the second picks the frame-size lists.
		/// </summary>
		public frmBackup(Class.IDvrWorkOrg dw, short DisplayNPterm, WebProxy wp, string[] tmpChTitle)
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the controls exist, and before Ui75 and Ui76 are
			// read just below.
			InitializeString();
			m_WebProxy = wp;
			m_ChannelTitle = tmpChTitle;
			// Only zero gives month-first; any other value, for example 2 or -1, falls to the else
			// branch and gives dd/MM/yyyy and DisplayRecordData 1.
			if (DisplayNPterm == 0)
			{
				label13.Text = Ui75;
				label23.Text = Ui75;
				dtPicker1.CustomFormat = "MM/dd/yyyy";
				JpgdtPicker1.CustomFormat = "MM/dd/yyyy";
				// Both monitors always get the same mode, so the AVI and JPG tabs show record data
				// alike.
				dm1.DisplayRecordData = 0;
				dm2.DisplayRecordData = 0;
			}
			else
			{
				label13.Text = Ui76;
				label23.Text = Ui76;
				dtPicker1.CustomFormat = "dd/MM/yyyy";
				JpgdtPicker1.CustomFormat = "dd/MM/yyyy";
				dm1.DisplayRecordData = 1;
				dm2.DisplayRecordData = 1;
			}
			// The two lists differ only in their first entry, 720 x 480 here and 720 x 576 in the
			// else branch; the other four sizes are shared.
			if (dw.NPterm)
			{
				// Clearing first replaces any items set at design time instead of appending five
				// more.
				cboFrameSize.Items.Clear();
				cboFrameSize.Items.AddRange(new object[5] { "720 x 480", "160 x 120", "320 x 240", "640 x 480", "800 x 600" });
				cboJpgFrameSize.Items.Clear();
				cboJpgFrameSize.Items.AddRange(new object[5] { "720 x 480", "160 x 120", "320 x 240", "640 x 480", "800 x 600" });
			}
			else
			{
				cboFrameSize.Items.Clear();
				cboFrameSize.Items.AddRange(new object[5] { "720 x 576", "160 x 120", "320 x 240", "640 x 480", "800 x 600" });
				cboJpgFrameSize.Items.Clear();
				cboJpgFrameSize.Items.AddRange(new object[5] { "720 x 576", "160 x 120", "320 x 240", "640 x 480", "800 x 600" });
			}
			// Created after the UI setup, so nothing in the code above may lock on syncRoot.
			syncRoot = new object();
			// Both flags start true, so a worker loop that tests them sees a stopped state until a
			// start clears it.
			bStopBackupWork = true;
			bJpgStopBackupWork = true;
			msLastBackupFile = "";
			// dw is read above for NPterm before being stored, so a null dw throws there rather
			// than being stored.
			m_dw = dw;
			osv = new OSVersion();
		}

		protected override void Dispose(bool disposing)
		{
			// components may be null, so it is released only when present and only on an explicit
			// dispose, since other managed objects must not be touched from the finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Not from the finalizer: there Mono's Form.Dispose takes the dialog from its
			// owner on the finalizer thread, which lays out the owner's controls and fails.
			if (disposing)
				base.Dispose(disposing);
		}
	}
}
