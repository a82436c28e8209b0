/*
 * Polls a device's channel states and mirrors them into the tvStorage tree and the dm1 video
 * panels, and keeps m_dw's work, record, alarm and disk-full states in step with DivisionMonitor
 * events. A manual refresh starts a one-shot thread that hands a callback to
 * m_dw.GetChannelsState. The auto-scan thread loops: it sleeps numWDInterval seconds, polls
 * synchronously, then runs one Refresh*UI method on the UI thread, chosen by m_dw.WorkState. The
 * event handlers share m_dw, take a lock on typeof(IDvrWorkOrg), and queue UI work with
 * BeginInvoke. Each scan thread is interrupted and joined before a new one is started.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Reflection;
using lordaTor;
using VALDATO;
using VALDATO.Class;

namespace VALDATO
{
    public partial class frmMain : Form
    {
        #region Manu Scan Channels Action

        /// <summary>
        /// Resets the division layout with UpdNowDivisionSet before the scan starts. The status
        /// text is set as soon as the thread starts, so it shows before any result arrives.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            UpdNowDivisionSet();
            this.StartManuScanChannels();
            this.statusBar1.Panels[1].Text = "Refresh working device ...!";
        }

        /// <summary>
        /// Keeps at most one manual scan thread. A running one is interrupted and then joined, so
        /// the UI thread blocks until it has left. Interrupt only takes effect when that thread
        /// sleeps, waits or joins; otherwise it runs to its natural end first.
        /// </summary>
        private void StartManuScanChannels()
        {
            // The wait cursor is set here on the UI thread. Only the no-device branch of
            // ManuScanChannelsThread puts the default cursor back.
            this.tvStorage.Cursor = Cursors.WaitCursor;

            if (tManuScanChannels != null)
            {
                if (tManuScanChannels.IsAlive)
                {
                    // Interrupt raises ThreadInterruptedException inside the old thread.
                    // ManuScanChannelsThread catches it, so the old thread ends quietly before
                    // Join returns.
                    tManuScanChannels.Interrupt();
                    tManuScanChannels.Join();
                }
            }

            tManuScanChannels = new Thread(new ThreadStart(ManuScanChannelsThread));
            // A background thread does not keep the process alive when the form closes.
            tManuScanChannels.IsBackground = true;
            tManuScanChannels.Name = "ManuScanChannelsThread";
            tManuScanChannels.Priority = ThreadPriority.Highest;
            tManuScanChannels.Start();
        }

        /// <summary>
        /// Scans only when the tree has a root node. With a device, the result is not returned
        /// here: it goes to the onGetChannelsState callback. Without a device, the cursor goes back
        /// to default. With an empty tree, nothing is done and the cursor is left as it is.
        /// </summary>
        private void ManuScanChannelsThread()
        {
            try
            {
                if (tvStorage.Nodes.Count > 0)
                {
                    if (m_dw != null)
                    {
                        m_dw.GetChannelsState(new DVRWorkCallBack(onGetChannelsState));
                    }
                    else
                    {
                        this.tvStorage.Cursor = Cursors.Default;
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

        #endregion

        #region Auto Scan Channels Action

        /// <summary>
        /// Calls EndAutoScanChannels first, so a second start replaces the running poller rather
        /// than adding one. Its priority is lower than the manual scan's Highest.
        /// </summary>
        private void StartAutoScanChannels()
        {
            this.EndAutoScanChannels();

            tAutoScanChannels = new Thread(new ThreadStart(AutoScanChannelsThread));
            tAutoScanChannels.IsBackground = true;
            tAutoScanChannels.Name = "AutoScanChannelsThread";
            tAutoScanChannels.Priority = ThreadPriority.AboveNormal;
            tAutoScanChannels.Start();
        }

        /// <summary>
        /// Does nothing when no thread was created or it has already ended. Otherwise the interrupt
        /// wakes AutoScanChannelsThread from its Thread.Sleep, its ThreadInterruptedException
        /// handler ends the loop, and Join waits for that exit.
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
        /// The loop has no exit condition of its own. It ends on an interrupt, on any exception
        /// (both are caught and discarded), or on the return taken when the device asks for a
        /// login. After that, polling stays stopped until StartAutoScanChannels is called again.
        /// </summary>
        private void AutoScanChannelsThread()
        {
            try
            {
                string sResponseString;
                while (true)
                {
                    // Each cycle sleeps before it polls, so the first poll comes one interval
                    // after the start. numWDInterval holds seconds as a decimal: 5 gives 5000 ms,
                    // 0.5 gives 500 ms, and 0 gives Sleep(0), which only yields.
                    Thread.Sleep((int)(numWDInterval.Value * 1000));

                    bool bResult;
                    // pp is used only to parse the response in the failure branch below.
                    ParaParser pp = new ParaParser();
                    if (m_dw != null)
                    {
                        if (tvStorage.Nodes.Count > 0)
                        {
                            // No poll is made while fPlay or fPlay3024 is open, while there is no
                            // device, or while the tree is empty. The loop just sleeps again and
                            // rechecks these on the next cycle.
                            if (fPlay == null)
                            {
                                if (fPlay3024 == null)
                                {
                                    // Once the root has channel children, every result goes to a
                                    // Refresh method, including a failed one; the refresh methods
                                    // then clear the children. With no children yet, only a
                                    // success refreshes, and a failure is examined for a login
                                    // request or reported as a timeout.
                                    if (tvStorage.Nodes[0].Nodes.Count > 0)
                                    {
                                        bResult = m_dw.GetChannelsState(out sResponseString);
                                        UpdateChannelsInvoker vdDelegate = null;
                                        Object[] objArgs = { bResult };
                                        // The state is mapped to a handler: Play goes to
                                        // RefreshPlayUI, DVRPlay to RefreshDVRPlayUI, and Pause to
                                        // RefreshPauseUI. Live, None and any other state go to
                                        // RefreshLiveUI.
                                        if (m_dw.WorkState == DvrWorkStatus.Play)
                                        {
                                            vdDelegate = new UpdateChannelsInvoker(RefreshPlayUI);
                                        }
                                        else if (m_dw.WorkState == DvrWorkStatus.DVRPlay)
                                        {
                                            vdDelegate = new UpdateChannelsInvoker(RefreshDVRPlayUI);
                                        }
                                        else if (m_dw.WorkState == DvrWorkStatus.Pause)
                                        {
                                            vdDelegate = new UpdateChannelsInvoker(RefreshPauseUI);
                                        }
                                        else
                                        {
                                            vdDelegate = new UpdateChannelsInvoker(RefreshLiveUI);
                                        }
                                        // Invoke is synchronous, so this thread waits for the UI
                                        // refresh to finish before it sleeps again, and refreshes
                                        // never stack up.
                                        this.Invoke(vdDelegate, objArgs);
                                    }
                                    else
                                    {
                                        // The root's Tag must be a DevicePacket. If it is not, the
                                        // cast throws, the outer catch takes the exception, and
                                        // the polling thread ends.
                                        DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                                        bResult = m_dw.GetChannelsState(out sResponseString);
                                        if (bResult)
                                        {
                                            UpdateChannelsInvoker vdDelegate;
                                            Object[] objArgs = { bResult };
                                            // This branch has no DVRPlay case, so a DVRPlay state
                                            // falls through to RefreshLiveUI when the tree is
                                            // still empty.
                                            if (m_dw.WorkState == DvrWorkStatus.Play)
                                            {
                                                vdDelegate = new UpdateChannelsInvoker(RefreshPlayUI);
                                            }
                                            else if (m_dw.WorkState == DvrWorkStatus.Pause)
                                            {
                                                vdDelegate = new UpdateChannelsInvoker(RefreshPauseUI);
                                            }
                                            else
                                            {
                                                vdDelegate = new UpdateChannelsInvoker(RefreshLiveUI);
                                            }
                                            this.Invoke(vdDelegate, objArgs);
                                        }
                                        else
                                        {
                                            // The failed response text is parsed with the "\n="
                                            // argument. When the parser reports HasUA, the login
                                            // form is queued without waiting, and the method
                                            // returns. That ends this polling thread.
                                            pp.Parse(sResponseString, "\n=");
                                            if (pp.HasUA)
                                            {
                                                Object[] objArgs = { true };
                                                CallLoginUIInvoker d = new CallLoginUIInvoker(this.CallLoginForm);
                                                this.BeginInvoke(d, objArgs);
                                                return;
                                            }

                                            // Any other failure sends the device address as a
                                            // string to UpdateTimedOutUI. That call waits for the
                                            // UI, and the loop then carries on with the next
                                            // cycle.
                                            Object[] objArgs2 = { dp.DeviceIPAddress.ToString() };
                                            UpdateTimedOutUIInvoker d2 = new UpdateTimedOutUIInvoker(this.UpdateTimedOutUI);
                                            this.Invoke(d2, objArgs2);
                                        }
                                    }
                                }
                            }
                        }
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
        /// Runs on the UI thread through Invoke. It repeats the thread's guards because a play
        /// window may have opened between the poll and this call. On success it builds the channel
        /// nodes on the first pass and updates them on later passes. On failure it clears the nodes
        /// so that the next success rebuilds them.
        /// </summary>
        private void RefreshLiveUI(bool bSuccess)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0 || fPlay != null || fPlay3024 != null)
                {
                    return;
                }

                if (bSuccess)
                {
                    // Passing false counts only the root's direct children. A count of zero marks
                    // the build pass, and redrawing is suspended with BeginUpdate while nodes are
                    // added.
                    int iNumOfNodes = tvStorage.Nodes[0].GetNodeCount(false);
                    if (iNumOfNodes == 0)
                    {
                        this.tvStorage.BeginUpdate();
                    }

                    int iChannelId;
                    TreeNode node;
                    // An empty DvrDns selects the IP address as the host. With NetPort 8000 and
                    // DeviceTitle "Gate", the root text reads "<host>:8000 (Gate)".
                    if (m_dw.DvrDns == "")
                    {
                        tvStorage.Nodes[0].Text = m_dw.IPAddress + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    else
                    {
                        tvStorage.Nodes[0].Text = m_dw.DvrDns + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    // On the build pass, each channel gets a new node titled from ChannelTitles
                    // and tagged with a Uri built from GetImageString. new Uri throws if that
                    // string is not a valid absolute URI, and the outer catch then stops the
                    // refresh partway. Later passes take the node at the same index, which assumes
                    // the children still match the channel order one to one.
                    for (iChannelId = 0; iChannelId < m_dw.NumberOfChannels; iChannelId++)
                    {
                        node = null;
                        if (iNumOfNodes == 0)
                        {
                            node = new TreeNode();
                            node.Text = m_dw.ChannelTitles[iChannelId];
                            node.Tag = new Uri(m_dw.GetImageString(iChannelId));
                            node.ForeColor = Color.Black;
                            node.ImageIndex = 3;
                            node.SelectedImageIndex = 3;
                            tvStorage.Nodes[0].Nodes.Add(node);
                        }
                        else
                        {
                            node = tvStorage.Nodes[0].Nodes[iChannelId];
                        }

                        // Icons in live state are 17 for a running PTZ channel, 1 for other
                        // running channels, 18 for a stopped PTZ channel and 3 for other stopped
                        // channels. Each is written only when it differs from the current one, so
                        // unchanged nodes are left alone.
                        if (m_dw.ChannelsState[iChannelId])
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 17)
                                {
                                    node.ImageIndex = 17;
                                    node.SelectedImageIndex = 17;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 1)
                                {
                                    node.ImageIndex = 1;
                                    node.SelectedImageIndex = 1;
                                }
                            }

                            // Panels are driven while dm1 is visible, and also while the form
                            // itself is hidden. The play-state refreshes drop the hidden-form
                            // case.
                            if (dm1.Visible || !this.Visible)
                            {
                                // The device's machine code and multi-play support are copied to
                                // dm1 before any panel runs. Multi-play is used only when the
                                // device supports it and cmbMode has its first entry selected.
                                dm1.TargetMachineCode = m_dw.MachineCode;
                                dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
                                if (m_dw.SupportMultiPlay)
                                {
                                    dm1.UseMultiPlay = (cmbMode.SelectedIndex == 0);
                                }
                                else
                                {
                                    dm1.UseMultiPlay = false;
                                }

                                // dm1.Channels is indexed from 1 up to and including Count.
                                // RealChannelID is one-based, so tree channel 0 matches
                                // RealChannelID 1, and every panel showing that channel is run.
                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        dm1.Channels[i].Run();
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 18)
                                {
                                    node.ImageIndex = 18;
                                    node.SelectedImageIndex = 18;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 3)
                                {
                                    node.ImageIndex = 3;
                                    node.SelectedImageIndex = 3;
                                }
                            }

                            if (dm1.Visible || !this.Visible)
                            {
                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        // Panels of a stopped channel are paused, except on
                                        // devices whose machine code is MachineCode3024 or
                                        // MachineCode3014, where they keep their current state.
                                        if (m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3024 && m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3014)
                                        {
                                            dm1.Channels[i].Pause();
                                        }
                                    }
                                }
                            }
                        }

                        // This block sits inside the channel loop, so on the build pass it runs
                        // after every channel. It sets the root icons to 8 and 9, expands the root
                        // and calls EndUpdate each time.
                        if (iNumOfNodes == 0)
                        {
                            tvStorage.Nodes[0].ImageIndex = 8;
                            tvStorage.Nodes[0].SelectedImageIndex = 9;
                            tvStorage.Nodes[0].Expand();
                            this.tvStorage.EndUpdate();
                        }
                    }

                    this.statusBar1.Panels[1].Text = "Auto refresh working device (live state) ...!";
                }
                else
                {
                    // On failure all channel nodes are removed, so the next success counts zero
                    // children and rebuilds them. The root gets icons 6 and 7, the division layout
                    // is reset and every dm1 panel is paused. The inner catch keeps a failure here
                    // from skipping the rest of the outer handler.
                    try
                    {
                        tvStorage.Nodes[0].Nodes.Clear();
                        tvStorage.Nodes[0].ImageIndex = 6;
                        tvStorage.Nodes[0].SelectedImageIndex = 7;

                        UpdNowDivisionSet();
                        dm1.AllPause();
                        this.statusBar1.Panels[1].Text = "Connection timed out ...!";
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the same build-then-update scheme as RefreshLiveUI, with some differences. It
        /// uses the icon set 19/11 for running channels and 20/12 for stopped ones, and new nodes
        /// start at 12. It has no fPlay or fPlay3024 guard, and it drives panels only while dm1 is
        /// visible.
        /// </summary>
        private void RefreshDVRPlayUI(bool bSuccess)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }

                if (bSuccess)
                {
                    // A count of zero direct children marks the first build, which is wrapped in
                    // BeginUpdate.
                    int iNumOfNodes = tvStorage.Nodes[0].GetNodeCount(false);
                    if (iNumOfNodes == 0)
                    {
                        this.tvStorage.BeginUpdate();
                    }

                    int iChannelId;
                    TreeNode node;
                    if (m_dw.DvrDns == "")
                    {
                        tvStorage.Nodes[0].Text = m_dw.IPAddress + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    else
                    {
                        tvStorage.Nodes[0].Text = m_dw.DvrDns + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    for (iChannelId = 0; iChannelId < m_dw.NumberOfChannels; iChannelId++)
                    {
                        node = null;
                        if (iNumOfNodes == 0)
                        {
                            node = new TreeNode();
                            node.Text = m_dw.ChannelTitles[iChannelId];
                            // new Uri throws on a string that is not an absolute URI, and the
                            // outer catch then ends the refresh at this channel.
                            node.Tag = new Uri(m_dw.GetImageString(iChannelId));
                            node.ForeColor = Color.Black;
                            node.ImageIndex = 12;
                            node.SelectedImageIndex = 12;
                            tvStorage.Nodes[0].Nodes.Add(node);
                        }
                        else
                        {
                            // Later passes reuse the node at the channel's index, so the children
                            // must stay in channel order.
                            node = tvStorage.Nodes[0].Nodes[iChannelId];
                        }

                        if (m_dw.ChannelsState[iChannelId])
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 19)
                                {
                                    node.ImageIndex = 19;
                                    node.SelectedImageIndex = 19;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 11)
                                {
                                    node.ImageIndex = 11;
                                    node.SelectedImageIndex = 11;
                                }
                            }

                            // Unlike the live refresh, panels are not driven while the form is
                            // hidden.
                            if (dm1.Visible)
                            {
                                dm1.TargetMachineCode = m_dw.MachineCode;
                                dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
                                if (m_dw.SupportMultiPlay)
                                {
                                    dm1.UseMultiPlay = (cmbMode.SelectedIndex == 0);
                                }
                                else
                                {
                                    dm1.UseMultiPlay = false;
                                }

                                // Channel indices are zero-based, while dm1 panel indices and
                                // RealChannelID start at 1.
                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        dm1.Channels[i].Run();
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 20)
                                {
                                    node.ImageIndex = 20;
                                    node.SelectedImageIndex = 20;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 12)
                                {
                                    node.ImageIndex = 12;
                                    node.SelectedImageIndex = 12;
                                }
                            }

                            if (dm1.Visible)
                            {
                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        // Stopped channels keep their panels running on the
                                        // MachineCode3024 and MachineCode3014 devices.
                                        if (m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3024 && m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3014)
                                        {
                                            dm1.Channels[i].Pause();
                                        }
                                    }
                                }
                            }
                        }

                        if (iNumOfNodes == 0)
                        {
                            tvStorage.Nodes[0].ImageIndex = 8;
                            tvStorage.Nodes[0].SelectedImageIndex = 9;
                            tvStorage.Nodes[0].Expand();
                            this.tvStorage.EndUpdate();
                        }
                    }

                    this.statusBar1.Panels[1].Text = "Auto refresh working device (local play state) ...!";
                }
                else
                {
                    // The children are cleared so that the next successful poll rebuilds them from
                    // scratch.
                    try
                    {
                        tvStorage.Nodes[0].Nodes.Clear();
                        tvStorage.Nodes[0].ImageIndex = 6;
                        tvStorage.Nodes[0].SelectedImageIndex = 7;

                        UpdNowDivisionSet();
                        dm1.AllPause();
                        this.statusBar1.Panels[1].Text = "Connection timed out ...!";
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches RefreshDVRPlayUI step for step, including the icon numbers and the dm1.Visible
        /// condition. The only difference is the status text it writes.
        /// </summary>
        private void RefreshPlayUI(bool bSuccess)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }

                if (bSuccess)
                {
                    // Zero direct children means the nodes are built on this pass rather than
                    // updated.
                    int iNumOfNodes = tvStorage.Nodes[0].GetNodeCount(false);
                    if (iNumOfNodes == 0)
                    {
                        this.tvStorage.BeginUpdate();
                    }

                    int iChannelId;
                    TreeNode node;
                    if (m_dw.DvrDns == "")
                    {
                        tvStorage.Nodes[0].Text = m_dw.IPAddress + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    else
                    {
                        tvStorage.Nodes[0].Text = m_dw.DvrDns + ":" + m_dw.NetPort.ToString() + " (" + m_dw.DeviceTitle + ")";
                    }
                    for (iChannelId = 0; iChannelId < m_dw.NumberOfChannels; iChannelId++)
                    {
                        node = null;
                        if (iNumOfNodes == 0)
                        {
                            node = new TreeNode();
                            node.Text = m_dw.ChannelTitles[iChannelId];
                            node.Tag = new Uri(m_dw.GetImageString(iChannelId));
                            node.ForeColor = Color.Black;
                            node.ImageIndex = 12;
                            node.SelectedImageIndex = 12;
                            tvStorage.Nodes[0].Nodes.Add(node);
                        }
                        else
                        {
                            // The node is looked up by position, so the tree's child order must
                            // match the channel ids.
                            node = tvStorage.Nodes[0].Nodes[iChannelId];
                        }

                        if (m_dw.ChannelsState[iChannelId])
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 19)
                                {
                                    node.ImageIndex = 19;
                                    node.SelectedImageIndex = 19;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 11)
                                {
                                    node.ImageIndex = 11;
                                    node.SelectedImageIndex = 11;
                                }
                            }

                            if (dm1.Visible)
                            {
                                dm1.TargetMachineCode = m_dw.MachineCode;
                                dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
                                if (m_dw.SupportMultiPlay)
                                {
                                    dm1.UseMultiPlay = (cmbMode.SelectedIndex == 0);
                                }
                                else
                                {
                                    dm1.UseMultiPlay = false;
                                }

                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        dm1.Channels[i].Run();
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (m_dw.PTZChannelsState[iChannelId])
                            {
                                if (node.ImageIndex != 20)
                                {
                                    node.ImageIndex = 20;
                                    node.SelectedImageIndex = 20;
                                }
                            }
                            else
                            {
                                if (node.ImageIndex != 12)
                                {
                                    node.ImageIndex = 12;
                                    node.SelectedImageIndex = 12;
                                }
                            }

                            // Panels are paused only while dm1 is visible, and never on the
                            // MachineCode3024 or MachineCode3014 devices.
                            if (dm1.Visible)
                            {
                                for (int i = 1; i <= dm1.Channels.Count; i++)
                                {
                                    if (dm1.Channels[i].RealChannelID == (iChannelId + 1))
                                    {
                                        if (m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3024 && m_dw.MachineCode != VALDATO.Class.DeviceFactory.MachineCode3014)
                                        {
                                            dm1.Channels[i].Pause();
                                        }
                                    }
                                }
                            }
                        }

                        if (iNumOfNodes == 0)
                        {
                            tvStorage.Nodes[0].ImageIndex = 8;
                            tvStorage.Nodes[0].SelectedImageIndex = 9;
                            tvStorage.Nodes[0].Expand();
                            this.tvStorage.EndUpdate();
                        }
                    }

                    this.statusBar1.Panels[1].Text = "Auto refresh working device (play state) ...!";
                }
                else
                {
                    // A failed poll empties the channel list, resets the division layout and
                    // pauses every panel.
                    try
                    {
                        tvStorage.Nodes[0].Nodes.Clear();
                        tvStorage.Nodes[0].ImageIndex = 6;
                        tvStorage.Nodes[0].SelectedImageIndex = 7;

                        UpdNowDivisionSet();
                        dm1.AllPause();
                        this.statusBar1.Panels[1].Text = "Connection timed out ...!";
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AutoScanChannelsThread picks this method when the device state is Pause. Its body is
        /// empty, so the tree, the panels and the status bar keep what they showed before.
        /// </summary>
        private void RefreshPauseUI(bool bSuccess)
        {
        }

        #endregion

        #region ConnectFail & WorkStateChanged & WorkStateRecChanged & WorkStateNotifyIconMotionAlarmChanged Action

        /// <summary>
        /// The response is upper-cased before the check, so a reply starting with "ua" or "Ua" also
        /// counts as a login request. The form opens only while bLoginFlag is false. BeginInvoke
        /// queues it without waiting, so the monitor raising the event is not blocked.
        /// </summary>
        private void dm1_ConnectFail(object sender, DivisionMonitor.ConnectFailEventArgs e)
        {
		    if(e.ResponseString.ToUpper().StartsWith("UA") && !this.bLoginFlag)
            {
				Object[] objArgs = {true};
				CallLoginUIInvoker d = new CallLoginUIInvoker(this.CallLoginForm);
                this.BeginInvoke( d, objArgs );
            }
		}

        /// <summary>
        /// Same test as for dm1: a response starting with UA, in any letter case, while no login is
        /// flagged queues the login form without waiting.
        /// </summary>
        private void dm2_ConnectFail(object sender, DivisionMonitor.ConnectFailEventArgs e)
        {
            if (e.ResponseString.ToUpper().StartsWith("UA") && !this.bLoginFlag)
            {
                Object[] objArgs = { true };
                CallLoginUIInvoker d = new CallLoginUIInvoker(this.CallLoginForm);
                this.BeginInvoke(d, objArgs);
            }
        }

        /// <summary>
        /// Copies the panel work state from dm1 into m_dw.WorkState and queues the matching query
        /// on the UI thread. The lock on typeof(IDvrWorkOrg) is the one every handler here uses, so
        /// these state updates never interleave.
        /// </summary>
        private void dm1_WorkStateChanged(object sender, DivisionMonitor.WorkStateChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                if (m_dw == null)
                {
                    return;
                }

                // && binds tighter than ||. For most devices events are therefore handled only
                // when the current state is neither Live nor None; the MachineCode3014 and
                // MachineCode3024 devices handle them in any state.
                if (m_dw.WorkState != DvrWorkStatus.Live && DvrWorkStatus.None != this.m_dw.WorkState || m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014 || m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    switch (e.NewWorkState)
                    {
                        // Each case acts only on a real change. It sets the new state before
                        // queuing its query, so a repeated event does not queue the query twice.
                        case ImgWorkStatus.DVRPlay:
                            if (m_dw.WorkState != DvrWorkStatus.DVRPlay)
                            {
                                m_dw.WorkState = DvrWorkStatus.DVRPlay;
                                MethodInvoker mi = new MethodInvoker(QueryDVRPlay);
                                this.BeginInvoke(mi);
                            }
                            break;
                        case ImgWorkStatus.Play:
                            if (m_dw.WorkState != DvrWorkStatus.Play)
                            {
                                m_dw.WorkState = DvrWorkStatus.Play;
                                MethodInvoker mi = new MethodInvoker(QueryPlay);
                                this.BeginInvoke(mi);
                            }
                            break;
                        case ImgWorkStatus.Pause:
                            if (m_dw.WorkState != DvrWorkStatus.Pause)
                            {
                                m_dw.WorkState = DvrWorkStatus.Pause;
                                MethodInvoker mi = new MethodInvoker(QueryPause);
                                this.BeginInvoke(mi);
                            }
                            break;
                        case ImgWorkStatus.Live:
                            // This case still requires the current state to be neither Live nor
                            // None. A Live event on a 3014 or 3024 device whose state is None is
                            // therefore ignored. The division layout is reset before QueryLive is
                            // queued.
                            if (m_dw.WorkState != DvrWorkStatus.Live && DvrWorkStatus.None != this.m_dw.WorkState)
                            {
                                this.UpdNowDivisionSet();
                                m_dw.WorkState = DvrWorkStatus.Live;
                                // tvStorage.Nodes[0] must exist and carry a DevicePacket. This
                                // handler has no catch, so a failure here goes back to the code
                                // that raised the event.
                                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                                Object[] objArgs = { dp };
                                QueryInvoker1 qpi1 = new QueryInvoker1(this.QueryLive);
                                this.BeginInvoke(qpi1, objArgs);
                            }
                            break;
                        case ImgWorkStatus.None:
                            // Moving to None also queues QueryLive with the root's DevicePacket.
                            if (DvrWorkStatus.None != this.m_dw.WorkState)
                            {
                                m_dw.WorkState = DvrWorkStatus.None;
                                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                                Object[] objArgs = { dp };
                                QueryInvoker1 qpi1 = new QueryInvoker1(this.QueryLive);
                                this.BeginInvoke(qpi1, objArgs);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Differs from the dm1 handler in three ways. Only MachineCode3014 bypasses the Live/None
        /// gate. There is no DVRPlay case, so that state falls to default and is ignored. The Live
        /// case does not reset the division layout.
        /// </summary>
        private void dm2_WorkStateChanged(object sender, DivisionMonitor.WorkStateChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                if (m_dw == null)
                {
                    return;
                }

                if (m_dw.WorkState != DvrWorkStatus.Live && DvrWorkStatus.None != this.m_dw.WorkState || m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014)
                {
                    switch (e.NewWorkState)
                    {
                        case ImgWorkStatus.Play:
                            if (m_dw.WorkState != DvrWorkStatus.Play)
                            {
                                m_dw.WorkState = DvrWorkStatus.Play;
                                MethodInvoker mi = new MethodInvoker(QueryPlay);
                                this.BeginInvoke(mi);
                            }
                            break;
                        case ImgWorkStatus.Pause:
                            if (m_dw.WorkState != DvrWorkStatus.Pause)
                            {
                                m_dw.WorkState = DvrWorkStatus.Pause;
                                MethodInvoker mi = new MethodInvoker(QueryPause);
                                this.BeginInvoke(mi);
                            }
                            break;
                        case ImgWorkStatus.Live:
                            if (m_dw.WorkState != DvrWorkStatus.Live && DvrWorkStatus.None != this.m_dw.WorkState)
                            {
                                m_dw.WorkState = DvrWorkStatus.Live;
                                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                                Object[] objArgs = { dp };
                                QueryInvoker1 qpi1 = new QueryInvoker1(this.QueryLive);
                                this.BeginInvoke(qpi1, objArgs);
                            }
                            break;
                        case ImgWorkStatus.None:
                            if (DvrWorkStatus.None != this.m_dw.WorkState)
                            {
                                m_dw.WorkState = DvrWorkStatus.None;
                                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                                Object[] objArgs = { dp };
                                QueryInvoker1 qpi1 = new QueryInvoker1(this.QueryLive);
                                this.BeginInvoke(qpi1, objArgs);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Every exception is caught, including one from BeginInvoke. The cast between the two
        /// enums keeps the numeric value, so the monitor's record states must share numbers with
        /// DvrRecordStatus.
        /// </summary>
        private void dm1_WorkStateRecChanged(object sender, DivisionMonitor.WorkStateRecChangedEventArgs e)
        {
            try
            {
                lock (typeof(IDvrWorkOrg))
                {
                    if (m_dw == null)
                    {
                        return;
                    }

                    // The record state is stored on every event, but UpdateRecUI is queued only when
                    // it actually changes.
                    m_dw.RecordState = (DvrRecordStatus)e.NewRecWorkState;

                    if (e.NewRecWorkState != e.OldRecWorkState)
                    {
                        this.BeginInvoke(new UpdateUIInvoker(this.UpdateRecUI), new object[] { "OK" });
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the dm1 handler: the record state is stored on every event, and UpdateRecUI is
        /// queued only when it changes, under the shared lock.
        /// </summary>
        private void dm2_WorkStateRecChanged(object sender, DivisionMonitor.WorkStateRecChangedEventArgs e)
        {
            try
            {
                lock (typeof(IDvrWorkOrg))
                {
                    if (m_dw == null)
                    {
                        return;
                    }

                    m_dw.RecordState = (DvrRecordStatus)e.NewRecWorkState;
                    if (e.NewRecWorkState != e.OldRecWorkState)
                    {
                        this.BeginInvoke(new UpdateUIInvoker(this.UpdateRecUI), new object[] { "OK" });
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Called back from the popup message. It hides the notification icon, maximises the form
        /// and shows it again. data must be a string, or the cast throws; the alarm handlers pass
        /// their alarm text.
        /// </summary>
        protected void MaxWindows(object data)
        {
            string sData = (string)data;
            this.notifyIcon1.Visible = false;
            this.WindowState = FormWindowState.Maximized;
            this.Visible = true;
        }

        /// <summary>
        /// Stores the motion alarm state under the shared lock on every event. A popup is queued
        /// only when the state has changed, the form is minimised, and the new state is Motioning.
        /// </summary>
        private void dm1_WorkStateNotifyIconMotionAlarmChanged(object sender, DivisionMonitor.WorkStateNotifyIconMotionAlarmChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                if (m_dw == null)
                {
                    return;
                }

                // The enum cast keeps the numeric value, so the monitor's values must line up with
                // DvrMotionAlarmStatus.
                m_dw.MotionAlarmState = (DvrMotionAlarmStatus)e.NewMotionAlarmWorkState;
                if (e.NewMotionAlarmWorkState != e.OldMotionAlarmWorkState)
                {
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        if (m_dw.MotionAlarmState == DvrMotionAlarmStatus.Motioning)
                        {
                            string s = Ui59;
							// These arguments go to AddMessage in order: the text, this form,
							// MaxWindows as the callback, and the argument passed back to MaxWindows.
							Object[] args = { s, this, new PIDelegate(this.MaxWindows),"Motion Alarm !!!"};
                            // AddMessage runs on the UI thread through BeginInvoke, so this
                            // handler returns without waiting for the popup.
                            CallAlarmMessageBoxInvoker d = new CallAlarmMessageBoxInvoker(popupMessageHandler.AddMessage);
                            this.BeginInvoke(d, args);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the motion alarm pattern. The state is stored each time, and a popup is queued
        /// only on a change into SensorAlarming while the form is minimised.
        /// </summary>
        private void dm1_WorkStateNotifyIconSensorAlarmChanged(object sender, DivisionMonitor.WorkStateNotifyIconSensorAlarmChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                if (m_dw == null)
                {
                    return;
                }

                // The cast relies on the monitor's sensor states sharing numeric values with
                // DvrSensorAlarmStatus.
                m_dw.SensorAlarmState = (DvrSensorAlarmStatus)e.NewSensorAlarmWorkState;
                if (e.NewSensorAlarmWorkState != e.OldSensorAlarmWorkState)
                {
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        if (m_dw.SensorAlarmState == DvrSensorAlarmStatus.SensorAlarming)
                        {
                            
                            string s = Ui61;
							// The arguments mirror the motion alarm's: the text, this form,
							// MaxWindows as the callback, and its argument.
							Object[] args = { s, this, new PIDelegate(this.MaxWindows),"Sensor Alarm !!!"};
                            CallAlarmMessageBoxInvoker d = new CallAlarmMessageBoxInvoker(popupMessageHandler.AddMessage);
                            this.BeginInvoke(d, args);
                        }
                    }
                }
            }
        }
        #endregion

        #region DiskFullChanged Action

        /// <summary>
        /// Stores the disk-full state on every event under the shared lock. UpdateDiskFullUI is
        /// queued with "OK" only when the state changes. Unlike the record handlers, this one has
        /// no catch.
        /// </summary>
        private void dm1_WorkStateDiskFullChanged(object sender, DivisionMonitor.WorkStateDiskFullChangedEventArgs e)
        {
            lock (typeof(IDvrWorkOrg))
            {
                if (m_dw == null)
                {
                    return;
                }

                // The cast keeps the numeric value, so the monitor's states must match
                // DvrDiskFullStatus by number.
                m_dw.DiskFullState = (DvrDiskFullStatus)e.NewDiskFullWorkState;
                if (e.NewDiskFullWorkState != e.OldDiskFullWorkState)
                {
                    Object[] objArgs = { "OK" };
                    UpdateUIInvoker upi = new UpdateUIInvoker(this.UpdateDiskFullUI);
                    this.BeginInvoke(upi, objArgs);
                }
            }
        }
		#endregion
    }
}
