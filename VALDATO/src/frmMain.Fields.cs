/*
 * Declares the main form's fields and defines its constructor and Dispose override. The
 * constructor builds the designer controls, swaps in a brand icon if one exists, and reads
 * key=value lines from WebSite.ini beside the executable to set up the web-site toolbar button. It
 * then calls InitializeString, resets the login flag and shows dm1 while hiding dm2. Most fields
 * start null, zero or false and are filled by other parts of the class. Dispose releases the
 * designer component container before handing off to the base form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Threading;
using System.Net;


using VALDATO.Class;
using lordaTor;


namespace VALDATO
{
	public partial class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Help file name with no directory part.
        /// </summary>
        const string helpfile = "SYBEVEL.chm";

        #region class's field

        /// <summary>
        /// Value-type fields, so until assigned they hold an empty rectangle at the origin and the
        /// point (0,0), never null.
        /// </summary>
        Rectangle dragBoxFromMouseDown;
        Point screenOffset;

        private int miLeftTabWidth = 180;												//Main window Left tab width
        /// <summary>
        /// Counter starting at zero, paired with a flag starting false; neither is changed in this
        /// file.
        /// </summary>
        private int miFPScount = 0;
        private bool bFPSdecided = false;

        /// <summary>
        /// Null until assigned, so code reading it must allow for no node.
        /// </summary>
        private System.Windows.Forms.TreeNode TreeNodeUnderMouseToDrag;
        private ScanNetDevices scaner;	
        private GetRemoteNetDevice getDvrLive;											//Class to get Dvr
        /// <summary>
        /// Thread references kept on the form so other members can reach them after they start;
        /// both are null until created.
        /// </summary>
        private Thread tManuScanChannels;
        private Thread tAutoScanChannels;												//Channelget thread
        /// <summary>
        /// Already false by default; the constructor sets it false again explicitly.
        /// </summary>
        private bool bLoginFlag;
        int miLogcount;

        /// <summary>
        /// Public, so code outside this form can reach these player forms directly.
        /// </summary>
        public frmPlay fPlay;
        public frmPlay3024 fPlay3024;
        private frmBackup fBackup;
        private frmCaptureViewer fCViewer;

        //Start System.Data.OleDb 
        private OleDbConnection conn;
        /// <summary>
        /// No adapter is created in this file, so each stays null until another member assigns it.
        /// </summary>
        private OleDbDataAdapter userDA;
        private OleDbDataAdapter modeDA;
        private OleDbDataAdapter mcDA;
        private OleDbDataAdapter dvrDA;
        private OleDbDataAdapter divDA;
        private OleDbDataAdapter supportDA;
        private OleDbDataAdapter alluserDA;

        /// <summary>
        /// Two separate instances of the same dsSetting type, so rows in one are not seen through
        /// the other.
        /// </summary>
        private dsSetting ds;
        private dsSetting dsUsers;
        //End System.Data.OleDb 

        private string msUSER_ID;

        /// <summary>
        /// Images start null; nothing in this file loads them.
        /// </summary>
        private Image imgMotion;
        private Image imgSensor;
        private Image imgDiskFull;
        private Image imgDiskError1;
        private Image imgDiskError2;
        private Image imgDiskError3;
        private Image imgDiskError12;
        private Image imgDiskError13;
        private Image imgDiskError23;
        private Image imgDiskError123;

        //Cursors
        private Cursor MyNoDropCursor;
        /// <summary>
        /// Cursor fields, null until assigned elsewhere in the class.
        /// </summary>
        private Cursor MyNormalCursor;
        private Cursor MagnifyCursor;
        private Cursor PaletteCursor;

        //Tools
        private PopupMessageHandler popupMessageHandler;  //Popup Message Handler

        //Language
        private System.Resources.ResourceManager rm;
        /// <summary>
        /// ResourceManager and CultureInfo pair for looking up resources by culture; both start
        /// null here.
        /// </summary>
        private System.Globalization.CultureInfo ci;

        /// <summary>
        /// Message text fields; none is set in this file, so they stay null until assigned.
        /// </summary>
        private string MsgTabWorkSelect;
        private string MsgtbmainRecord;
        private string MsgtbmainStopRecord;
        private string MsgtbmainPause;
        private string MsgtbmainResumePlay;
        private string MsgReconfigureChannels;
        private string MsgAddNewDVR1;
        private string MsgAddNewDVR2;
        private string MsglvAvDevices1;
        private string MsglvAvDevices2;
        private string MsgAddDVR1;
        private string MsgAddDVR2;
        private string MsgonGetChannelsState;
        private string MsgFillDataSet;
        private string MsgSaveUser;
        private string MsgSaveUserCatch1;
        private string MsgSaveUserCatch2;
        private string MsgSaveUserCatch3;
        private string MsgSaveUserCatch4;
        private string MsgDelUser;
        private string MsgtimerFrameRate;
        private string MsgDiskFull;
        private string MsgNoDisk;

        /// <summary>
        /// Text fields that start null; nothing in this file sets them.
        /// </summary>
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
        private string Ui64;
        private string Ui65;
        private string Ui66;

        /// <summary>
        /// Text fields starting null; Tip33 is declared separately further down.
        /// </summary>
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
        private string Tip21;
        private string Tip22;
        private string Tip23;
        private string Tip24;
        private string Tip25;
        private string Tip26;
        private string Tip27;
        private string Tip28;
        private string Tip29;
        private string Tip30;
        private string Tip31;
        private string Tip32;

        /// <summary>
        /// Strings starting null, set elsewhere in the class.
        /// </summary>
        private string resModeLive;
        private string resModeRec;
        private string resRecordOn;
        private string resRecordOff;

        /// <summary>
        /// Control fields that the constructor expects to be non-null once InitializeComponent
        /// returns; it touches tbtmWebSite, dm1 and dm2 only after that call.
        /// </summary>
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.ContextMenu ctxChannel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.MenuItem miFull;
        private System.Windows.Forms.Panel pnlDevice1;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TreeView tvStorage;
        private System.Windows.Forms.TabPage tbDevices;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuItem miClose;
        private System.Windows.Forms.Panel pnlAvailable;
        private System.Windows.Forms.TabControl tabDevices;
        private System.Windows.Forms.ContextMenu ctxADevice;
        private System.Windows.Forms.ContextMenu ctxWDevice;
        private System.Windows.Forms.MenuItem miAddDVR;
        private System.Windows.Forms.MenuItem miLoginDVR;
        /// <summary>
        /// The constructor docks dm1 to fill and makes it visible.
        /// </summary>
        private lordaTor.DivisionMonitor dm1;
        private System.Windows.Forms.TabControl tabWork;
        private System.Windows.Forms.TabPage tabWPage1;
        private System.Windows.Forms.MenuItem miAddNewDVR;
        private System.Windows.Forms.Label lblC1;
        private System.Windows.Forms.StatusBarPanel stsBarPanelDesc;

        /// <summary>
        /// ActiveX web browser wrapper control hosted on the form.
        /// </summary>
        private AxSHDocVw.AxWebBrowser axWebBrowser1;
        /// <summary>
        /// The constructor also docks dm2 to fill but hides it, so at start only dm1 shows.
        /// </summary>
        private lordaTor.DivisionMonitor dm2;
        private System.Windows.Forms.ContextMenu ctxDm2Channel;
        private System.Windows.Forms.MenuItem miDelDVRRec;
        private System.Windows.Forms.MenuItem miReconfigure;	

        private System.Windows.Forms.TabPage tabWPage2;
        private System.Windows.Forms.TabPage tabWPage3;
        private System.Windows.Forms.Panel pnlInfo2;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Panel pnlInfo3;
        private System.Windows.Forms.Label lblInfo3;

        private System.Windows.Forms.DataGrid dataGrid1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox gbUsers;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox gbEditUser;
        private System.Windows.Forms.TextBox txtUSER_ID;
        private System.Windows.Forms.TextBox txtUSER_PWD;
        private System.Windows.Forms.Button btnSaveUser;
        private System.Windows.Forms.Button btnCancelEditUser;
        private System.Windows.Forms.Button btnDelUser;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cboDisplayMode;
        private System.Windows.Forms.StatusBarPanel stsBarPanelFrameRate;
        private System.Windows.Forms.Button butFillColor;
        private System.Windows.Forms.Label lblFillColor;
        private System.Windows.Forms.Label lblBorderColor;
        private System.Windows.Forms.Button butBorderColor;
        private System.Windows.Forms.PictureBox picDemo1;
        private System.Windows.Forms.Button butRefresh;
        private System.Windows.Forms.ToolBar tbMain;
        private System.Windows.Forms.ImageList imglTools;
        private System.Windows.Forms.ToolBarButton tbtmPlay;
        private System.Windows.Forms.ToolBarButton tbtmPause;
        private System.Windows.Forms.ToolBarButton tbtmStop;
        private System.Windows.Forms.ToolBarButton tbtmSeparator1;
        private System.Windows.Forms.ToolBarButton tbtmRecord;
        private System.Windows.Forms.ToolBarButton tbtmSeparator2;
        private System.Windows.Forms.ToolBarButton tbtmPrevious;
        private System.Windows.Forms.ToolBarButton tbtmReward;
        private System.Windows.Forms.ToolBarButton tbtmForward;
        private System.Windows.Forms.ToolBarButton tbtmNext;
        private System.Windows.Forms.ToolBarButton tbtmSeparator3;
        private System.Windows.Forms.ToolBarButton tbtmShrink;
        private System.Windows.Forms.ToolBarButton tbtmFullScreen;
        private System.Windows.Forms.ToolBarButton tbtmSeparator4;
        private System.Windows.Forms.ToolBarButton tbtmDivision1;
        private System.Windows.Forms.ToolBarButton tbtmDivision4;
        private System.Windows.Forms.ToolBarButton tbtmDivision6;
        private System.Windows.Forms.ToolBarButton tbtmDivision8;
        private System.Windows.Forms.ToolBarButton tbtmDivision9;
        private System.Windows.Forms.ToolBarButton tbtmDivision10;
        private System.Windows.Forms.ToolBarButton tbtmDivision13;
        private System.Windows.Forms.ToolBarButton tbtmDivision16;
        private System.Windows.Forms.ToolBarButton tbtmSeparator5;
        private System.Windows.Forms.ImageList imglICON;

        /// <summary>
        /// Windows Forms timers raise Tick on the UI thread, so their handlers can touch controls
        /// without marshalling.
        /// </summary>
        private System.Windows.Forms.Timer timerUDPScan;
        private System.Windows.Forms.Timer timerFrameRate;

		private System.Windows.Forms.StatusBarPanel stsBarPanelMainState;
        private System.Windows.Forms.StatusBarPanel stsBarPanelDetailState;
        private System.Windows.Forms.StatusBarPanel stsBarPanelRec;
        private System.Windows.Forms.StatusBarPanel stsBarPanelOther;

        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.PictureBox picDemo2;
        private System.Windows.Forms.Label lblBorderColor2;
        private System.Windows.Forms.Button butBorderColor2;
        private System.Windows.Forms.Label lblFillColor2;
        private System.Windows.Forms.Button butFillColor2;
        private System.Windows.Forms.ComboBox cboDisplayMode2;

        private System.Windows.Forms.NumericUpDown numWDInterval;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown numADInterval;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblPlayRate;

        private System.Windows.Forms.ToolBarButton tbtmReconfigure;
		
        private System.Windows.Forms.ToolBarButton tbtmPTZ;

        private System.Windows.Forms.ToolBarButton tbtmBackup;
        private System.Windows.Forms.MenuItem miCapture;
        private System.Windows.Forms.MenuItem miCapture2;

        private System.Windows.Forms.PictureBox picAlarmState;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cboDisplayMode3;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label lblconnectmode;
        private System.Windows.Forms.Panel panel5;
        /// <summary>
        /// Public, unlike most controls here, so other forms can read or change it.
        /// </summary>
        public System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.Button butAddNewDvr;

        private System.Windows.Forms.ToolBarButton tbtmSeparator6;
        private System.Windows.Forms.ToolBarButton tbtmHelp;

        /// <summary>
        /// Container for designer components; Dispose releases it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon notifyIcon1;

        private System.Windows.Forms.PictureBox picDiskFullState;

        /// <summary>
        /// Visibility and tooltip of this button come from the ShowLinkVisible and ShowLinkTooltip
        /// keys in WebSite.ini.
        /// </summary>
        private System.Windows.Forms.ToolBarButton tbtmWebSite;
        private string Tip33;
        /// <summary>
        /// Set from the ShowLinkWebSite key; stays null if the file or the key is absent.
        /// </summary>
        private string strLinkWebSite;

        private System.Windows.Forms.TabControl tbdeviceandptz;
        private System.Windows.Forms.TabPage tbDevice;
        private System.Windows.Forms.TabPage tbPTZControl;
        private PtzControl PtzControlPanel;
        private System.Windows.Forms.Panel pnlDevice2;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.Button btnResearch;
        private System.Windows.Forms.Label lblC2;
        private System.Windows.Forms.ListView lvAvDevices;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.PictureBox picDiskErrorState;
        private System.Windows.Forms.Label lblWorkState;
        private System.Windows.Forms.Label lblRecState;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.RadioButton rdoAlarmBuzzerOff;
        private System.Windows.Forms.RadioButton rdoAlarmBuzzerOn;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lblDM3;
        private System.Windows.Forms.Label lblDM2;
        private System.Windows.Forms.Label lblDM1;
        private System.Windows.Forms.Label lblFC2;
        private System.Windows.Forms.Label lblFC1;
        private System.Windows.Forms.Label lblBC2;
        private System.Windows.Forms.Label lblBC1;

        /// <summary>
        /// Explicitly null until another member assigns it.
        /// </summary>
        private IDvrWorkOrg m_dw = null;
        #endregion

        #region variables for localhost webpage
        /// <summary>
        /// Null until assigned; nothing in this file creates a proxy.
        /// </summary>
        private System.Net.WebProxy m_WebProxy = null;
        #endregion

        #region variables for all devices was connect into  mdss-server
        /// <summary>
        /// Untyped list created with the form, so it is non-null unless reassigned; callers must
        /// cast items they read.
        /// </summary>
        public ArrayList ALgetIsDeviceLive = new ArrayList();
        #endregion

        #region variables for file path of save site
        /// <summary>
        /// Field initializers run before the constructor body, so the path exists by the time it is
        /// checked; a startup folder of C:\App gives C:\App\WebSite.ini.
        /// </summary>
        String FILE_NAME = Application.StartupPath + "\\" + "WebSite" + ".ini";
        #endregion

        #region class's constructor function
        /// <summary>
        /// The user ID argument is only stored, in msUSER_ID, as the last step.
        /// </summary>
        public frmMain(string strUserID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// Brand folder under the startup path, ending in a backslash so the icon name can be
			// appended.
			string strPath = System.Windows.Forms.Application.StartupPath + "\\Brand\\" ;
			// The icon is replaced only if the file exists; otherwise the form keeps whatever icon
			// InitializeComponent set.
			if(System.IO.File.Exists(strPath + "BrandIcon.ICO")) 
			{
				// Loading a file that exists but is not a valid icon would throw here and abort
				// construction.
				this.Icon = new Icon(strPath + "BrandIcon.ICO");
			}

            //Show/Hide Other Site Link button 
            //
            if (!File.Exists(FILE_NAME))
            {
                // A missing file only shows a message; construction continues and the web-site
                // button keeps its designer settings.
                MessageBox.Show(FILE_NAME + " does not exist.");
            }
            else
            {
                // Closed by the explicit Close call after the loop.
                StreamReader sr = File.OpenText(FILE_NAME);
                // ReadLine returns null at end of file, which ends the loop; an empty file changes
                // nothing.
                string s = "";
                while ((s = sr.ReadLine()) != null)
                {
                    String[] ss;
                    // ReadLine already strips line breaks, so in practice only '=' splits; since
                    // only ss[1] is used, a value containing '=' is cut, e.g.
                    // "ShowLinkTooltip=a=b" sets the tooltip to "a".
                    ss = s.Split('=', '\n');
                    // Lines without '=' give one element and are skipped, so blank lines and
                    // section headers are ignored.
                    if (ss.Length >= 2)
                    {
                        // Keys are compared exactly, case-sensitive and untrimmed, so
                        // "ShowLinkVisible = On" matches neither key nor value because of the
                        // spaces.
                        if (ss[0] == "ShowLinkVisible")
                        {
                            // Only the exact text "On" shows the button; "on", "ON" or any other
                            // value hides it.
                            if (ss[1] == "On")
                            {
                                // If a key appears more than once, the last matching line wins
                                // because each match overwrites the earlier setting.
                                tbtmWebSite.Visible = true;
                            }
                            else
                            {
                                tbtmWebSite.Visible = false;
                            }
                        }

                        // The tooltip takes the value as written, with no trimming.
                        if (ss[0] == "ShowLinkTooltip")
                        {
                            tbtmWebSite.ToolTipText = ss[1];
                        }

                        if (ss[0] == "ShowLinkWebSite")
                        {
                            // An empty value after '=' gives an empty string here, not null.
                            strLinkWebSite = ss[1];
                        }
                    }
                }
                // The reader is released only on this path; the file is left unopened when it does
                // not exist.
                sr.Close();
            }
            
			// Runs after the INI file is read and after InitializeComponent, so the controls
			// already exist when the strings are set up.
			InitializeString();
			// The form starts in the logged-out state whatever the caller passes in.
			bLoginFlag = false;
			// Both monitors fill their container, so which one shows is decided by Visible alone.
			dm1.Dock = System.Windows.Forms.DockStyle.Fill;
			dm2.Dock = System.Windows.Forms.DockStyle.Fill;
			// dm1 starts visible and dm2 hidden; switching views means flipping both flags.
			dm1.Visible = true;
			dm2.Visible = false;
			// Stored last, so nothing above this line can use the user ID.
			msUSER_ID = strUserID;
		}
        #endregion


        #region codes of dispose function
        /// <summary>
        /// disposing is true when called through Dispose() and false from the finalizer; managed
        /// components are released only in the first case.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// From the finalizer this block is skipped, because other managed objects may already
			// be finalized.
			if(disposing)
			{
				// components may be null if the designer created no container, hence the check.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Always called, in either case, so the base form releases its own resources and
			// window handle.
			base.Dispose(disposing);
		}
        #endregion
    }
}
