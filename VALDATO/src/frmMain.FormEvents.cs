/*
 * Runs the main form's lifecycle and user events. Load fills data and lists, starts UDP device
 * discovery, subscribes to the events of both division monitors (dm1 and dm2), and loads state
 * images and cursors. Closing reverses this and saves settings. The other handlers drive tree-node
 * drag and drop, the channel context menu, full-screen and capture dialogs, the discovered-device
 * list, panel gradients and tab switching. They share m_dw, which may be null and is tested before
 * DVR calls, as well as scaner, the dm1/dm2 monitors and the drag fields set on mouse-down and
 * read on mouse-move.
 */
using System;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

using VALDATO.Class;

namespace VALDATO
{
	/// <summary>
	/// frmMain 的摘要描述。
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
        #region 初始化
        /// <summary>
        /// Shows the wait cursor while startup runs. The loaders run first, then the scanner and
        /// monitor events are hooked up, then images and cursors are loaded, and the default cursor
        /// is restored only at the end.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			miLogcount=0;
            // These loaders run before any scanner or monitor handler is subscribed, so no
            // discovery or monitor callback can reach the form while they run.
            SetDvrWorkUI();     //Set DvrWork User Interface
            FillDataSet();
            LoadUsersToDataGrid();
		    LoadInitForm();
            LoadInitAvDevices();
		    LoadInitWkDevice();
	
            // Resets the frame counter and its decided flag so that frame-rate detection starts
            // fresh.
            miFPScount=0;
            bFPSdecided=false;
            
            #region UDP Scan & Monitor event definition.
			//UDP Scan
			try
			{
				// If the constructor throws, the exception is swallowed and scaner keeps its
				// earlier value, which is null on first load. Later handlers therefore test scaner
				// for null before calling Scan or Stop.
				scaner=new ScanNetDevices();
				// The handler is attached before Scan so that replies arriving during the first
				// scan are not lost.
				scaner.OnDeviceFound+= scaner_OnDeviceFound;
 				scaner.Scan();
				toolTip1.SetToolTip(this.lblC2,"Scan UDP Port : "+scaner.UdpPort);
			}
			catch
			{}


			#region 事件處理 1st Monitor
			// Every dm1 channel gets the shared context menu and mouse handlers. Each screen
			// control's Tag is cast to int and used as the channel index in later handlers.
			foreach( lordaTor.DivisionMonitor.Channel p in dm1.Channels)
			{
				p.ScreenControl.ContextMenu=ctxChannel;
			    p.ScreenControl.MouseDown += new MouseEventHandler(dm1_ScreenControl_MouseDown);
			    p.ScreenControl.MouseEnter += new EventHandler(dm1_ScreenControl_MouseEnter);
			    p.ScreenControl.MouseLeave += new EventHandler(dm1_ScreenControl_MouseLeave);
			}
			dm1.ConnectFail+=new lordaTor.DivisionMonitor.ConnectFailCallBack(dm1_ConnectFail);
			dm1.WorkStateChanged+=new lordaTor.DivisionMonitor.WorkStateChangedCallBack(dm1_WorkStateChanged);	
			dm1.WorkStateRecChanged+=new lordaTor.DivisionMonitor.WorkStateRecChangedCallBack(dm1_WorkStateRecChanged);	
            dm1.WorkStateMotionAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateMotionAlarmChangedCallBack(dm1_WorkStateMotionAlarmChanged);
            dm1.WorkStateSensorAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateSensorAlarmChangedCallBack(dm1_WorkStateSensorAlarmChanged);
            dm1.WorkStateVlossChanged+=new lordaTor.DivisionMonitor.WorkStateVlossChangedCallBack(dm1_WorkStateVlossChanged);
			dm1.PlayRateChanged+=new lordaTor.DivisionMonitor.PlayRateChangedCallBack(dm1_PlayRateChanged);	
			dm1.ToEndHappened+=new lordaTor.DivisionMonitor.ToEndCallBack(dm1_ToEndHappened);
			dm1.WorkStateNotifyIconMotionAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateNotifyIconMotionAlarmChangedCallBack(dm1_WorkStateNotifyIconMotionAlarmChanged);	
			dm1.WorkStateNotifyIconSensorAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateNotifyIconSensorAlarmChangedCallBack(dm1_WorkStateNotifyIconSensorAlarmChanged);	
            dm1.WorkStateDiskFullChanged+=new lordaTor.DivisionMonitor.WorkStateDiskFullChangedCallBack(dm1_WorkStateDiskFullChanged);
            dm1.WorkStateDiskErrorChanged+=new lordaTor.DivisionMonitor.WorkStateDiskErrorChangedCallBack(dm1_WorkStateDiskErrorChanged);
			#endregion

