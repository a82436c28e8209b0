/*
 * Shows live video from a multi-channel recorder on a borderless, maximized form through a single
 * DivisionMonitor, either one channel or a multi-pane layout. The owner calls SetDataSource first
 * to supply the per-channel URIs, titles and the division layout table, then one of the Display
 * overloads. Display also starts a background thread that polls the recorder's channel states and
 * marshals the results back to the UI thread, which runs or pauses the matching panes. A context
 * menu switches among layouts built from the layout table, or returns to the view last passed to
 * Display. Closing the form stops that thread before stopping every pane.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using lordaTor;

using VALDATO.Class;

namespace VALDATO
{
    public class frmFullScreen : Form
    {

        /// <summary>
        /// Seconds the polling thread sleeps between status queries; the default of 1 gives a 1000
        /// ms sleep.
        /// </summary>
        public int intInterval = 1;
        public DivisionMonitor dm2;
        /// <summary>
        /// Signature used to marshal a poll result from the background thread onto the UI thread
        /// through Control.Invoke.
        /// </summary>
        public delegate void UpdateUIInvoker(bool bSuccess);

        private ContextMenu ctxMenuDivision;
        private MenuItem menuItemDiv16;
        private MenuItem menuItemDiv9;
        private MenuItem menuItemDiv4;
        private MenuItem menuItemDiv1;
        private MenuItem menuItem1;
        private MenuItem menuCurrentItem;
        private MenuItem menuItem2;
        private MenuItem menuClose;
        private MenuItem menuItemDiv6;
        private MenuItem menuItemDiv8;
        private MenuItem menuItemDiv10;
        private MenuItem menuItemDiv13;

        /// <summary>
        /// The view last passed to Display, kept so the "current" menu item can rebuild it after a
        /// division layout has replaced it.
        /// </summary>
        private InitDisplayType mDisplayType;
        private int miCurChannel;
        private Uri muCurUri;
        private int miRealChannelID;

        private DivisionMode mdCurDivisionMode;
        private Uri[] maCurUris;
        private int[] maCurRealChannelID;

        private IDvrWorkOrg m_dw = null;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Channel URIs indexed by real channel ID minus one, so channel 3 is at index 2; a null
        /// entry leaves that channel off the screen.
        /// </summary>
        private Uri[] maDefaultUris;
        private string[] maAllChannelsTitle;
        private Thread tAutoScanChannels;
        private string strUserName;
        private string strPassword;
        private DataView dvChannels;
        /// <summary>
        /// Row filter the layout table had when SetDataSource received it; each division click
        /// appends its own condition to this saved text, so filters never pile up.
        /// </summary>
        private string strDefaultFilter;

        private ResourceManager rm;
        private CultureInfo ci;
        private string Ui1;
        private string Ui2;
        private string Ui3;
        private string Ui4;
        private string Ui5;
        private string Ui6;
        private string Ui7;
        private string Ui8;
        private string Ui9;
        private string Ui10;

        /// <summary>
        /// The device may be null; then every division item stays enabled.
        /// </summary>
        public frmFullScreen(IDvrWorkOrg dw)
        {
            // InitializeString replaces the menu texts, so it must run after InitializeComponent
            // has created the menu items.
            this.InitializeComponent();
            this.InitializeString();

            // Each layout needs at least as many channels as it has panes. For example, an
            // 8-channel device keeps the 1, 4, 6 and 8 pane items and loses 9, 10, 13 and 16.
            if (dw != null)
            {
                if (dw.NumberOfChannels < 4)
                    this.menuItemDiv4.Enabled = false;
                if (dw.NumberOfChannels < 6)
                    this.menuItemDiv6.Enabled = false;
                if (dw.NumberOfChannels < 8)
                    this.menuItemDiv8.Enabled = false;
                if (dw.NumberOfChannels < 9)
                    this.menuItemDiv9.Enabled = false;
                if (dw.NumberOfChannels < 10)
                    this.menuItemDiv10.Enabled = false;
                if (dw.NumberOfChannels < 13)
                    this.menuItemDiv13.Enabled = false;
                if (dw.NumberOfChannels < 16)
                    this.menuItemDiv16.Enabled = false;
            }
            this.m_dw = dw;
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Not from the finalizer: there Mono's Form.Dispose takes the dialog from its
            // owner on the finalizer thread, which lays out the owner's controls and fails.
            if( disposing )
                base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.dm2 = new lordaTor.DivisionMonitor();
            this.ctxMenuDivision = new System.Windows.Forms.ContextMenu();
            this.menuClose = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuCurrentItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv1 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv4 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv6 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv8 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv9 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv10 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv13 = new System.Windows.Forms.MenuItem();
            this.menuItemDiv16 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            //
            // dm2
            //
            this.dm2.BackColor = System.Drawing.SystemColors.Control;
            this.dm2.ContextMenu = this.ctxMenuDivision;
            this.dm2.DisplayCHBorderColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dm2.DisplayCHColor = System.Drawing.Color.Red;
            this.dm2.DisplayRecordData = ((short)(0));
            this.dm2.DisplayRTBorderColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dm2.DisplayRTColor = System.Drawing.Color.Red;
            this.dm2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dm2.Location = new System.Drawing.Point(0, 0);
            this.dm2.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
            this.dm2.MonitorPlayRate = ((short)(0));
            this.dm2.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
            this.dm2.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
            this.dm2.MonitorVlossWorkState = ((System.Byte)(255));
            this.dm2.MonitorWorkState = lordaTor.ImgWorkStatus.None;
            this.dm2.Name = "dm2";
            this.dm2.SequencePlayTimeOut = 15000;
            this.dm2.SequencePlayUri = null;
            this.dm2.Size = new System.Drawing.Size(292, 273);
            this.dm2.TabIndex = 0;
            this.dm2.WebProxy = null;
            //
            // ctxMenuDivision
            //
            this.ctxMenuDivision.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                             this.menuClose,
                                                                                             this.menuItem2,
                                                                                             this.menuCurrentItem,
                                                                                             this.menuItem1,
                                                                                             this.menuItemDiv1,
                                                                                             this.menuItemDiv4,
                                                                                             this.menuItemDiv6,
                                                                                             this.menuItemDiv8,
                                                                                             this.menuItemDiv9,
                                                                                             this.menuItemDiv10,
                                                                                             this.menuItemDiv13,
                                                                                             this.menuItemDiv16});
            //
            // menuClose
            //
            this.menuClose.Index = 0;
            this.menuClose.Text = "Close";
            this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
            //
            // menuItem2
            //
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "-";
            //
            // menuCurrentItem
            //
            this.menuCurrentItem.Checked = true;
            this.menuCurrentItem.Index = 2;
            this.menuCurrentItem.Text = "Now";
            this.menuCurrentItem.Click += new System.EventHandler(this.menuCurrentItem_Click);
            //
            // menuItem1
            //
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            //
            // menuItemDiv1
            //
            this.menuItemDiv1.Index = 4;
            this.menuItemDiv1.Text = "1 division mode";
            this.menuItemDiv1.Click += new System.EventHandler(this.menuItemDiv1_Click);
            //
            // menuItemDiv4
            //
            this.menuItemDiv4.Index = 5;
            this.menuItemDiv4.Text = "4 division mode";
            this.menuItemDiv4.Click += new System.EventHandler(this.menuItemDiv4_Click);
            //
            // menuItemDiv6
            //
            this.menuItemDiv6.Index = 6;
            this.menuItemDiv6.Text = "6 division mode";
            this.menuItemDiv6.Click += new System.EventHandler(this.menuItemDiv6_Click);
            //
            // menuItemDiv8
            //
            this.menuItemDiv8.Index = 7;
            this.menuItemDiv8.Text = "8 division mode";
            this.menuItemDiv8.Click += new System.EventHandler(this.menuItemDiv8_Click);
            //
            // menuItemDiv9
            //
            this.menuItemDiv9.Index = 8;
            this.menuItemDiv9.Text = "9 division mode";
            this.menuItemDiv9.Click += new System.EventHandler(this.menuItemDiv9_Click);
            //
            // menuItemDiv10
            //
            this.menuItemDiv10.Index = 9;
            this.menuItemDiv10.Text = "10 division mode";
            this.menuItemDiv10.Click += new System.EventHandler(this.menuItemDiv10_Click);
            //
            // menuItemDiv13
            //
            this.menuItemDiv13.Index = 10;
            this.menuItemDiv13.Text = "13 division mode";
            this.menuItemDiv13.Click += new System.EventHandler(this.menuItemDiv13_Click);
            //
            // menuItemDiv16
            //
            this.menuItemDiv16.Index = 11;
            this.menuItemDiv16.Text = "16 division mode";
            this.menuItemDiv16.Click += new System.EventHandler(this.menuItemDiv16_Click);
            //
            // frmFullScreen
            //

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.dm2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmFullScreen";
            this.ShowInTaskbar = false;
            this.Text = "frmFullScreen";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmFullScreen_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shows one channel in a single pane and starts polling and alarm detection.
        /// maAllChannelsTitle must already be set by SetDataSource, because the title comes from
        /// index intRealChannelID - 1.
        /// </summary>
        public void Display(Uri uUri, int intChannelNo, int intRealChannelID)
        {
            dm2.DivisionMode = DivisionMode.Division1;

            if (uUri != null)
            {
                // The monitor's channel collection starts at index 1, so pane 1 is the only pane
                // in single-division mode.
                dm2.Channels[1].Uri = uUri;
                dm2.Channels[1].RealChannelID = intRealChannelID;
                dm2.Channels[1].ChannelTitle = maAllChannelsTitle[dm2.Channels[1].RealChannelID - 1];
                // Removing the handler before adding it keeps exactly one subscription, even when
                // the same pane is set up again by a later call.
                dm2.Channels[1].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                dm2.Channels[1].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                dm2.Channels[1].Run();
            }

            mDisplayType = InitDisplayType.SingleChannel;

            // Saved so the "current" menu item can rebuild this view later.
            miCurChannel = intChannelNo;
            muCurUri = uUri;
            miRealChannelID = intRealChannelID;

            this.StartAutoScanChannels();

            dm2.StartDetectAlarm();

        }

        /// <summary>
        /// Fills the panes in order from uaUri. Pane i gets uaUri[i-1] and aRealChannelID[i-1], so
        /// aRealChannelID must be at least as long as uaUri, and the layout needs at least that
        /// many panes.
        /// </summary>
        public void Display(DivisionMode dmd, Uri[] uaUri, int[] aRealChannelID)
        {
            dm2.DivisionMode = dmd;

            for (int intI = 1; intI <= uaUri.Length; intI++)
            {
                if (uaUri[intI - 1] != null)
                {
                    dm2.Channels[intI].Uri = uaUri[intI - 1];
                    dm2.Channels[intI].RealChannelID = aRealChannelID[intI - 1];
                    dm2.Channels[intI].ChannelTitle = maAllChannelsTitle[dm2.Channels[intI].RealChannelID - 1];
                    dm2.Channels[intI].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                }
                // Run is called for every pane in the range, including panes whose URI entry was
                // null and so were left unassigned.
                dm2.Channels[intI].Run();
            }

            mDisplayType = InitDisplayType.MultiChannels;

            mdCurDivisionMode = dmd;
            maCurUris = uaUri;
            maCurRealChannelID = aRealChannelID;

            this.StartAutoScanChannels();

            dm2.StartDetectAlarm();
        }

        /// <summary>
        /// Must be called before Display or any menu action, since those read the titles, URIs and
        /// layout table stored here.
        /// </summary>
        public void SetDataSource(Uri[] Uris, string[] AllChannelsTitle, DataView dvDIVISION_SET, string UserName, string Password)
        {
            maDefaultUris = Uris;
            this.maAllChannelsTitle = AllChannelsTitle;

            this.dvChannels = dvDIVISION_SET;
            this.strDefaultFilter = dvChannels.RowFilter;
            // Sorting by layout code and then screen position puts the rows of one layout in pane
            // order, so DisplayDivision can map row i to pane i.
            this.dvChannels.Sort = "DIVISION_CODE,SCREEN_ID";

            this.strUserName = UserName;
            this.strPassword = Password;
        }

        #region Menu Events
        private void menuClose_Click(object sender, EventArgs e)
        {
            this.CloseFullScreen();
        }
        /// <summary>
        /// The division handlers share one pattern. Clicking the checked item does nothing.
        /// Otherwise the clicked item becomes the only checked entry and the table is filtered to
        /// that layout's rows. DisplayDivision then loads the panes.
        /// </summary>
        private void menuItemDiv16_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division16;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                // Items are matched by their visible text, which InitializeString sets from
                // localized resources.
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            // Appending " and ..." assumes the saved filter holds a condition for the clause to
            // join to.
            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D16'";
            this.DisplayDivision();
        }
        private void menuItemDiv9_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division9;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D9'";
            this.DisplayDivision();
        }
        private void menuItemDiv13_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division13;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems) 
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D13'";
            this.DisplayDivision();
        }
        private void menuItemDiv10_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division10;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D10'";
            this.DisplayDivision();
        }
        private void menuItemDiv8_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division8;


            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D8'";
            this.DisplayDivision();
        }
        private void menuItemDiv6_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division6;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems) 
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D6'";
            this.DisplayDivision();
        }
        private void menuItemDiv4_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division4;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D4'";
            this.DisplayDivision();
        }
        private void menuItemDiv1_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;
            dm2.DivisionMode = DivisionMode.Division1;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            this.dvChannels.RowFilter = strDefaultFilter + " and DIVISION_CODE ='D1'";
            this.DisplayDivision();            
        }
        /// <summary>
        /// Returns to whatever view Display last set up. It stops every pane first and then
        /// rebuilds either the single channel or the saved multi-pane layout. The polling thread
        /// keeps running throughout.
        /// </summary>
        private void menuCurrentItem_Click(object sender, EventArgs e)
        {
            if (((MenuItem)sender).Checked) return;

            foreach (MenuItem mi in this.ctxMenuDivision.MenuItems)
            {
                if (mi.Text == ((MenuItem)sender).Text)
                    mi.Checked = true;
                else
                    mi.Checked = false;
            }

            dm2.AllStop();

            if (mDisplayType == InitDisplayType.SingleChannel)
            {
                dm2.DivisionMode = DivisionMode.Division1;
                dm2.Channels[1].Uri = muCurUri;
                dm2.Channels[1].RealChannelID = miRealChannelID;
                dm2.Channels[1].ChannelTitle = maAllChannelsTitle[dm2.Channels[1].RealChannelID - 1];
                dm2.Channels[1].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                dm2.Channels[1].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                dm2.Channels[1].Run();
            }
            else
            {
                dm2.DivisionMode = mdCurDivisionMode;

                for (int intI = 1; intI <= maCurUris.Length; intI++)
                {
                    int intTempID = maCurRealChannelID[intI - 1];

                    // In the multi-pane branch a real channel ID of 0 marks an empty pane, which
                    // is skipped without being run.
                    if (intTempID == 0) continue;

                    dm2.Channels[intI].Uri = maCurUris[intI - 1];
                    dm2.Channels[intI].RealChannelID = intTempID;
                    dm2.Channels[intI].ChannelTitle = maAllChannelsTitle[dm2.Channels[intI].RealChannelID - 1];
                    dm2.Channels[intI].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].Run();
                }
            }

            dm2.StartDetectAlarm();
        }
        #endregion

        /// <summary>
        /// Loads the panes from the filtered layout rows. Row i (1-based) fills pane i with the
        /// channel named in its CHANNEL_ID column. For example, rows with IDs 3, 0, 5 put channel 3
        /// in pane 1, leave pane 2 alone and put channel 5 in pane 3. It returns without doing
        /// anything when no default URIs were supplied.
        /// </summary>
        private void DisplayDivision()
        {
            if (maDefaultUris == null) return;
            if (maDefaultUris.Length == 0) return;

            if (dvChannels.Count > 0)
            {
                for (int intI = 1; intI <= dvChannels.Count; intI++)
                {
                    int intSel = (int)dvChannels[intI - 1]["CHANNEL_ID"];
                    // Zero means the layout leaves this pane empty, and a channel with no default
                    // URI is skipped as well.
                    if (intSel == 0) continue;
                    if (maDefaultUris[intSel - 1] == null) continue;

                    dm2.Channels[intI].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].Uri = maDefaultUris[intSel - 1];
                    dm2.Channels[intI].RealChannelID = intSel;
                    dm2.Channels[intI].ChannelTitle = maAllChannelsTitle[intSel - 1];
                    dm2.Channels[intI].Run();
                }
            }
            else
            {
                // No rows for this layout: pane i simply shows channel i. This needs maDefaultUris
                // and maAllChannelsTitle to have at least as many entries as the monitor has
                // panes.
                for (int intI = 1; intI <= dm2.Channels.Count; intI++)
                {
                    if (maDefaultUris[intI - 1] == null) continue;

                    dm2.Channels[intI].ScreenControl.DoubleClick -= new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].ScreenControl.DoubleClick += new EventHandler(this.ScreenControl_DoubleClick);
                    dm2.Channels[intI].Uri = maDefaultUris[intI - 1];
                    dm2.Channels[intI].RealChannelID = intI;
                    dm2.Channels[intI].ChannelTitle = maAllChannelsTitle[intI - 1];
                    dm2.Channels[intI].Run();
                }
            }            

            dm2.StartDetectAlarm();            
        }

        /// <summary>
        /// Runs on the UI thread when a status poll fails. It tries to log in with the stored
        /// credentials up to three times and stops at the first success. If all three attempts
        /// fail, it closes the form, and CloseFullScreen resets the cursor.
        /// </summary>
        private void TryLogin()
        {
            this.Cursor = Cursors.WaitCursor;
            bool bSuccess = false;
            for (int i = 1; i <= 3; i++)
            {
                if (this.m_dw.DoLogin(strUserName, strPassword))
                {
                    bSuccess = true;
                    break;
                }
            }
            if (!bSuccess)
            {
                CloseFullScreen();
                return;
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The polling thread is stopped before the panes, so it cannot run or pause a pane after
        /// AllStop.
        /// </summary>
        private void CloseFullScreen()
        {
            this.Cursor = Cursors.WaitCursor;

            this.EndAutoScanChannels();

            dm2.AllStop();

            this.Close();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Any earlier polling thread is ended first, so a second call to Display never leaves two
        /// pollers running. The thread is a background thread, so it will not keep the process
        /// alive at exit.
        /// </summary>
        private void StartAutoScanChannels()
        {
            EndAutoScanChannels();

            tAutoScanChannels = new Thread(new ThreadStart(AutoScanChannelsThread));
            tAutoScanChannels.IsBackground = true;
            tAutoScanChannels.Name = "AutoScanChannelsThread(Full Screen)";
            tAutoScanChannels.Priority = ThreadPriority.Normal;
            tAutoScanChannels.Start();
        }

        /// <summary>
        /// Interrupt wakes the thread out of Sleep with ThreadInterruptedException, and Join then
        /// waits for it to leave its loop.
        /// </summary>
        private void EndAutoScanChannels()
        {
            if (tAutoScanChannels != null)
            {
                if (tAutoScanChannels.IsAlive)
                {
                    tAutoScanChannels.Interrupt();
                    tAutoScanChannels.Join();
                }
            }
        }

        /// <summary>
        /// Loops until interrupted. Each pass sleeps, asks the device for channel states, and then
        /// hands control to the UI thread. A failed query goes to TryLogin and a successful one to
        /// RefreshLiveUI. Invoke blocks this thread until the UI work finishes, so at most one
        /// update is pending at a time.
        /// </summary>
        private void AutoScanChannelsThread()
        {
            string Err;
            UpdateUIInvoker ui = null;
            object[] o = null;
            try
            {
                while (true)
                {
                    System.Threading.Thread.Sleep(intInterval * 1000);
                    bool bSuccess = m_dw.GetChannelsState(out Err);
                    if (!bSuccess)
                    {
                        MethodInvoker mi = new MethodInvoker(this.TryLogin);
                        this.Invoke(mi);
                    }
                    else
                    {
                        o = new object[] { bSuccess };

                        ui = new UpdateUIInvoker(RefreshLiveUI);
                        this.Invoke(ui, o);
                    }
                }
            }
            catch (ThreadInterruptedException)
            {

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the device's channel states to the panes. ChannelsState is indexed from 0 and
        /// RealChannelID from 1, hence i + 1. Every pane showing that channel is affected, because
        /// one channel can appear in several panes. For example, if ChannelsState[2] is false, each
        /// pane whose real channel ID is 3 is paused.
        /// </summary>
        private void RefreshLiveUI(bool bSuccess)
        {
            try
            {
                if (bSuccess)
                {
                    for (int i = 0; i < m_dw.NumberOfChannels; i++)
                    {
                        if (m_dw.ChannelsState[i])
                        {
                            for (int j = 1; j <= dm2.Channels.Count; j++)
                            {
                                if (dm2.Channels[j].RealChannelID == i + 1)
                                {
                                    dm2.Channels[j].Run();
                                }
                            }
                        }
                        else
                        {
                            for (int j = 1; j <= dm2.Channels.Count; j++)
                            {
                                if (dm2.Channels[j].RealChannelID == i + 1)
                                {
                                    dm2.Channels[j].Pause();
                                }
                            }
                        }
                    }
                }
                else
                {
                    dm2.AllPause();
                }
                    
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The owner must be a frmMain, because its mode combo box decides multi-play: index 0
        /// turns it on. The owner must be set before the form loads, or the cast fails.
        /// </summary>
        private void frmFullScreen_Load(object sender, EventArgs e)
        {
            string brandPath = Application.StartupPath + "\\Brand\\";

            dm2.AllStop();

            frmMain f = (frmMain)this.Owner;
            dm2.SupportMultiPlay = this.m_dw.SupportMultiPlay;
            dm2.UseMultiPlay = f.cmbMode.SelectedIndex == 0;
            dm2.AllRun();
            // The optional brand image is read from a Brand folder beside the executable.
            // Image.FromFile keeps the file open for as long as the image is alive.
            if (System.IO.File.Exists(brandPath + "ChannelBrand.jpg"))
            {
                Image brandImage = Image.FromFile(brandPath + "ChannelBrand.jpg");
                dm2.ChannelBrandImage = brandImage;
            }            
        }

        /// <summary>
        /// A double-click on any pane leaves full screen. It is hooked up whenever a pane is given
        /// a channel.
        /// </summary>
        private void ScreenControl_DoubleClick(object sender, EventArgs e)
        {
            this.CloseFullScreen();
        }

        /// <summary>
        /// Loads the menu texts for the current thread's culture from the "VALDATO.Viewer"
        /// resources and overwrites the designer defaults. The Ui fields keep those strings after
        /// loading.
        /// </summary>
        private void InitializeString()
        {
            rm = new ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
            ci = Thread.CurrentThread.CurrentCulture;

            Ui1 = rm.GetString("frmFullScreenUi1", ci);
            menuClose.Text = Ui1;

            Ui2 = rm.GetString("frmFullScreenUi2", ci);
            menuCurrentItem.Text = Ui2;

            Ui3 = rm.GetString("frmFullScreenUi3", ci);
            menuItemDiv1.Text = Ui3;

            Ui4 = rm.GetString("frmFullScreenUi4", ci);
            menuItemDiv4.Text = Ui4;

            Ui5 = rm.GetString("frmFullScreenUi5", ci);
            menuItemDiv6.Text = Ui5;

            Ui6 = rm.GetString("frmFullScreenUi6", ci);
            menuItemDiv8.Text = Ui6;

            Ui7 = rm.GetString("frmFullScreenUi7", ci);
            menuItemDiv9.Text = Ui7;

            Ui8 = rm.GetString("frmFullScreenUi8", ci);
            menuItemDiv10.Text = Ui8;

            Ui9 = rm.GetString("frmFullScreenUi9", ci);
            menuItemDiv13.Text = Ui9;

            Ui10 = rm.GetString("frmFullScreenUi10", ci);
            menuItemDiv16.Text = Ui10;
        }
    }
    }
