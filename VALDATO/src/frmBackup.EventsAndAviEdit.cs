/*
 * Handles the events of a backup form that has two playback monitors and an AVI frame-rate editor.
 * dm1 drives the static (AVI) backup and dm2 the continuous (JPG) backup, and both share the m_dw
 * work object: buttons step it forward, pause it, start and end backups, and then refresh the
 * controls through SetDvrWorkUI. Monitor events update m_dw's state and rate while holding a lock
 * on typeof(IDvrWorkOrg), then queue UI refreshes with BeginInvoke. The editor opens an AVI into
 * editableStream, previews it with AviPlayer at a chosen integer frame rate and saves a copy under
 * a new name; CloseEdit resets the editor. A waiting picture is shown around the slow stop and
 * save steps.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using lordaTor;
using VALDATO.Class;
using System.IO;
using AviFile;


namespace VALDATO
{
	public partial class frmBackup : System.Windows.Forms.Form
	{
		#region "事件"

        /// <summary>
        /// 前進
        /// </summary>
		private void butForward_Click(object sender, System.EventArgs e)
		{
            this.Cursor = Cursors.WaitCursor;

            // The work object steps first, and the monitor's rate is copied into ImgPlayRate
            // before the image URI is chosen, so the URI is built from the updated position and
            // rate.
            m_dw.DoForward();
            m_dw.ImgPlayRate = dm1.MonitorPlayRate;
            if (m_dw.PlayRate == 1)
            {
                // The combo box holds a one-based channel number, so "3" gives index 2;
                // non-numeric text makes Convert.ToInt16 throw. At rate 1 the plain image string
                // is used; any other rate uses the forward image string. The channel and the
                // sequence-play URI get the same string, built twice.
                dm1.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
                dm1.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboSelChannel.Text) - 1));
            }
            else
            {
                dm1.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1, true));
                dm1.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboSelChannel.Text) - 1, true));
            }

            SetDvrWorkUI();
			this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// 前進
        /// </summary>
        private void butJpgForward_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            m_dw.DoForward();
            // Same sequence as butForward_Click, but it uses the dm2 monitor and the JPG channel
            // selector.
            m_dw.ImgPlayRate = dm2.MonitorPlayRate;
            if (m_dw.PlayRate == 1)
            {
                dm2.Channels[1].Uri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
                dm2.SequencePlayUri = new Uri(m_dw.GetImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1));
            }
            else
            {
                dm2.Channels[1].Uri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1, true));
                dm2.SequencePlayUri = new Uri(m_dw.GetForwardImageString(Convert.ToInt16(cboJpgSelChannel.Text) - 1, true));
            }

            SetDvrWorkUI();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 開始靜態備份
        /// </summary>
        private void butStartBackup_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Pauses both the work object and the displayed channel before the backup starts.
                // If any step throws, StopAction and a UI refresh put the form back to a stopped
                // state without showing a message.
                m_dw.DoPause(true);
                dm1.Channels[1].Pause();
                StartBackupWork();
                SetDvrWorkUI();
            }
            catch (Exception)
            {
                StopAction();
                SetDvrWorkUI();
            }
			this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 開始連續備份
        /// </summary>
        private void butStartBackupJpg_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // The target folder is created before the try block, including any missing parent
            // folders.
            if(!Directory.Exists(txtJpgPath.Text))
            {
                Directory.CreateDirectory(txtJpgPath.Text);
            }
            
            try
            { 
                m_dw.DoPause(true);
                dm2.Channels[1].Pause();
                StartJpgBackupWork();
                SetDvrWorkUI();
            }
            catch (Exception)
            {
                StopAction();
                SetDvrWorkUI();
            }
			this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 停止靜態備份
        /// </summary>
		private void butStopBackup_Click(object sender, System.EventArgs e)
		{
            try
            {
                this.Cursor = Cursors.WaitCursor;
                mfShowWaitingBox();
                // The status bar shows Ui67 while the backup is being ended and Ui68 once it has
                // finished.
                statusBar1.Panels[0].Text = Ui67;
                EndBackupWork();
                SetDvrWorkUI();
                statusBar1.Panels[0].Text = Ui68;
                // The finished file is remembered and a fresh default path is proposed for the
                // next backup. The size limit controls are then recalculated from the free space
                // on that path's drive.
                msLastBackupFile = txtAviPath.Text;
                txtAviPath.Text = GetSaveFilePath() + GetDefaultAviFileName();
                // The free space is divided by 1024 twice, so 10,737,418,240 becomes 10,240,
                // before it is passed to SetMaxSizeControl.
                decimal dDiskSpace = (decimal)GetDiskSpace(Path.GetPathRoot(txtAviPath.Text)) / 1024 / 1024;
                SetMaxSizeControl(dDiskSpace);
                mfCloseWaitingBox();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // On failure the work is stopped, the waiting picture and cursor are restored, and
                // only then is the error text shown. This order keeps the message box from
                // appearing over a busy-looking form.
                StopAction();
                SetDvrWorkUI();
                mfCloseWaitingBox();
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message);
            }
		}

        /// <summary>
        /// 停止連續備份
        /// </summary>
        private void butStopBackupJpg_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                mfShowWaitingBox();
                // Mirrors butStopBackup_Click for the JPG backup, using statusBar2, Ui69/Ui70 and
                // the folder path instead of a file path.
                statusBar2.Panels[0].Text = Ui69;
                EndJpgBackupWork();
                SetDvrWorkUI();
                statusBar2.Panels[0].Text = Ui70;
                msLastBackupFile = txtJpgPath.Text;
                txtJpgPath.Text = GetSaveFolderPath() + GetDefaultJpgFolderName();
                decimal dDiskSpace = (decimal)GetDiskSpace(Path.GetPathRoot(txtJpgPath.Text)) / 1024 / 1024;
                SetMaxSizeControl(dDiskSpace);
                mfCloseWaitingBox();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                StopAction();
                SetDvrWorkUI();
                mfCloseWaitingBox();
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 關閉靜態備份視窗
        /// </summary>
		private void butClose1_Click(object sender, System.EventArgs e)
		{
			// The monitor channel is closed before the form closes.
			dm1.Channels[1].Close();
			this.Close();
		}

        /// <summary>
        /// 關閉連續備份視窗
        /// </summary>
        private void butCloseJpg_Click(object sender, System.EventArgs e)
        {
            dm2.Channels[1].Close();
            this.Close();
        }

        /// <summary>
        /// 靜態備份播放失敗處理
        /// </summary>
        private void dm1_ConnectFail(object sender, DivisionMonitor.ConnectFailEventArgs e)
        {
            // Only responses beginning with "UA" are treated as fatal, and the length check keeps
            // Substring from throwing on shorter strings. The handler removes itself first, so
            // later failures do not reach this method again. It then suspends the backup, reports
            // the error and closes the form.
            if (e.ResponseString.Length >= 2 && e.ResponseString.Substring(0, 2) == "UA")
            {
                dm1.RemoveOnConnectFail(new DivisionMonitor.ConnectFailCallBack(dm1_ConnectFail));
                SuspendBackupWork();
                MessageBox.Show(this, Msgdm1ConnectFail, "Backup Work Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// 靜態備份播放狀態改變 事件處理
        /// </summary>
        private void dm1_WorkStateChanged(object sender, DivisionMonitor.WorkStateChangedEventArgs e)
        {
            // Maps each of the four monitor states onto the matching DvrWorkStatus, and writes
            // only when the value differs. Any other state leaves m_dw unchanged. The lock shares
            // one object with the rate handlers, so state and rate updates never interleave.
            lock (typeof(IDvrWorkOrg))
            {
                switch (e.NewWorkState)
                {
                    case ImgWorkStatus.Play:
                        if (m_dw.WorkState != DvrWorkStatus.Play)
                        {
                            m_dw.WorkState = DvrWorkStatus.Play;
                        }
                        break;
                    case ImgWorkStatus.Pause:
                        if (m_dw.WorkState != DvrWorkStatus.Pause)
                        {
                            m_dw.WorkState = DvrWorkStatus.Pause;
                        }
                        break;
                    case ImgWorkStatus.Live:
                        if (m_dw.WorkState != DvrWorkStatus.Live)
                        {
                            m_dw.WorkState = DvrWorkStatus.Live;
                        }
                        break;
                    case ImgWorkStatus.None:
                        if (m_dw.WorkState != DvrWorkStatus.None)
                        {
                            m_dw.WorkState = DvrWorkStatus.None;
                        }
                        break;
                }
            }
            // BeginInvoke queues SetDvrWorkUI on the form's thread without waiting, and this runs
            // for every state event, even when nothing changed.
            MethodInvoker method = new MethodInvoker(SetDvrWorkUI);
            this.BeginInvoke(method);
        }

        /// <summary>
        /// 靜態備份速率改變 事件處理
        /// </summary>
        private void dm1_PlayRateChanged(object sender, DivisionMonitor.PlayRateChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                // A UI refresh is queued only when the rate really changes, and it is queued while
                // the lock is still held.
                if (m_dw.PlayRate != e.NewPlayRate)
                {
                    m_dw.PlayRate = e.NewPlayRate;
                    MethodInvoker method = new MethodInvoker(SetDvrWorkUI);
                    this.BeginInvoke(method);
                }
            }
        }

        /// <summary>
        /// 靜態備份播放到頭或尾 事件處理
        /// </summary>
        private void dm1_ToEndHappened(object sender, DivisionMonitor.ToEndHappenedEventArgs e)
        {
            // EndInfo is wrapped in an argument array so that BeginInvoke can pass it to
            // ToEndHappenedUI on the form's thread.
            object[] args = new object[] { e.EndInfo };
            UpdateEndUIInvoker method = new UpdateEndUIInvoker(this.ToEndHappenedUI);
            this.BeginInvoke(method, args);
        }
        
        /// <summary>
        /// 更新靜態備份UI
        /// </summary>
        private void ToEndHappenedUI(string sInfo)
        {
            // The group box caption gets the Ui84 prefix followed by the end message, while the
            // status bar shows the message alone.
            gbPlayMonitor.Text = Ui84 + sInfo;
            statusBar1.Panels[0].Text = sInfo;
        }

        /// <summary>
        /// 連續備份播放失敗處理
        /// </summary>
        private void dm2_ConnectFail(object sender, DivisionMonitor.ConnectFailEventArgs e)
        {
            // Same rule as dm1_ConnectFail: only a "UA" response unsubscribes the handler,
            // suspends the backup and closes the form.
            if (e.ResponseString.Length >= 2 && e.ResponseString.Substring(0, 2) == "UA")
            {
                dm2.RemoveOnConnectFail(new DivisionMonitor.ConnectFailCallBack(dm2_ConnectFail));
                SuspendBackupWork();
                MessageBox.Show(this, Msgdm2ConnectFail, "Backup Work Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// 連續備份播放狀態改變 事件處理
        /// </summary>
        private void dm2_WorkStateChanged(object sender, DivisionMonitor.WorkStateChangedEventArgs e)
        {
            // Same state mapping and lock as dm1_WorkStateChanged, applied to the shared m_dw from
            // the dm2 monitor.
            lock (typeof(IDvrWorkOrg))
            {
                switch (e.NewWorkState)
                {
                    case ImgWorkStatus.Play:
                        if (m_dw.WorkState != DvrWorkStatus.Play)
                        {
                            m_dw.WorkState = DvrWorkStatus.Play;
                        }
                        break;
                    case ImgWorkStatus.Pause:
                        if (m_dw.WorkState != DvrWorkStatus.Pause)
                        {
                            m_dw.WorkState = DvrWorkStatus.Pause;
                        }
                        break;
                    case ImgWorkStatus.Live:
                        if (m_dw.WorkState != DvrWorkStatus.Live)
                        {
                            m_dw.WorkState = DvrWorkStatus.Live;
                        }
                        break;
                    case ImgWorkStatus.None:
                        if (m_dw.WorkState != DvrWorkStatus.None)
                        {
                            m_dw.WorkState = DvrWorkStatus.None;
                        }
                        break;
                }
            }
            MethodInvoker method = new MethodInvoker(SetDvrWorkUI);
            this.BeginInvoke(method);
        }

        /// <summary>
        /// 連續備份速率改變 事件處理
        /// </summary>
        private void dm2_PlayRateChanged(object sender, DivisionMonitor.PlayRateChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                // Same rule as dm1_PlayRateChanged, fed by the dm2 monitor.
                if (m_dw.PlayRate != e.NewPlayRate)
                {
                    m_dw.PlayRate = e.NewPlayRate;
                    MethodInvoker method = new MethodInvoker(SetDvrWorkUI);
                    this.BeginInvoke(method);
                }
            }
        }

        /// <summary>
        /// 連續備份播放到頭或尾 事件處理
        /// </summary>
        private void dm2_ToEndHappened(object sender, DivisionMonitor.ToEndHappenedEventArgs e)
        {
            // Routes the end message to ToJpgEndHappenedUI on the form's thread.
            object[] args = new object[] { e.EndInfo };
            UpdateEndUIInvoker method = new UpdateEndUIInvoker(this.ToJpgEndHappenedUI);
            this.BeginInvoke(method, args);
        }

        /// <summary>
        /// 更新連續備份UI
        /// </summary>
        private void ToJpgEndHappenedUI(string sInfo)
        {
            // Uses the Ui86 prefix and statusBar2, so the JPG view's captions stay apart from
            // those of the AVI view.
            gbJpgPlayMonitor.Text = Ui86 + sInfo;
            statusBar2.Panels[0].Text = sInfo;
        }

        /// <summary>
        /// 視頻文件的瀏覽按鈕
        /// </summary>
        private void butBrowse2_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sFilter = "Videos (*.avi)|*.avi";

                // OpenFileName returns null when the dialog is cancelled, and the current text is
                // then kept. The open button is enabled for a non-empty name but is never disabled
                // here.
                string s = OpenFileName(sFilter);
                if (s != null)
                {
                    txtEditAviFile.Text = s;
                    if (txtEditAviFile.Text != "")
                    {
                        btnOpenEditFile.Enabled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 打開視頻
        /// </summary>
        private void btnOpenEditFile_Click(object sender, System.EventArgs e)
        {
            // A blank name disables the open button and leaves the editor closed.
            if (txtEditAviFile.Text.Trim() == "")
            {
                btnOpenEditFile.Enabled = false;
                return;
            }

            // Any stream from an earlier open is closed before a new file is read.
            if (editableStream != null)
                editableStream.Close();

            FileInfo fileInfo = new FileInfo(txtEditAviFile.Text);
            if (!fileInfo.Exists)
            {
                MessageBox.Show("This file doesn't exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The video stream is wrapped in an EditableVideoStream, and only that wrapper is
                // kept; the manager is closed right away.
                AviManager aviEditManager = new AviManager(txtEditAviFile.Text, true);
                VideoStream stream = aviEditManager.GetVideoStream();
                editableStream = new EditableVideoStream(stream);
                aviEditManager.Close();

                // NumericUpDown rejects a Value above its Maximum, so the maximum is raised to the
                // file's rate first. A 30 fps file with a maximum of 25 therefore ends with
                // Maximum and Value both at 30.
                if (numEditFrameRate.Maximum < (decimal)editableStream.FrameRate)
                    numEditFrameRate.Maximum = (decimal)editableStream.FrameRate;
                numEditFrameRate.Value = (decimal)editableStream.FrameRate;

                lblTotalFrames.Text = editableStream.CountFrames.ToString();
                butPlayPreview.Enabled = true;
                butStopPreview.Enabled = false;
            }
            catch (Exception)
            {
                // Any failure while reading the file is reported as a format error, and the panels
                // are left as they were.
                MessageBox.Show("Open file  error, Avi file has error in file format !\n", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The open panel and the editor panel swap only after a successful open.
            pnlOpen.Enabled = false;
            pnlEditor.Enabled = true;
        }

        /// <summary>
        /// 選擇視頻文件，彈出窗體介面
        /// </summary>
        private string OpenFileName(string filter)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = filter;
            d.RestoreDirectory = true;

            // When a name is already entered, the dialog starts in that file's folder and
            // preselects the file if it exists. RestoreDirectory puts the process's current
            // directory back afterwards.
            if (txtEditAviFile.Text.Length > 0)
            {
                d.InitialDirectory = GetEditFilePath();
                FileInfo fileInfo = new FileInfo(txtEditAviFile.Text);
                if (fileInfo.Exists)
                    d.FileName = fileInfo.Name;
            }
            if (d.ShowDialog(this) == DialogResult.OK)
                return d.FileName;

            return null;
        }

        /// <summary>
        /// 獲得視頻文件存函路徑
        /// </summary>
        /// <returns></returns>
        private string GetEditFilePath()
        {
            // Keeps everything up to and including the last backslash, so "C:\v\a.avi" gives
            // "C:\v\". A name with no backslash gives an empty string, since -1 + 1 is 0.
            return txtEditAviFile.Text.Substring(0, txtEditAviFile.Text.LastIndexOf("\\") + 1);
        }

        /// <summary>
        /// 離開之後刷新FrameRate,防止為0
        /// </summary>
        private void numEditFrameRate_Leave(object sender, System.EventArgs e)
        {
            // Reading Value makes the control parse any text typed into it, so an edited rate is
            // committed when the focus leaves.
            numEditFrameRate.Value = numEditFrameRate.Value;
        }

        /// <summary>
        /// 播放編輯後的Avi
        /// </summary>
        private void butPlayPreview_Click(object sender, System.EventArgs e)
        {
            // A scale of 1 makes dwRate the frames per second. Casting the decimal to int
            // truncates it, so 12.7 plays as 12. The changed info is written back with SetInfo
            // before playback.
            AviFile.Avi.AVISTREAMINFO si = editableStream.StreamInfo;
            si.dwRate = (int)numEditFrameRate.Value;
            si.dwScale = 1;
            editableStream.SetInfo(si);

            //初始化進度條
            InitProgressBar();
            
            gbChangeFrameRate.Enabled = false;

            // The player draws into picPreview and writes each frame index into lblFrameIndex,
            // which drives lblFrameIndex_TextChanged. Stopped is subscribed before Start, so the
            // end of playback is always seen.
            player = new AviPlayer(editableStream, picPreview, lblFrameIndex);
            player.Stopped += new EventHandler(this.player_Stopped);
            player.Start();

            // The start time drives the elapsed-time label updated on each frame.
            dtStartPlay = DateTime.Now;
            SetPreviewButtonsState();
        }
        
        /// <summary>
        /// 播放結束事件
        /// </summary>
        private void player_Stopped(object sender, EventArgs e)
        {
            try
            {
                // Invoke runs the button update on the control's thread. Any exception from it is
                // ignored.
                butPlayPreview.Invoke(new StopPreviewDelegate(SetPreviewButtonsState));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 控制Play按鈕和Stop按鈕的可用狀態
        /// </summary>
        private void SetPreviewButtonsState()
        {
            // Every state follows IsRunning, so while a preview runs only Stop is enabled; after
            // it ends, Play, the rate group, Save and Cancel come back.
            butPlayPreview.Enabled = !player.IsRunning;
            butStopPreview.Enabled = player.IsRunning;
            gbChangeFrameRate.Enabled = !player.IsRunning;
            butSaveEditFile.Enabled = !player.IsRunning;
            butCancelEdit.Enabled = !player.IsRunning;
        }

        /// <summary>
        /// 初始化進度條
        /// </summary>
        private void InitProgressBar()
        {
            progressBar1.Visible = true;
            progressBar1.Minimum = 0;
            // The maximum is the frame count, and the bar starts at 1 because each frame change
            // steps it once more. PerformStep stops at Maximum.
            progressBar1.Maximum = editableStream.CountFrames;
            progressBar1.Value = 1;
            progressBar1.Step = 1;
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        private void butStopPreview_Click(object sender, System.EventArgs e)
        {
            player.Stop();
        }

        /// <summary>
        /// 當前畫格數目,每當數目改變時,刷新進度條
        /// </summary>
        private void lblFrameIndex_TextChanged(object sender, System.EventArgs e)
        {
            // lblFrameIndex holds a zero-based index, so "0" is shown as frame 1. Non-numeric text
            // would make Convert.ToInt64 throw.
            progressBar1.PerformStep();
            lblCurFrame.Text = string.Format("{0}", Convert.ToInt64(lblFrameIndex.Text) + 1);
            TimeSpan tsSpan = DateTime.Now - dtStartPlay;
            // Elapsed time is shown as two-digit parts, so 1 h 5 min 9 s gives "01:05:09".
            // TimeSpan.Hours only counts hours within a day.
            lblTimeSpan.Text = string.Format("{0,2:00}:{1,2:00}:{2,2:00}", tsSpan.Hours, tsSpan.Minutes, tsSpan.Seconds);
        }

        /// <summary>
        /// 保存新的Avi文件
        /// </summary>
        private void butSaveEditFile_Click(object sender, System.EventArgs e)
        {
            // The same rate rule as the preview is applied, so the saved file carries the rate
            // shown in the box.
            AviFile.Avi.AVISTREAMINFO si = editableStream.StreamInfo;
            si.dwRate = (int)numEditFrameRate.Value;
            si.dwScale = 1;
            editableStream.SetInfo(si);

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Filter = "Videos (*.avi)|*.avi;";

            // Cancelling the dialog leaves the edit open and unchanged.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo srcfileInfo = new FileInfo(txtEditAviFile.Text);
                FileInfo desfileInfo = new FileInfo(saveFileDialog1.FileName);

                // Full paths are compared without regard to case, so a relative or differently
                // written name for the source file is still refused. Writing over the file being
                // read is never attempted.
                if (String.Compare(srcfileInfo.FullName, desfileInfo.FullName, true) == 0)
                {
                    MessageBox.Show(this, "Please give a new file name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                mfShowWaitingBox();
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // An existing target file is deleted first, and then MakeFileFromStream writes
                    // the whole edited stream to that path.
                    if (desfileInfo.Exists)
                        desfileInfo.Delete();

                    AviManager.MakeFileFromStream(saveFileDialog1.FileName, editableStream);
                }
                catch (Exception ex)
                {
                    // The edit stays open, so another name can be given.
                    mfCloseWaitingBox();
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The editor is closed only after a successful save.
                CloseEdit();
                mfCloseWaitingBox();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 取消編輯視頻
        /// </summary>
        private void butCancelEdit_Click(object sender, System.EventArgs e)
        {
            CloseEdit();
        }

        /// <summary>
        /// 關閉編輯畫面
        /// </summary>
        private void CloseEdit()
        {
            // Safe to call with no stream open. It resets the preview, progress bar and labels,
            // and swaps the panels back, returning the form to its state before a file was opened.
            if (editableStream != null)
            {
                editableStream.Close();
                editableStream = null;
            }

            picPreview.Image = null;
            picPreview.Refresh();

            pnlEditor.Enabled = false;
            pnlOpen.Enabled = true;
            progressBar1.Visible = false;
            lblTimeSpan.Text = "00:00:00";
            lblTotalFrames.Text = "0";
            lblCurFrame.Text = "0";
        }

        /// <summary>
        /// 顯示等待視窗
        /// </summary>
        private void mfShowWaitingBox()
        {
            // At most one waiting picture exists; a second call returns while one is already
            // shown.
            if (picWaiting != null)
            {
                return;
            }
            // DoEvents before and after lets pending painting run, so the picture appears before
            // the slow work blocks the form's thread.
            Application.DoEvents();
            picWaiting = new PictureBox();
            string sPath = Path.Combine(Application.StartupPath, "stateGif") + Path.DirectorySeparatorChar;
            // The GIF is loaded from the stateGif folder under the startup path; if the file is
            // missing, FromFile throws to the caller.
            picWaiting.Image = System.Drawing.Image.FromFile(sPath + "videoWaiting.gif");
            this.Controls.Add(picWaiting);
            // Centres the image within the form's outer size, so an 800-pixel-wide form and a
            // 100-pixel image give x = 350.
            picWaiting.Location = new Point((this.Width - picWaiting.Image.Width) / 2, (this.Height - picWaiting.Image.Height) / 2);
            picWaiting.Name = "picWaiting";
            picWaiting.Size = new Size(picWaiting.Image.Width, picWaiting.Image.Height);
            picWaiting.TabStop = false;
            picWaiting.Visible = true;
            picWaiting.BringToFront();
            Application.DoEvents();
        }

        /// <summary>
        /// 關閉等待視窗
        /// </summary>
        private void mfCloseWaitingBox()
        {
            try
            {
                // Does nothing when no picture is shown. Otherwise the picture is removed and its
                // image and control are disposed, and the field is cleared so the next show builds
                // a new one.
                if (picWaiting == null)
                {
                    return;
                }
                Application.DoEvents();
                if (picWaiting != null)
                {
                    this.Controls.Remove(picWaiting);
                    picWaiting.Image.Dispose();
                    picWaiting.Dispose();
                    picWaiting = null;
                }
                Application.DoEvents();
            }
            catch (Exception)
            {
                // If cleanup throws, only the removal is attempted again.
                if (picWaiting != null)
                {
                    this.Controls.Remove(picWaiting);
                }
            }
        }

        /// <summary>
        /// 重新計算備份容量限制
        /// </summary>
        private void numFrameRate_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Clamps a typed value down to the maximum; only the upper bound is enforced here.
            if (numFrameRate.Value > numFrameRate.Maximum)
            {
                numFrameRate.Value = numFrameRate.Maximum;
            }
        }

        /// <summary>
        /// 重新設播放速率
        /// </summary>
        private void numEditFrameRate_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Applies the same upper-bound clamp to the editor's frame rate box.
            if (numEditFrameRate.Value > numEditFrameRate.Maximum)
            {
                numEditFrameRate.Value = numEditFrameRate.Maximum;
            }
        }

        #endregion
    }
}