			#region 事件處理 2nd Monitor

			// On the second monitor, only channel index 1 gets a mouse-down handler, and the
			// notify-icon alarm events are not subscribed.
			dm2.Channels[1].ScreenControl.MouseDown +=new MouseEventHandler(dm2_ScreenControl_MouseDown);
			dm2.ConnectFail+=new lordaTor.DivisionMonitor.ConnectFailCallBack(dm2_ConnectFail);
			dm2.WorkStateChanged+=new lordaTor.DivisionMonitor.WorkStateChangedCallBack(dm2_WorkStateChanged);	
			dm2.WorkStateRecChanged+=new lordaTor.DivisionMonitor.WorkStateRecChangedCallBack(dm2_WorkStateRecChanged);	
            dm2.WorkStateMotionAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateMotionAlarmChangedCallBack(dm2_WorkStateMotionAlarmChanged);
            dm2.WorkStateSensorAlarmChanged+=new lordaTor.DivisionMonitor.WorkStateSensorAlarmChangedCallBack(dm2_WorkStateSensorAlarmChanged);
            dm2.WorkStateVlossChanged+=new lordaTor.DivisionMonitor.WorkStateVlossChangedCallBack(dm2_WorkStateVlossChanged);
			dm2.PlayRateChanged+=new lordaTor.DivisionMonitor.PlayRateChangedCallBack(dm2_PlayRateChanged);	
			dm2.ToEndHappened+=new lordaTor.DivisionMonitor.ToEndCallBack(dm2_ToEndHappened);
            dm2.WorkStateDiskFullChanged+=new lordaTor.DivisionMonitor.WorkStateDiskFullChangedCallBack(dm2_WorkStateDiskFullChanged);
            dm2.WorkStateDiskErrorChanged+=new lordaTor.DivisionMonitor.WorkStateDiskErrorChangedCallBack(dm2_WorkStateDiskErrorChanged);

			#endregion
		
			// The rescan timer starts only after all handlers are attached, so each periodic scan
			// reports to subscribed code.
			timerUDPScan.Enabled=true;

            #endregion

            #region Images and Cursors
            // Image.FromFile throws when a file is missing. These calls are outside any try, so
            // the rest of Load runs only if all ten files exist in the stateGif folder.
            string csDir=Path.Combine(Application.StartupPath, "stateGif")+Path.DirectorySeparatorChar;
            imgMotion=Image.FromFile(csDir+"Motion.gif");
            imgSensor=Image.FromFile(csDir+"Alarm.gif");
            imgDiskFull=Image.FromFile(csDir+"DiskFull.gif");
            imgDiskError1=Image.FromFile(csDir+"DiskError1.gif");
            imgDiskError2=Image.FromFile(csDir+"DiskError2.gif");
            imgDiskError3=Image.FromFile(csDir+"DiskError3.gif");
            imgDiskError12=Image.FromFile(csDir+"DiskError12.gif");
            imgDiskError13=Image.FromFile(csDir+"DiskError13.gif");
            imgDiskError23=Image.FromFile(csDir+"DiskError23.gif");
            imgDiskError123=Image.FromFile(csDir+"DiskError123.gif");

            // The cursor folder path is built with a literal backslash, unlike the Path.Combine
            // used for stateGif.
            csDir=Application.StartupPath+"\\Cursors\\";
            MyNormalCursor=new Cursor(csDir+"H_NW.CUR");
		    MyNoDropCursor=new Cursor(csDir+"H_NODROP.CUR");

            // The magnify cursor is a stock system cursor rather than a loaded file, and Closing
            // disposes only the two loaded drag cursors.
            MagnifyCursor=Cursors.NoMove2D;
            PaletteCursor=new Cursor(csDir+"PALETTE.CUR");
            dm2.Cursor=PaletteCursor;
            #endregion

            #region 2005.09.03 Added ChannelBrandImage

