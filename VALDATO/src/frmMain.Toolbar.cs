/*
 * Handles every click on the main toolbar. It disables the clicked button, shows a wait cursor,
 * and switches on the button's Tag string to run one of these actions: recording, PTZ, website,
 * division layout, full screen, panel shrink, reconfigure, playback control, backup or help. Most
 * actions go through the shared device object m_dw and the two display controls dm1 and dm2.
 * Pause, stop and run calls go only to whichever of the two is visible. The storage tree tvStorage
 * holds a DevicePacket on its root node and one child node per channel, and the image index of a
 * child node decides which channels get a new stream or frame. Toggle buttons keep their current
 * mode in Tag (Record/Stop record) or ImageIndex (Play, Reward, Forward). Any exception restores
 * the cursor and the button, then shows the message.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using System.Threading;
using VALDATO.Class;

namespace VALDATO
{
    /// <remarks>Main form of system.</remarks>
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Dispatch depends on exact Tag strings, so a Tag renamed in the designer or in the
        /// Record/Stop record cases falls through every label. The clicked button is disabled
        /// first, so it cannot start the same action again while this one is still running.
        /// </summary>
        private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            try
            {
                // DoEvents right after disabling lets pending window messages run, including the
                // repaint that shows the button greyed out, before the long-running work below
                // blocks the UI thread.
                e.Button.Enabled = false;
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.WaitCursor;
                // The as-cast gives null when Tag is not a string. A null switch value matches no
                // case label and there is no default, so such a click only resets the cursor at
                // the end.
                string btnTag = e.Button.Tag as string;

                switch (btnTag)
                {
                    // Record is a toggle. After the user confirms, DoRecord returns a string code.
                    // "0" changes the Tag to "Stop record", so the next click on the same button
                    // goes to the stop case. "1" and "2" show the disk-full and no-disk messages.
                    // Any other code releases the button with no message.
                    case "Record":
                        if(System.Windows.Forms.MessageBox.Show(MsgtbmainRecord,"Warning", System.Windows.Forms.MessageBoxButtons.OKCancel,System.Windows.Forms.MessageBoxIcon.Exclamation,System.Windows.Forms.MessageBoxDefaultButton.Button1)  == System.Windows.Forms.DialogResult.OK)
                        {
                            string stRet = m_dw.DoRecord();
                            if (stRet == "0")
                            {
                                e.Button.Tag = "Stop record";
                            }
                            else
                            {
                                if (stRet == "1")
                                {
                                    System.Windows.Forms.MessageBox.Show(MsgDiskFull);
                                }
                                else if (stRet == "2")
                                {
                                    System.Windows.Forms.MessageBox.Show(MsgNoDisk);
                                }
                                // Clearing Pushed makes the toggle button look released again,
                                // because recording did not start.
                                e.Button.Pushed = false;
                            }
                        }
                        else
                        {
                            // On cancel, the pressed look is undone and the Tag stays "Record".
                            e.Button.Pushed = false;
                        }
                        // The button is re-enabled whatever the outcome, so recording can be tried
                        // again or stopped.
                        e.Button.Enabled = true;
                        break;
                    // Stopping is the reverse toggle. Machines whose code equals MachineCode3014
                    // stop through DoStop, and every other machine through DoStopRecord. Both
                    // return a bool. Success sets the Tag back to "Record". Failure or cancel
                    // keeps Pushed true, so the button still appears pressed and the Tag stays
                    // "Stop record".
                    case "Stop record":
                        // 1240 Special Add by 12.31
                        if (System.Windows.Forms.MessageBox.Show(MsgtbmainStopRecord, "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
                        {
                            if (m_dw.MachineCode == DeviceFactory.MachineCode3014)
                            {
                                if (m_dw.DoStop())
                                {
                                    e.Button.Tag = "Record";
                                }
                                else
                                {
                                    e.Button.Pushed = true;
                                }
                            }
                            else
                            {
                                if (m_dw.DoStopRecord())
                                {
                                    e.Button.Tag = "Record";
                                }
                                else
                                {
                                    e.Button.Pushed = true;
                                }
                            }
                        }
                        else
                        {
                            e.Button.Pushed = true;
                        }
                        e.Button.Enabled = true;
                        break;
                    // Opens the PTZ dialog modally with the current device object. The button is
                    // re-enabled only after the dialog closes.
                    case "PTZ":
                        frmPTZ fPTZ = new frmPTZ(this.m_dw);
                        fPTZ.ShowDialog(this);
                        e.Button.Enabled = true;
                        break;
                    // Launches iexplore.exe with strLinkWebSite as its argument. If the process
                    // cannot start, the exception is handled by the catch block below.
                    case "WebSite":
                        System.Diagnostics.Process.Start("iexplore.exe", this.strLinkWebSite);
                        e.Button.Enabled = true;
                        break;

                    #region DivisionMode

                    // Each division case passes the matching lordaTor.DivisionMode value to
                    // DoDivision, then writes the chosen mode into the first status-bar panel.
                    case "Division1":
                        DoDivision(lordaTor.DivisionMode.Division1);
                        statusBar1.Panels[0].Text = "Display mode : 1 division mode.";
                        break;
                    case "Division4":
                        DoDivision(lordaTor.DivisionMode.Division4);
                        statusBar1.Panels[0].Text = "Display mode : 4 division mode.";
                        break;
                    case "Division6":
                        DoDivision(lordaTor.DivisionMode.Division6);
                        statusBar1.Panels[0].Text = "Display mode : 6 division mode.";
                        break;
                    case "Division8":
                        DoDivision(lordaTor.DivisionMode.Division8);
                        statusBar1.Panels[0].Text = "Display mode : 8 division mode.";
                        break;
                    case "Division9":
                        DoDivision(lordaTor.DivisionMode.Division9);
                        statusBar1.Panels[0].Text = "Display mode : 9 division mode.";
                        break;
                    case "Division10":
                        DoDivision(lordaTor.DivisionMode.Division10);
                        statusBar1.Panels[0].Text = "Display mode : 10 division mode.";
                        break;
                    case "Division13":
                        DoDivision(lordaTor.DivisionMode.Division13);
                        statusBar1.Panels[0].Text = "Display mode : 13 division mode.";
                        break;
                    case "Division16":
                        DoDivision(lordaTor.DivisionMode.Division16);
                        statusBar1.Panels[0].Text = "Display mode : 16 division mode.";
                        break;
                    #endregion

                    // Full screen needs a device. Without one, the switch is left at once.
                    case "FullScreen":
                        if (m_dw == null)
                        {
                            break;
                        }
                        // The button is re-enabled before the dialog opens. ShowDialog below is
                        // modal and does not return until the full-screen form closes.
                        e.Button.Enabled = true;
                        // Before the full-screen form opens, auto channel scanning ends, dm1
                        // becomes the visible surface, dm2 is hidden and closed, dm1 is paused,
                        // and UpdNowDivisionSet runs.
                        EndAutoScanChannels();

                        dm1.Visible = true;
                        dm2.Visible = false;
                        dm2.AllClose();
                        dm1.AllPause();
                        UpdNowDivisionSet();
                        
                        VALDATO.frmFullScreen fMonitor = new VALDATO.frmFullScreen(m_dw);
                        // With a device node present, the channel list comes from its child nodes.
                        // Each node's Tag gives the Uri (null if the Tag is not a Uri), and the
                        // title is the node text after the first colon. For example, "CH1:Gate"
                        // becomes "Gate". Text with no colon gives IndexOf -1, so Substring(0)
                        // keeps the whole text.
                        if (this.tvStorage.Nodes.Count != 0)
                        {
                            Uri[] uris = new Uri[tvStorage.Nodes[0].Nodes.Count];
                            string[] strTitles = new string[tvStorage.Nodes[0].Nodes.Count];
                            string title = "";
                            for (int i = 0; i < tvStorage.Nodes[0].Nodes.Count; i++)
                            {
                                uris[i] = tvStorage.Nodes[0].Nodes[i].Tag as Uri;
                                title = tvStorage.Nodes[0].Nodes[i].Text;
                                strTitles[i] = title.Substring(title.IndexOf(':') + 1);
                            }

                            // The root node's Tag is cast to DevicePacket, and the cast throws for
                            // any other type. The device's IP address picks the division settings
                            // for msUSER_ID. User name and password go to SetDataSource with the
                            // URIs and titles.
                            DevicePacket device = (DevicePacket)tvStorage.Nodes[0].Tag;
                            fMonitor.SetDataSource(uris, strTitles, GetDIVISION_SETDataView(msUSER_ID, device.DeviceIPAddress.ToString()), device.UserName, device.UserPassword);
                        }

                        // Display receives dm1's division mode, channel URIs and real channel IDs.
                        // The overlay settings are then copied one by one onto the full-screen
                        // form's dm2: channel title mode, fonts and colors, record-time display,
                        // machine code, proxy and alarm buzzer. This makes the full-screen view
                        // match the main view.
                        fMonitor.Display(dm1.DivisionMode, dm1.Channels.AllUri, dm1.Channels.AllRealChannelID);
                        fMonitor.dm2.DisplayCHMode = dm1.DisplayCHMode;
                        fMonitor.dm2.DisplayCHFontFamily = dm1.DisplayCHFontFamily;
                        fMonitor.dm2.DisplayCHColor = dm1.DisplayCHColor;
                        fMonitor.dm2.DisplayCHBorderColor = dm1.DisplayCHBorderColor;
                        fMonitor.dm2.DisplayRecordTime = dm1.DisplayRecordTime;
                        fMonitor.dm2.DisplayRTFontFamily = dm1.DisplayRTFontFamily;
                        fMonitor.dm2.DisplayRTColor = dm1.DisplayRTColor;
                        fMonitor.dm2.DisplayRTBorderColor = dm1.DisplayRTBorderColor;
                        fMonitor.dm2.TargetMachineCode = dm1.TargetMachineCode;
                        fMonitor.dm2.WebProxy = dm1.WebProxy;
                        fMonitor.dm2.AlarmBuzzerOn = dm1.AlarmBuzzerOn;

                        // After the modal form closes, the work done before it is undone: dm1 runs
                        // again, but only when the first tab is selected; the scanner rescans if
                        // it exists; and auto channel scanning restarts.
                        fMonitor.ShowDialog(this);
                        if (this.tabWork.SelectedIndex == 0)
                        {
                            dm1.AllRun();
                        }
                        if (scaner != null)
                        {
                            scaner.Scan();
                        }
                        
                        StartAutoScanChannels();
                        break;
                    // A width of exactly 25 is the collapsed state. Each click switches between 25
                    // and the stored miLeftTabWidth, swaps the button image between 13 and 12, and
                    // swaps the tooltip between Tip19 and Tip20. Any width other than 25 counts as
                    // expanded and is collapsed.
                    case "Shrink":
                        e.Button.Enabled = true;
                        if (tabDevices.Width != 25)
                        {
                            this.tabDevices.Width = 25;
                            e.Button.ImageIndex = 13;
                            e.Button.ToolTipText = this.Tip19;
                            statusBar1.Panels[0].Text = "Device panel hidden.";
                        }
                        else
                        {
                            this.tabDevices.Width = miLeftTabWidth;
                            e.Button.ImageIndex = 12;
                            e.Button.ToolTipText = this.Tip20;
                            statusBar1.Panels[0].Text = "Device panel shown.";
                        }
                        // Update forces an immediate repaint of the resized panel.
                        this.Update();
                        break;


                    // The button is re-enabled before mfReconfigureChannels runs.
                    case "Reconfigure":
                        e.Button.Enabled = true;
                        mfReconfigureChannels();
                        break;

                    // Play needs a device.
                    case "Play":
                        if (m_dw == null)
                        {
                            // With no device the button stays disabled.
                            break;
                        }
                        // ImageIndex gives the play button's mode. 0 opens a playback dialog and 1
                        // resumes paused playback. Any other index does nothing here.
                        if (e.Button.ImageIndex == 0)
                        {
                            // Both displays are checked on their own, and each visible one stops
                            // its live streams before the playback dialog opens.
                            if (dm1.Visible)
                                dm1.AllStop();
                            if (dm2.Visible)
                                dm2.AllStop();
                            // Machine codes 3016, 3009 and 3004 use frmPlay, which needs the
                            // device cast to DvrWork3016; the cast throws if m_dw is another type.
                            // Every other machine uses frmPlay3024 with the plain device object.
                            // Both forms get cboDisplayMode3's selected index as a short.
                            if ((m_dw.MachineCode == DeviceFactory.MachineCode3016) || (m_dw.MachineCode == DeviceFactory.MachineCode3009) || (m_dw.MachineCode == DeviceFactory.MachineCode3004) )
                            {
                                fPlay = new frmPlay((VALDATO.Class.DvrWork3016)m_dw, (short)this.cboDisplayMode3.SelectedIndex);
                                UpdNowDivisionSet();
                                // OK starts playback through QueryPlay. Any other result restarts
                                // live view on whichever display is visible (dm1 takes precedence)
                                // and re-enables the button. The dialog field is set to null in
                                // both cases.
                                if (fPlay.ShowDialog(this) == DialogResult.OK)
                                {
                                    QueryPlay();
                                    statusBar1.Panels[0].Text = "Playing...";
                                }
                                else
                                {
                                    if (dm1.Visible)
                                        dm1.AllRun();
                                    else if (dm2.Visible)
                                        dm2.AllRun();
                                    e.Button.Enabled = true;
                                    statusBar1.Panels[0].Text = "Cancel playing.";
                                }
                                fPlay = null;
                            }
                            else
                            {
                                fPlay3024 = new frmPlay3024(m_dw, (short)this.cboDisplayMode3.SelectedIndex);
                                UpdNowDivisionSet();
                                // Same flow as the frmPlay branch, using the form for the
                                // remaining machine codes.
                                if (fPlay3024.ShowDialog(this) == DialogResult.OK)
                                {
                                    QueryPlay();
                                    statusBar1.Panels[0].Text = "Playing...";
                                }
                                else
                                {
                                    if (dm1.Visible)
                                        dm1.AllRun();
                                    else if (dm2.Visible)
                                        dm2.AllRun();
                                    e.Button.Enabled = true;
                                    statusBar1.Panels[0].Text = "Cancel playing.";
                                }
                                fPlay3024 = null;
                            }
                        }
                        else if (e.Button.ImageIndex == 1)
                        {
                             // DoPause(false) resumes a paused playback; on failure the button is
                             // enabled again for another try.
                             if (!m_dw.DoPause(false))
                            {
                                // When resuming fails, the method shows an error and re-enables
                                // the button, and the break skips QueryPlay.
                                System.Windows.Forms.MessageBox.Show(MsgtbmainResumePlay, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                e.Button.Enabled = true;
                                break;
                            }
                            // QueryPlay runs only after the device has confirmed the resume.
                            QueryPlay();
                            statusBar1.Panels[0].Text = "Playing...";
                        }
                        break;
                    // Pause needs both a device node with channel children and a device. Each test
                    // leaves the switch without changing the button.
                    case "Pause":
                        // With no device node or no channel nodes there is nothing to pause.
                        if (tvStorage.Nodes.Count == 0
                            || tvStorage.Nodes[0].Nodes.Count == 0)
                        {
                            break;
                        }
                        if (m_dw == null)
                            break;
                        // Auto scanning ends and the visible display pauses before the device is
                        // asked to pause. If DoPause(true) then fails, the display stays paused
                        // while the error is shown and the button is re-enabled.
                        EndAutoScanChannels();

                        //画面暂停播放
                        if (dm1.Visible)
                        {
                            dm1.AllPause();
                        }
                        else if (dm2.Visible)
                            dm2.AllPause();

                        if (!m_dw.DoPause(true))
                        {
                            System.Windows.Forms.MessageBox.Show(MsgtbmainPause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Button.Enabled = true;
                            break;
                        }
                        // QueryPause and SetDvrWorkUI run only after the device confirms the
                        // pause.
                        QueryPause();
                        SetDvrWorkUI();
                        statusBar1.Panels[0].Text = "Pause.";
                        break;
                    // Stop ignores the bool that DoStop returns. It then switches back to live
                    // view using the DevicePacket on the root node, so tvStorage.Nodes[0] must
                    // exist here or an exception reaches the catch block.
                    case "Stop":
                        if (m_dw == null)
                            break;
                        if (dm1.Visible)
                        {
                            dm1.AllPause();
                        }
                        else if (dm2.Visible)
                            dm2.AllPause();
                        m_dw.DoStop();
                        UpdNowDivisionSet();
                        QueryLive((DevicePacket)tvStorage.Nodes[0].Tag);
                        statusBar1.Panels[0].Text = "Stop playing.";
                        break;

#region REWARD/FORWARD
                    // Rewind needs a device. ImageIndex 5 means normal reverse playback and any
                    // other index means reverse stepping. SetDvrWorkUI runs after either one.
                    case "Reward":
                        if (m_dw == null)
                            break;
                        if (e.Button.ImageIndex == 5)
                        {
                            //正常倒放
                            if (m_dw.DoReward())
                            {
                                // dm1.Channels is 1-based, and the loop runs from 1 to Count
                                // inclusive. Tree child nodes are 0-based, which is why every
                                // lookup uses RealChannelID - 1. For example, a pane showing real
                                // channel 5 reads child node 4. Panes with RealChannelID 0 are
                                // skipped, because they have no matching node.
                                if (this.tvStorage.Nodes[0].Nodes.Count != 0)
                                {
                                    if (dm1.Visible)
                                    {
                                        for (int i = 1; i <= dm1.Channels.Count; i++)
                                        {
                                            if (dm1.Channels[i].RealChannelID != 0)
                                            {
                                                // Only channels whose tree node shows image index 11 (19
                                                // with PTZ) get the new reverse stream.
                                                if (this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 11 || this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 19)
                                                {
                                                    // The display's MonitorPlayRate is copied to the
                                                    // device before each URL is requested. The false
                                                    // argument asks GetForwardImageString for reverse.
                                                    // SequencePlayUri is overwritten for each matching
                                                    // pane, so after the loop it holds the last matching
                                                    // channel's URL.
                                                    this.m_dw.ImgPlayRate = this.dm1.MonitorPlayRate;
                                                    this.dm1.Channels[i].Uri = new Uri(this.m_dw.GetForwardImageString(dm1.Channels[i].RealChannelID - 1, false));
                                                    this.dm1.SequencePlayUri = new Uri(this.m_dw.GetForwardImageString(dm1.Channels[i].RealChannelID - 1, false));
                                                    // DoEvents lets the UI process messages between
                                                    // channel switches.
                                                    System.Windows.Forms.Application.DoEvents();
                                                }
                                            }
                                        }
                                    }
                                    // dm2 is handled as a single pane through Channels[1] only,
                                    // using the same image-index test and rate copy as dm1.
                                    if (dm2.Visible)
                                    {
                                        if (this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 11 || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 19)
                                        {
                                            this.m_dw.ImgPlayRate = this.dm2.MonitorPlayRate;
                                            this.dm2.Channels[1].Uri = new Uri(this.m_dw.GetForwardImageString(dm2.Channels[1].RealChannelID - 1, false));
                                            this.dm2.SequencePlayUri = new Uri(this.m_dw.GetForwardImageString(dm2.Channels[1].RealChannelID - 1, false));
                                            System.Windows.Forms.Application.DoEvents();
                                        }
                                    }
                                }
                                // The status text is set only when DoReward succeeds. A failed
                                // DoReward leaves the status as it was and falls through to
                                // SetDvrWorkUI.
                                statusBar1.Panels[0].Text = "Rewind...";
                            }
                        }
                        else
                        {
                            //快退步进
                            m_dw.DoPause(true);
                            // Stepping first pauses the device (its result is not checked) and
                            // runs QueryPause. It then fetches one still frame per matching
                            // channel from GetStepImageString with false for backward.
                            QueryPause();
                            if (this.tvStorage.Nodes[0].Nodes.Count != 0)
                            {
                                if (dm1.Visible)
                                {
                                    // With SupportMultiPlay, each matching pane fetches its own
                                    // frame. Otherwise only the channel in pane 1 is stepped
                                    // through DisplayImageOnce, with no image-index check. The
                                    // else branch runs whenever multi-play is off, because
                                    // dm1.Visible is already known to be true here.
                                    if (this.dm1.SupportMultiPlay)
                                    {
                                        for (int i = 1; i <= this.dm1.Channels.Count; i++)
                                        {
                                            if (this.dm1.Channels[i].RealChannelID != 0)
                                            {
                                                // Stepping applies only to channels whose tree node
                                                // shows image index 13 (21 with PTZ).
                                                if (this.tvStorage.Nodes[0].Nodes[this.dm1.Channels[i].RealChannelID - 1].ImageIndex == 13 || this.tvStorage.Nodes[0].Nodes[this.dm1.Channels[i].RealChannelID - 1].ImageIndex == 21)
                                                {
                                                    this.dm1.Channels[i].GetImageOnce(this.m_dw.GetStepImageString(dm1.Channels[i].RealChannelID - 1, false));
                                                    System.Windows.Forms.Application.DoEvents();
                                                }
                                            }
                                        }
                                    }
                                    else if (this.dm1.Visible)
                                    {
                                        this.dm1.DisplayImageOnce(this.m_dw.GetStepImageString(dm1.Channels[1].RealChannelID - 1, false));
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }

                                // For dm2, the image index is checked first. Then SupportMultiPlay
                                // decides between loading the frame into pane 1 and drawing it on
                                // the whole display.
                                if (dm2.Visible)
                                {
                                    if (this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 13 || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 21)
                                    {
                                        if (this.dm2.SupportMultiPlay)
                                        {
                                            this.dm2.Channels[1].GetImageOnce(this.m_dw.GetStepImageString(dm2.Channels[1].RealChannelID - 1, false));
                                        }
                                        else
                                        {
                                            this.dm2.DisplayImageOnce(this.m_dw.GetStepImageString(dm2.Channels[1].RealChannelID - 1, false));
                                        }
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }
                            }
                            // Unlike normal rewind, the stepping status text is set whether or not
                            // any frame was fetched.
                            statusBar1.Panels[0].Text = "Rewind stepping.";
                        }
                        SetDvrWorkUI();
                        break;
                    // Forward needs a device and follows the Reward case. ImageIndex 6 means
                    // normal fast forward through DoForward, and any other index means stepping.
                    // Both branches pass true to the URL builders to ask for forward.
                    case "Forward":
                        if (m_dw == null)
                            break;
                        if (e.Button.ImageIndex == 6)
                        {
                            //正常快进
                            if (m_dw.DoForward())
                            {
                                // The node-count guard, the 1-based pane loop and the
                                // RealChannelID - 1 lookup work as in the rewind branch.
                                if (this.tvStorage.Nodes[0].Nodes.Count != 0)
                                {
                                    if (dm1.Visible)
                                    {
                                        for (int i = 1; i <= dm1.Channels.Count; i++)
                                        {
                                            if (dm1.Channels[i].RealChannelID != 0)
                                            {
                                                // As in reverse playback, image index 11 (19) marks the
                                                // channels that get the new stream; the true
                                                // argument asks for forward instead of reverse.
                                                if (this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 11 || this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 19)
                                                {
                                                    // The play rate is copied before each forward URL is
                                                    // built. SequencePlayUri ends up with the URL of the
                                                    // last matching pane.
                                                    this.m_dw.ImgPlayRate = this.dm1.MonitorPlayRate;
                                                    dm1.Channels[i].Uri = new Uri(this.m_dw.GetForwardImageString(dm1.Channels[i].RealChannelID - 1, true));
                                                    this.dm1.SequencePlayUri = new Uri(this.m_dw.GetForwardImageString(dm1.Channels[i].RealChannelID - 1, true));
                                                    System.Windows.Forms.Application.DoEvents();
                                                }
                                            }
                                        }
                                    }
                                    // dm2 gets the forward stream only for its first pane, under
                                    // the same 11/19 image-index test.
                                    if (dm2.Visible)
                                    {
                                        if (this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 11 || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 19)
                                        {
                                            this.m_dw.ImgPlayRate = this.dm2.MonitorPlayRate;
                                            dm2.Channels[1].Uri = new Uri(this.m_dw.GetForwardImageString(dm2.Channels[1].RealChannelID - 1, true));
                                            this.dm2.SequencePlayUri = new Uri(this.m_dw.GetForwardImageString(dm2.Channels[1].RealChannelID - 1, true));
                                            System.Windows.Forms.Application.DoEvents();
                                        }
                                    }
                                }
                                // The status text is set only after DoForward succeeds.
                                statusBar1.Panels[0].Text = "Forward...";
                            }

                        }
                        else
                        {
                            //快进步进
                            if (m_dw == null)
                            {
                                break;
                            }
                            // The device is paused and QueryPause runs before any frame is
                            // fetched, so stepping always leaves playback paused.
                            m_dw.DoPause(true);
                            QueryPause();
                            if (this.tvStorage.Nodes[0].Nodes.Count != 0)
                            {
                                if (dm1.Visible)
                                {
                                    // Multi-play fetches one frame per matching pane. Without it,
                                    // pane 1's channel is drawn through DisplayImageOnce with no
                                    // image-index check, as in rewind stepping.
                                    if (dm1.SupportMultiPlay)
                                    {
                                        for (int i = 1; i <= dm1.Channels.Count; i++)
                                        {
                                            if (dm1.Channels[i].RealChannelID != 0)
                                            {
                                                // Forward stepping also accepts image index 14 (22),
                                                // while rewind stepping accepts only 13 (21).
                                                if (this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 13
                                                    || this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 14
                                                    || this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 21
                                                    || this.tvStorage.Nodes[0].Nodes[dm1.Channels[i].RealChannelID - 1].ImageIndex == 22)
                                                {
                                                    dm1.Channels[i].GetImageOnce(this.m_dw.GetStepImageString(dm1.Channels[i].RealChannelID - 1, true));
                                                    System.Windows.Forms.Application.DoEvents();
                                                }
                                            }
                                        }
                                    }
                                    else if (dm1.Visible)
                                    {
                                        this.dm1.DisplayImageOnce(this.m_dw.GetStepImageString(dm1.Channels[1].RealChannelID - 1, true));
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }
                                // dm2 accepts the same four image indexes as dm1 before stepping
                                // its single pane.
                                if (dm2.Visible)
                                {
                                    if (this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 13
                                        || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 14
                                        || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 21
                                        || this.tvStorage.Nodes[0].Nodes[dm2.Channels[1].RealChannelID - 1].ImageIndex == 22)
                                    {
                                        if (this.dm2.SupportMultiPlay)
                                        {
                                            this.dm2.Channels[1].GetImageOnce(this.m_dw.GetStepImageString(dm2.Channels[1].RealChannelID - 1, true));
                                        }
                                        else
                                        {
                                            this.dm2.DisplayImageOnce(this.m_dw.GetStepImageString(dm2.Channels[1].RealChannelID - 1, true));
                                        }
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }
                            }
                            statusBar1.Panels[0].Text = "Forward stepping.";
                        }
                        // SetDvrWorkUI runs after both the normal and stepping branches, including
                        // when DoForward fails.
                        SetDvrWorkUI();
                        break;
#endregion                    
                    // Backup needs a device. Auto scanning ends and every visible display stops
                    // its streams before the backup dialog opens.
                    case "Backup":
                        if (m_dw == null)
                            break;
                        EndAutoScanChannels();
                        if (dm1.Visible)
                        {
                            dm1.AllStop();
                        }
                        if (dm2.Visible)
                        {
                            dm2.AllStop();
                        }
                        
                        // The titles are copied into an array sized by NumberOfChannels.
                        // ChannelTitles must hold at least that many entries, or the indexer fails
                        // and the catch block takes over.
                        string[] strChannelTitle = new string[m_dw.NumberOfChannels];
                        for (int i = 0; i < m_dw.NumberOfChannels; i++)
                        {
                            strChannelTitle[i] = m_dw.ChannelTitles[i];
                        }
                        // frmBackup receives the device, the selected display mode as a short, the
                        // form's web proxy and the copied titles.
                        fBackup = new frmBackup(m_dw, (short)cboDisplayMode3.SelectedIndex, this.m_WebProxy, strChannelTitle);

                        e.Button.Enabled = true;
                        UpdNowDivisionSet();
                        fBackup.ShowDialog(this);
                        // After the modal dialog closes, the UI thread sleeps one second before
                        // QueryLive restarts live view from the root node's DevicePacket.
                        System.Threading.Thread.Sleep(1000);
                        QueryLive((DevicePacket)tvStorage.Nodes[0].Tag);
                        e.Button.Enabled = true;
                        // "Cancel backup." is shown however the dialog was closed. The field is
                        // cleared and auto scanning restarts, reversing the stop made before the
                        // dialog.
                        statusBar1.Panels[0].Text = "Cancel backup.";
                        fBackup = null;
                        StartAutoScanChannels();
                        break;
                    case "Help":
                        // Opens the help file named by helpfile with an empty keyword, then
                        // re-enables the button.
                        System.Windows.Forms.Help.ShowHelp(this, helpfile, "");
                        e.Button.Enabled = true;
                        break;
                }
                // break leaves only the switch, so every case that does not throw reaches this
                // reset of the cursor.
                this.Cursor = Cursors.Default;
            }
            catch (System.Exception ex)
            {
                // Any exception from any case restores the default cursor and re-enables the
                // clicked button so the action can be tried again. Display or device state changed
                // before the exception is left as it is, and the message is shown in an error box.
                this.Cursor = Cursors.Default;
                e.Button.Enabled = true;
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }//End Main TabBar Event
    }

}
