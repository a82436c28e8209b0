/*
 * Loads the main form's localized text from embedded resources and applies it to captions, labels,
 * menus, tab pages, combo boxes and tooltips. Before that, it enlarges and repositions some labels
 * for Italian, French, Spanish and German. InitializeString writes to existing controls, so it can
 * only run once they have been created. It also keeps every looked-up string in a form field. The
 * rest handles restoring from the tray icon, a same-subnet test for addresses, starting a remote
 * device connection, resizing the device panel and declaring delegate types.
 */
using System;
using System.Drawing;

namespace VALDATO
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		private void InitializeString()
		{
			// Strings come from the VALDATO.Viewer resources in this assembly, looked up for the
			// current thread culture with fallback to the neutral resources.
			rm	=	new System.Resources.ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());		
			// Every GetString call below uses this culture. The font and layout branches choose by
			// its two-letter language code.
			ci	=	System.Threading.Thread.CurrentThread.CurrentCulture;


			//foreign language font
			string mylang=ci.TwoLetterISOLanguageName;

			// For these three languages, seven labels get 8.25-point Arial and extra height. Only
			// Italian and French also shift some of them.
			if (mylang=="it" || mylang=="fr" || mylang=="es")
			{
			
				lblDM1.Font=lblDM2.Font=lblDM3.Font=lblFC1.Font=lblFC2.Font=lblBC1.Font=lblBC2.Font=new Font("Arial",8.25f);
				// The right-hand side is evaluated once, before any setter runs, so all seven
				// labels get lblDM1's original height plus 10. If lblDM1 is 13 pixels high, all
				// seven become 23, whatever their own heights were.
				lblDM1.Height=lblDM2.Height=lblDM3.Height=lblFC1.Height=lblFC2.Height=lblBC1.Height=lblBC2.Height=lblDM1.Height+10;
		
				if (mylang=="it")
				{
					// Moving the top up 5 while the height grew by 10 keeps each label's vertical
					// centre where it was.
					lblDM1.Location=new Point(lblDM1.Location.X,lblDM1.Location.Y-5);
					lblDM2.Location=new Point(lblDM2.Location.X,lblDM2.Location.Y-5);
					lblDM3.Location=new Point(lblDM3.Location.X,lblDM3.Location.Y-5);
					lblFC1.Location=new Point(lblFC1.Location.X,lblFC1.Location.Y-5);
					lblFC2.Location=new Point(lblFC2.Location.X,lblFC2.Location.Y-5);			
				}

				if (mylang=="fr")
				{
					// French raises the FC and BC labels instead, leaving the DM labels at their
					// original top. Spanish gets the larger size but no shift.
					lblFC1.Location=new Point(lblFC1.Location.X,lblFC1.Location.Y-5);
					lblFC2.Location=new Point(lblFC2.Location.X,lblFC2.Location.Y-5);
					lblBC1.Location=new Point(lblBC1.Location.X,lblBC1.Location.Y-5);
					lblBC2.Location=new Point(lblBC2.Location.X,lblBC2.Location.Y-5);

				}

			}

			// German is included here but not above, so label11 is the only label resized for
			// German. It gets the same plus 10 height and minus 5 top as the others.
			if (mylang=="de" || mylang=="fr" || mylang=="es" || mylang=="it" )
			{
				
				label11.Font=new Font("Arial",8.25f);
				label11.Height=label11.Height+10;
				label11.Location=new Point(label11.Location.X,label11.Location.Y-5);	
	
			}


			//string section




			Text	=	rm.GetString("frmMainCaption",ci);



			// The message strings are only stored in fields here. Each frmMainMsgN key feeds one
			// field, numbered 1 to 23 in order.
			MsgTabWorkSelect		=	rm.GetString("frmMainMsg1",ci);
			
			MsgtbmainRecord			=	rm.GetString("frmMainMsg2",ci);
			
			MsgtbmainStopRecord		=	rm.GetString("frmMainMsg3",ci);
			
			MsgtbmainResumePlay		=	rm.GetString("frmMainMsg4",ci);
			
			MsgtbmainPause			=	rm.GetString("frmMainMsg5",ci);
			
			MsgAddNewDVR1			=	rm.GetString("frmMainMsg6",ci);
			
			MsgAddNewDVR2			=	rm.GetString("frmMainMsg7",ci);
			
			MsgReconfigureChannels	=	rm.GetString("frmMainMsg8",ci);
			
			MsglvAvDevices1			=	rm.GetString("frmMainMsg9",ci);

			MsglvAvDevices2			=	rm.GetString("frmMainMsg10",ci);
			
			MsgAddDVR1				=	rm.GetString("frmMainMsg11",ci);

			MsgAddDVR2				=	rm.GetString("frmMainMsg12",ci);

			MsgonGetChannelsState	=	rm.GetString("frmMainMsg13",ci);

			MsgFillDataSet			=	rm.GetString("frmMainMsg14",ci);

			MsgSaveUser				=	rm.GetString("frmMainMsg15",ci);

			MsgSaveUserCatch1		=	rm.GetString("frmMainMsg16",ci);

			MsgSaveUserCatch2		=	rm.GetString("frmMainMsg17",ci);

			MsgSaveUserCatch3		=	rm.GetString("frmMainMsg18",ci);

			MsgSaveUserCatch4		=	rm.GetString("frmMainMsg19",ci);

			MsgDelUser				=	rm.GetString("frmMainMsg20",ci);

			MsgtimerFrameRate		=	rm.GetString("frmMainMsg21",ci);

			MsgDiskFull	 			=	rm.GetString("frmMainMsg22",ci);

			MsgNoDisk 				=	rm.GetString("frmMainMsg23",ci);
			
			
			// From here each UI string is kept in a field and also assigned to a control. The key
			// suffix and the field suffix always match.
			Ui1 					=	rm.GetString("frmMainUi1",ci);

			lblC2.Text				=	Ui1;

			Ui2 					=	rm.GetString("frmMainUi2",ci);

			lblC1.Text				=	Ui2;

			Ui3						=	rm.GetString("frmMainUi3",ci);

			tabWPage1.Text			=	Ui3;

			Ui5 					=	rm.GetString("frmMainUi5",ci);

			lblconnectmode.Text 	=	Ui5;

			Ui6						=	rm.GetString("frmMainUi6",ci);

			tabWPage2.Text			=	Ui6;

			Ui7 					=	rm.GetString("frmMainUi7",ci);

			lblInfo2.Text			=	Ui7;

			Ui8 					=	rm.GetString("frmMainUi8",ci);

			tabWPage3.Text			=	Ui8;

			Ui9 					=	rm.GetString("frmMainUi9",ci);

			gbUsers.Text			=	Ui9;

			Ui10 					=	rm.GetString("frmMainUi10",ci);

			gbEditUser.Text		 	=	Ui10;

			Ui11 					=	rm.GetString("frmMainUi11",ci);

			label6.Text 			=	Ui11;

			Ui12 					=	rm.GetString("frmMainUi12",ci);

			label5.Text 			=	Ui12;

			Ui13 					=	rm.GetString("frmMainUi13",ci);

			miFull.Text 			=	Ui13;

			Ui14 					=	rm.GetString("frmMainUi14",ci);

			miCapture.Text 			=	Ui14;

			Ui15 					=	rm.GetString("frmMainUi15",ci);

			btnCancelEditUser.Text  	=	Ui15;

			Ui16 					=	rm.GetString("frmMainUi16",ci);

			btnSaveUser.Text		=	Ui16;

			Ui17 					=	rm.GetString("frmMainUi17",ci);

			btnDelUser.Text 		=	Ui17;

			Ui18 					=	rm.GetString("frmMainUi18",ci);

			groupBox1.Text			=	Ui18;

			Ui19 					=	rm.GetString("frmMainUi19",ci);

			groupBox3.Text 			=	Ui19;

			Ui20 					=	rm.GetString("frmMainUi20",ci);

			label14.Text 			=	Ui20;

			Ui21 					=	rm.GetString("frmMainUi21",ci);

			label13.Text 			=	Ui21;

			Ui22 					=	rm.GetString("frmMainUi22",ci);

			label8.Text 			=	Ui22;

			Ui23 					=	rm.GetString("frmMainUi23",ci);

			label7.Text 			=	Ui23;

			Ui24 					=	rm.GetString("frmMainUi24",ci);

			groupBox2.Text 			=	Ui24;

			Ui25 					=	rm.GetString("frmMainUi25",ci);

			lblDM1.Text 			=	Ui25;

			Ui26 					=	rm.GetString("frmMainUi26",ci);

			label15.Text 			=	Ui26;

			Ui27 					=	rm.GetString("frmMainUi27",ci);

			miReconfigure.Text 		=	Ui27;

			Ui28 					=	rm.GetString("frmMainUi28",ci);

			miAddNewDVR.Text 		=	Ui28;

			Ui29 					=	rm.GetString("frmMainUi29",ci);

			lblBC2.Text 			=	Ui29;

			Ui30 					=	rm.GetString("frmMainUi30",ci);

			lblFC2.Text 			=	Ui30;

			Ui31 					=	rm.GetString("frmMainUi31",ci);

			label11.Text 			=	Ui31;

			Ui32 					=	rm.GetString("frmMainUi32",ci);

			lblDM2.Text 			=	Ui32;

			Ui33 					=	rm.GetString("frmMainUi33",ci);

			miLoginDVR.Text 		=	Ui33;

			Ui34 					=	rm.GetString("frmMainUi34",ci);

			tbDevices.Text 			=	Ui34;

			Ui35 					=	rm.GetString("frmMainUi35",ci);

			lblBC1.Text 			=	Ui35;

			Ui36 					=	rm.GetString("frmMainUi36",ci);

			lblFC1.Text 			=	Ui36;

			Ui37 					=	rm.GetString("frmMainUi37",ci);

			label1.Text 			=	Ui37;

			Ui38 					=	rm.GetString("frmMainUi38",ci);

			lblDM3.Text 			=	Ui38;

			Ui39 					=	rm.GetString("frmMainUi39",ci);

			lblInfo3.Text 			=	Ui39;


			Ui40 					=	rm.GetString("frmMainUi40",ci);

			miCapture2.Text 		=	Ui40;

			Ui41 					=	rm.GetString("frmMainUi41",ci);

			miAddDVR.Text 			=	Ui41;

			Ui42 					=	rm.GetString("frmMainUi42",ci);

			miDelDVRRec.Text 		=	Ui42;

			Ui43 					=	rm.GetString("frmMainUi43",ci);

			miClose.Text 			=	Ui43;

			Ui44 					=	rm.GetString("frmMainUi44",ci);

			Ui45 					=	rm.GetString("frmMainUi45",ci);

			Ui46 					=	rm.GetString("frmMainUi46",ci);

			Ui47 					=	rm.GetString("frmMainUi47",ci);

			// Clearing first replaces any design-time entries instead of appending to them. The
			// order sets the indexes: Ui46 becomes item 0 and Ui47 item 1.
			cboDisplayMode3.Items.Clear(); 
			cboDisplayMode3.Items.AddRange(new object[] { 
														 Ui46, 
														 Ui47});

			Ui48 					=	rm.GetString("frmMainUi48",ci);

			Ui49 					=	rm.GetString("frmMainUi49",ci);

			cboDisplayMode2.Items.Clear(); 
			// Ui48 is index 0 and Ui49 index 1.
			cboDisplayMode2.Items.AddRange(new object[] { 
														 Ui48, 
														 Ui49});

			Ui50 					=	rm.GetString("frmMainUi50",ci);

			Ui51 					=	rm.GetString("frmMainUi51",ci);

			Ui52 					=	rm.GetString("frmMainUi52",ci);

			Ui53 					=	rm.GetString("frmMainUi53",ci);

			cboDisplayMode.Items.Clear(); 
			// The four entries take indexes 0 to 3 in key order, Ui50 through Ui53.
			cboDisplayMode.Items.AddRange(new object[] { 
														Ui50, 
														Ui51, 
														Ui52, 
														Ui53});

			Ui54 					=	rm.GetString("frmMainUi54",ci);

			dataGrid1.CaptionText 	=	Ui54;

			Ui55 					=	rm.GetString("frmMainUi55",ci);

			Ui56 					=	rm.GetString("frmMainUi56",ci);

			Ui57 					=	rm.GetString("frmMainUi57",ci);

			Ui58 					=	rm.GetString("frmMainUi58",ci);

			cmbMode.Items.Clear(); 
			// Ui57 is index 0 and Ui58 index 1.
			cmbMode.Items.AddRange(new object[] { 
													Ui57, 
													Ui58});

			Ui59 					=	rm.GetString("frmMainUi59",ci);

			Ui60 					=	rm.GetString("frmMainUi60",ci);

			Ui61 					=	rm.GetString("frmMainUi61",ci);

			Ui62 					=	rm.GetString("frmMainUi62",ci);

			Ui63 					=	rm.GetString("frmMainUi63",ci);

			Ui64 					=	rm.GetString("frmMainUi64",ci);

			// Ui62 to Ui64 go to the buzzer label and its two radio buttons. The other strings
			// loaded just above are only stored.
			label18.Text		 	=	Ui62;

			rdoAlarmBuzzerOn.Text 	=	Ui63;

			rdoAlarmBuzzerOff.Text 	=	Ui64;

			
			Ui65 					=	rm.GetString("frmMainUi65",ci);

			Ui66 					=	rm.GetString("frmMainUi66",ci);
			
			tbDevice.Text			=	Ui65;

			tbPTZControl.Text		=	Ui66;
			
			
			
			// Toolbar buttons carry their own ToolTipText, so Tip1 to Tip18 are set directly on
			// each button.
			Tip1 					=	rm.GetString("frmMainTip1",ci);

			tbtmPlay.ToolTipText 	=	Tip1;

			Tip2 					=	rm.GetString("frmMainTip2",ci);

			tbtmPause.ToolTipText 	=	Tip2;

			Tip3 					=	rm.GetString("frmMainTip3",ci);

			tbtmStop.ToolTipText 	=	Tip3;

			Tip4 					=	rm.GetString("frmMainTip4",ci);

			tbtmRecord.ToolTipText 	=	Tip4;

			Tip5 					=	rm.GetString("frmMainTip5",ci);

			tbtmPrevious.ToolTipText =	Tip5;

			Tip6 					=	rm.GetString("frmMainTip6",ci);

			tbtmNext.ToolTipText 	=	Tip6;

			Tip7 					=	rm.GetString("frmMainTip7",ci);

			tbtmFullScreen.ToolTipText	=	Tip7;

			Tip8 					=	rm.GetString("frmMainTip8",ci);

			tbtmReconfigure.ToolTipText =	Tip8;

			Tip9 					=	rm.GetString("frmMainTip9",ci);

			tbtmDivision1.ToolTipText 	=	Tip9;

			Tip10 					=	rm.GetString("frmMainTip10",ci);

			tbtmDivision4.ToolTipText 	=	Tip10;

			Tip11 					=	rm.GetString("frmMainTip11",ci);

			tbtmDivision6.ToolTipText 	=	Tip11;

			Tip12 					=	rm.GetString("frmMainTip12",ci);

			tbtmDivision8.ToolTipText 	=	Tip12;

			Tip13 					=	rm.GetString("frmMainTip13",ci);

			tbtmDivision9.ToolTipText 	=	Tip13;

			Tip14 					=	rm.GetString("frmMainTip14",ci);

			tbtmDivision10.ToolTipText 	=	Tip14;

			Tip15 					=	rm.GetString("frmMainTip15",ci);

			tbtmDivision13.ToolTipText 	=	Tip15;

			Tip16 					=	rm.GetString("frmMainTip16",ci);

			tbtmDivision16.ToolTipText 	=	Tip16;

			Tip17 					=	rm.GetString("frmMainTip17",ci);

			tbtmPTZ.ToolTipText 		=	Tip17;

			Tip18 					=	rm.GetString("frmMainTip18",ci);

			tbtmBackup.ToolTipText 		=	Tip18;


			// Tip29 goes to the help button even though it comes later in the key numbering than
			// Tip19 to Tip28.
			Tip29 					=	rm.GetString("frmMainTip29",ci);

			tbtmHelp.ToolTipText 		=	Tip29;


			Tip30 					=	rm.GetString("frmMainTip30",ci);

			// Ordinary controls have no tooltip property of their own, so their text is registered
			// with the shared toolTip1 component.
			toolTip1.SetToolTip(this.butRefresh, Tip30);

			Tip31 					=	rm.GetString("frmMainTip31",ci);

			toolTip1.SetToolTip(this.butAddNewDvr, Tip31);

			Tip32 					=	rm.GetString("frmMainTip32",ci);

			toolTip1.SetToolTip(this.btnResearch, Tip32);

			Tip33 					=	rm.GetString("frmMainTip33",ci);

			toolTip1.SetToolTip(this.btnFilter, Tip33);





			// Tip19 to Tip28 are only stored in fields; no control receives them here.
			Tip19 					=	rm.GetString("frmMainTip19",ci);
			
			Tip20 					=	rm.GetString("frmMainTip20",ci);
			
			Tip21 					=	rm.GetString("frmMainTip21",ci);
			
			Tip22 					=	rm.GetString("frmMainTip22",ci);
			
			Tip23 					=	rm.GetString("frmMainTip23",ci);
			
			Tip24 					=	rm.GetString("frmMainTip24",ci);
			
			Tip25 					=	rm.GetString("frmMainTip25",ci);
			
			Tip26 					=	rm.GetString("frmMainTip26",ci);
			
			Tip27 					=	rm.GetString("frmMainTip27",ci);
			
			Tip28 					=	rm.GetString("frmMainTip28",ci);


			// The live and record mode names and the record on and off texts are stored for use as
			// display strings.
			resModeLive 			=	rm.GetString("frmMainModeLive",ci);
			
			resModeRec 				=	rm.GetString("frmMainModeRec",ci);
			
			resRecordOn 			=	rm.GetString("frmMainRecOn",ci);
			
			resRecordOff 			=	rm.GetString("frmMainRecOff",ci);

		}
		/// <summary>
		/// Shows the form again, maximized, and hides the tray icon so the window and the icon are
		/// not both present.
		/// </summary>
		private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			this.Visible=true;
			this.WindowState=System.Windows.Forms.FormWindowState.Maximized;
			notifyIcon1.Visible=false;
		}
		//Is Local IP not Remote DVR IP
		private bool isLocalIP(string testIP,string PCIP,string PCMASK) 
		{
			// GetAddressBytes gives the four octets of an IPv4 address in network order, and
			// ToInt32 reads them in machine order. Because all three values are read the same way,
			// bitwise comparisons between them stay consistent. An IPv6 address would yield 16
			// bytes, of which only the first four are read. Parse throws on malformed text.
			int network = BitConverter.ToInt32(System.Net.IPAddress.Parse(testIP).GetAddressBytes(), 0);
			int PC = BitConverter.ToInt32(System.Net.IPAddress.Parse(PCIP).GetAddressBytes(), 0);
			int mask = BitConverter.ToInt32(System.Net.IPAddress.Parse(PCMASK).GetAddressBytes(), 0);

			return mask == (~(network ^ PC) & mask);
		}

		private void IsNotLocalIP(DevicePacket devicePacket)
		{
			// Creates a separate device query for each call. The getDvrLive field only holds the
			// latest one, while ALgetIsDeviceLive keeps every instance referenced.
			getDvrLive = new VALDATO.Class.GetRemoteNetDevice();
			// The found-device handler, the packet and the proxy are all set before Connect, so
			// they are in place when the connection starts.
			getDvrLive.OnDeviceFound += scaner_OnDeviceFound;
			getDvrLive.dp = devicePacket;
			getDvrLive.WebProxy  =  m_WebProxy;
			ALgetIsDeviceLive.Add(getDvrLive);
			getDvrLive.Connect();
			

		}

		private void pnlAvailable_SizeChanged(object sender, System.EventArgs e)
		{

			// A zero width is not copied, so the inner tab control keeps its last width when the
			// panel collapses horizontally. The height is always copied.
			if(pnlAvailable.Width != 0)
			{
				tbdeviceandptz.Width = pnlAvailable.Width;
			}
			tbdeviceandptz.Height = pnlAvailable.Height;

		}

		/// <summary>
		/// Each delegate type stands for a method with the listed parameters. ScanUIInvoker,
		/// QueryInvoker1 and IsNotLocalDVRInvoker share the same DevicePacket signature but are
		/// distinct types, so an instance of one cannot be passed where another is expected without
		/// wrapping.
		/// </summary>
		public delegate void ScanUIInvoker(DevicePacket devicePacket);
		public delegate void QueryInvoker1(DevicePacket devicePacket);
		public delegate void UpdateUIInvoker(string  strReturnValue); 
		public delegate void UpdateEndUIInvoker(string strInfo);
		public delegate void UpdateChannelsInvoker(bool bSuccess);
		public delegate void UpdateTimedOutUIInvoker(string strSourceIP);
		public delegate void CallAlarmMessageBoxInvoker(string text,System.Windows.Forms.Control receiver, PIDelegate pd, object arg);
		public delegate void CallLoginUIInvoker(bool bCanLogin);
		public delegate void IsNotLocalDVRInvoker(DevicePacket devicePacket);
	}
}
