/*
 * Drives the playback and backup controls of the backup form, which has an AVI tab, a JPG tab and
 * an edit tab. The button handlers send search, pause, rewind and stop commands to m_dw, point
 * channel slot 1 of dm1 (AVI tab) or dm2 (JPG tab) at the image source for the chosen channel, and
 * then call SetDvrWorkUI. SetDvrWorkUI rebuilds every button, group and status text from
 * m_dw.WorkState, m_dw.PlayRate and whether the two backup threads are running. Both tabs share
 * m_dw, numMaxSize and StopAction, so playback started on one tab is stopped by the other tab's
 * stop path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using lordaTor;
using VALDATO.Class;

namespace VALDATO
{
	public partial class frmBackup : System.Windows.Forms.Form
	{
		private string GetDefaultAviFileName()
		{
			// The AVI default name is the JPG folder timestamp with ".avi" appended.
			return GetDefaultJpgFolderName()+".avi";
		}
		private string GetDefaultJpgFolderName()
		{
			// DateTime.Now is read once, so every part comes from the same clock reading.
			DateTime dtNow = DateTime.Now;
			// Builds a yyyyMMdd-HH-mm-ss style name from 24-hour clock parts, padding each part
			// after the year to two digits, so month 3 becomes "03".
			return dtNow.Year.ToString()+
				dtNow.Month.ToString().PadLeft(2,'0')+
				dtNow.Day.ToString().PadLeft(2,'0')+"-"+
				dtNow.Hour.ToString().PadLeft(2,'0')+"-"+
				dtNow.Minute.ToString().PadLeft(2,'0')+"-"+
				dtNow.Second.ToString().PadLeft(2,'0');
		}

		#region GUI Method Functions
		
		#region Common function for Setting the MaxSize Control for AVI & JPG GUI File size range
		
		//GUI method for set the max file size for AVI/JPG works.
		private void SetMaxSizeControl(decimal dFreeSize)
		{
			// Free space is in MB. With more than 1 MB, the range runs from 1 to the whole-MB part
			// of the free space, so 1536.7 gives a Maximum of 1536.
			if (dFreeSize > 1)
			{
				//Set maxsize Interval.
				numMaxSize.Maximum=(int)dFreeSize;
				// Maximum is set before Minimum, so the new range is in place before the lower
				// bound moves.
				numMaxSize.Minimum=1;
			}
			else
			{
				// With 1 MB or less there is no usable size, so the range collapses to exactly 0.
				numMaxSize.Maximum=0;
				numMaxSize.Minimum=0;
			}
			// The default size is always all of the available space.
			numMaxSize.Value=numMaxSize.Maximum;
		}

		#endregion

		#region State Bar Update function for AVI/JPG GUI file info

		//GUI methods for update state bar info
		private void UpdateStateBar(string strFreeDiskSpace,string strAviFileSize,
			string strBackupTotalFrames)
		{
			// All three panels are cleared first, so any argument passed as null leaves its panel
			// blank rather than showing an old value.
			statusBar1.Panels[1].Text = "";
			statusBar1.Panels[2].Text = "";
			statusBar1.Panels[3].Text = "";
			if (strFreeDiskSpace != null)
			{
				statusBar1.Panels[1].Text = string.Format(Ui52,strFreeDiskSpace);
			}
			if (strAviFileSize != null)
			{
				// The file size panel is filled only when neither osv.WIN98 nor osv.WINME is true;
				// otherwise it stays blank.
				if (!(osv.WIN98|osv.WINME))
					statusBar1.Panels[3].Text = string.Format(Ui53,strAviFileSize);
			}
			if (strBackupTotalFrames != null)
			{
				statusBar1.Panels[2].Text = string.Format(Ui54,strBackupTotalFrames);
			}
		}
		
		/// <summary>
		/// The strAviFileSize argument is accepted but never displayed here. Panel 3 (file size) is
		/// only cleared.
		/// </summary>
		private void UpdateJpgStateBar(string strFreeDiskSpace,string strAviFileSize,
			string strBackupTotalFrames)
		{
			// Same clearing step as UpdateStateBar, applied to the JPG tab's status bar.
			statusBar2.Panels[1].Text = "";
			statusBar2.Panels[2].Text = "";
			statusBar2.Panels[3].Text = "";
			if (strFreeDiskSpace != null)
			{
				statusBar2.Panels[1].Text = string.Format(Ui55,strFreeDiskSpace);
			}
			if (strBackupTotalFrames != null)
			{
				statusBar2.Panels[2].Text = string.Format(Ui56,strBackupTotalFrames);
			}

		}

		#endregion

		#region Set GUI Control Common UI Settings

		//GUI Method to set the Controls state-stop or play etc.,
		private void SetDvrWorkUI()
		{
			// A rate of 0 is normalized to 1, so the caption and backup-button checks below always
			// see a real rate.
			if (m_dw.PlayRate == 0)
			{
				m_dw.PlayRate=1;
			}
			try
			{
				// The first branch runs only when neither backup thread is running; otherwise the
				// form is locked into the backup-in-progress layout further down.
				if (IsStoppedThread && IsStoppedJpgThread)
				{
					gbBackupSettings.Enabled = true;
					gbJpgBackupSettings.Enabled = true;
					butClose1.Enabled = true;
					butCloseJpg.Enabled = true;
					// A WorkState of None is handled like Live, meaning nothing is being played back.
					if (m_dw.WorkState == DvrWorkStatus.Live || m_dw.WorkState == DvrWorkStatus.None)
					{
						
						// MPG	Controls		
						this.butStartPlay.ImageIndex = 0;
						// ImageIndex 0 is what butStartPlay_Click and butJpgStartPlay_Click test
						// to choose a new time search. Only this branch resets it to 0.
						this.butJpgStartPlay.ImageIndex = 0;
						toolTip1.SetToolTip(this.butStartPlay,Tip19);
						this.butStartPlay.Enabled = true;
						this.butPause.Enabled = false;
						this.butStopPlay.Enabled = false;
						this.butReward.Enabled = false;
						this.butForward.Enabled = false;

						// JPG Controls
						this.butJpgStartPlay.Enabled = true;
						this.butJpgPause.Enabled = false;
						this.butJpgStopPlay.Enabled = false;
						this.butJpgReward.Enabled = false;
						this.butJpgForward.Enabled = false;

						gbPlayOptions.Enabled = true;
						gbJpgPlayOptions.Enabled = true;
						statusBar1.Panels[0].Text = Ui58;
						statusBar2.Panels[0].Text = Ui59;
						gbPlayMonitor.Text = Ui79;
						gbJpgPlayMonitor.Text = Ui79;
					}						
					else if (m_dw.WorkState == DvrWorkStatus.Play)
					{
						statusBar1.Panels[0].Text = Ui60;
						statusBar2.Panels[0].Text = Ui61;
						
						// MPG Controls
						this.butStartPlay.Enabled = false;
						this.butPause.Enabled = true;
						this.butStopPlay.Enabled = true;
						this.butReward.Enabled = true;
						this.butForward.Enabled = true;
						
						// JPG Controls
						this.butJpgStartPlay.Enabled = false;
						this.butJpgPause.Enabled = true;
						this.butJpgStopPlay.Enabled = true;
						this.butJpgReward.Enabled = true;
						this.butJpgForward.Enabled = true;

						gbPlayOptions.Enabled = false;
						gbJpgPlayOptions.Enabled = false;

						// For these two machine codes only the rates 1, 2, 4, -2 and -4 have
						// captions. Any other rate leaves the group box text as it was.
						if ((m_dw.MachineCode == "1240") || (m_dw.MachineCode == "1340"))
						{
							if(m_dw.PlayRate == 1)
							{
								gbPlayMonitor.Text = "";
								gbJpgPlayMonitor.Text = "";
							}
							if(m_dw.PlayRate == 2)
							{
								gbPlayMonitor.Text = Ui80;
								gbJpgPlayMonitor.Text = Ui80;
							}
							if(m_dw.PlayRate == 4)
							{
								gbPlayMonitor.Text = Ui81;
								gbJpgPlayMonitor.Text = Ui81;
							}
							if(m_dw.PlayRate == -2)
							{
								gbPlayMonitor.Text = Ui82;
								gbJpgPlayMonitor.Text = Ui82;
							}
							if(m_dw.PlayRate == -4)
							{
								gbPlayMonitor.Text = Ui83;
								gbJpgPlayMonitor.Text = Ui83;
							}
						}
						else
						{
							// Other machines show the numeric rate between two text pieces, so a
							// rate of 8 puts "8" between Ui84 and Ui85.
							gbPlayMonitor.Text = Ui84 + m_dw.PlayRate.ToString() + Ui85;
							gbJpgPlayMonitor.Text = Ui84 + m_dw.PlayRate.ToString() + Ui85;
						}
					}
					else if (m_dw.WorkState == DvrWorkStatus.Pause)
					{
						statusBar1.Panels[0].Text = Ui62;
						statusBar2.Panels[0].Text = Ui63;
						
						// MPG Controls
						this.butStartPlay.ImageIndex = 1;
						// ImageIndex 1 makes the next start click resume from pause
						// (DoPause(false)) instead of running a new time search.
						this.butJpgStartPlay.ImageIndex = 1;
						toolTip1.SetToolTip(this.butStartPlay,Tip20);
						this.butStartPlay.Enabled = true;
						this.butPause.Enabled = false;
						this.butStopPlay.Enabled = true;
						this.butReward.Enabled = false;
						this.butForward.Enabled = false;
						
						// JPG Controls
						this.butJpgStartPlay.Enabled = true;
						this.butJpgPause.Enabled = false;
						this.butJpgStopPlay.Enabled = true;
						this.butJpgReward.Enabled = false;
						this.butJpgForward.Enabled = false;

						gbPlayOptions.Enabled = false;
						gbJpgPlayOptions.Enabled = false;
						gbPlayMonitor.Text = Ui86;
						gbJpgPlayMonitor.Text = Ui86;
					}
					// Backup can start only during normal-speed play (rate 1) or while paused.
					// Fast or reverse play disables both backup buttons.
					if (((m_dw.WorkState == DvrWorkStatus.Play) && (m_dw.PlayRate == 1)) || (m_dw.WorkState == DvrWorkStatus.Pause))
					{
						this.butStartBackup.Enabled = true;
						this.butStopBackup.Enabled = false;
						this.butStartBackupJpg.Enabled = true;
						this.butStopBackupJpg.Enabled = false;
					}
					else
					{
						this.butStartBackup.Enabled = false;
						this.butStopBackup.Enabled = false;
						this.butStartBackupJpg.Enabled = false;
						this.butStopBackupJpg.Enabled = false;
					}
				}
				else
				{
					// A running backup thread while WorkState is Live is reported as an error and
					// the form is closed. The disabling below still runs afterwards.
					if (m_dw.WorkState == DvrWorkStatus.Live)
					{
						MessageBox.Show(MsgSetDvrWorkUI1,"Backup Work Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						Close();
					}
					this.butStartPlay.Enabled = false;
					this.butPause.Enabled = false;
					this.butStopPlay.Enabled = false;
					this.butReward.Enabled = false;
					this.butForward.Enabled = false;
					this.butStartBackup.Enabled = false;
					// While a backup runs, only the two stop-backup buttons stay enabled.
					this.butStopBackup.Enabled = true;
					this.butClose1.Enabled = false;
					this.butCloseJpg.Enabled = false;
					this.butJpgStartPlay.Enabled = false;
					this.butJpgPause.Enabled = false;
					this.butJpgStopPlay.Enabled = false;
					this.butJpgReward.Enabled = false;
					this.butJpgForward.Enabled = false;
					this.butStartBackupJpg.Enabled = false;
					this.butStopBackupJpg.Enabled = true;
					this.butCloseJpg.Enabled = false;
					gbBackupSettings.Enabled = false;
					gbJpgBackupSettings.Enabled = false;
					gbPlayOptions.Enabled = false;
					gbJpgPlayOptions.Enabled = false;

					statusBar1.Panels[0].Text = Ui49;
					statusBar2.Panels[0].Text = Ui57;
					gbPlayMonitor.Text = Ui78;
					gbJpgPlayMonitor.Text = Ui78;
				}
			}
			catch(Exception)
			{
				// Any exception while updating controls is swallowed, so the UI may be left partly
				// updated.
				return;
			}
		}

		#endregion
		#endregion

		private string SaveFolderName()
		{
			FolderBrowserDialog fbDlgBox=new FolderBrowserDialog();
			// The dialog opens at GetSaveFolderPath's folder; cancelling returns null, which the
			// caller treats as "do nothing".
			fbDlgBox.SelectedPath=this.GetSaveFolderPath();
			if(fbDlgBox.ShowDialog(this)==System.Windows.Forms.DialogResult.OK)
			{
				return fbDlgBox.SelectedPath;
			}
			return null;
		}

		private void butBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strFileName=SaveFileName("Videos (*.avi)|*.avi");
				if (strFileName != null)
				{
					// The check is case-sensitive and needs at least one character before ".avi",
					// so "a.avi" passes while ".avi" and "CLIP.AVI" are rejected.
					if (strFileName.Length <= 4 || !strFileName.EndsWith(".avi"))
					{
						MessageBox.Show(MsgbutBrowse,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					txtAviPath.Text = strFileName;
					// Converts bytes on the file's drive root to MB: 2147483648 bytes gives 2048
					// MB, which the "{0:N}" format shows with two decimals.
					decimal dFreeSize = (decimal)GetDiskSpace(Path.GetPathRoot(strFileName))/1024/1024;
					UpdateStateBar(string.Format("{0:N} MB",dFreeSize),null,null);
					// numMaxSize is shared with the JPG tab, so browsing on either tab resets the
					// same size range.
					SetMaxSizeControl(dFreeSize);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void butJpgBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strFolderName=SaveFolderName();
				if (strFolderName != null)
				{
					// The JPG target is a new timestamp-named subfolder under the chosen folder.
					// Only the path text is built here.
					txtJpgPath.Text = strFolderName + @"\" +GetDefaultJpgFolderName();
					decimal dFreeSize = (decimal)GetDiskSpace(Path.GetPathRoot(strFolderName))/1024/1024;
					UpdateJpgStateBar(string.Format("{0:N} MB",dFreeSize),null,null);
					SetMaxSizeControl(dFreeSize);
					return;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void tabBackup_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			if (tabBackup.SelectedTab == tpBackup)
			{
				// The user cannot leave the JPG tab while a JPG backup is running. SelectedTab is
				// forced back and the handler returns.
				if (tJpgBackupWork != null && tJpgBackupWork.IsAlive)
				{
					MessageBox.Show(MsgtabBackup1,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					tabBackup.SelectedTab = tpBackupJPG;
					return;
				}
				// JPG playback is stopped only when no AVI backup is running, because StopAction
				// closes the channel slots of both tabs.
				if (tBackupWork == null || !tBackupWork.IsAlive)
				{
					// The click handlers are called directly with null arguments; they do not use
					// sender or e.
					butJpgStopPlay_Click(null,null);
				}
				if (player != null && player.IsRunning)
				{
					butStopPreview_Click(null,null);
				}
				CloseEdit();
				Text = Ui3;
			}
			else if (tabBackup.SelectedTab == tpEdit)
			{
				// The edit tab is refused while either backup thread is alive, and the user is
				// sent back to the tab that owns that thread.
				if (tBackupWork != null && tBackupWork.IsAlive)
				{
					MessageBox.Show(MsgtabBackup2,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					tabBackup.SelectedTab = tpBackup;
					return;
				}
				if (tJpgBackupWork != null && tJpgBackupWork.IsAlive)
				{
					MessageBox.Show(MsgtabBackup3,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					tabBackup.SelectedTab = tpBackupJPG;
					return;
				}
				// Both playbacks are stopped before editing, so neither monitor keeps streaming.
				butStopPlay_Click(null,null);
				butJpgStopPlay_Click(null,null);
				txtEditAviFile.Text = msLastBackupFile;
				// The open button is enabled only when an earlier backup left a file name to open.
				if (txtEditAviFile.Text == "")
				{
					btnOpenEditFile.Enabled = false;
				}
				else
				{
					btnOpenEditFile.Enabled = true;
				}
				// The editor panel stays disabled until a file is opened through pnlOpen.
				pnlEditor.Enabled = false;
				pnlOpen.Enabled = true;
				Text = Ui20;
			}
			else if (tabBackup.SelectedTab == tpBackupJPG)
			{
				if (tBackupWork != null && tBackupWork.IsAlive)
				{
					MessageBox.Show(MsgtabBackup4,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					tabBackup.SelectedTab = tpBackup;
					return;
				}
				// Mirror of the AVI-tab case: AVI playback is stopped only when no JPG backup
				// thread is running.
				if (tJpgBackupWork == null || !tJpgBackupWork.IsAlive)
				{
					butStopPlay_Click(null,null);
				}
				if (player != null && player.IsRunning)
				{
					butStopPreview_Click(null,null);
				}
				CloseEdit();
				Text = Ui33;
			}
		}
		private void chkMarkRecTime_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkMarkRecTime.Checked)
			{
				// Sets dm1's DisplayRecordTime to match the checkbox.
				dm1.DisplayRecordTime = true;
			}
			else
			{
				dm1.DisplayRecordTime = false;
			}
		}

		private void chkJpgMarkRecTime_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkJpgMarkRecTime.Checked)
			{
				dm2.DisplayRecordTime = true;
			}
			else
			{
				dm2.DisplayRecordTime = false;
			}
		}

		private void chkMarkChTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkMarkChTitle.Checked)
			{
				// Checked shows channel titles; unchecked shows the real channel ID.
				dm1.DisplayCHMode = DisplayChannelMode.ChannelTitle;
			}
			else
			{
				dm1.DisplayCHMode = DisplayChannelMode.RealChannelID;
			}
		}

		private void chkJpgMarkChTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkJpgMarkChTitle.Checked)
			{
				dm2.DisplayCHMode = DisplayChannelMode.ChannelTitle;
			}
			else
			{
				dm2.DisplayCHMode = DisplayChannelMode.RealChannelID;
			}
		}

		private void numFrameRate_Leave(object sender, System.EventArgs e)
		{
			// Reading Value makes the NumericUpDown parse any typed text and clamp it to
			// Minimum..Maximum before the value is stored back.
			numFrameRate.Value = numFrameRate.Value;
		}

		private void numMaxSize_Leave(object sender, System.EventArgs e)
		{
			// Same trick as numFrameRate_Leave: it commits typed text within numMaxSize's current
			// range.
			numMaxSize.Value = numMaxSize.Value;
		}

		private void butStartPlay_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// ImageIndex 0 means a new time search; any other index means resume from pause
				// (see SetDvrWorkUI).
				if (butStartPlay.ImageIndex == 0)
				{
					string str_time;
					// The default search string is month:day:year:hour:minute:second, taking the
					// date from dtPicker1 and the time from dtPicker2.
					str_time = dtPicker1.Value.Month.ToString("00") + ":" +
						dtPicker1.Value.Day.ToString("00") + ":" +
						dtPicker1.Value.Year.ToString("0000") + ":" +
						dtPicker2.Value.Hour.ToString("00") + ":" +
						dtPicker2.Value.Minute.ToString("00") + ":" +
						dtPicker2.Value.Second.ToString("00");

					// These three machine codes take the year first instead, yyyy:MM:dd:HH:mm:ss.
					if ((m_dw.MachineCode == "2234")||(m_dw.MachineCode == "2235")||(m_dw.MachineCode == "2236"))
					{
						str_time = dtPicker1.Value.Year.ToString("0000") + ":" +
							dtPicker1.Value.Month.ToString("00") + ":" +
							dtPicker1.Value.Day.ToString("00") + ":" +
							dtPicker2.Value.Hour.ToString("00") + ":" +
							dtPicker2.Value.Minute.ToString("00") + ":" +
							dtPicker2.Value.Second.ToString("00");	
					}
					if (!m_dw.DoSearch(str_time))
					{
						MessageBox.Show(MsgbutStartPlay1,"Time Search Error",MessageBoxButtons.OK,MessageBoxIcon.None);
						// The cursor is reset here because returning early skips the reset at the
						// end of the method.
						this.Cursor = Cursors.Default;
						return;
					}
					m_dw.WorkState = DvrWorkStatus.Play;
					// The combo box holds a 1-based channel number, while the image source and
					// title list are 0-based, so "3" selects index 2.
					dm1.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
					dm1.Channels[1].RealChannelID = Convert.ToInt16(cboSelChannel.Text) ;
					dm1.Channels[1].ChannelTitle = m_ChannelTitle[Convert.ToInt16(cboSelChannel.Text) - 1];
					dm1.Channels[1].Run();
					// Enable or Disable New UI state
					SetDvrWorkUI();	
				}
				else
				{
					// Resume: DoPause(false) must succeed before channel slot 1 is restarted.
					if (!m_dw.DoPause(false))
					{
						MessageBox.Show(MsgbutStartPlay2,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						this.Cursor = Cursors.Default;
						return;
					}
					dm1.Channels[1].Run();
					// The monitor's rate is copied into m_dw before the URI is picked. Normal
					// speed uses GetImageString and other rates use GetForwardImageString.
					m_dw.ImgPlayRate = dm1.MonitorPlayRate;
					if (m_dw.PlayRate == 1)
					{
						dm1.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
						dm1.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
					}
					else
					{
						dm1.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1,true));
						dm1.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1,true));
					}
					// Enable or Disable New UI state
					SetDvrWorkUI();
				}
			}
			catch (Exception)
			{
				// Any exception, such as non-numeric channel text, stops all playback and
				// refreshes the UI instead of leaving a half-started state.
				StopAction();
				// Enable or Disable New UI state
				SetDvrWorkUI();
			}
			this.Cursor = Cursors.Default;
		}

		private void butJpgStartPlay_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// Same flow as butStartPlay_Click, but using the JPG tab's pickers, channel combo
				// box and dm2.
				if (butJpgStartPlay.ImageIndex == 0)
				{
					string str_time;
					str_time = JpgdtPicker1.Value.Month.ToString("00") + ":" +
						JpgdtPicker1.Value.Day.ToString("00") + ":" +
						JpgdtPicker1.Value.Year.ToString("0000") + ":" +
						JpgdtPicker2.Value.Hour.ToString("00") + ":" +
						JpgdtPicker2.Value.Minute.ToString("00") + ":" +
						JpgdtPicker2.Value.Second.ToString("00");
					
					// The same three machine codes switch the search string to year-first order.
					if ((m_dw.MachineCode == "2234")||(m_dw.MachineCode == "2235")||(m_dw.MachineCode == "2236"))
					{
						str_time = JpgdtPicker1.Value.Year.ToString("0000") + ":" +
							JpgdtPicker1.Value.Month.ToString("00") + ":" +
							JpgdtPicker1.Value.Day.ToString("00") + ":" +
							JpgdtPicker2.Value.Hour.ToString("00") + ":" +
							JpgdtPicker2.Value.Minute.ToString("00") + ":" +
							JpgdtPicker2.Value.Second.ToString("00");	
					}
					if (!m_dw.DoSearch(str_time))
					{
						MessageBox.Show(MsgbutJpgStartPlay1,"Time Search Error",MessageBoxButtons.OK,MessageBoxIcon.None);
						this.Cursor = Cursors.Default;
						return;
					}
					// WorkState is set to Play only after a successful search, so SetDvrWorkUI
					// enables the pause, stop and speed buttons.
					m_dw.WorkState = DvrWorkStatus.Play;
					dm2.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
					dm2.Channels[1].RealChannelID = Convert.ToInt16(cboJpgSelChannel.Text);
					dm2.Channels[1].ChannelTitle = m_ChannelTitle[Convert.ToInt16(cboJpgSelChannel.Text) - 1];
					dm2.Channels[1].Run();
					// Enable or Disable New UI state
					SetDvrWorkUI();
				}
				else
				{
					if (!m_dw.DoPause(false))
					{
						MessageBox.Show(MsgbutJpgStartPlay2,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						this.Cursor = Cursors.Default;
						return;
					}
					dm2.Channels[1].Run();
					// Same rate handoff as the AVI resume path, using dm2's monitor rate.
					m_dw.ImgPlayRate = dm2.MonitorPlayRate;
					if (m_dw.PlayRate == 1)
					{
						dm2.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
						dm2.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
					}
					else
					{
						dm2.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1,true));
						dm2.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1,true));
					}
					// Enable or Disable New UI state
					SetDvrWorkUI();
				}
			}
			catch (Exception)
			{
				// Exceptions are handled by stopping everything, as on the AVI tab.
				StopAction();
				// Enable or Disable New UI state
				SetDvrWorkUI();
			}
			this.Cursor = Cursors.Default;
		}

		private void butPause_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// The result of DoPause is not checked; the UI is refreshed from whatever state m_dw
			// then reports.
			m_dw.DoPause(true);
			// Enable or Disable New UI state
			SetDvrWorkUI();
			// Channel slot 1 is paused after the UI update.
			dm1.Channels[1].Pause();
			this.Cursor = Cursors.Default;
		}

		private void butJpgPause_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// The JPG pause follows the same order: command, UI refresh, then pause dm2's channel
			// slot.
			m_dw.DoPause(true);
			// Enable or Disable New UI state
			SetDvrWorkUI();
			dm2.Channels[1].Pause();
			this.Cursor = Cursors.Default;
		}

		private void butStopPlay_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// StopAction closes both tabs' channel slots, not only the AVI one.
			StopAction();
			// Enable or Disable New UI state
			SetDvrWorkUI();
			this.Cursor = Cursors.Default;
		}
		private void StopAction()
		{
			// Nothing is done when WorkState is already Live. Otherwise the stop command is sent
			// and channel slot 1 of both dm1 and dm2 is closed.
			if (m_dw.WorkState != DvrWorkStatus.Live)
			{
				m_dw.DoStop();
				dm1.Channels[1].Close();
				dm2.Channels[1].Close();
			}
		}

		private void butJpgStopPlay_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// Shares StopAction with the AVI tab, so it also closes dm1's channel slot.
			StopAction();
			// Enable or Disable New UI state
			SetDvrWorkUI();
			this.Cursor = Cursors.Default;
		}

		private void butReward_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// After DoReward the URI is re-chosen from the new PlayRate: rate 1 uses the plain
			// image string, any other rate uses the forward string.
			m_dw.DoReward();
			// There is no try block here, so an exception from converting the channel text reaches
			// the caller.
			m_dw.ImgPlayRate = dm1.MonitorPlayRate;
			if (m_dw.PlayRate == 1)
			{
				dm1.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
				dm1.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
			}
			else
			{
				dm1.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1,true));
				dm1.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1,true));
			}
			// Enable or Disable New UI state
			SetDvrWorkUI();
			this.Cursor = Cursors.Default;
		}

		private void butJpgReward_Click( object sender, EventArgs e )
		{
			this.Cursor = Cursors.WaitCursor;
			// Same rewind flow as butReward_Click, driving dm2 and the JPG channel combo box.
			m_dw.DoReward();
			// The JPG monitor's rate is handed to m_dw before the new URI is chosen.
			m_dw.ImgPlayRate = dm2.MonitorPlayRate;
			if (m_dw.PlayRate == 1)
			{
				dm2.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
				dm2.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
			}
			else
			{
				dm2.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1,true));
				dm2.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1,true));
			}
			// Enable or Disable New UI state
			SetDvrWorkUI();
			this.Cursor = Cursors.Default;
		}
	}
}