            // The brand image is optional; without the file, dm1 keeps whatever ChannelBrandImage
            // it already has.
            csDir=Application.StartupPath+"\\Brand\\";
            if(File.Exists(csDir+"ChannelBrand.jpg"))
            {    
                dm1.ChannelBrandImage=Image.FromFile(csDir+"ChannelBrand.jpg");
            }
            #endregion

            statusBar1.Panels[0].Text = "Ready....";    
			this.Cursor=Cursors.Default;
		}

		#endregion

		#region 應用程式結束前的設定
		//以下為在應用程式結束前的設定.
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
           // All teardown runs in one try with an empty catch, so an exception at any step
           // silently skips every later step.
           try
           {
                #region 資源釋放
                // Hides the tray icon so it does not linger after the process ends.
                if(notifyIcon1.Visible)
                {
                    notifyIcon1.Visible=false;
                }
                timerUDPScan.Enabled=false;
                if(scaner!=null)
                    scaner.Stop();
                if(MyNormalCursor!=null)
                    MyNormalCursor.Dispose();
                if(MyNoDropCursor!=null)
                    MyNoDropCursor.Dispose();

                // Interrupt raises ThreadInterruptedException in the thread when it is in Sleep,
                // Wait or Join. Join then blocks the UI thread until that thread has finished.
                if(tManuScanChannels!=null && tManuScanChannels.IsAlive)
                {
                    tManuScanChannels.Interrupt();
                    tManuScanChannels.Join();
                }

                if(tAutoScanChannels!=null && tAutoScanChannels.IsAlive)
                {
                    tAutoScanChannels.Interrupt();
                    tAutoScanChannels.Join();
                }

                // Runs only after both scan threads have ended, so neither thread can restart
                // channels while work is being stopped.
                AskStopWork();

                //Update Variant
                UpdInitForm();
                // Division and user settings are written while the monitors are still open;
                // AllClose comes after.
                UpdNowDivisionSet();
                SaveUserSettings();
                
                //Release Instance
                dm1.AllClose();
                dm2.AllClose();
                if(m_dw!=null)
                {
                    // Logs out of the DVR before ClearWork drops its interface object.
                    m_dw.DoLogout();    //Release DVR instance
                }

                if(m_dw!=null)
                {
                    m_dw.ClearWork();       //clear interface object
                }
                #endregion
            }
            catch(Exception)
            {}
		}

        #endregion

        #region Form 縮小時
        /// <summary>
        /// Acts only when the form is minimized and a DVR work object exists.
        /// </summary>
        private void frmMain_SizeChanged(object sender, System.EventArgs e)
		{
            if(this.WindowState==FormWindowState.Minimized && m_dw!=null)
            {
                #region 停止工作，清結所有顯示資訊
                // A visible dm1 is paused and a visible dm2 is closed. dm1 is then always left as
                // the visible monitor.
                if(dm1.Visible)
                {
                    dm1.AllPause();
                }
                else if(dm2.Visible)
                {
                    dm2.AllClose();
                }
                dm2.Visible=false;
                dm1.Visible=true;
                    
                m_dw.DoStop();
                UpdNowDivisionSet();
                // The first tree node's Tag carries the DevicePacket of the plugged-in device, and
                // that packet is used to query live status.
                DevicePacket dp=(DevicePacket)tvStorage.Nodes[0].Tag;   //plugin node only
                QueryLive(dp);
                statusBar1.Panels[0].Text="Stop playing.";
				#endregion
            }
		}

		#endregion

		#region tvStorage drag & drop
		/// <summary>
		/// Remembers the node under the pointer and a drag-size box centered on the click. For
		/// example, a 4x4 drag size and a click at (100,50) give a box at (98,48) of size 4x4.
		/// </summary>
		private void tvStorage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// The node under the mouse is dragged once the mouse leaves a drag-size box around
				// this point; no node leaves the box empty.
				TreeNodeUnderMouseToDrag = tvStorage.GetNodeAt(e.X, e.Y);
				if(TreeNodeUnderMouseToDrag != null)
				{
					Size dragSize = SystemInformation.DragSize;
					dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
				}
				else
				{
					dragBoxFromMouseDown = Rectangle.Empty;
				}
			}
			catch{}
		}

		/// <summary>
		/// Clearing the box on release means a later move without a new press cannot start a drag.
		/// </summary>
		private void tvStorage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				dragBoxFromMouseDown = Rectangle.Empty;
				Cursor.Current = Cursors.Default;
			}
			catch{}
		}

		/// <summary>
		/// A drag starts only when the left button is held, a box exists, and the pointer has left
		/// that box. Small jitters inside the box do not count as drags.
		/// </summary>
		private void tvStorage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if((e.Button & MouseButtons.Left)==MouseButtons.Left && (dragBoxFromMouseDown != Rectangle.Empty && (!dragBoxFromMouseDown.Contains(e.X, e.Y))))
				{
                    // Records the working-area origin in screenOffset before the drag begins.
                    screenOffset=SystemInformation.WorkingArea.Location;
					// DoDragDrop blocks until the drop ends. The node itself is the drag data, and
					// Move, Copy and Link are all offered.
					tvStorage.DoDragDrop(TreeNodeUnderMouseToDrag, DragDropEffects.Move|DragDropEffects.Copy|DragDropEffects.Link);
				}
			}
			catch{}		
		}

		/// <summary>
		/// Replaces the default drag cursors. A Move effect shows MyNormalCursor; any other effect,
		/// including None, shows MyNoDropCursor.
		/// </summary>
		private void tvStorage_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			try
            {
                e.UseDefaultCursors=false;
                if((e.Effect & DragDropEffects.Move)==DragDropEffects.Move)
                {
                    Cursor.Current=MyNormalCursor;
                }
                else
                {
                    Cursor.Current=MyNoDropCursor;
                }
			}
			catch{}	
		}
		#endregion

		#region tvChannels Mouse event

		/// <summary>
		/// pic.Tag indexes dm1.Channels. Only a closed or stopped channel shows the magnify cursor,
		/// which signals it can take a dropped device.
		/// </summary>
		private void dm1_ScreenControl_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				PictureBox pic=(PictureBox)sender;
				if(dm1.Channels[(int)pic.Tag].ChannelState==lordaTor.DivisionMonitor.ChannelStatus.Close ||
                    dm1.Channels[(int)pic.Tag].ChannelState==lordaTor.DivisionMonitor.ChannelStatus.Stop)
				{
					pic.Cursor=MagnifyCursor;
				}
			}
			catch{}	
		}

		/// <summary>
		/// Always restores the default cursor, whatever the channel state.
		/// </summary>
		private void dm1_ScreenControl_MouseLeave(object sender, EventArgs e)
		{	
			try{
				PictureBox pic=(PictureBox)sender;
				pic.Cursor=Cursors.Default;
			}
			catch{}	
		}

		#endregion
			
		#region ctxChannels pop up event
		/// <summary>
		/// Without a DVR work object, the menu is shown without any item being adjusted.
		/// </summary>
		private void ctxChannel_Popup(object sender, System.EventArgs e)
		{
		    if(m_dw==null)
                return;

            // Menu item 2 (Capture) appears only during live viewing.
            if(m_dw.WorkState!=VALDATO.Class.DvrWorkStatus.Live)
            {
                ctxChannel.MenuItems[2].Visible=false;
            }
            else
            {
                ctxChannel.MenuItems[2].Visible=true;
            }


			// SourceControl is the picture box that was right-clicked; its Tag gives the dm1
			// channel index.
			PictureBox pic=ctxChannel.SourceControl as PictureBox;
			if(pic!=null)
			{
			    // A channel whose RealChannelID is 0 gets items 0 and 2 (Close and Capture)
			    // disabled.
			    if(dm1.Channels[(int)pic.Tag].RealChannelID==0)
			    {
			        this.ctxChannel.MenuItems[0].Enabled=false;
				    this.ctxChannel.MenuItems[2].Enabled=false;
			    }
			    else
			    {
			        this.ctxChannel.MenuItems[0].Enabled=true;
				    this.ctxChannel.MenuItems[2].Enabled=true;
			    }
				// RealChannelID is 1-based into ChannelsState, so ID 3 reads ChannelsState[2].
				// Full screen is enabled only for an open channel whose state flag is true.
				if(dm1.Channels[(int)pic.Tag].ChannelState!=lordaTor.DivisionMonitor.ChannelStatus.Close 
                    && m_dw.ChannelsState[dm1.Channels[(int)pic.Tag].RealChannelID-1])
				{
					this.ctxChannel.MenuItems[1].Enabled=true;  //Full
				}
				else
				{
					this.ctxChannel.MenuItems[1].Enabled=false; //Full
				}
            }
		}
	
		/// <summary>
		/// Closes only the clicked channel, then saves the division layout so the closed slot
		/// persists.
		/// </summary>
		private void miClose_Click(object sender, System.EventArgs e)
		{
			PictureBox pic=ctxChannel.SourceControl as PictureBox;
			if(pic!=null)
			{
                dm1.Channels[(int)pic.Tag].Close();
                UpdNowDivisionSet();
			}
		}

		/// <summary>
		/// Returns early without a DVR or when the device node has no channel children. Otherwise
		/// it stops auto-scan and pauses dm1 before opening the modal full-screen view.
		/// </summary>
		private void miFull_Click(object sender, System.EventArgs e)
		{
			if(m_dw==null || tvStorage.Nodes[0].Nodes.Count==0)
				return;

			this.Cursor=Cursors.WaitCursor;
			EndAutoScanChannels();
			PictureBox pic=ctxChannel.SourceControl as PictureBox;
			dm1.AllPause();
			UpdNowDivisionSet();
			
			frmFullScreen formFull=new frmFullScreen(m_dw);
			if(tvStorage.Nodes.Count!=0)
			{
				// Each child node of the device node is one channel. Its Tag is the stream Uri and
				// its Text is the label.
				short chCount=(short) tvStorage.Nodes[0].Nodes.Count;

				Uri[] chUri=new Uri[chCount];
				string[] chTitle =new string[chCount];
				for(int x=0;x<chCount;x++)
				{
					chUri[x]=tvStorage.Nodes[0].Nodes[x].Tag as Uri;
					chTitle[x]=tvStorage.Nodes[0].Nodes[x].Text;
					// The title keeps the text after the first colon, so "3:Lobby" becomes
					// "Lobby". Text without a colon gives IndexOf -1, and Substring(0) keeps the
					// whole text.
					int p=chTitle[x].IndexOf(':');
					chTitle[x]=chTitle[x].Substring(p+1);
				}
				
				DevicePacket dp=(DevicePacket)tvStorage.Nodes[0].Tag;
				formFull.SetDataSource(chUri,
					chTitle,
					GetDIVISION_SETDataView(this.msUSER_ID, dp.DeviceIPAddress.ToString()),
					dp.UserName,
					dp.UserPassword);
			}

			// Opens full screen on the clicked channel, passing its Uri, its slot index and its
			// real channel ID.
			formFull.Display(dm1.Channels[(int)pic.Tag].Uri,
				(int)pic.Tag,
				dm1.Channels[(int)pic.Tag].RealChannelID);
				
			// Copies the on-screen text styles, machine code and proxy from dm1 so the full-screen
			// monitor draws and connects the same way.
			formFull.dm2.DisplayCHMode=dm1.DisplayCHMode;
			formFull.dm2.DisplayCHFontFamily=dm1.DisplayCHFontFamily;
			formFull.dm2.DisplayCHColor=dm1.DisplayCHColor;
			formFull.dm2.DisplayCHBorderColor=dm1.DisplayCHBorderColor;

			formFull.dm2.DisplayRecordTime=dm1.DisplayRecordTime;
			formFull.dm2.DisplayRTFontFamily=dm1.DisplayRTFontFamily;
			formFull.dm2.DisplayRTColor=dm1.DisplayRTColor;
			formFull.dm2.DisplayRTBorderColor=dm1.DisplayRTBorderColor;
			formFull.dm2.TargetMachineCode=dm1.TargetMachineCode;
			formFull.dm2.WebProxy=dm1.WebProxy;

			// ShowDialog blocks until the full-screen form closes. After that the form is
			// disposed, dm1 resumes, a rescan runs, and auto-scan restarts in that order.
			formFull.ShowDialog(this);
			formFull.Dispose();
			
			dm1.AllRun();
			if(scaner!=null)
			{
				scaner.Scan();
			}
			StartAutoScanChannels();
			this.Cursor=Cursors.Default;
		}

		private void miCapture_Click(object sender, System.EventArgs e)
		{
			PictureBox pic=ctxChannel.SourceControl as PictureBox;
			if(pic!=null)
			{
				statusBar1.Panels[0].Text="Capture/Print";
				string timeStr;
				string title;
				Image img;
                byte[] bufHeader;
		        // Locking the picture box makes the time, title, image copy and JPEG header come
		        // from the same moment. The cloned image lets the viewer own its copy while the
		        // live box keeps updating.
		        lock(pic)
				{
                    timeStr=dm1.Channels[(int)pic.Tag].ImageRecordTime; 
                    title=dm1.Channels[(int)pic.Tag].ChannelTitle;
                    img=(Image) pic.Image.Clone();
                    bufHeader=dm1.Channels[(int)pic.Tag].JPEGHeader;
                }
                // An empty record time means no frame has been stamped, so no viewer opens.
                if(timeStr!="")
				{
				    // The viewer receives the selected index of cboDisplayMode3 cast to short, and
				    // the DVR's NPterm.
				    fCViewer=new frmCaptureViewer(img, timeStr, title, 
                        bufHeader, (short)this.cboDisplayMode3.SelectedIndex,
                        this.m_dw.NPterm);
			        fCViewer.ShowDialog(this);
			        fCViewer.Dispose();
                }
                fCViewer=null;
			}
		}


		#endregion
		#region  ScanNetDevices's event
		/// <summary>
		/// LoadEnableDevices runs for every reply, while only supported machine codes are listed.
		/// BeginInvoke queues UpdateListUI on the form's thread and returns without waiting, so the
		/// scanner callback never touches the list view itself.
		/// </summary>
		private void scaner_OnDeviceFound(object sender, DevicePacket devicePacket)
		{
            LoadEnableDevices(devicePacket.MachineCode);
            if(DeviceFactory.IsSupported(devicePacket.MachineCode))
			{
				ScanUIInvoker ud=new ScanUIInvoker(this.UpdateListUI);
				object[] parms={devicePacket};
				BeginInvoke(ud,parms);
			}
		}
		#endregion

		#region Channel List Button click event


		/// <summary>
		/// Rebuilds the list from the stored devices and then rescans; new replies arrive later
		/// through OnDeviceFound. The timer tick does the same but reports on status panel 1.
		/// </summary>
		private void btnResearch_Click(object sender, System.EventArgs e)
		{
			lvAvDevices.Clear();
			LoadInitAvDevices();
			if(scaner!=null)
			{
				scaner.Scan();
			}
            statusBar1.Panels[0].Text="Device list updated.";
		}

		private void timerUDPScan_Tick(object sender, System.EventArgs e)
		{
			try
			{
				lvAvDevices.Clear();
				LoadInitAvDevices();
				if(scaner!=null)
				{
					scaner.Scan();
				}
				statusBar1.Panels[1].Text="Device list updated.";
			}
			catch(Exception)
			{}
		}

		/// <summary>
		/// Builds the label as address, ":port" only when the port is not 80, and " (title)" only
		/// when the trimmed title is non-empty. For example, address A on port 8080 titled Lobby
		/// shows as "A:8080 (Lobby)", and on port 80 as "A (Lobby)".
		/// </summary>
		private void UpdateListUI(DevicePacket devicePacket)
		{
			ListViewItem it=new ListViewItem();
			if(devicePacket.Title.Trim()=="")
			{
				if(devicePacket.Port.ToString()=="80")
				{
					it.Text=devicePacket.DeviceIPAddress.ToString();
				}
				else
				{
					it.Text=devicePacket.DeviceIPAddress.ToString()+":"+devicePacket.Port.ToString();
				}
			}
			else
			{
				if(devicePacket.Port.ToString()=="80")
				{
					it.Text=devicePacket.DeviceIPAddress.ToString()+" ("+devicePacket.Title.Trim()+")";
				}
				else
				{
					it.Text=devicePacket.DeviceIPAddress.ToString()+":"+devicePacket.Port.ToString()+" ("+devicePacket.Title.Trim()+")";
				}
			}
			it.Tag=devicePacket;
			it.ImageIndex=8;
			
			//Check Duplicate
			bool bChkDup=false;
			// An entry with the same address and port is treated as the same device. The existing
			// item takes the new packet but keeps its stored user name, password and DNS name. Its
			// label becomes "DNS:port" when a DNS name is set.
			for(int x=0;x<this.lvAvDevices.Items.Count;x++)
			{
				if(((DevicePacket)this.lvAvDevices.Items[x].Tag).DeviceIPAddress.ToString().Trim()==((DevicePacket)it.Tag).DeviceIPAddress.ToString().Trim())
				{
					if(((DevicePacket)this.lvAvDevices.Items[x].Tag).Port.ToString().Trim()==((DevicePacket)it.Tag).Port.ToString().Trim())
					{
						bChkDup=true;
						((DevicePacket)it.Tag).UserName=((DevicePacket)this.lvAvDevices.Items[x].Tag).UserName;
						((DevicePacket)it.Tag).UserPassword=((DevicePacket)this.lvAvDevices.Items[x].Tag).UserPassword;
						((DevicePacket)it.Tag).DNS=((DevicePacket)this.lvAvDevices.Items[x].Tag).DNS;
						if(((DevicePacket)this.lvAvDevices.Items[x].Tag).DNS=="")
						{
							this.lvAvDevices.Items[x].Text=it.Text;
						}
						else
						{
							this.lvAvDevices.Items[x].Text=((DevicePacket)this.lvAvDevices.Items[x].Tag).DNS.Trim()+":"+
								((DevicePacket)this.lvAvDevices.Items[x].Tag).Port.ToString().Trim();
						}
						this.lvAvDevices.Items[x].Tag=it.Tag;
						this.lvAvDevices.Items[x].ImageIndex=it.ImageIndex;
					}
				}
			}

			// Only a reply matching no listed address and port adds a new item.
			if(!bChkDup)
			{
				this.lvAvDevices.Items.Add(it);
			}
			
		}
		#endregion

		#region Panels' color drawing
		/// <summary>
		/// Fills the panel with a horizontal gradient in the panel's own coordinates. A zero width
		/// skips painting, since a gradient brush cannot be built on a zero-width rectangle, and
		/// the brush is disposed after each paint.
		/// </summary>
		private void pnlDevice1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//使用底層繪圖介面（Graphic）來做顏色的漸層變化

			Panel pnl=(Panel) sender;
			if(pnl.Width!=0)
			{
				// The gradient fills the panel in its own coordinates.
				Rectangle r=new Rectangle(0,0,pnl.Width,pnl.Height);
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(r,Color.SteelBlue,Color.LightSteelBlue,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				
				e.Graphics.FillRectangle(brush,r);
				brush.Dispose();
			}
		}
		private void pnlDevice2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//使用底層繪圖介面（Graphic）來做顏色的漸層變化

			Panel pnl=(Panel) sender;
			if(pnl.Width!=0)
			{
				Rectangle r=new Rectangle(0,0,pnl.Width,pnl.Height);
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(r,Color.SteelBlue,Color.LightSteelBlue,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				
				e.Graphics.FillRectangle(brush,r);
				brush.Dispose();
			}
		}
		private void pnlInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//使用底層繪圖介面（Graphic）來做顏色的漸層變化

			Panel pnl=(Panel) sender;
			if(pnl.Width!=0)
			{
				Rectangle r=new Rectangle(0,0,pnl.Width,pnl.Height);
				// This panel runs the gradient in the reverse direction from the other panels,
				// light to dark.
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(r,Color.LightSteelBlue,Color.SteelBlue,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				e.Graphics.FillRectangle(brush,r);
				brush.Dispose();
			}
		}
		private void pnlInfo2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//使用底層繪圖介面（Graphic）來做顏色的漸層變化

			Panel pnl=(Panel) sender;
			if(pnl.Width!=0)
			{
				Rectangle r=new Rectangle(0,0,pnl.Width,pnl.Height);
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(r,Color.SteelBlue,Color.LightSteelBlue,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				e.Graphics.FillRectangle(brush,r);
				brush.Dispose();
			}
		}
		private void pnlInfo3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//使用底層繪圖介面（Graphic）來做顏色的漸層變化

			Panel pnl=(Panel) sender;
			if(pnl.Width!=0)
			{
				Rectangle r=new Rectangle(0,0,pnl.Width,pnl.Height);
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(r,Color.SteelBlue,Color.LightSteelBlue,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
				
				e.Graphics.FillRectangle(brush,r);
				brush.Dispose();
			}
		}
		#endregion	

		#region 修改 tabDevices(DeviceList Panel) 功能如何

		/// <summary>
		/// A width of exactly 25 marks the collapsed state. Clicking toggles between 25 and the
		/// last splitter width, and the Shrink button icon and tooltip are swapped to match.
		/// </summary>
		private void tabDevices_Click(object sender, System.EventArgs e)
		{
			//功能是由左方面板（即tree view）及右方面板（即visual explorer view）之間的按鈕實作

			ToolBarButton buttonShrink=FindToolBarButton(tbMain,"Shrink");
			if(((TabControl)sender).Width!=25)
			{
				((TabControl)sender).Width=25;
				buttonShrink.ImageIndex=13;
				buttonShrink.ToolTipText=Tip19;
				statusBar1.Panels[0].Text="Device panel hidden.";
			}
			else
			{
				((TabControl)sender).Width=miLeftTabWidth;
				buttonShrink.ImageIndex=12;
				buttonShrink.ToolTipText=Tip20;
				statusBar1.Panels[0].Text="Device panel shown.";
			}
		}
		/// <summary>
		/// Selecting any tab always expands the panel back to the saved width.
		/// </summary>
		private void tabDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ToolBarButton buttonShrink=FindToolBarButton(tbMain,"Shrink");
			buttonShrink.ImageIndex=12;
			((TabControl)sender).Width=miLeftTabWidth;
		}
		#endregion
        #region 傳送裝置當改變時的位置，大小，與寬度高度

		/// <summary>
		/// Stores the width set by dragging, so the next expand restores it.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			miLeftTabWidth=tabDevices.Width;
		}
		#endregion

		#region 切換至播放畫面時啟動設備，否則關閉設備

		/// <summary>
		/// Index 0 is the video view, 1 the viewer settings and 2 the web page. Leaving the video
		/// view saves the layout, closes dm2 and pauses dm1. Entering it restarts manual scanning
		/// and runs dm1 unless the DVR is paused.
		/// </summary>
		private void tabWork_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tabWork.SelectedIndex==0)
			{
				if(m_dw==null)
					return;
				StartManuScanChannels();
				if(m_dw.WorkState!=DvrWorkStatus.Pause)
				{
					dm1.AllRun();
				}

				if(tvStorage.Nodes.Count!=0)
				{
					object o=null;
					try
					{
						// The ActiveX Navigate call takes its optional arguments by ref, so a null
						// variable is passed. Any navigation failure is ignored.
						axWebBrowser1.Navigate(m_dw.BlankPageUrl,ref o,ref o,ref o,ref o);
					}
					catch
					{
					}
				}

                statusBar1.Panels[0].Text="Change to display video panel.";
			}
			else if(tabWork.SelectedIndex==2)
			{
				UpdNowDivisionSet();
				dm2.AllClose();	//DivisionSet Original
				dm2.Visible=false;
				dm1.Visible=true;	//DivisionSet Original
				dm1.AllPause();
				this.statusBar1.Panels[5].Text="";
				// With no device node there is no page to show. After the message, setting the
				// index to 0 raises this handler again and runs the video-view branch.
				if(tabWork.SelectedIndex==2 && tvStorage.Nodes.Count==0)
				{
					if(MessageBox.Show(this.MsgTabWorkSelect,"Message",MessageBoxButtons.OK,MessageBoxIcon.Information)==DialogResult.OK)
					{
						tabWork.SelectedIndex=0;
						return;
					}
				}
				else
				{
					try
					{
						object o=null;
						axWebBrowser1.Navigate(m_dw.MainPageUrl,ref o,ref o,ref o,ref o);
					}
					catch
					{
					}
				}
                statusBar1.Panels[0].Text="Change to display web page panel .";
			}
			else if(tabWork.SelectedIndex==1)
			{
				UpdNowDivisionSet();	// DivisionSet Original
				dm2.AllClose();	//DivisionSet Original
				dm2.Visible=false;
				dm1.Visible=true;	//DivisionSet Original
				dm1.AllPause();
				this.statusBar1.Panels[5].Text="";
				if(tvStorage.Nodes.Count!=0)
				{
					object o=null;
					try
					{
						axWebBrowser1.Navigate(m_dw.BlankPageUrl,ref o,ref o,ref o,ref o);
					}
					catch
					{
					}
				}
                statusBar1.Panels[0].Text="Change to display viewer settings panel.";
            }
		}
		#endregion

		#region
		/// <summary>
		/// Acts only while dm1 is visible and the combo is enabled. All channels stop before the
		/// play mode changes and run again afterwards; index 0 selects multi-play and any other
		/// index turns it off.
		/// </summary>
		private void cmbMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(dm1.Visible && cmbMode.Enabled)
			{
				dm1.AllStop();
				dm1.SupportMultiPlay=true;
				if(cmbMode.SelectedIndex==0)
				{
					dm1.UseMultiPlay=true;
				}
				else
				{
					dm1.UseMultiPlay=false;
				}
				dm1.AllRun();
			}
		}

		#endregion
	}
}
