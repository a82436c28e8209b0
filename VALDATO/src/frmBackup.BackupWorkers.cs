/*
 * Runs the backup window's two background exports. One worker pulls stepped images of a chosen
 * channel through dm1 and appends them as frames to an AVI file. The other pulls them through dm2
 * and writes each one as a numbered JPEG with a 64-byte header in front. Each worker loops until a
 * stop flag guarded by syncRoot is set by the UI, by a free-space or size/frame limit, or by an
 * exception. Workers hand file and UI work to the UI thread through Invoke or BeginInvoke, and set
 * a completion event in their finally block, which the End methods and limit handlers wait on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using AviFile;
using lordaTor;
using System.Threading;
using System.Net;
using System.Drawing.Imaging;

namespace VALDATO
{
	/// <summary>
	/// Backup_form 的摘要描述。
	/// </summary>
	public partial class frmBackup : System.Windows.Forms.Form
	{
		#region 顯示，開檔、關檔、寫檔
		
		///
		///取得目前最新的影像檔內容  切換控制項內容：風格  
		///
		private void frmBackup_Load(object sender, System.EventArgs e)
		{

            
            // Each MachineCode value checked here picks its own subfolder under BackUp on
            // msBackUpDrive. The folder is created if missing, and both default paths point into
            // it. With no matching code, the path boxes keep whatever they held.
            if ( m_dw.MachineCode == "1240" )
            {
                    if ( !Directory.Exists( msBackUpDrive + "\\BackUp\\4 Channel EDVR (Simplex)" ) )
                    {
                        Directory.CreateDirectory(msBackUpDrive + "\\BackUp\\4 Channel EDVR (Simplex)");
                    }

                    txtAviPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (Simplex)" + "\\" + GetDefaultAviFileName();
                    txtJpgPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (Simplex)" + "\\" + GetDefaultJpgFolderName();

            }



            if ( m_dw.MachineCode == "1340" )
            {
                    if ( !Directory.Exists( msBackUpDrive + "\\BackUp\\4 Channel EDVR (Real)" ) )
                    {
                        Directory.CreateDirectory(msBackUpDrive + "\\BackUp\\4 Channel EDVR (Real)");
                    }
                    txtAviPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (Real)" + "\\" + GetDefaultAviFileName();
                    txtJpgPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (Real)" + "\\" + GetDefaultJpgFolderName();

            }

            if ( m_dw.MachineCode == "2234" )
            {
                    if ( !Directory.Exists( msBackUpDrive + "\\BackUp\\16 Channel EDVR (MUX)" ) )
                    {
                        Directory.CreateDirectory(msBackUpDrive + "\\BackUp\\16 Channel EDVR (MUX)");
                    }
                    txtAviPath.Text = msBackUpDrive + "\\BackUp\\16 Channel EDVR (MUX)" + "\\" + GetDefaultAviFileName();
                    txtJpgPath.Text = msBackUpDrive + "\\BackUp\\16 Channel EDVR (MUX)" + "\\" + GetDefaultJpgFolderName();
            }

            if ( m_dw.MachineCode == "2235" )
            {
                    if ( !Directory.Exists( msBackUpDrive + "\\BackUp\\9 Channel EDVR (MUX)" ) )
                    {
                        Directory.CreateDirectory(msBackUpDrive + "\\BackUp\\9 Channel EDVR (MUX)");
                    }
                    txtAviPath.Text = msBackUpDrive + "\\BackUp\\9 Channel EDVR (MUX)" + "\\" + GetDefaultAviFileName();
                    txtJpgPath.Text = msBackUpDrive + "\\BackUp\\9 Channel EDVR (MUX)" + "\\" + GetDefaultJpgFolderName();
            }

            if ( m_dw.MachineCode == "2236" )
            {
                    if ( !Directory.Exists( msBackUpDrive + "\\BackUp\\4 Channel EDVR (MUX)" ) )
                    {
                        Directory.CreateDirectory(msBackUpDrive + "\\BackUp\\4 Channel EDVR (MUX)");
                    }
                    txtAviPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (MUX)" + "\\" + GetDefaultAviFileName();
                    txtJpgPath.Text = msBackUpDrive + "\\BackUp\\4 Channel EDVR (MUX)" + "\\" + GetDefaultJpgFolderName();
            }





			//預設值
            cboFrameSize.SelectedIndex = 0;
            cboJpgFrameSize.SelectedIndex = 0;
            //備份Avi檔使用  顯示可用  Harddisk空間和備份檔 容量空間
			decimal MBytesOfAvailableDisk = (decimal)GetDiskSpace(Path.GetPathRoot(txtAviPath.Text)) / 1024 / 1024;
			UpdateStateBar(String.Format("{0:N} MB", MBytesOfAvailableDisk),null,null);
            //備份Jpg檔使用  顯示可用  Harddisk空間和備份檔 容量空間
            UpdateJpgStateBar(String.Format("{0:N} MB", MBytesOfAvailableDisk), null, null);

			SetMaxSizeControl(MBytesOfAvailableDisk);

			//監看視窗事                                               
			dm1.ConnectFail+=new DivisionMonitor.ConnectFailCallBack(dm1_ConnectFail);
			dm1.WorkStateChanged+=new DivisionMonitor.WorkStateChangedCallBack(dm1_WorkStateChanged);
			dm1.PlayRateChanged+=new DivisionMonitor.PlayRateChangedCallBack(dm1_PlayRateChanged);
			dm1.ToEndHappened+=new DivisionMonitor.ToEndCallBack(dm1_ToEndHappened);
            
            dm2.ConnectFail+=new DivisionMonitor.ConnectFailCallBack(dm2_ConnectFail);
			dm2.WorkStateChanged+=new DivisionMonitor.WorkStateChangedCallBack(dm2_WorkStateChanged);
			dm2.PlayRateChanged+=new DivisionMonitor.PlayRateChangedCallBack(dm2_PlayRateChanged);
			dm2.ToEndHappened+=new DivisionMonitor.ToEndCallBack(dm2_ToEndHappened);
			// Both monitors get the same machine code, multi-play flag and proxy. The workers
			// later branch on SupportMultiPlay to choose how they fetch an image.
			dm1.TargetMachineCode = m_dw.MachineCode;
			dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
            dm2.TargetMachineCode = m_dw.MachineCode;
            dm2.SupportMultiPlay = m_dw.SupportMultiPlay;
            //檢視視窗使用
            dm1.WebProxy = m_WebProxy;
            dm2.WebProxy = m_WebProxy;
			
            //監看視窗的位置
			string picfolder = Application.StartupPath + "\\Brand\\";
			// One Image instance is loaded from the Brand folder and shared by both monitors. When
			// the file is absent, the brand image is left as it was.
			if(File.Exists(picfolder+"ChannelBrand.jpg"))
			{
				Image imgChannelImage = Image.FromFile(picfolder+"ChannelBrand.jpg");
				dm1.ChannelBrandImage = imgChannelImage;
				dm2.ChannelBrandImage = imgChannelImage;
			}

            //視窗動作
			StopAction();
            //讀卡模式畫面顯示開啟工作
			SetDvrWorkUI();
            //顯示所有頻道
			for(int j=1;j<=m_dw.NumberOfChannels ;j++)
			{
				// Channels are listed 1-based, and the workers subtract one from the selected
				// text, so item "1" becomes channel index 0. NumberOfChannels must be at least 1,
				// because SelectedIndex 0 below needs an item.
				cboSelChannel.Items.Add(j.ToString());
                cboJpgSelChannel.Items.Add(j.ToString());
			}
            cboSelChannel.SelectedIndex =0;
            cboJpgSelChannel.SelectedIndex =0;

            // On Windows 98 and ME the size limit is hidden and the frame-count limit moves into
            // its place. This matches the worker, which checks numMaxFrame on those systems and
            // numMaxSize elsewhere.
            if(osv.WIN98 || osv.WINME)
			{
                lblMax2.Top = lblMax1.Top;
				numMaxFrame.Top = numMaxSize.Top;
				lblMax1.Visible = false;
				numMaxSize.Visible = false;
				lblMb1.Visible = false;

				lblMax2.Visible = true;
				numMaxFrame.Visible = true;
			}
			else
			{
				lblMax1.Visible = true;
				numMaxSize.Visible = true;
				lblMb1.Visible = true;
                lblMax2.Visible = false;
                numMaxFrame.Visible = false;
			}
            
		}

		private void frmBackup_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Confirmation is asked only while the AVI worker is alive. Answering No cancels the
			// close and leaves everything running.
			if(tBackupWork!=null && tBackupWork.IsAlive )
			{
				if( MessageBox.Show(MsgClosing , "Warning",MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			
			// The player and stream are stopped before EndBackupWork, which blocks until the
			// worker exits and then closes the AVI file.
			if(player!=null && player.IsRunning )player.Stop();
			if(editableStream!=null)editableStream.Close();


			EndBackupWork();
			StopAction();
		}
		#endregion

		#region 執行緒 外部介面函數

		private void StartBackupWork()
		{
			//確定之前的工作已完全關閉之後，再執行下班工作
			EndBackupWork();

			// The flag is cleared before the thread starts, because the worker loop exits as soon
			// as it reads true. As a background thread it does not keep the process alive after
			// the form closes.
			bStopBackupWork=false;
			tBackupWork = new Thread(new ThreadStart(BackupWorkThread));
			tBackupWork.IsBackground = true;
			tBackupWork.Name = "BackupWorkThread";
			tBackupWork.Priority = ThreadPriority.Normal;
			tBackupWork.Start();


		}


		private void StartJpgBackupWork()
		{
			//確定之前的工作已完全關閉之後，再執行下班工作
			EndJpgBackupWork();

			// Same sequence as StartBackupWork, using the JPG flag, thread and completion event.
			bJpgStopBackupWork = false;
			tJpgBackupWork = new Thread(new ThreadStart(JpgBackupWorkThread));
			tJpgBackupWork.IsBackground = true;
			tJpgBackupWork.Name = "JpgBackupWorkThread";
			tJpgBackupWork.Priority = ThreadPriority.Normal;
			tJpgBackupWork.Start();


		}

		private void EndBackupWork()
		{
			// Does nothing when no worker is running. The stop flag is set under syncRoot, the
			// same lock IsStoppedThread reads under.
			if(tBackupWork!=null && tBackupWork.IsAlive)
			{
				lock(syncRoot)
					bStopBackupWork = true;

				// Waits until the worker has ended, so that a new worker never runs beside it.
				// DoEvents lets the worker's Invoke calls run meanwhile.
				while(tBackupWork.IsAlive)
				{
					CompleteEndBackupWork.WaitOne(100,false);
					Application.DoEvents();
				}
				// Closing only after the thread is gone means no AddVideo call can still be
				// writing to the stream.
				CloseVideo();
			}
		}

		private void EndJpgBackupWork()
		{
			// Mirrors EndBackupWork for the JPG worker. There is no file to close here, since each
			// JPEG is written and closed inside AddJpeg.
			if(tJpgBackupWork!=null && tJpgBackupWork.IsAlive)
			{
				lock(syncRoot)
					bJpgStopBackupWork = true;

				while(tJpgBackupWork.IsAlive)
				{
					CompleteJpgEndBackupWork.WaitOne(100, false);
					Application.DoEvents();
				}
			}
		}

		private void SuspendBackupWork()
		{
			// Pauses the thread where it stands, without setting the stop flag.
			if(tBackupWork!=null && tBackupWork.IsAlive)
				tBackupWork.Suspend();
		}

		public bool IsStoppedThread
		{
			get
			{
				bool bRet ;
				// Every read and write of both stop flags locks syncRoot, so the worker sees a
				// stop that was set on the UI thread.
				lock(syncRoot)
					bRet = bStopBackupWork;
				return bRet;
			}
		}


		public bool IsStoppedJpgThread
		{
			get
			{
				bool bRet;
				lock (syncRoot)
					bRet = bJpgStopBackupWork;
				return bRet;
			}
		}


		private void BackupWorkThread()
		{
			int CurrentFrames =0 ;
			Size NewSize = new Size(0,0);
			long iFileSize =0;

			// The channel comes from the combo box text, which is 1-based, so "3" gives index 2.
			// It is read once, so changing the selection affects only the next run.
			int iChannelIndex = Convert.ToInt16(cboSelChannel.Text)-1;

			OpenVideoInvoker delegateOpenVideo = new OpenVideoInvoker(OpenVideo);
			AddVideoInvoker delegateAddVideo = new AddVideoInvoker(AddVideo);
			UpdateStateBarInvoker delegateUpdateStateBar = new UpdateStateBarInvoker(UpdateStateBar);
			object [] Args = null ;

			try
			{
				while(!IsStoppedThread)
				{
					m_dw.DoPause(true);

					Bitmap  bmpActualFirstStep=null;
					System.DateTime dtActualFirstStep;

					bool bGetActualImageOK = false;
					string strRecordTime="";
					string strChannelTitle="";

					// Without multi-play the image is fetched through the monitor's display call;
					// with it, the image comes straight from the channel. Either way the bitmap is
					// filled, and the record time and title are then read from Channels[1].
					if( !dm1.SupportMultiPlay )
					{
						// Channels[1] is the only channel slot this window reads, whichever
						// channel is selected. The selected channel is passed through the step
						// string as a zero-based index in "iChannelIndex".
						bGetActualImageOK = dm1.DisplayImageOnce(m_dw.GetStepImageString(iChannelIndex,true),dm1.Channels[1],out bmpActualFirstStep);

						strRecordTime = dm1.Channels[1].ImageRecordTime;
						strChannelTitle = dm1.Channels[1].ChannelTitle;

					}
					else
					{

						bGetActualImageOK = dm1.Channels[1].GetImageOnce(m_dw.GetStepImageString(iChannelIndex,true),out dtActualFirstStep,out bmpActualFirstStep);
						strRecordTime = dm1.Channels[1].ImageRecordTime;
						strChannelTitle = dm1.Channels[1].ChannelTitle;
					}


				
					// A failed fetch writes nothing, and the loop simply asks again.
					if(bGetActualImageOK)
					{
						// Only First Time
						if(CurrentFrames ==0)
						{
							// The frame size is parsed once from text such as "320x240", split on
							// 'x', and kept for the whole run so that all frames share one size.
							string [] sSize= cboFrameSize.Text.Split('x');
							NewSize = new Size( Convert.ToUInt16(sSize[0]),Convert.ToUInt16(sSize[1]));
						}

						Bitmap bmpModified = ModifyBitmap(bmpActualFirstStep,NewSize,chkMarkRecTime.Checked,chkMarkChTitle.Checked,strRecordTime,strChannelTitle);


						// The space reserve is width×4×height/2 bytes, computed in int arithmetic.
						// A 320x240 frame asks for 320*4*240/2 = 153600 bytes of free space before
						// it is written.
						ulong NewFileRequest =(ulong)( bmpModified.Width * 4 * bmpModified.Height / 2 );
						ulong DiskFreeSpace = GetDiskSpace(Path.GetPathRoot(txtAviPath.Text));

						if(DiskFreeSpace  < NewFileRequest)// 預留一個Frame的空間
						{
							// Each stop path sets the flag and posts the handler with BeginInvoke
							// rather than Invoke. This lets the thread break out and signal
							// CompleteEndBackupWork, which the handler waits on.
							lock(syncRoot)
								bStopBackupWork = true;
							ReachSizeInvoker Delegate = new ReachSizeInvoker(ReachSizeWork);
							Args = new object[] { MsgReachSizeWork1 };//preserve free space is full -> finish
							this.BeginInvoke(Delegate,Args);
							break;
						}

						if(!osv.WIN98 && !osv.WINME)
						{
							//file size add new frame size 
							decimal iLimitSize = numMaxSize.Value*1024*1024;

							if(File.Exists(txtAviPath.Text) )
							{
								System.IO.FileInfo oFile = new System.IO.FileInfo(txtAviPath.Text);
								iFileSize= oFile.Length;

								if(iLimitSize <= iFileSize)
								{
									lock(syncRoot)
										bStopBackupWork = true;

									ReachSizeInvoker Delegate = new ReachSizeInvoker(ReachSizeWork);
									Args = new object[] { MsgReachSizeWork2 };//MaxRecieving file Size reach -> Finish
									this.BeginInvoke(Delegate,Args);
									break;
								}
							}
						}
						else
						{
							// With numMaxFrame 500, the run stops when the next good image arrives
							// after 500 frames have been written.
							if(CurrentFrames >=  numMaxFrame.Value)
							{
								lock(syncRoot)
									bStopBackupWork = true;
								ReachSizeInvoker Delegate = new ReachSizeInvoker(ReachSizeWork);
								Args = new object[] { MsgReachSizeWork3 };//MaxRecieving file Size reach -> Finish
								this.BeginInvoke(Delegate,Args);
								break;
							}
						}
						
						bool bStepResult = false;
						// First Time ( Create file , write first frame )
						if(CurrentFrames ==0)
						{
							// The first frame creates the AVI and its stream on the UI thread.
							// OpenVideo returns no result, so that frame is counted as written.
							// Later frames count only when AddVideo returns true, which it does
							// not once the stop flag is set.
							Args= new object[] {bmpModified};
							this.Invoke(delegateOpenVideo,Args);
							bStepResult = true;
						}
						else // Other Time ( Write frame )
						{
							Args = new object[] {bmpModified};
							bStepResult = (bool)this.Invoke(delegateAddVideo,Args);
						}

						if(bmpModified!=null)bmpModified.Dispose();
						if(bStepResult)
							CurrentFrames++;

						
					  // Posted with BeginInvoke so the loop does not wait for the UI.
					  // DiskFreeSpace is the value read before this frame was added.
					  Args = new object[]{
											 String.Format("{0:N} MB", (decimal)DiskFreeSpace/1024/1024),
											 String.Format("{0:N} MB", (decimal)iFileSize/1024/1024),
											 CurrentFrames.ToString() + " frames"
										 };
					  this.BeginInvoke(delegateUpdateStateBar,Args);
					}
					// ModifyBitmap has already disposed this bitmap when it ran. This call also
					// releases it when the fetch failed.
					if(bmpActualFirstStep!=null)bmpActualFirstStep.Dispose();
				}
			}
			catch (Exception e)
			{
				// Any exception, including those AddVideo rethrows through Invoke, stops the loop
				// and shows a generic message. The inner catch drops a failing Invoke, such as one
				// made while the form is being torn down.
				lock(syncRoot)
					bStopBackupWork = true;

				ErrorMsgInvoker Delegate = new ErrorMsgInvoker(ShowErrorMsg);
				Args = new object[] { MsgShowErrorMsg1 };
				try
				{
					this.Invoke(Delegate,Args);
				}
				catch
				{	}
			}
			finally
			{
				// Set on every exit path, so EndBackupWork and ReachSizeWork stop waiting.
				CompleteEndBackupWork.Set();
			}

		}

		private void JpgBackupWorkThread()
		{
			int CurrentFrames = 0;
			Size NewSize = new Size(0, 0);
			long iFileSize = 0;

			// Same 1-based selection as the AVI worker, read from the JPG channel box.
			int iChannelIndex = Convert.ToInt16(cboJpgSelChannel.Text) - 1;
			byte[] btJPEGHeader;

			AddJpegInvoker delegateAddJpeg = new AddJpegInvoker(AddJpeg);
			UpdateStateBarInvoker delegateUpdateJpgStateBar = new UpdateStateBarInvoker(UpdateJpgStateBar);
			object[] Args = null;

			try
			{
				while (!IsStoppedJpgThread)
				{
					m_dw.DoPause(true);

					Bitmap bmpActualFirstStep = null;
					System.DateTime dtActualFirstStep;

					bool bGetActualImageOK = false;
					string strRecordTime = "";
					string strChannelTitle = "";

					if (!dm2.SupportMultiPlay)
					{
						bGetActualImageOK = dm2.DisplayImageOnce(m_dw.GetStepImageString(iChannelIndex, true), dm2.Channels[1], out bmpActualFirstStep);

						strRecordTime = dm2.Channels[1].ImageRecordTime;
						strChannelTitle = dm2.Channels[1].ChannelTitle;

					}
					else
					{

						bGetActualImageOK = dm2.Channels[1].GetImageOnce(m_dw.GetStepImageString(iChannelIndex, true), out dtActualFirstStep, out bmpActualFirstStep);
						strRecordTime = dm2.Channels[1].ImageRecordTime;
						strChannelTitle = dm2.Channels[1].ChannelTitle;
					}

					// The header is read from the channel on every pass, even when the fetch
					// fails. AddJpeg needs at least 64 bytes in it.
					btJPEGHeader = dm2.Channels[1].JPEGHeader;

					if (bGetActualImageOK)
					{
						// Only First Time
						if (CurrentFrames == 0)
						{
							string[] sSize = cboJpgFrameSize.Text.Split('x');
							NewSize = new Size(Convert.ToUInt16(sSize[0]), Convert.ToUInt16(sSize[1]));
						}

						Bitmap bmpModified = ModifyBitmap(bmpActualFirstStep, NewSize, chkJpgMarkRecTime.Checked, chkJpgMarkChTitle.Checked, strRecordTime, strChannelTitle);

						ulong DiskFreeSpace = GetDiskSpace(Path.GetPathRoot(txtJpgPath.Text));

						// Unlike the AVI worker, the reserve here is a fixed 1024000 bytes,
						// whatever the frame size.
						if (DiskFreeSpace < 1024000) // 預留一個Frame的空間
						{
							lock (syncRoot)
								bJpgStopBackupWork = true;
							ReachSizeInvoker Delegate = new ReachSizeInvoker(JpgReachSizeWork);
							Args = new object[] { MsgJpgReachSizeWork1 };//preserve free space is full -> finish
							this.BeginInvoke(Delegate, Args);
							break;
						}

						// The frame cap applies on every Windows version here, and no file-size
						// limit is checked. iFileSize stays 0, so the status bar always shows 0.00
						// MB for it.
						if (CurrentFrames >= numJpgMaxFrame.Value)
						{
							lock (syncRoot)
								bJpgStopBackupWork = true;
							ReachSizeInvoker Delegate = new ReachSizeInvoker(JpgReachSizeWork);
							Args = new object[] { MsgJpgReachSizeWork2 };//MaxRecieving file Size reach -> Finish
							this.BeginInvoke(Delegate, Args);
							break;
						}

						bool bStepResult = false;

						// The file number is one ahead of the count, so the first image is written
						// as dms0001.jpg.
						Args = new object[] { bmpModified, CurrentFrames + 1, btJPEGHeader };

						bStepResult = (bool)this.Invoke(delegateAddJpeg, Args);

						if (bmpModified != null) bmpModified.Dispose();
						if (bStepResult)
							CurrentFrames++;


						Args = new object[]{
											string.Format("{0:N} MB", (decimal)DiskFreeSpace/1024/1024),
											string.Format("{0:N} MB", (decimal)iFileSize/1024/1024),
											CurrentFrames.ToString() + " frames"
											 };
						this.BeginInvoke(delegateUpdateJpgStateBar, Args);
					}
					if (bmpActualFirstStep != null) bmpActualFirstStep.Dispose();
				}
			}
			catch (Exception e)
			{
				// As in the AVI worker: stop, show a generic message, and ignore a failing Invoke.
				lock (syncRoot)
					bJpgStopBackupWork = true;

				ErrorMsgInvoker Delegate = new ErrorMsgInvoker(ShowErrorMsg);
				Args = new object[] { MsgShowErrorMsg2 };
				try
				{
					this.Invoke(Delegate, Args);
				}
				catch
				{ }
			}
			finally
			{
				// Wakes EndJpgBackupWork and JpgReachSizeWork on every exit path.
				CompleteJpgEndBackupWork.Set();
			}

		}

		#endregion 

		#region 影像檔格式轉換
		
		///
		///前置處理調整影像大小
		///從DVR伺服器取得的時間步進影像檔是  640x480
		///可能不符合要寫入的檔案說明,必須改成Avi檔格式 想要的影像大小
		///

		private Bitmap ModifyBitmap(Bitmap OldBitmap , Size newSize , bool DisplayRecordTime ,bool DisplayChannelTitle, string strRecordTime , string strChTitle)
		{
			// The source is scaled into a new bitmap of newSize and then disposed, so callers must
			// not use the bitmap they passed in afterwards.
			Bitmap NewBitmap = new Bitmap(OldBitmap,newSize); 
			OldBitmap.Dispose();

			if(DisplayRecordTime || DisplayChannelTitle)
			{
				Graphics gNewBitmapGra= Graphics.FromImage(NewBitmap);

				StringFormat sf = new StringFormat();
                
				// The font family comes from the channel-title setting and the size from the
				// record-time setting. One size is used for both texts, which is why both are
				// measured.
				Font fNewBitmapDraw = new Font(dm1.DisplayCHFontFamily,dm1.DisplayRTFontSize);
				SizeF sizeDraw  = new SizeF(0.0f,0.0f);
				SizeF sizeDraw2 = new SizeF(0.0f,0.0f);
				// Shrinks one point at a time, from the record-time size down to 9, until both
				// texts are narrower than three quarters of the frame. The bound uses integer
				// math: a 320-wide frame gives 320/4*3 = 240. If nothing fits, size 9 is kept; a
				// starting size under 9 skips the loop and keeps the initial font.
				for(float i = dm1.DisplayRTFontSize ; i >=9 ; i--)
				{
					fNewBitmapDraw = new Font(fNewBitmapDraw.FontFamily,i);
					sizeDraw = gNewBitmapGra.MeasureString(strRecordTime,fNewBitmapDraw);
					sizeDraw2 = gNewBitmapGra.MeasureString(strChTitle,fNewBitmapDraw);
					if( sizeDraw.Width < NewBitmap.Width/4*3 && sizeDraw2.Width < NewBitmap.Width/4*3 ) 
						break;
				}

				SolidBrush sdBrush = new SolidBrush(dm1.DisplayRTColor);

				if(DisplayRecordTime)
				{
					// The record time is placed at the top-left as a path, filled with
					// DisplayRTColor and outlined with DisplayRTBorderColor.
					PointF pDraw =  new PointF(5,2);

					System.Drawing.Drawing2D.GraphicsPath gDraw = new System.Drawing.Drawing2D.GraphicsPath();
					gDraw.AddString(strRecordTime,fNewBitmapDraw.FontFamily,(int)fNewBitmapDraw.Style,fNewBitmapDraw.Size,pDraw,sf);

					gNewBitmapGra.FillPath(sdBrush,gDraw);
					gNewBitmapGra.DrawPath(new Pen(dm1.DisplayRTBorderColor),gDraw);
				}

				if(DisplayChannelTitle)
				{
					// The title goes near the bottom at y = Height - 0.75*textHeight. On a
					// 240-high frame with 20-pixel text, it starts at 225.
					PointF pDraw2 =  new PointF(5,NewBitmap.Height-sizeDraw2.Height+sizeDraw2.Height/4);

					System.Drawing.Drawing2D.GraphicsPath gDraw2 = new System.Drawing.Drawing2D.GraphicsPath();
					gDraw2.AddString(strChTitle,fNewBitmapDraw.FontFamily,(int)fNewBitmapDraw.Style,fNewBitmapDraw.Size,pDraw2,sf);
                    
					gNewBitmapGra.FillPath(sdBrush,gDraw2);
					gNewBitmapGra.DrawPath(new Pen(dm1.DisplayRTBorderColor),gDraw2);
				}
			}
             
			return NewBitmap;

		}


		private void OpenVideo(Bitmap bmpFirst)
		{
			// Runs on the UI thread through Invoke. A new AviManager is made on the current path,
			// and a stream is added with the first bitmap at numFrameRate.
			aviManager  = new AviManager(txtAviPath.Text, false );
			aviStream   = aviManager.AddVideoStream( true , (double)numFrameRate.Value , bmpFirst);
		}

		private void CloseVideo()
		{
			try
			{
				// Closes only once both the manager and the stream exist. Errors are swallowed so
				// that shutdown and limit handling can carry on.
				if(aviManager!=null && aviStream!=null)
					aviManager.Close();
			}
			catch {}
		}

		private bool AddVideo(Bitmap newBitmap)
		{
			try
			{
				// This check runs on the UI thread, so a frame fetched just before a stop is
				// dropped and not counted. Errors are rethrown with a prefix and reach the worker
				// through Invoke.
				if(!IsStoppedThread && aviManager!=null)
				{
					aviStream.AddFrame(newBitmap);
					return true;
				}
				return false;

			}
			catch(Exception ex)
			{
				throw new Exception(" AddVideo :" + ex.Message);
			}
		}


		private bool AddJpeg(Bitmap newBitmap , int tmpCount , Byte[] btJPEGHeader)
		{
			//存檔位置
			string strPath = txtJpgPath.Text + "\\dms" + tmpCount.ToString("0000") + ".jpg";
            //Jpg圖檔header
			Byte[] btTmp = btJPEGHeader;
			// The path treats txtJpgPath as a folder: count 12 gives "...\dms0012.jpg". btTmp and
			// btJPEGHeader refer to the same array, which is patched before being copied into the
			// file.
			try
			{
				if (!IsStoppedJpgThread)
				{
					// The GDI+ JPEG is saved first and then read back, so that a 64-byte header
					// can be put in front of it and the whole file rewritten. It is saved through
					// a FileStream, which takes the path as File.OpenRead below does.
					using (FileStream hJpegStream = File.Create(strPath))
						newBitmap.Save(hJpegStream, ImageFormat.Jpeg);

					FileStream hFileStream = File.OpenRead(strPath);
					Byte[] btarrTmp = new Byte[4];
					Byte[] btarrTmp1 = new Byte[2];
					Byte[] btarrTmp2 = new Byte[2];

					Byte[] btFile;
					// The buffer holds the JPEG plus 64 leading bytes. The JPEG is read in at
					// offset 64, so the header can fill bytes 0 to 63.
					btFile = new Byte[hFileStream.Length + 64];

					hFileStream.Read(btFile, 64, btFile.Length - 64);

					// The total length is stored little-endian in header bytes 8 to 11. 5000 JPEG
					// bytes give 5064 = 0x13C8, written as C8 13 00 00.
					long fSize = hFileStream.Length + 64;

					//存檔大小  

					btarrTmp[0] = (Byte)(fSize % 256);
					fSize = fSize / 256;
					btarrTmp[1] = (Byte)(fSize % 256);
					fSize = fSize / 256;
					btarrTmp[2] = (Byte)(fSize % 256);
					fSize = fSize / 256;
					btarrTmp[3] = (Byte)(fSize);

					btTmp[8] = btarrTmp[0];
					btTmp[9] = btarrTmp[1];
					btTmp[10] = btarrTmp[2];
					btTmp[11] = btarrTmp[3];

					//幀寬
					fSize = newBitmap.Width;
					// Width and height are stored little-endian in bytes 36-37 and 38-39. A width
					// of 320 (0x0140) becomes 40 01, and only the low 16 bits fit.
					btarrTmp2[0] = (Byte)(fSize % 256);
					fSize = fSize / 256;
					btarrTmp2[1] = (Byte)(fSize);

					btTmp[36] = btarrTmp2[0];
					btTmp[37] = btarrTmp2[1];


					//幀高
					fSize = newBitmap.Height;
					btarrTmp1[0] = (Byte)(fSize % 256);
					fSize = fSize / 256;
					btarrTmp1[1] = (Byte)(fSize);

					btTmp[38] = btarrTmp1[0];
					btTmp[39] = btarrTmp1[1];



					// Copied after patching, so the checksums below see the new size, width and
					// height.
					Array.Copy(btTmp, 0, btFile, 0, 64);



					//Header 檢查碼 (XOR)

					Byte i;

					// Byte 6 is the XOR of header bytes 12 to 19, and byte 7 is the XOR of every
					// JPEG byte from 64 to the end.
					i = btFile[12];

					for (int j = 13; j < 20; j++)
					{
						i = (byte)(i ^ (btFile[j]));


					}
					btFile[6] = (i);

					i = btFile[64];

					for (int j = 65; j < btFile.Length; j++)
					{
						i = (byte)(i ^ (btFile[j]));

					}

					btFile[7] = (i);

					hFileStream.Close();

					//寫入存檔           

					FileStream hFile2Stream = File.OpenWrite(strPath);
					// OpenWrite does not truncate the file. The new content is 64 bytes longer
					// than the saved JPEG, though, so it fully covers the old file.
					hFile2Stream.Write(btFile, 0, btFile.Length);
					hFile2Stream.Close();

					return true;

				}
			}
			catch (Exception ex)
			{
				throw new Exception(" AddJpeg :" + ex.Message);
			}

			// Reached only when the stop flag was set, so no file is written for this frame.
			return false;


		}

		#endregion



		# region 警報和警告的訊號顯示處理


		/// <summary>
		/// Runs on the UI thread after the worker posted it and left its loop. The 500 ms wait
		/// gives the worker's finally block time to signal before the AVI is closed.
		/// </summary>
		private void ReachSizeWork(string strInfoMessage)
		{
			
				this.Cursor = Cursors.WaitCursor;

				CompleteEndBackupWork.WaitOne(500,false);
				CloseVideo();

				MessageBox.Show(strInfoMessage , "Backup Work Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				SetDvrWorkUI();

				statusBar1.Panels[0].Text = Ui50;

				
				// The finished path is kept in msLastBackupFile, and a new default name is put in
				// the same folder, so the next run starts a new file. The size limit is then reset
				// from that drive's free space.
				msLastBackupFile = txtAviPath.Text;
				txtAviPath.Text = GetSaveFilePath() + GetDefaultAviFileName();
				decimal MBytesOfAvailableDisk = (decimal)GetDiskSpace(Path.GetPathRoot(txtAviPath.Text)) / 1024 / 1024;
				SetMaxSizeControl(MBytesOfAvailableDisk);
				this.Cursor = Cursors.Default;

			
		}


		private void JpgReachSizeWork(string strInfoMessage)
		{
			this.Cursor = Cursors.WaitCursor;

			// The JPG work writes no AVI, so a running AVI backup is left open.
			CompleteJpgEndBackupWork.WaitOne(500, false);

			MessageBox.Show(strInfoMessage, "Backup Work Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			SetDvrWorkUI();

			statusBar2.Panels[0].Text = Ui51;

			// Same hand-over as ReachSizeWork, but for the JPG folder. msLastBackupFile is shared
			// with the AVI handler, so it holds whichever finished last.
			msLastBackupFile = txtJpgPath.Text;
			txtJpgPath.Text = GetSaveFolderPath() + GetDefaultJpgFolderName();
			decimal MBytesOfAvailableDisk = (decimal)GetDiskSpace(Path.GetPathRoot(txtJpgPath.Text)) / 1024 / 1024;
			SetMaxSizeControl(MBytesOfAvailableDisk);
			this.Cursor = Cursors.Default;
		}


		private void ShowErrorMsg(string strErrorMessage)
		{
			// Both workers call this through Invoke, so the worker waits until the box is closed.
			MessageBox.Show(strErrorMessage , "Backup Work Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
		}
		#endregion

		#region 檔案目錄和相關檔案資訊管理
		
		//影像檔存檔環境

		//指定檔案目錄
		private string SaveFileName(string filter)
		{
			// Suggests the default AVI name and, when a path is already set, starts in its folder.
			// Returns null when the dialog is cancelled.
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = filter;
			dlg.RestoreDirectory = true;
			dlg.FileName = GetDefaultAviFileName();
			if(txtAviPath.Text.Length>0)
			{
				dlg.InitialDirectory = GetSaveFilePath();

			}

			if(dlg.ShowDialog (this )== DialogResult.OK)
				return dlg.FileName;
			else
				return null;
		}

		//指定檔案目錄
		//儲存檔案的位置   C:\~~\~~\
		private string GetSaveFilePath()
		{
		   // Keeps everything up to and including the last backslash, so "D:\BackUp\x\a.avi" gives
		   // "D:\BackUp\x\". With no backslash the result is empty.
		   return  txtAviPath.Text.Substring(0,txtAviPath.Text.LastIndexOf("\\")+1);
		}


		private string GetSaveFolderPath()
		{
			// Same as GetSaveFilePath, but for the JPG path. Its last segment is the folder name,
			// so this returns that folder's parent.
			return  txtJpgPath.Text.Substring(0,txtJpgPath.Text.LastIndexOf("\\")+1);
		}

		
		//取得磁碟空間 sDiskname C: or D:\~~\需要調整
		private ulong GetDiskSpace(string sDiskName)
		{
			// Only the first character is kept, so "D:\" and "D:\BackUp" both look up "D". An
			// empty root, as Path.GetPathRoot returns for a relative path, makes Substring throw
			// before the try, without the prefix.
			sDiskName = sDiskName.Substring(0,1);

			ulong currFreeSpaceInByte = 0 ;

			try
			{
				// FreeSpace is turned into text and parsed as UInt64. Any failure is rethrown with
				// a "GetDiskSpace:" prefix, which surfaces through the workers' catch blocks.
				currFreeSpaceInByte = Convert.ToUInt64(fso.Drives[sDiskName].FreeSpace.ToString());

			}
			catch(Exception ex)
			{
				throw new Exception("GetDiskSpace:" + ex.Message);
			}

			return currFreeSpaceInByte;
		}


		#endregion
	}

}
