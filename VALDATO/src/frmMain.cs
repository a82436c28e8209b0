/*
 * Builds the main window's controls (device panels, video, settings and web tabs, status bar,
 * timers) and wires their event handlers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using lordaTor;

namespace VALDATO
{
	public partial class frmMain : System.Windows.Forms.Form
	{
        #region -InitializeComponent-
        /// <summary>
        /// Layout stays suspended on every container until all properties are set, so docking is
        /// computed once at the end.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
            this.popupMessageHandler = new PopupMessageHandler(this.components);
            this.imglICON = new System.Windows.Forms.ImageList(this.components);
            this.pnlDevice1 = new System.Windows.Forms.Panel();
            this.butAddNewDvr = new System.Windows.Forms.Button();
            this.lblC1 = new System.Windows.Forms.Label();
            this.butRefresh = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.stsBarPanelDesc = new System.Windows.Forms.StatusBarPanel();
            this.stsBarPanelOther = new System.Windows.Forms.StatusBarPanel();
            this.stsBarPanelMainState = new System.Windows.Forms.StatusBarPanel();
            this.stsBarPanelDetailState = new System.Windows.Forms.StatusBarPanel();
            this.stsBarPanelRec = new System.Windows.Forms.StatusBarPanel();
            this.stsBarPanelFrameRate = new System.Windows.Forms.StatusBarPanel();
            this.tabWork = new System.Windows.Forms.TabControl();
            this.tabWPage1 = new System.Windows.Forms.TabPage();
            this.dm2 = new lordaTor.DivisionMonitor();
            this.dm1 = new lordaTor.DivisionMonitor();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblRecState = new System.Windows.Forms.Label();
            this.lblWorkState = new System.Windows.Forms.Label();
            this.picDiskErrorState = new System.Windows.Forms.PictureBox();
            this.picDiskFullState = new System.Windows.Forms.PictureBox();
            this.picAlarmState = new System.Windows.Forms.PictureBox();
            this.lblPlayRate = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lblconnectmode = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tbMain = new System.Windows.Forms.ToolBar();
            this.tbtmPlay = new System.Windows.Forms.ToolBarButton();
            this.tbtmPause = new System.Windows.Forms.ToolBarButton();
            this.tbtmStop = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.tbtmRecord = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator2 = new System.Windows.Forms.ToolBarButton();
            this.tbtmPrevious = new System.Windows.Forms.ToolBarButton();
            this.tbtmReward = new System.Windows.Forms.ToolBarButton();
            this.tbtmForward = new System.Windows.Forms.ToolBarButton();
            this.tbtmNext = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator3 = new System.Windows.Forms.ToolBarButton();
            this.tbtmShrink = new System.Windows.Forms.ToolBarButton();
            this.tbtmFullScreen = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator4 = new System.Windows.Forms.ToolBarButton();
            this.tbtmReconfigure = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision1 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision4 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision6 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision8 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision9 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision10 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision13 = new System.Windows.Forms.ToolBarButton();
            this.tbtmDivision16 = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator5 = new System.Windows.Forms.ToolBarButton();
            this.tbtmPTZ = new System.Windows.Forms.ToolBarButton();
            this.tbtmBackup = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbtmSeparator6 = new System.Windows.Forms.ToolBarButton();
            this.tbtmHelp = new System.Windows.Forms.ToolBarButton();
            this.tbtmWebSite = new System.Windows.Forms.ToolBarButton();
            this.imglTools = new System.Windows.Forms.ImageList(this.components);
            this.tabWPage3 = new System.Windows.Forms.TabPage();
            this.gbUsers = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.gbEditUser = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtUSER_PWD = new System.Windows.Forms.TextBox();
            this.txtUSER_ID = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnCancelEditUser = new System.Windows.Forms.Button();
            this.btnSaveUser = new System.Windows.Forms.Button();
            this.btnDelUser = new System.Windows.Forms.Button();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.numADInterval = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.numWDInterval = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.rdoAlarmBuzzerOff = new System.Windows.Forms.RadioButton();
            this.rdoAlarmBuzzerOn = new System.Windows.Forms.RadioButton();
            this.cboDisplayMode3 = new System.Windows.Forms.ComboBox();
            this.lblDM3 = new System.Windows.Forms.Label();
            this.picDemo2 = new System.Windows.Forms.PictureBox();
            this.lblBorderColor2 = new System.Windows.Forms.Label();
            this.butBorderColor2 = new System.Windows.Forms.Button();
            this.lblFillColor2 = new System.Windows.Forms.Label();
            this.butFillColor2 = new System.Windows.Forms.Button();
            this.lblBC2 = new System.Windows.Forms.Label();
            this.lblFC2 = new System.Windows.Forms.Label();
            this.cboDisplayMode2 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lblDM2 = new System.Windows.Forms.Label();
            this.picDemo1 = new System.Windows.Forms.PictureBox();
            this.lblBorderColor = new System.Windows.Forms.Label();
            this.butBorderColor = new System.Windows.Forms.Button();
            this.lblFillColor = new System.Windows.Forms.Label();
            this.butFillColor = new System.Windows.Forms.Button();
            this.lblBC1 = new System.Windows.Forms.Label();
            this.lblFC1 = new System.Windows.Forms.Label();
            this.cboDisplayMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDM1 = new System.Windows.Forms.Label();
            this.pnlInfo3 = new System.Windows.Forms.Panel();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.tabWPage2 = new System.Windows.Forms.TabPage();
            this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
            this.pnlInfo2 = new System.Windows.Forms.Panel();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.ctxDm2Channel = new System.Windows.Forms.ContextMenu();
            this.miCapture2 = new System.Windows.Forms.MenuItem();
            this.ctxADevice = new System.Windows.Forms.ContextMenu();
            this.miAddDVR = new System.Windows.Forms.MenuItem();
            this.miDelDVRRec = new System.Windows.Forms.MenuItem();
            this.ctxChannel = new System.Windows.Forms.ContextMenu();
            this.miClose = new System.Windows.Forms.MenuItem();
            this.miFull = new System.Windows.Forms.MenuItem();
            this.miCapture = new System.Windows.Forms.MenuItem();
            this.tvStorage = new System.Windows.Forms.TreeView();
            this.ctxWDevice = new System.Windows.Forms.ContextMenu();
            this.miReconfigure = new System.Windows.Forms.MenuItem();
            this.miAddNewDVR = new System.Windows.Forms.MenuItem();
            this.miLoginDVR = new System.Windows.Forms.MenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnFilter = new System.Windows.Forms.Button();
            this.btnResearch = new System.Windows.Forms.Button();
            this.tabDevices = new System.Windows.Forms.TabControl();
            this.tbDevices = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.pnlAvailable = new System.Windows.Forms.Panel();
            this.tbdeviceandptz = new System.Windows.Forms.TabControl();
            this.tbDevice = new System.Windows.Forms.TabPage();
            this.lvAvDevices = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.pnlDevice2 = new System.Windows.Forms.Panel();
            this.lblC2 = new System.Windows.Forms.Label();
            this.tbPTZControl = new System.Windows.Forms.TabPage();
            this.PtzControlPanel = new PtzControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.timerFrameRate = new System.Windows.Forms.Timer(this.components);
            this.timerUDPScan = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.pnlDevice1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelDesc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelMainState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelDetailState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelRec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelFrameRate)).BeginInit();
            this.tabWork.SuspendLayout();
            this.tabWPage1.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabWPage3.SuspendLayout();
            this.gbUsers.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbEditUser.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.dataGrid1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.numADInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.numWDInterval)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnlInfo3.SuspendLayout();
            this.tabWPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.axWebBrowser1)).BeginInit();
            this.pnlInfo2.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.tbDevices.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlAvailable.SuspendLayout();
            this.tbdeviceandptz.SuspendLayout();
            this.tbDevice.SuspendLayout();
            this.pnlDevice2.SuspendLayout();
            this.tbPTZControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // imglICON
            // 
            this.imglICON.ImageSize = new System.Drawing.Size(16, 16);
            this.imglICON.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imglICON.ImageStream")));
            this.imglICON.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlDevice1
            // 
            this.pnlDevice1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDevice1.Controls.Add(this.butAddNewDvr);
            this.pnlDevice1.Controls.Add(this.lblC1);
            this.pnlDevice1.Controls.Add(this.butRefresh);
            this.pnlDevice1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDevice1.Location = new System.Drawing.Point(0, 0);
            this.pnlDevice1.Name = "pnlDevice1";
            this.pnlDevice1.Size = new System.Drawing.Size(197, 21);
            this.pnlDevice1.TabIndex = 5;
            this.pnlDevice1.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDevice1_Paint);
            // 
            // butAddNewDvr
            // 
            this.butAddNewDvr.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butAddNewDvr.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butAddNewDvr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butAddNewDvr.ImageIndex = 16;
            this.butAddNewDvr.ImageList = this.imglICON;
            this.butAddNewDvr.Location = new System.Drawing.Point(151, 1);
            this.butAddNewDvr.Name = "butAddNewDvr";
            this.butAddNewDvr.Size = new System.Drawing.Size(20, 17);
            this.butAddNewDvr.TabIndex = 19;
            this.toolTip1.SetToolTip(this.butAddNewDvr, "Specify a EDVR");
            this.butAddNewDvr.Click += new System.EventHandler(this.butAddNewDvr_Click);
            // 
            // lblC1
            // 
            this.lblC1.AutoSize = true;
            this.lblC1.BackColor = System.Drawing.Color.Transparent;
            this.lblC1.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblC1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (136)));
            this.lblC1.ForeColor = System.Drawing.Color.White;
            this.lblC1.Location = new System.Drawing.Point(0, 0);
            this.lblC1.Name = "lblC1";
            this.lblC1.Size = new System.Drawing.Size(97, 17);
            this.lblC1.TabIndex = 0;
            this.lblC1.Text = "Working Device";
            this.lblC1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // butRefresh
            // 
            this.butRefresh.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butRefresh.ImageIndex = 0;
            this.butRefresh.ImageList = this.imglICON;
            this.butRefresh.Location = new System.Drawing.Point(174, 1);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(20, 17);
            this.butRefresh.TabIndex = 18;
            this.toolTip1.SetToolTip(this.butRefresh, "Refresh working device");
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 481);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.stsBarPanelDesc,
            this.stsBarPanelOther,
            this.stsBarPanelMainState,
            this.stsBarPanelDetailState,
            this.stsBarPanelRec,
            this.stsBarPanelFrameRate});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(976, 19);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 3;
            // 
            // stsBarPanelDesc
            // 
            this.stsBarPanelDesc.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.stsBarPanelDesc.Icon = ((System.Drawing.Icon) (resources.GetObject("stsBarPanelDesc.Icon")));
            this.stsBarPanelDesc.Width = 466;
            // 
            // stsBarPanelOther
            // 
            this.stsBarPanelOther.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.stsBarPanelOther.Icon = ((System.Drawing.Icon) (resources.GetObject("stsBarPanelOther.Icon")));
            this.stsBarPanelOther.MinWidth = 250;
            this.stsBarPanelOther.Width = 250;
            // 
            // stsBarPanelMainState
            // 
            this.stsBarPanelMainState.MinWidth = 50;
            this.stsBarPanelMainState.Width = 80;
            // 
            // stsBarPanelDetailState
            // 
            this.stsBarPanelDetailState.MinWidth = 50;
            this.stsBarPanelDetailState.Width = 80;
            // 
            // stsBarPanelRec
            // 
            this.stsBarPanelRec.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.stsBarPanelRec.MinWidth = 50;
            this.stsBarPanelRec.Width = 50;
            // 
            // stsBarPanelFrameRate
            // 
            this.stsBarPanelFrameRate.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.stsBarPanelFrameRate.MinWidth = 50;
            this.stsBarPanelFrameRate.Width = 50;
            // 
            // tabWork
            // 
            this.tabWork.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabWork.Controls.Add(this.tabWPage1);
            this.tabWork.Controls.Add(this.tabWPage3);
            this.tabWork.Controls.Add(this.tabWPage2);
            this.tabWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWork.HotTrack = true;
            this.tabWork.ImageList = this.imglICON;
            this.tabWork.Location = new System.Drawing.Point(0, 0);
            this.tabWork.Multiline = true;
            this.tabWork.Name = "tabWork";
            this.tabWork.SelectedIndex = 0;
            this.tabWork.Size = new System.Drawing.Size(749, 481);
            this.tabWork.TabIndex = 4;
            this.tabWork.SelectedIndexChanged += new System.EventHandler(this.tabWork_SelectedIndexChanged);
            // 
            // tabWPage1
            // 
            this.tabWPage1.AutoScroll = true;
            this.tabWPage1.BackColor = System.Drawing.Color.Silver;
            this.tabWPage1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabWPage1.Controls.Add(this.dm2);
            this.tabWPage1.Controls.Add(this.dm1);
            this.tabWPage1.Controls.Add(this.pnlInfo);
            this.tabWPage1.Controls.Add(this.panel2);
            this.tabWPage1.ImageIndex = 1;
            this.tabWPage1.Location = new System.Drawing.Point(4, 4);
            this.tabWPage1.Name = "tabWPage1";
            this.tabWPage1.Size = new System.Drawing.Size(741, 454);
            this.tabWPage1.TabIndex = 0;
            this.tabWPage1.Text = "Video Panel";
            // 
            // dm2
            // 
            this.dm2.BackColor = System.Drawing.SystemColors.Control;
            this.dm2.ChannelMouseFocus = false;
            this.dm2.ChannelsBorderColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (192)), ((System.Byte) (0)));
            this.dm2.ChannelsBorderWidth = 3;
            this.dm2.ChannelsSizeMode = ImageSizeMode.StretchImage;
            this.dm2.Cursor = System.Windows.Forms.Cursors.NoMoveHoriz;
            this.dm2.DisplayCHBorderColor = System.Drawing.Color.FromArgb(((System.Byte) (255)), ((System.Byte) (255)), ((System.Byte) (255)));
            this.dm2.DisplayCHColor = System.Drawing.Color.Red;
            this.dm2.DisplayRecordData = 0;
            this.dm2.DisplayRTBorderColor = System.Drawing.Color.FromArgb(((System.Byte) (255)), ((System.Byte) (255)), ((System.Byte) (255)));
            this.dm2.DisplayRTColor = System.Drawing.Color.Red;
            this.dm2.DivisionMode = DivisionMode.Division1;
            this.dm2.Location = new System.Drawing.Point(296, 49);
            this.dm2.MonitorDiskErrorWorkState = ImgDiskErrorState.NoDiskError;
            this.dm2.MonitorDiskFullWorkState = ImgDiskFullState.NoDiskFull;
            this.dm2.MonitorMotionAlarmWorkState = ImgMotionAlarmState.NoMotion;
            this.dm2.MonitorPlayRate = 0;
            this.dm2.MonitorRecWorkState = ImgRecordState.NoRecord;
            this.dm2.MonitorSensorAlarmWorkState = ImgSensorAlarmState.NoSensorAlarm;
            this.dm2.MonitorVlossWorkState = ((System.Byte) (255));
            this.dm2.MonitorWorkState = ImgWorkStatus.None;
            this.dm2.Name = "dm2";
            this.dm2.SequencePlayTimeOut = 15000;
            this.dm2.SequencePlayUri = null;
            this.dm2.Size = new System.Drawing.Size(150, 130);
            this.dm2.TabIndex = 4;
            this.dm2.WebProxy = null;
            // 
            // dm1
            // 
            this.dm1.BackColor = System.Drawing.SystemColors.Control;
            this.dm1.DisplayCHBorderColor = System.Drawing.Color.FromArgb(((System.Byte) (255)), ((System.Byte) (255)), ((System.Byte) (255)));
            this.dm1.DisplayCHColor = System.Drawing.Color.Red;
            this.dm1.DisplayRecordData = 0;
            this.dm1.DisplayRTBorderColor = System.Drawing.Color.FromArgb(((System.Byte) (255)), ((System.Byte) (255)), ((System.Byte) (255)));
            this.dm1.DisplayRTColor = System.Drawing.Color.Red;
            this.dm1.Location = new System.Drawing.Point(32, 76);
            this.dm1.MonitorDiskErrorWorkState = ImgDiskErrorState.NoDiskError;
            this.dm1.MonitorDiskFullWorkState = ImgDiskFullState.NoDiskFull;
            this.dm1.MonitorMotionAlarmWorkState = ImgMotionAlarmState.NoMotion;
            this.dm1.MonitorPlayRate = 0;
            this.dm1.MonitorRecWorkState = ImgRecordState.NoRecord;
            this.dm1.MonitorSensorAlarmWorkState = ImgSensorAlarmState.NoSensorAlarm;
            this.dm1.MonitorVlossWorkState = ((System.Byte) (255));
            this.dm1.MonitorWorkState = ImgWorkStatus.None;
            this.dm1.Name = "dm1";
            this.dm1.SequencePlayTimeOut = 15000;
            this.dm1.SequencePlayUri = null;
            this.dm1.Size = new System.Drawing.Size(184, 139);
            this.dm1.TabIndex = 3;
            this.dm1.UseMultiPlay = false;
            this.dm1.WebProxy = null;
            // 
            // pnlInfo
            // 
            this.pnlInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInfo.Controls.Add(this.lblRecState);
            this.pnlInfo.Controls.Add(this.lblWorkState);
            this.pnlInfo.Controls.Add(this.picDiskErrorState);
            this.pnlInfo.Controls.Add(this.picDiskFullState);
            this.pnlInfo.Controls.Add(this.picAlarmState);
            this.pnlInfo.Controls.Add(this.lblPlayRate);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(737, 17);
            this.pnlInfo.TabIndex = 2;
            this.pnlInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            // 
            // lblRecState
            // 
            this.lblRecState.BackColor = System.Drawing.Color.Transparent;
            this.lblRecState.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblRecState.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblRecState.ForeColor = System.Drawing.Color.White;
            this.lblRecState.Location = new System.Drawing.Point(559, 0);
            this.lblRecState.Name = "lblRecState";
            this.lblRecState.Size = new System.Drawing.Size(176, 15);
            this.lblRecState.TabIndex = 12;
            this.lblRecState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblWorkState
            // 
            this.lblWorkState.BackColor = System.Drawing.Color.Transparent;
            this.lblWorkState.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblWorkState.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblWorkState.ForeColor = System.Drawing.Color.White;
            this.lblWorkState.Location = new System.Drawing.Point(0, 0);
            this.lblWorkState.Name = "lblWorkState";
            this.lblWorkState.Size = new System.Drawing.Size(160, 15);
            this.lblWorkState.TabIndex = 11;
            this.lblWorkState.Text = "Recorded Video Mode";
            this.lblWorkState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picDiskErrorState
            // 
            this.picDiskErrorState.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picDiskErrorState.BackColor = System.Drawing.Color.White;
            this.picDiskErrorState.Location = new System.Drawing.Point(393, 0);
            this.picDiskErrorState.Name = "picDiskErrorState";
            this.picDiskErrorState.Size = new System.Drawing.Size(50, 16);
            this.picDiskErrorState.TabIndex = 10;
            this.picDiskErrorState.TabStop = false;
            this.picDiskErrorState.Visible = false;
            // 
            // picDiskFullState
            // 
            this.picDiskFullState.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picDiskFullState.BackColor = System.Drawing.Color.White;
            this.picDiskFullState.Location = new System.Drawing.Point(441, 0);
            this.picDiskFullState.Name = "picDiskFullState";
            this.picDiskFullState.Size = new System.Drawing.Size(55, 16);
            this.picDiskFullState.TabIndex = 9;
            this.picDiskFullState.TabStop = false;
            this.picDiskFullState.Visible = false;
            // 
            // picAlarmState
            // 
            this.picAlarmState.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAlarmState.BackColor = System.Drawing.Color.Transparent;
            this.picAlarmState.Location = new System.Drawing.Point(497, 0);
            this.picAlarmState.Name = "picAlarmState";
            this.picAlarmState.Size = new System.Drawing.Size(56, 16);
            this.picAlarmState.TabIndex = 8;
            this.picAlarmState.TabStop = false;
            this.picAlarmState.Visible = false;
            // 
            // lblPlayRate
            // 
            this.lblPlayRate.BackColor = System.Drawing.Color.Transparent;
            this.lblPlayRate.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblPlayRate.ForeColor = System.Drawing.Color.White;
            this.lblPlayRate.Location = new System.Drawing.Point(160, -2);
            this.lblPlayRate.Name = "lblPlayRate";
            this.lblPlayRate.Size = new System.Drawing.Size(100, 19);
            this.lblPlayRate.TabIndex = 6;
            this.lblPlayRate.Text = "Rate";
            this.lblPlayRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 418);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(737, 32);
            this.panel2.TabIndex = 6;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel6.Controls.Add(this.lblconnectmode);
            this.panel6.Controls.Add(this.cmbMode);
            this.panel6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.panel6.Location = new System.Drawing.Point(576, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(160, 28);
            this.panel6.TabIndex = 1;
            // 
            // lblconnectmode
            // 
            this.lblconnectmode.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lblconnectmode.AutoSize = true;
            this.lblconnectmode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblconnectmode.Location = new System.Drawing.Point(14, 6);
            this.lblconnectmode.Name = "lblconnectmode";
            this.lblconnectmode.Size = new System.Drawing.Size(60, 17);
            this.lblconnectmode.TabIndex = 1;
            this.lblconnectmode.Text = "Connection";
            this.lblconnectmode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbMode
            // 
            this.cmbMode.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.cmbMode.Items.AddRange(new object[] {
            "LAN",
            "Internet"});
            this.cmbMode.Location = new System.Drawing.Point(80, 3);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new System.Drawing.Size(72, 21);
            this.cmbMode.TabIndex = 0;
            this.cmbMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.Controls.Add(this.tbMain);
            this.panel5.Location = new System.Drawing.Point(0, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(572, 26);
            this.panel5.TabIndex = 0;
            // 
            // tbMain
            // 
            this.tbMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbtmPlay,
            this.tbtmPause,
            this.tbtmStop,
            this.tbtmSeparator1,
            this.tbtmRecord,
            this.tbtmSeparator2,
            this.tbtmPrevious,
            this.tbtmReward,
            this.tbtmForward,
            this.tbtmNext,
            this.tbtmSeparator3,
            this.tbtmShrink,
            this.tbtmFullScreen,
            this.tbtmSeparator4,
            this.tbtmReconfigure,
            this.tbtmDivision1,
            this.tbtmDivision4,
            this.tbtmDivision6,
            this.tbtmDivision8,
            this.tbtmDivision9,
            this.tbtmDivision10,
            this.tbtmDivision13,
            this.tbtmDivision16,
            this.tbtmSeparator5,
            this.tbtmPTZ,
            this.tbtmBackup,
            this.toolBarButton1,
            this.tbtmSeparator6,
            this.tbtmHelp,
            this.tbtmWebSite});
            this.tbMain.ButtonSize = new System.Drawing.Size(24, 24);
            this.tbMain.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tbMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbMain.DropDownArrows = true;
            this.tbMain.ImageList = this.imglTools;
            this.tbMain.Location = new System.Drawing.Point(0, -3);
            this.tbMain.Name = "tbMain";
            this.tbMain.ShowToolTips = true;
            this.tbMain.Size = new System.Drawing.Size(572, 29);
            this.tbMain.TabIndex = 5;
            this.tbMain.Wrappable = false;
            this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
            // 
            // tbtmPlay
            // 
            this.tbtmPlay.ImageIndex = 0;
            this.tbtmPlay.Tag = "Play";
            this.tbtmPlay.ToolTipText = "Play";
            // 
            // tbtmPause
            // 
            this.tbtmPause.ImageIndex = 2;
            this.tbtmPause.Tag = "Pause";
            this.tbtmPause.ToolTipText = "Pause";
            // 
            // tbtmStop
            // 
            this.tbtmStop.ImageIndex = 3;
            this.tbtmStop.Tag = "Stop";
            this.tbtmStop.ToolTipText = "Stop Playing";
            // 
            // tbtmSeparator1
            // 
            this.tbtmSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator1.Tag = "Separator1";
            // 
            // tbtmRecord
            // 
            this.tbtmRecord.ImageIndex = 4;
            this.tbtmRecord.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbtmRecord.Tag = "Record";
            this.tbtmRecord.ToolTipText = "Record";
            // 
            // tbtmSeparator2
            // 
            this.tbtmSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator2.Tag = "Separator2";
            // 
            // tbtmPrevious
            // 
            this.tbtmPrevious.Enabled = false;
            this.tbtmPrevious.ImageIndex = 9;
            this.tbtmPrevious.Tag = "Previous";
            this.tbtmPrevious.ToolTipText = "Previous Record Entry";
            this.tbtmPrevious.Visible = false;
            // 
            // tbtmReward
            // 
            this.tbtmReward.ImageIndex = 5;
            this.tbtmReward.Tag = "Reward";
            // 
            // tbtmForward
            // 
            this.tbtmForward.ImageIndex = 6;
            this.tbtmForward.Tag = "Forward";
            // 
            // tbtmNext
            // 
            this.tbtmNext.Enabled = false;
            this.tbtmNext.ImageIndex = 10;
            this.tbtmNext.Tag = "Next";
            this.tbtmNext.ToolTipText = "Next Record Entry";
            this.tbtmNext.Visible = false;
            // 
            // tbtmSeparator3
            // 
            this.tbtmSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator3.Tag = "Separator3";
            // 
            // tbtmShrink
            // 
            this.tbtmShrink.ImageIndex = 12;
            this.tbtmShrink.Tag = "Shrink";
            // 
            // tbtmFullScreen
            // 
            this.tbtmFullScreen.ImageIndex = 11;
            this.tbtmFullScreen.Tag = "FullScreen";
            this.tbtmFullScreen.ToolTipText = "Full Screen";
            // 
            // tbtmSeparator4
            // 
            this.tbtmSeparator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator4.Tag = "Separator4";
            // 
            // tbtmReconfigure
            // 
            this.tbtmReconfigure.ImageIndex = 22;
            this.tbtmReconfigure.Tag = "Reconfigure";
            this.tbtmReconfigure.ToolTipText = "View channels sequentially in any selected mode";
            // 
            // tbtmDivision1
            // 
            this.tbtmDivision1.ImageIndex = 14;
            this.tbtmDivision1.Tag = "Division1";
            this.tbtmDivision1.ToolTipText = "1 division";
            // 
            // tbtmDivision4
            // 
            this.tbtmDivision4.ImageIndex = 15;
            this.tbtmDivision4.Tag = "Division4";
            this.tbtmDivision4.ToolTipText = "4 division";
            // 
            // tbtmDivision6
            // 
            this.tbtmDivision6.ImageIndex = 18;
            this.tbtmDivision6.Tag = "Division6";
            this.tbtmDivision6.ToolTipText = "6 division";
            // 
            // tbtmDivision8
            // 
            this.tbtmDivision8.ImageIndex = 19;
            this.tbtmDivision8.Tag = "Division8";
            this.tbtmDivision8.ToolTipText = "8 division";
            // 
            // tbtmDivision9
            // 
            this.tbtmDivision9.ImageIndex = 16;
            this.tbtmDivision9.Tag = "Division9";
            this.tbtmDivision9.ToolTipText = "9 division";
            // 
            // tbtmDivision10
            // 
            this.tbtmDivision10.ImageIndex = 20;
            this.tbtmDivision10.Tag = "Division10";
            this.tbtmDivision10.ToolTipText = "10 division";
            // 
            // tbtmDivision13
            // 
            this.tbtmDivision13.ImageIndex = 21;
            this.tbtmDivision13.Tag = "Division13";
            this.tbtmDivision13.ToolTipText = "13 division";
            // 
            // tbtmDivision16
            // 
            this.tbtmDivision16.ImageIndex = 17;
            this.tbtmDivision16.Tag = "Division16";
            this.tbtmDivision16.ToolTipText = "16 division";
            // 
            // tbtmSeparator5
            // 
            this.tbtmSeparator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator5.Tag = "Separator5";
            // 
            // tbtmPTZ
            // 
            this.tbtmPTZ.ImageIndex = 25;
            this.tbtmPTZ.Tag = "PTZ";
            this.tbtmPTZ.ToolTipText = "Open PTZ device control panel";
            // 
            // tbtmBackup
            // 
            this.tbtmBackup.ImageIndex = 26;
            this.tbtmBackup.Tag = "Backup";
            this.tbtmBackup.ToolTipText = "Backup to the Avi file";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolBarButton1.Visible = false;
            // 
            // tbtmSeparator6
            // 
            this.tbtmSeparator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbtmSeparator6.Tag = "Separator6";
            // 
            // tbtmHelp
            // 
            this.tbtmHelp.ImageIndex = 27;
            this.tbtmHelp.Tag = "Help";
            this.tbtmHelp.ToolTipText = "Open HtmlHelp";
            this.tbtmHelp.Visible = false;
            // 
            // tbtmWebSite
            // 
            this.tbtmWebSite.ImageIndex = 28;
            this.tbtmWebSite.Tag = "WebSite";
            this.tbtmWebSite.Visible = false;
            // 
            // imglTools
            // 
            this.imglTools.ImageSize = new System.Drawing.Size(16, 16);
            this.imglTools.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imglTools.ImageStream")));
            this.imglTools.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabWPage3
            // 
            this.tabWPage3.AutoScroll = true;
            this.tabWPage3.AutoScrollMinSize = new System.Drawing.Size(640, 0);
            this.tabWPage3.Controls.Add(this.gbUsers);
            this.tabWPage3.Controls.Add(this.groupBox1);
            this.tabWPage3.Controls.Add(this.pnlInfo3);
            this.tabWPage3.ImageIndex = 4;
            this.tabWPage3.Location = new System.Drawing.Point(4, 4);
            this.tabWPage3.Name = "tabWPage3";
            this.tabWPage3.Size = new System.Drawing.Size(741, 454);
            this.tabWPage3.TabIndex = 3;
            this.tabWPage3.Text = "Settings";
            // 
            // gbUsers
            // 
            this.gbUsers.Controls.Add(this.panel3);
            this.gbUsers.Controls.Add(this.dataGrid1);
            this.gbUsers.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.gbUsers.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.gbUsers.Location = new System.Drawing.Point(8, 21);
            this.gbUsers.Name = "gbUsers";
            this.gbUsers.Size = new System.Drawing.Size(740, 180);
            this.gbUsers.TabIndex = 6;
            this.gbUsers.TabStop = false;
            this.gbUsers.Text = "Users Management";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.gbEditUser);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(312, 18);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(424, 159);
            this.panel3.TabIndex = 5;
            // 
            // gbEditUser
            // 
            this.gbEditUser.Controls.Add(this.label6);
            this.gbEditUser.Controls.Add(this.label5);
            this.gbEditUser.Controls.Add(this.txtUSER_PWD);
            this.gbEditUser.Controls.Add(this.txtUSER_ID);
            this.gbEditUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbEditUser.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.gbEditUser.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.gbEditUser.Location = new System.Drawing.Point(0, 0);
            this.gbEditUser.Name = "gbEditUser";
            this.gbEditUser.Size = new System.Drawing.Size(420, 127);
            this.gbEditUser.TabIndex = 9;
            this.gbEditUser.TabStop = false;
            this.gbEditUser.Text = "Add New User";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label6.Location = new System.Drawing.Point(10, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(150, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "User Password";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label5.Location = new System.Drawing.Point(10, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(150, 20);
            this.label5.TabIndex = 2;
            this.label5.Text = "User Name";
            // 
            // txtUSER_PWD
            // 
            this.txtUSER_PWD.Location = new System.Drawing.Point(168, 81);
            this.txtUSER_PWD.MaxLength = 12;
            this.txtUSER_PWD.Name = "txtUSER_PWD";
            this.txtUSER_PWD.Size = new System.Drawing.Size(146, 22);
            this.txtUSER_PWD.TabIndex = 1;
            this.txtUSER_PWD.Text = "";
            // 
            // txtUSER_ID
            // 
            this.txtUSER_ID.Location = new System.Drawing.Point(168, 40);
            this.txtUSER_ID.MaxLength = 16;
            this.txtUSER_ID.Name = "txtUSER_ID";
            this.txtUSER_ID.Size = new System.Drawing.Size(146, 22);
            this.txtUSER_ID.TabIndex = 0;
            this.txtUSER_ID.Text = "";
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.btnCancelEditUser);
            this.panel4.Controls.Add(this.btnSaveUser);
            this.panel4.Controls.Add(this.btnDelUser);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 127);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(420, 28);
            this.panel4.TabIndex = 8;
            // 
            // btnCancelEditUser
            // 
            this.btnCancelEditUser.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnCancelEditUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancelEditUser.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.btnCancelEditUser.ForeColor = System.Drawing.Color.Black;
            this.btnCancelEditUser.Location = new System.Drawing.Point(150, 0);
            this.btnCancelEditUser.Name = "btnCancelEditUser";
            this.btnCancelEditUser.Size = new System.Drawing.Size(138, 26);
            this.btnCancelEditUser.TabIndex = 1;
            this.btnCancelEditUser.Text = "Cancel Edit";
            this.btnCancelEditUser.Click += new System.EventHandler(this.btnCancelEditUser_Click);
            // 
            // btnSaveUser
            // 
            this.btnSaveUser.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSaveUser.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSaveUser.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.btnSaveUser.ForeColor = System.Drawing.Color.Black;
            this.btnSaveUser.Location = new System.Drawing.Point(0, 0);
            this.btnSaveUser.Name = "btnSaveUser";
            this.btnSaveUser.Size = new System.Drawing.Size(150, 26);
            this.btnSaveUser.TabIndex = 0;
            this.btnSaveUser.Text = "Save User";
            this.btnSaveUser.Click += new System.EventHandler(this.btnSaveUser_Click);
            // 
            // btnDelUser
            // 
            this.btnDelUser.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelUser.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDelUser.Enabled = false;
            this.btnDelUser.ForeColor = System.Drawing.Color.Black;
            this.btnDelUser.Location = new System.Drawing.Point(288, 0);
            this.btnDelUser.Name = "btnDelUser";
            this.btnDelUser.Size = new System.Drawing.Size(130, 26);
            this.btnDelUser.TabIndex = 2;
            this.btnDelUser.Text = "Delete";
            this.btnDelUser.Click += new System.EventHandler(this.btnDelUser_Click);
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowNavigation = false;
            this.dataGrid1.AlternatingBackColor = System.Drawing.Color.GhostWhite;
            this.dataGrid1.BackColor = System.Drawing.Color.GhostWhite;
            this.dataGrid1.BackgroundColor = System.Drawing.Color.Lavender;
            this.dataGrid1.CaptionBackColor = System.Drawing.Color.RoyalBlue;
            this.dataGrid1.CaptionForeColor = System.Drawing.Color.White;
            this.dataGrid1.CaptionText = "Users Management";
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.CausesValidation = false;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGrid1.FlatMode = true;
            this.dataGrid1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.GridLineColor = System.Drawing.Color.RoyalBlue;
            this.dataGrid1.HeaderBackColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.HeaderFont = new System.Drawing.Font("Arial Black", 8F, System.Drawing.FontStyle.Bold);
            this.dataGrid1.HeaderForeColor = System.Drawing.Color.Lavender;
            this.dataGrid1.LinkColor = System.Drawing.Color.Teal;
            this.dataGrid1.Location = new System.Drawing.Point(3, 18);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.Lavender;
            this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.SelectionBackColor = System.Drawing.Color.Teal;
            this.dataGrid1.SelectionForeColor = System.Drawing.Color.PaleGreen;
            this.dataGrid1.Size = new System.Drawing.Size(309, 159);
            this.dataGrid1.TabIndex = 4;
            this.dataGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
            this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupBox1.Location = new System.Drawing.Point(8, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(740, 263);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DVR Monitor Preference Settings";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.numADInterval);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.numWDInterval);
            this.groupBox3.Location = new System.Drawing.Point(5, 165);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(731, 90);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Auto Scan Interval";
            // 
            // label14
            // 
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Location = new System.Drawing.Point(364, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 20);
            this.label14.TabIndex = 13;
            this.label14.Text = "seconds";
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.Location = new System.Drawing.Point(364, 62);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 20);
            this.label13.TabIndex = 12;
            this.label13.Text = "seconds";
            // 
            // numADInterval
            // 
            this.numADInterval.BackColor = System.Drawing.Color.Snow;
            this.numADInterval.Increment = new System.Decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numADInterval.Location = new System.Drawing.Point(260, 62);
            this.numADInterval.Maximum = new System.Decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numADInterval.Minimum = new System.Decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numADInterval.Name = "numADInterval";
            this.numADInterval.ReadOnly = true;
            this.numADInterval.Size = new System.Drawing.Size(104, 22);
            this.numADInterval.TabIndex = 1;
            this.numADInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numADInterval.Value = new System.Decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numADInterval.ValueChanged += new System.EventHandler(this.numADInterval_ValueChanged);
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label8.Location = new System.Drawing.Point(6, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(242, 20);
            this.label8.TabIndex = 10;
            this.label8.Text = "Scan Working Device";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label7.Location = new System.Drawing.Point(6, 60);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(242, 20);
            this.label7.TabIndex = 9;
            this.label7.Text = "Scan Available Devices";
            // 
            // numWDInterval
            // 
            this.numWDInterval.BackColor = System.Drawing.Color.Snow;
            this.numWDInterval.Location = new System.Drawing.Point(260, 22);
            this.numWDInterval.Maximum = new System.Decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numWDInterval.Minimum = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWDInterval.Name = "numWDInterval";
            this.numWDInterval.ReadOnly = true;
            this.numWDInterval.Size = new System.Drawing.Size(104, 22);
            this.numWDInterval.TabIndex = 0;
            this.numWDInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numWDInterval.Value = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWDInterval.ValueChanged += new System.EventHandler(this.numWDInterval_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.panel7);
            this.groupBox2.Controls.Add(this.cboDisplayMode3);
            this.groupBox2.Controls.Add(this.lblDM3);
            this.groupBox2.Controls.Add(this.picDemo2);
            this.groupBox2.Controls.Add(this.lblBorderColor2);
            this.groupBox2.Controls.Add(this.butBorderColor2);
            this.groupBox2.Controls.Add(this.lblFillColor2);
            this.groupBox2.Controls.Add(this.butFillColor2);
            this.groupBox2.Controls.Add(this.lblBC2);
            this.groupBox2.Controls.Add(this.lblFC2);
            this.groupBox2.Controls.Add(this.cboDisplayMode2);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.lblDM2);
            this.groupBox2.Controls.Add(this.picDemo1);
            this.groupBox2.Controls.Add(this.lblBorderColor);
            this.groupBox2.Controls.Add(this.butBorderColor);
            this.groupBox2.Controls.Add(this.lblFillColor);
            this.groupBox2.Controls.Add(this.butFillColor);
            this.groupBox2.Controls.Add(this.lblBC1);
            this.groupBox2.Controls.Add(this.lblFC1);
            this.groupBox2.Controls.Add(this.cboDisplayMode);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.lblDM1);
            this.groupBox2.Location = new System.Drawing.Point(5, 21);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(731, 138);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Display";
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label18.Location = new System.Drawing.Point(383, 105);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(145, 20);
            this.label18.TabIndex = 31;
            this.label18.Text = "Alarm Buzzer";
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label15.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label15.Location = new System.Drawing.Point(6, 105);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(152, 20);
            this.label15.TabIndex = 28;
            this.label15.Text = "Date Format";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.rdoAlarmBuzzerOff);
            this.panel7.Controls.Add(this.rdoAlarmBuzzerOn);
            this.panel7.Location = new System.Drawing.Point(528, 105);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(200, 24);
            this.panel7.TabIndex = 32;
            // 
            // rdoAlarmBuzzerOff
            // 
            this.rdoAlarmBuzzerOff.ForeColor = System.Drawing.Color.Black;
            this.rdoAlarmBuzzerOff.Location = new System.Drawing.Point(97, 0);
            this.rdoAlarmBuzzerOff.Name = "rdoAlarmBuzzerOff";
            this.rdoAlarmBuzzerOff.Size = new System.Drawing.Size(103, 24);
            this.rdoAlarmBuzzerOff.TabIndex = 13;
            this.rdoAlarmBuzzerOff.Text = "Off12345";
            // 
            // rdoAlarmBuzzerOn
            // 
            this.rdoAlarmBuzzerOn.Checked = true;
            this.rdoAlarmBuzzerOn.ForeColor = System.Drawing.Color.Black;
            this.rdoAlarmBuzzerOn.Location = new System.Drawing.Point(8, 0);
            this.rdoAlarmBuzzerOn.Name = "rdoAlarmBuzzerOn";
            this.rdoAlarmBuzzerOn.Size = new System.Drawing.Size(88, 24);
            this.rdoAlarmBuzzerOn.TabIndex = 12;
            this.rdoAlarmBuzzerOn.TabStop = true;
            this.rdoAlarmBuzzerOn.Text = "On123456";
            this.rdoAlarmBuzzerOn.CheckedChanged += new System.EventHandler(this.rdoAlarmBuzzerOn_CheckedChanged);
            // 
            // cboDisplayMode3
            // 
            this.cboDisplayMode3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisplayMode3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.cboDisplayMode3.Items.AddRange(new object[] {
            "MM/DD/YYYY",
            "DD/MM/YYYY"});
            this.cboDisplayMode3.Location = new System.Drawing.Point(261, 105);
            this.cboDisplayMode3.Name = "cboDisplayMode3";
            this.cboDisplayMode3.Size = new System.Drawing.Size(103, 23);
            this.cboDisplayMode3.TabIndex = 2;
            this.cboDisplayMode3.SelectedIndexChanged += new System.EventHandler(this.cboDisplayMode3_SelectedIndexChanged);
            // 
            // lblDM3
            // 
            this.lblDM3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblDM3.ForeColor = System.Drawing.Color.Black;
            this.lblDM3.Location = new System.Drawing.Point(152, 107);
            this.lblDM3.Name = "lblDM3";
            this.lblDM3.Size = new System.Drawing.Size(104, 20);
            this.lblDM3.TabIndex = 29;
            this.lblDM3.Text = "Display Mode:";
            this.lblDM3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // picDemo2
            // 
            this.picDemo2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDemo2.Location = new System.Drawing.Point(676, 62);
            this.picDemo2.Name = "picDemo2";
            this.picDemo2.Size = new System.Drawing.Size(50, 20);
            this.picDemo2.TabIndex = 27;
            this.picDemo2.TabStop = false;
            this.picDemo2.Paint += new System.Windows.Forms.PaintEventHandler(this.picDemo2_Paint);
            // 
            // lblBorderColor2
            // 
            this.lblBorderColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBorderColor2.Location = new System.Drawing.Point(618, 62);
            this.lblBorderColor2.Name = "lblBorderColor2";
            this.lblBorderColor2.Size = new System.Drawing.Size(23, 20);
            this.lblBorderColor2.TabIndex = 26;
            // 
            // butBorderColor2
            // 
            this.butBorderColor2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.butBorderColor2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.butBorderColor2.Location = new System.Drawing.Point(647, 62);
            this.butBorderColor2.Name = "butBorderColor2";
            this.butBorderColor2.Size = new System.Drawing.Size(24, 20);
            this.butBorderColor2.TabIndex = 25;
            this.butBorderColor2.Text = "...";
            this.butBorderColor2.Click += new System.EventHandler(this.butBorderColor2_Click);
            // 
            // lblFillColor2
            // 
            this.lblFillColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFillColor2.Location = new System.Drawing.Point(465, 62);
            this.lblFillColor2.Name = "lblFillColor2";
            this.lblFillColor2.Size = new System.Drawing.Size(23, 20);
            this.lblFillColor2.TabIndex = 24;
            // 
            // butFillColor2
            // 
            this.butFillColor2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.butFillColor2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.butFillColor2.Location = new System.Drawing.Point(493, 62);
            this.butFillColor2.Name = "butFillColor2";
            this.butFillColor2.Size = new System.Drawing.Size(24, 20);
            this.butFillColor2.TabIndex = 23;
            this.butFillColor2.Text = "...";
            this.butFillColor2.Click += new System.EventHandler(this.butFillColor2_Click);
            // 
            // lblBC2
            // 
            this.lblBC2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblBC2.ForeColor = System.Drawing.Color.Black;
            this.lblBC2.Location = new System.Drawing.Point(521, 65);
            this.lblBC2.Name = "lblBC2";
            this.lblBC2.Size = new System.Drawing.Size(96, 20);
            this.lblBC2.TabIndex = 22;
            this.lblBC2.Text = "Border Color:";
            this.lblBC2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFC2
            // 
            this.lblFC2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblFC2.ForeColor = System.Drawing.Color.Black;
            this.lblFC2.Location = new System.Drawing.Point(368, 65);
            this.lblFC2.Name = "lblFC2";
            this.lblFC2.Size = new System.Drawing.Size(96, 20);
            this.lblFC2.TabIndex = 21;
            this.lblFC2.Text = "Fill Color:";
            this.lblFC2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboDisplayMode2
            // 
            this.cboDisplayMode2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisplayMode2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.cboDisplayMode2.Items.AddRange(new object[] {
            "Hide",
            "Show"});
            this.cboDisplayMode2.Location = new System.Drawing.Point(261, 62);
            this.cboDisplayMode2.Name = "cboDisplayMode2";
            this.cboDisplayMode2.Size = new System.Drawing.Size(103, 23);
            this.cboDisplayMode2.TabIndex = 1;
            this.cboDisplayMode2.SelectedIndexChanged += new System.EventHandler(this.cboDisplayMode2_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label11.Location = new System.Drawing.Point(6, 62);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(152, 20);
            this.label11.TabIndex = 18;
            this.label11.Text = "Playback Record Time";
            // 
            // lblDM2
            // 
            this.lblDM2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblDM2.ForeColor = System.Drawing.Color.Black;
            this.lblDM2.Location = new System.Drawing.Point(152, 65);
            this.lblDM2.Name = "lblDM2";
            this.lblDM2.Size = new System.Drawing.Size(104, 20);
            this.lblDM2.TabIndex = 19;
            this.lblDM2.Text = "Display Mode:";
            this.lblDM2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // picDemo1
            // 
            this.picDemo1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDemo1.Location = new System.Drawing.Point(676, 22);
            this.picDemo1.Name = "picDemo1";
            this.picDemo1.Size = new System.Drawing.Size(50, 20);
            this.picDemo1.TabIndex = 17;
            this.picDemo1.TabStop = false;
            this.picDemo1.Paint += new System.Windows.Forms.PaintEventHandler(this.picDemo1_Paint);
            // 
            // lblBorderColor
            // 
            this.lblBorderColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBorderColor.Location = new System.Drawing.Point(618, 23);
            this.lblBorderColor.Name = "lblBorderColor";
            this.lblBorderColor.Size = new System.Drawing.Size(23, 19);
            this.lblBorderColor.TabIndex = 16;
            // 
            // butBorderColor
            // 
            this.butBorderColor.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.butBorderColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.butBorderColor.Location = new System.Drawing.Point(647, 23);
            this.butBorderColor.Name = "butBorderColor";
            this.butBorderColor.Size = new System.Drawing.Size(24, 19);
            this.butBorderColor.TabIndex = 15;
            this.butBorderColor.Text = "...";
            this.butBorderColor.Click += new System.EventHandler(this.butBorderColor_Click);
            // 
            // lblFillColor
            // 
            this.lblFillColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFillColor.Location = new System.Drawing.Point(465, 22);
            this.lblFillColor.Name = "lblFillColor";
            this.lblFillColor.Size = new System.Drawing.Size(23, 20);
            this.lblFillColor.TabIndex = 14;
            // 
            // butFillColor
            // 
            this.butFillColor.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.butFillColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.butFillColor.Location = new System.Drawing.Point(493, 22);
            this.butFillColor.Name = "butFillColor";
            this.butFillColor.Size = new System.Drawing.Size(24, 20);
            this.butFillColor.TabIndex = 13;
            this.butFillColor.Text = "...";
            this.butFillColor.Click += new System.EventHandler(this.butFillColor_Click);
            // 
            // lblBC1
            // 
            this.lblBC1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblBC1.ForeColor = System.Drawing.Color.Black;
            this.lblBC1.Location = new System.Drawing.Point(521, 23);
            this.lblBC1.Name = "lblBC1";
            this.lblBC1.Size = new System.Drawing.Size(96, 19);
            this.lblBC1.TabIndex = 12;
            this.lblBC1.Text = "Border Color:";
            this.lblBC1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFC1
            // 
            this.lblFC1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblFC1.ForeColor = System.Drawing.Color.Black;
            this.lblFC1.Location = new System.Drawing.Point(368, 23);
            this.lblFC1.Name = "lblFC1";
            this.lblFC1.Size = new System.Drawing.Size(96, 19);
            this.lblFC1.TabIndex = 11;
            this.lblFC1.Text = "Fill Color:";
            this.lblFC1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboDisplayMode
            // 
            this.cboDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisplayMode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.cboDisplayMode.Items.AddRange(new object[] {
            "None",
            "Channel ID",
            "Channel Title",
            "All"});
            this.cboDisplayMode.Location = new System.Drawing.Point(261, 21);
            this.cboDisplayMode.Name = "cboDisplayMode";
            this.cboDisplayMode.Size = new System.Drawing.Size(103, 23);
            this.cboDisplayMode.TabIndex = 0;
            this.cboDisplayMode.SelectedIndexChanged += new System.EventHandler(this.cboDisplayMode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (224)), ((System.Byte) (224)), ((System.Byte) (224)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (0)), ((System.Byte) (0)), ((System.Byte) (64)));
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Camera Title";
            // 
            // lblDM1
            // 
            this.lblDM1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblDM1.ForeColor = System.Drawing.Color.Black;
            this.lblDM1.Location = new System.Drawing.Point(152, 23);
            this.lblDM1.Name = "lblDM1";
            this.lblDM1.Size = new System.Drawing.Size(104, 19);
            this.lblDM1.TabIndex = 4;
            this.lblDM1.Text = "Display Mode:";
            this.lblDM1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlInfo3
            // 
            this.pnlInfo3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInfo3.Controls.Add(this.lblInfo3);
            this.pnlInfo3.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo3.Location = new System.Drawing.Point(0, 0);
            this.pnlInfo3.Name = "pnlInfo3";
            this.pnlInfo3.Size = new System.Drawing.Size(748, 17);
            this.pnlInfo3.TabIndex = 3;
            this.pnlInfo3.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo3_Paint);
            // 
            // lblInfo3
            // 
            this.lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInfo3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (136)));
            this.lblInfo3.ForeColor = System.Drawing.Color.White;
            this.lblInfo3.Location = new System.Drawing.Point(0, 0);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(746, 15);
            this.lblInfo3.TabIndex = 0;
            this.lblInfo3.Text = "Viewer Settings";
            this.lblInfo3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabWPage2
            // 
            this.tabWPage2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.tabWPage2.Controls.Add(this.axWebBrowser1);
            this.tabWPage2.Controls.Add(this.pnlInfo2);
            this.tabWPage2.ImageIndex = 5;
            this.tabWPage2.Location = new System.Drawing.Point(4, 4);
            this.tabWPage2.Name = "tabWPage2";
            this.tabWPage2.Size = new System.Drawing.Size(741, 454);
            this.tabWPage2.TabIndex = 2;
            this.tabWPage2.Text = "Web Viewer";
            // 
            // axWebBrowser1
            // 
            this.axWebBrowser1.ContainingControl = this;
            this.axWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axWebBrowser1.Enabled = true;
            this.axWebBrowser1.Location = new System.Drawing.Point(0, 17);
            this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State) (resources.GetObject("axWebBrowser1.OcxState")));
            this.axWebBrowser1.Size = new System.Drawing.Size(741, 437);
            this.axWebBrowser1.TabIndex = 0;
            this.axWebBrowser1.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(this.axWebBrowser1_StatusTextChange);
            this.axWebBrowser1.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.axWebBrowser1_NavigateComplete2);
            // 
            // pnlInfo2
            // 
            this.pnlInfo2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInfo2.Controls.Add(this.lblInfo2);
            this.pnlInfo2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo2.Location = new System.Drawing.Point(0, 0);
            this.pnlInfo2.Name = "pnlInfo2";
            this.pnlInfo2.Size = new System.Drawing.Size(741, 17);
            this.pnlInfo2.TabIndex = 3;
            this.pnlInfo2.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo2_Paint);
            // 
            // lblInfo2
            // 
            this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInfo2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (136)));
            this.lblInfo2.ForeColor = System.Drawing.Color.White;
            this.lblInfo2.Location = new System.Drawing.Point(0, 0);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(739, 15);
            this.lblInfo2.TabIndex = 0;
            this.lblInfo2.Text = "Web Page Viewer";
            this.lblInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctxDm2Channel
            // 
            this.ctxDm2Channel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miCapture2});
            // 
            // miCapture2
            // 
            this.miCapture2.Index = 0;
            this.miCapture2.Text = "Capture / print";
            this.miCapture2.Click += new System.EventHandler(this.miCapture2_Click);
            // 
            // ctxADevice
            // 
            this.ctxADevice.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAddDVR,
            this.miDelDVRRec});
            this.ctxADevice.Popup += new System.EventHandler(this.ctxADevice_Popup);
            // 
            // miAddDVR
            // 
            this.miAddDVR.Index = 0;
            this.miAddDVR.Text = "Launch";
            this.miAddDVR.Click += new System.EventHandler(this.miAddDVR_Click);
            // 
            // miDelDVRRec
            // 
            this.miDelDVRRec.Index = 1;
            this.miDelDVRRec.Text = "Delete";
            this.miDelDVRRec.Click += new System.EventHandler(this.miDelDVRRec_Click);
            // 
            // ctxChannel
            // 
            this.ctxChannel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miClose,
            this.miFull,
            this.miCapture});
            this.ctxChannel.Popup += new System.EventHandler(this.ctxChannel_Popup);
            // 
            // miClose
            // 
            this.miClose.Enabled = false;
            this.miClose.Index = 0;
            this.miClose.Text = "Close";
            this.miClose.Click += new System.EventHandler(this.miClose_Click);
            // 
            // miFull
            // 
            this.miFull.Enabled = false;
            this.miFull.Index = 1;
            this.miFull.Text = "Full Screen";
            this.miFull.Click += new System.EventHandler(this.miFull_Click);
            // 
            // miCapture
            // 
            this.miCapture.Enabled = false;
            this.miCapture.Index = 2;
            this.miCapture.Text = "Capture / print";
            this.miCapture.Click += new System.EventHandler(this.miCapture_Click);
            // 
            // tvStorage
            // 
            this.tvStorage.BackColor = System.Drawing.SystemColors.Info;
            this.tvStorage.ContextMenu = this.ctxWDevice;
            this.tvStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvStorage.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.tvStorage.HotTracking = true;
            this.tvStorage.ImageList = this.imglICON;
            this.tvStorage.ItemHeight = 18;
            this.tvStorage.Location = new System.Drawing.Point(0, 21);
            this.tvStorage.Name = "tvStorage";
            this.tvStorage.Size = new System.Drawing.Size(197, 213);
            this.tvStorage.TabIndex = 1;
            this.tvStorage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvStorage_MouseDown);
            this.tvStorage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvStorage_MouseUp);
            this.tvStorage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvStorage_MouseMove);
            this.tvStorage.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.tvStorage_GiveFeedback);
            // 
            // ctxWDevice
            // 
            this.ctxWDevice.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miReconfigure,
            this.miAddNewDVR,
            this.miLoginDVR});
            this.ctxWDevice.Popup += new System.EventHandler(this.ctxWDevice_Popup);
            // 
            // miReconfigure
            // 
            this.miReconfigure.Index = 0;
            this.miReconfigure.Text = "View channels sequentially in any selected mode";
            this.miReconfigure.Click += new System.EventHandler(this.miReconfigure_Click);
            // 
            // miAddNewDVR
            // 
            this.miAddNewDVR.Index = 1;
            this.miAddNewDVR.Text = "Specify a EDVR";
            this.miAddNewDVR.Click += new System.EventHandler(this.miAddNewDVR_Click);
            // 
            // miLoginDVR
            // 
            this.miLoginDVR.Index = 2;
            this.miLoginDVR.Text = "Re-login to EDVR";
            this.miLoginDVR.Click += new System.EventHandler(this.miLoginDVR_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFilter.ImageIndex = 15;
            this.btnFilter.ImageList = this.imglICON;
            this.btnFilter.Location = new System.Drawing.Point(180, 1);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(20, 17);
            this.btnFilter.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnFilter, "Available Devices Filter");
            this.btnFilter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFilter_MouseDown);
            // 
            // btnResearch
            // 
            this.btnResearch.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnResearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResearch.ImageIndex = 0;
            this.btnResearch.ImageList = this.imglICON;
            this.btnResearch.Location = new System.Drawing.Point(202, 1);
            this.btnResearch.Name = "btnResearch";
            this.btnResearch.Size = new System.Drawing.Size(20, 17);
            this.btnResearch.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnResearch, "Refresh Available Devices");
            this.btnResearch.Click += new System.EventHandler(this.btnResearch_Click);
            // 
            // tabDevices
            // 
            this.tabDevices.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabDevices.Controls.Add(this.tbDevices);
            this.tabDevices.Dock = System.Windows.Forms.DockStyle.Right;
            this.tabDevices.ImageList = this.imglICON;
            this.tabDevices.Location = new System.Drawing.Point(752, 0);
            this.tabDevices.Multiline = true;
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.SelectedIndex = 0;
            this.tabDevices.Size = new System.Drawing.Size(224, 481);
            this.tabDevices.TabIndex = 3;
            this.tabDevices.Click += new System.EventHandler(this.tabDevices_Click);
            this.tabDevices.SelectedIndexChanged += new System.EventHandler(this.tabDevices_SelectedIndexChanged);
            // 
            // tbDevices
            // 
            this.tbDevices.Controls.Add(this.panel1);
            this.tbDevices.ImageIndex = 8;
            this.tbDevices.Location = new System.Drawing.Point(4, 4);
            this.tbDevices.Name = "tbDevices";
            this.tbDevices.Size = new System.Drawing.Size(197, 473);
            this.tbDevices.TabIndex = 0;
            this.tbDevices.Text = "Devices";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter2);
            this.panel1.Controls.Add(this.tvStorage);
            this.panel1.Controls.Add(this.pnlAvailable);
            this.panel1.Controls.Add(this.pnlDevice1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(197, 473);
            this.panel1.TabIndex = 10;
            // 
            // splitter2
            // 
            this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 232);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(197, 2);
            this.splitter2.TabIndex = 9;
            this.splitter2.TabStop = false;
            // 
            // pnlAvailable
            // 
            this.pnlAvailable.Controls.Add(this.tbdeviceandptz);
            this.pnlAvailable.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAvailable.Location = new System.Drawing.Point(0, 234);
            this.pnlAvailable.Name = "pnlAvailable";
            this.pnlAvailable.Size = new System.Drawing.Size(197, 239);
            this.pnlAvailable.TabIndex = 10;
            this.pnlAvailable.SizeChanged += new System.EventHandler(this.pnlAvailable_SizeChanged);
            // 
            // tbdeviceandptz
            // 
            this.tbdeviceandptz.Controls.Add(this.tbDevice);
            this.tbdeviceandptz.Controls.Add(this.tbPTZControl);
            this.tbdeviceandptz.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.tbdeviceandptz.Location = new System.Drawing.Point(0, 0);
            this.tbdeviceandptz.Name = "tbdeviceandptz";
            this.tbdeviceandptz.SelectedIndex = 0;
            this.tbdeviceandptz.Size = new System.Drawing.Size(233, 238);
            this.tbdeviceandptz.TabIndex = 0;
            // 
            // tbDevice
            // 
            this.tbDevice.Controls.Add(this.lvAvDevices);
            this.tbDevice.Controls.Add(this.pnlDevice2);
            this.tbDevice.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.tbDevice.Location = new System.Drawing.Point(4, 24);
            this.tbDevice.Name = "tbDevice";
            this.tbDevice.Size = new System.Drawing.Size(225, 210);
            this.tbDevice.TabIndex = 0;
            this.tbDevice.Text = "Devices";
            // 
            // lvAvDevices
            // 
            this.lvAvDevices.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvAvDevices.BackColor = System.Drawing.SystemColors.Info;
            this.lvAvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvAvDevices.ContextMenu = this.ctxADevice;
            this.lvAvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAvDevices.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lvAvDevices.Location = new System.Drawing.Point(0, 21);
            this.lvAvDevices.MultiSelect = false;
            this.lvAvDevices.Name = "lvAvDevices";
            this.lvAvDevices.Size = new System.Drawing.Size(225, 189);
            this.lvAvDevices.SmallImageList = this.imglICON;
            this.lvAvDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvAvDevices.TabIndex = 11;
            this.lvAvDevices.View = System.Windows.Forms.View.SmallIcon;
            this.lvAvDevices.DoubleClick += new System.EventHandler(this.lvAvDevices_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 300;
            // 
            // pnlDevice2
            // 
            this.pnlDevice2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.pnlDevice2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDevice2.Controls.Add(this.btnFilter);
            this.pnlDevice2.Controls.Add(this.btnResearch);
            this.pnlDevice2.Controls.Add(this.lblC2);
            this.pnlDevice2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDevice2.Location = new System.Drawing.Point(0, 0);
            this.pnlDevice2.Name = "pnlDevice2";
            this.pnlDevice2.Size = new System.Drawing.Size(225, 21);
            this.pnlDevice2.TabIndex = 10;
            this.pnlDevice2.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDevice2_Paint);
            // 
            // lblC2
            // 
            this.lblC2.AutoSize = true;
            this.lblC2.BackColor = System.Drawing.Color.Transparent;
            this.lblC2.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblC2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (136)));
            this.lblC2.ForeColor = System.Drawing.Color.White;
            this.lblC2.Location = new System.Drawing.Point(0, 0);
            this.lblC2.Name = "lblC2";
            this.lblC2.Size = new System.Drawing.Size(109, 17);
            this.lblC2.TabIndex = 1;
            this.lblC2.Text = "Available Devices";
            this.lblC2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPTZControl
            // 
            this.tbPTZControl.AutoScroll = true;
            this.tbPTZControl.Controls.Add(this.PtzControlPanel);
            this.tbPTZControl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.tbPTZControl.Location = new System.Drawing.Point(4, 24);
            this.tbPTZControl.Name = "tbPTZControl";
            this.tbPTZControl.Size = new System.Drawing.Size(225, 210);
            this.tbPTZControl.TabIndex = 1;
            this.tbPTZControl.Text = "PTZ Control";
            // 
            // PtzControlPanel
            // 
            this.PtzControlPanel.AutoScroll = true;
            this.PtzControlPanel.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("PtzControlPanel.BackgroundImage")));
            this.PtzControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PtzControlPanel.Location = new System.Drawing.Point(0, 0);
            this.PtzControlPanel.Name = "PtzControlPanel";
            this.PtzControlPanel.PTZChannelsState = new bool[] {
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false};
            this.PtzControlPanel.Size = new System.Drawing.Size(225, 210);
            this.PtzControlPanel.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(749, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 481);
            this.splitter1.TabIndex = 9;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // timerFrameRate
            // 
            this.timerFrameRate.Enabled = true;
            this.timerFrameRate.Interval = 1000;
            this.timerFrameRate.Tick += new System.EventHandler(this.timerFrameRate_Tick);
            // 
            // timerUDPScan
            // 
            this.timerUDPScan.Interval = 60000;
            this.timerUDPScan.Tick += new System.EventHandler(this.timerUDPScan_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon) (resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "EDVR Client";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(976, 500);
            this.Controls.Add(this.tabWork);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tabDevices);
            this.Controls.Add(this.statusBar1);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.SizeChanged += new System.EventHandler(this.frmMain_SizeChanged);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.pnlDevice1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelDesc)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelMainState)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelDetailState)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelRec)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.stsBarPanelFrameRate)).EndInit();
            this.tabWork.ResumeLayout(false);
            this.tabWPage1.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tabWPage3.ResumeLayout(false);
            this.gbUsers.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbEditUser.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.dataGrid1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.numADInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.numWDInterval)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.pnlInfo3.ResumeLayout(false);
            this.tabWPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.axWebBrowser1)).EndInit();
            this.pnlInfo2.ResumeLayout(false);
            this.tabDevices.ResumeLayout(false);
            this.tbDevices.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlAvailable.ResumeLayout(false);
            this.tbdeviceandptz.ResumeLayout(false);
            this.tbDevice.ResumeLayout(false);
            this.pnlDevice2.ResumeLayout(false);
            this.tbPTZControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
