/*
 * Drives a device query for the main form: it starts work on one device, asks it for info and
 * channel states, and rebuilds the storage tree from the replies. QueryLive resets the view, puts
 * a single root node in tvStorage whose Tag holds the DevicePacket, and calls DoGetInfo; onGetInfo
 * and onGetChannelsState then branch on short reply codes to chain the next request, show the
 * proxy or login dialog, mark a timeout, or retry. The Update*UI methods redraw the tree and
 * status controls from m_dw, and every callback reads the device through tvStorage.Nodes[0].Tag,
 * so that root node must exist before any reply arrives. The retry counter miLogcount is shared by
 * both callbacks and reset only when a live query starts.
 */
using VALDATO.Class;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using lordaTor;
namespace VALDATO
{
	/// <summary>
	/// Main Program.	
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Events

        /// <summary>
        /// Handle the popup menu event of this device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctxADevice_Popup(object sender,System.EventArgs e)
        {
            // The cast gives null when the menu was opened from anything other than a ListView;
            // the type check below uses the exact runtime type, so a class derived from Button
            // takes the ListView path.
            ListView list = ctxADevice.SourceControl as ListView;
            //button
            if (ctxADevice.SourceControl.GetType() == typeof(Button))
            {
                // Opened from a button (see btnFilter_MouseDown), the first two items are hidden
                // and their Enabled state is left untouched.
                ctxADevice.MenuItems[0].Visible = false;
                ctxADevice.MenuItems[1].Visible = false;
                return;
            }
            ctxADevice.MenuItems[0].Visible = true;
            ctxADevice.MenuItems[1].Visible = true;
            // A source that is neither a Button nor a ListView keeps the two items visible with
            // whatever Enabled state they had last.
            if (list == null) return;
            // The first two items act on the selected device, so they are enabled only while at
            // least one list row is selected.
            if (list.SelectedIndices.Count == 0)
            {
                ctxADevice.MenuItems[0].Enabled = false;
                ctxADevice.MenuItems[1].Enabled = false;
            }
            else
            {
                ctxADevice.MenuItems[0].Enabled = true;
                ctxADevice.MenuItems[1].Enabled = true;
            }

        }



        private void btnFilter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Showing the menu with btnFilter as the source makes ctxADevice_Popup see a Button
            // and hide the first two items; the point is 10 pixels right of and below the button's
            // top-left corner.
            ctxADevice.Show(btnFilter, new Point(10, 10));
        }



        #endregion

        #region Query Method

        /// <summary>
        /// Starts a live-mode query for a known device packet, or with a null packet just resets
        /// the view and restarts channel scanning. Any exception is caught and dropped, so the form
        /// keeps whatever state it had reached.
        /// </summary>
        private void QueryLive(DevicePacket dp)
        {
            #region Check

            
            if (m_dw == null)
            {
                return;
            }

            #endregion

            try
            {

                #region Init

                // Current work and the auto-scan are stopped before anything else, so no earlier
                // callback or scan runs against the view that is about to be rebuilt.
                AskStopWork();
                EndAutoScanChannels();

                if (tabWork.SelectedIndex != 0)
                {
                    tabWork.SelectedIndex = 0;
                }

                // Live mode always uses dm1; both panels are closed so that no stream from the
                // previous device stays open.
                dm1.Visible = true;
                dm2.Visible = false;
                dm1.AllClose();
                dm2.AllClose();

                tvStorage.Cursor = Cursors.Default;

                // A null packet only returns to scanning; no device work is started and the tree
                // is left as it was.
                if (dp == null)
                {
                    StartAutoScanChannels();
                    return;
                }
                #endregion

                #region Exec

                // The device link and the PTZ panel are both pointed at the same address, port and
                // current proxy before any request goes out.
                m_dw.StartWork(dp.DeviceIPAddress.ToString(), dp.Port, this.m_WebProxy, dp.DNS);
                this.PtzControlPanel.InitPTZWork(dp.DeviceIPAddress.ToString(), dp.Port, this.m_WebProxy);
                tvStorage.Nodes.Clear();
                // The tree is cleared to a single root node, and every callback and update method
                // later reads the device from tvStorage.Nodes[0].Tag.
                TreeNode newNd = new TreeNode();
                // A blank DNS name, after trimming, falls back to the IP: IP address 1, port 80
                // and title Lobby give the label "1:80 (Lobby)"-style text built as address,
                // colon, port, then the title in brackets.
                if (dp.DNS.Trim() == "")
                    newNd.Text = dp.DeviceIPAddress.ToString() + ":" + dp.Port.ToString() + " (" + dp.Title + ")";
                else
                    newNd.Text = dp.DNS.Trim() + ":" + dp.Port.ToString() + " (" + dp.Title + ")";
                newNd.Tag = dp;
                // Images 6 and 7 mark the root while no channel list has arrived; the update
                // methods switch it to 8 and 9, and a timeout sets it back to 6 and 7.
                newNd.ImageIndex = 6;
                newNd.SelectedImageIndex = 7;
                tvStorage.Nodes.Add(newNd);
                tvStorage.Cursor = Cursors.WaitCursor;
                // Resetting the shared retry counter here gives the whole info-then-channels chain
                // up to three retries for unrecognized replies.
                miLogcount = 0;
                // The reply comes back through onGetInfo, which decides the next step from the
                // reply code.
                m_dw.DoGetInfo(new DVRWorkCallBack(onGetInfo));
                // Only devices whose machine code equals MachineCode3024 get DestroyNetID followed
                // by GetNetID, in that order.
                if (m_dw.MachineCode==VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    m_dw.DestroyNetID();
                    m_dw.GetNetID();
                }
                statusBar1.Panels[1].Text = "Start scanning all the channel's statuses in the live mode.";

                #endregion
            }
            catch (Exception) {
            }
            
        }



        /// <summary>
        /// Live query for a device given by parts rather than a packet; it builds a new packet
        /// without a title, so the root label has no bracketed title. Unlike the packet overload it
        /// has no null check on the address and no try block.
        /// </summary>
        private void QueryLive(IPAddress ipAddr, ushort usPort, string strDNS, string strUserName, string strUserPassword)
        {
            #region Check

            if (m_dw == null)
            {
                return;
            }

            #endregion

            #region Init

            AskStopWork();
            EndAutoScanChannels();

            if (tabWork.SelectedIndex != 0)
            {
                tabWork.SelectedIndex = 0;
            }

            dm1.Visible = true;
            dm2.Visible = false;

            dm1.AllClose();
            dm2.AllClose();

            tvStorage.Cursor = Cursors.Default;

            // Lets pending window messages run so the cleared panels and cursor are drawn before
            // work starts on the device.
            Application.DoEvents();

            #endregion

            #region Exec

            m_dw.StartWork(ipAddr.ToString(), usPort, this.m_WebProxy, strDNS);
            this.PtzControlPanel.InitPTZWork(ipAddr.ToString(), usPort, this.m_WebProxy);
            // A null user name or password is stored as an empty string, so later Trim calls on
            // them do not meet null.
            DevicePacket packet = new DevicePacket(ipAddr, usPort, strDNS);
            packet.UserName = strUserName == null ? "" : strUserName;
            packet.UserPassword = strUserPassword == null ? "" : strUserPassword;
            packet.DeviceIPAddress = ipAddr;
            packet.Port = usPort;
            packet.DNS = strDNS;
            tvStorage.Nodes.Clear();
            TreeNode newNd = new TreeNode();
            // Here the DNS value is compared with an empty string without trimming, so a name made
            // only of spaces is used as the label.
            if (strDNS == "")
                newNd.Text = ipAddr.ToString() + ":" + usPort.ToString();
            else
                newNd.Text = strDNS + ":" + usPort.ToString();
            newNd.Tag = packet;
            newNd.ImageIndex = 6;
            newNd.SelectedImageIndex = 7;
            tvStorage.Nodes.Add(newNd);
            tvStorage.Cursor = Cursors.WaitCursor;
            miLogcount = 0;
            m_dw.DoGetInfo(new DVRWorkCallBack(onGetInfo));
            if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
            {
                m_dw.DestroyNetID();
                m_dw.GetNetID();
            }
            statusBar1.Panels[1].Text = "Start scanning all the channel's statuses in the live mode.";

            #endregion
          
            
        }


        /// <summary>
        /// Callback for DoGetInfo. A reply that opens the proxy dialog, or the OK reply, leads to a
        /// new request; the login and timeout replies are handed to the UI; any other reply is
        /// retried after 200 ms while miLogcount is below 3.
        /// </summary>
        public void onGetInfo(object obj)
        {
            #region Get State


            // The callback argument is expected to be the reply code string; any other type makes
            // this cast throw.
            string strReturnValue = (string)obj;

            #endregion

            // The device is read from the root node's Tag, so the tree must still hold the root
            // node QueryLive added.
            DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
            object [] argsUpdHostAddr = null ;
            // This reply opens the proxy dialog and then re-sends the info request with the proxy
            // it leaves behind.
            if (strReturnValue == "PA")
            {
                // The reply comes on a worker thread; the dialog and the controls below belong to
                // the UI thread, so the reply is handled again there.
                if (this.InvokeRequired)
                {
                    BeginInvoke(new DVRWorkCallBack(onGetInfo), new object[] { obj });
                    return;
                }
                frmProxyAuthentication frmProxy = new frmProxyAuthentication();
                DialogResult drRetValue = frmProxy.ShowDialog(this);
                if (drRetValue == DialogResult.OK)
                {
                    // When the dialog's defineproxy flag is set, the form drops its proxy and
                    // later requests are sent without one.
                    if (frmProxy.defineproxy)
                    {
                        m_WebProxy = null;
                    }
                    else
                    {
                        // The port text is converted with Convert.ToInt32, so it must be a whole
                        // number for the proxy to be built.
                        m_WebProxy = new WebProxy(frmProxy.txtProxyAddr.Text, Convert.ToInt32(frmProxy.txtProxyPort.Text));
                        // The domain is passed to the credential only when it is not blank; the
                        // user name and domain are trimmed, the password is not.
                        if (frmProxy.txtDomain.Text.Trim() != "")
                        {
                            m_WebProxy.Credentials = new System.Net.NetworkCredential(frmProxy.txtUserName.Text.Trim(), frmProxy.txtPassword.Text, frmProxy.txtDomain.Text.Trim());
                        }
                        else
                        {
                            m_WebProxy.Credentials = new System.Net.NetworkCredential(frmProxy.txtUserName.Text.Trim(), frmProxy.txtPassword.Text);
                        }

                    }
                    // Both display panels get the same proxy as the device link so that every
                    // request uses one route.
                    dm1.WebProxy = m_WebProxy;
                    dm2.WebProxy = m_WebProxy;

                    #region Init Check Stuff

                    // The network scanner is created only once, on the first accepted proxy
                    // dialog; a failure while creating or starting it is ignored and leaves scaner
                    // as it was.
                    if (scaner == null)
                    {
                        try
                        {

                            scaner = new ScanNetDevices();
                            scaner.OnDeviceFound += scaner_OnDeviceFound;
                            scaner.Scan();
                            toolTip1.SetToolTip(lblC2, "Scan UDP Port : " + scaner.UdpPort);
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }

                // This runs whether the dialog was accepted or cancelled, so a cancel retries the
                // info request with the proxy unchanged.
                tvStorage.Cursor = Cursors.Default;
                m_dw.WebProxy= m_WebProxy;
                m_dw.DoGetInfo(new DVRWorkCallBack(onGetInfo));
                return;
            }


            // On success the chain moves on to the channel state request, whose reply goes to
            // onGetChannelsState; miLogcount is not reset, so retries left over from this step
            // carry on.
            if (strReturnValue == "OK")
            {
                m_dw.GetChannelsState(new DVRWorkCallBack(this.onGetChannelsState));

                return;
            }



            // BeginInvoke queues CallLoginForm(true) on the UI thread and returns at once;
            // bLoginFlag in CallLoginForm stops a second queued call from opening another dialog.
            if (strReturnValue == "UA")
            {
                
                object[] args = new object[] { true };
                CallLoginUIInvoker uii =
                    new CallLoginUIInvoker(this.CallLoginForm);
                BeginInvoke(uii, args);
                return;
            }
            // Invoke runs UpdateTimedOutUI synchronously on the UI thread, with the device IP as
            // the address to compare against.
            if (strReturnValue == "TE")
            {
                argsUpdHostAddr = new object[] { dp.DeviceIPAddress.ToString() };
                UpdateTimedOutUIInvoker uti = new UpdateTimedOutUIInvoker(this.UpdateTimedOutUI);
                Invoke(uti, argsUpdHostAddr);
                return;
            }
            // Example of the retry: with miLogcount at 0, 1 and 2 the request is sent again and
            // the counter rises to 3, after which a fourth unknown reply just ends the chain.
            Thread.Sleep(200);
            if (miLogcount < 3)
            {
                m_dw.DoGetInfo(new DVRWorkCallBack(onGetInfo));
                miLogcount++;
            }
        }


        /// <summary>
        /// Callback for GetChannelsState, used by the live, play, device-play and pause queries. It
        /// picks the redraw method from m_dw.WorkState, so the work state must already be set when
        /// the query starts.
        /// </summary>
        public void onGetChannelsState(object obj)
        {
            #region Get State


            string strReturnValue = (string)obj;

            #endregion
            DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
            if (strReturnValue == "OK")
            {

                #region Option

                // The PTZ panel gets the fresh PTZ channel states and refills its channel list for
                // this machine code before the tree is redrawn.
                PtzControlPanel.PTZChannelsState = m_dw.PTZChannelsState;
                PtzControlPanel.SetcboChannel(m_dw.MachineCode);
                object[] args = new object[] { strReturnValue };
                // A Play state gets the play tree, DVRPlay the device-play tree and Pause the
                // pause tree.
                UpdateUIInvoker uii = null;
                // None is grouped with Live, so a device that has not yet started work gets the
                // live tree.
                if (m_dw.WorkState == DvrWorkStatus.None ||
                     m_dw.WorkState == DvrWorkStatus.Live)
                {
                    uii = new UpdateUIInvoker(this.UpdateLiveUI);
                }
                else if (m_dw.WorkState == DvrWorkStatus.Play)
                {
                    uii = new UpdateUIInvoker(this.UpdatePlayUI);

                }
                else if (m_dw.WorkState == DvrWorkStatus.DVRPlay)
                {
                    uii = new UpdateUIInvoker(this.UpdateDVRPlayUI);
                }
                else if (m_dw.WorkState == DvrWorkStatus.Pause)
                {
                    uii = new UpdateUIInvoker(this.UpdatePauseUI);
                }
                // The firmware version is parsed with en-US number rules so that a dot is read as
                // the decimal separator whatever the user's locale: "1.33" gives 1.33, below 1.34,
                // so the error shows and no redraw happens, while "1.4" passes.
                CultureInfo ci = new CultureInfo("en-US");
                if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014 && Convert.ToSingle(m_dw.FirmwareVersion,ci.NumberFormat) < 1.34)
                {
                    MessageBox.Show(MsgonGetChannelsState, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    tvStorage.Cursor = Cursors.Default;
                    return;
                }
                // The chosen redraw runs later on the UI thread with the reply code as its
                // argument.
                BeginInvoke(uii, args);
                return;

                #endregion
                
            }
            // The cursor is reset before the login form is queued, since the tree is not redrawn
            // on this path.
            if (strReturnValue == "UA")
            {
                tvStorage.Cursor = Cursors.Default;
                object [] args = new object[] { true };
                CallLoginUIInvoker uii =
                    new CallLoginUIInvoker(this.CallLoginForm);
                BeginInvoke(uii, args);
                return;

            }
            // Same timeout handling as in onGetInfo: a synchronous call to UpdateTimedOutUI with
            // the device IP.
            if (strReturnValue == "TE")
            {
                object[] argsUpdHostAddr = new object[] { dp.DeviceIPAddress.ToString() };
                UpdateTimedOutUIInvoker uti = new UpdateTimedOutUIInvoker(this.UpdateTimedOutUI);
                Invoke(uti, argsUpdHostAddr);
                return;

            }
            // miLogcount is shared with onGetInfo, so the retries left here are whatever the info
            // step did not use.
            Thread.Sleep(200);
            if (miLogcount < 3)
            {

                m_dw.GetChannelsState(new DVRWorkCallBack(this.onGetChannelsState));
                miLogcount++;
            }
        }


        /// <summary>
        /// Asks the device for channel states to redraw the tree in device-play mode; the redraw
        /// itself happens in onGetChannelsState once the reply arrives.
        /// </summary>
        private void QueryDVRPlay()
        {
            #region Check

            if (m_dw == null)
            {
                return;
            }

            #endregion

            #region Init

            EndAutoScanChannels();

            // Each panel is stopped only if it is visible, so a hidden panel keeps its state.
            if (dm1.Visible)
            {
                dm1.AllStop();
            }

            if (dm2.Visible)
            {
                dm2.AllStop();
            }

            tvStorage.Cursor = Cursors.WaitCursor;

            Application.DoEvents();

            #endregion
            // The request returns at once; the status text below is set before the reply arrives.
            m_dw.GetChannelsState(new DVRWorkCallBack(this.onGetChannelsState));

            #region Exec

            statusBar1.Panels[1].Text = "Start to query the local play state of the working device.";

            #endregion
            

        }



        /// <summary>
        /// Same flow as QueryDVRPlay, for the play mode; the status update is wrapped so a failure
        /// there is ignored.
        /// </summary>
        private void QueryPlay()
        {
            #region Check

            if (m_dw == null)
            {
                return;
            }

            #endregion

            #region Init

            EndAutoScanChannels();

            if (dm1.Visible)
            {
                dm1.AllStop();
            }

            if (dm2.Visible)
            {
                dm2.AllStop();
            }

            tvStorage.Cursor = Cursors.WaitCursor;

            Application.DoEvents();

            #endregion

            #region Exec

            m_dw.GetChannelsState(new DVRWorkCallBack(this.onGetChannelsState));
            try
            {
                statusBar1.Panels[1].Text = "Start to scan all the channels in the play mode.";
            }
            catch
            {
            }

            #endregion
        }



        /// <summary>
        /// Pauses the visible panel and reads channel states synchronously, so the pause tree is
        /// redrawn in this call rather than in a callback.
        /// </summary>
        private void QueryPause()
        {
            #region Check

            if (m_dw == null)
            {
                return;
            }

            #endregion

            #region Init

            tvStorage.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            EndAutoScanChannels();

            // Only one panel is paused: dm1 when it is visible, otherwise dm2 if that is visible.
            if (dm1.Visible)
            {
                dm1.AllPause();
            }
            else if (dm2.Visible)
            {
                dm2.AllPause();
            }

            #endregion

            #region Exec

            string strReturnValue;
            // This overload of GetChannelsState blocks and returns true on success; on failure the
            // out string holds the device's raw reply.
            if (m_dw.GetChannelsState(out strReturnValue))
            {
                UpdatePauseUI("OK");
            }
            else
            {
                try
                {
                    // The failed reply is split on newlines and equals signs; HasUA decides
                    // between redrawing the tree and treating the call as a timeout.
                    ParaParser pp = new ParaParser();
                    pp.Parse(strReturnValue, "\n=");

                    if (pp.HasUA)
                    {
                        UpdatePauseUI(strReturnValue);
                    }
                    else
                    {
                        // Any other failure is handled as a timeout for the current device; an
                        // exception while parsing is ignored, so neither path runs.
                        DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                        this.UpdateTimedOutUI(dp.DeviceIPAddress.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }

            statusBar1.Panels[1].Text = "Start to scan all the channels' statuses in the pause mode.";

            #endregion
        }

        #endregion

        #region Update UI

        /// <summary>
        /// Rebuilds the channel list under the root node for live mode and then restores the rest
        /// of the live UI. Returns at once if the tree has no root node.
        /// </summary>
        private void UpdateLiveUI(string strReturnValue)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }
                
                #region System

                
                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                string nowip = dp.DeviceIPAddress.ToString();
                #endregion

                // BeginUpdate stops the tree from repainting while its children are rebuilt;
                // EndUpdate below draws the result once.
                tvStorage.BeginUpdate();
                tvStorage.Nodes[0].Nodes.Clear();
                // The loop trusts NumberOfChannels: ChannelTitles, ChannelsState and
                // GetImageString must all cover that many indexes.
                for (int i = 0; i < m_dw.NumberOfChannels; i++)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = m_dw.ChannelTitles[i];
                    // Each channel node's Tag holds a Uri built from the device's image string for
                    // that channel; the Uri constructor throws on a string it cannot parse, which
                    // the outer catch handles.
                    tn.Tag = new Uri(m_dw.GetImageString(i));
                    tn.ForeColor = Color.Black;
                    // Channels whose state is true get image 1 and all others image 3.
                    if (m_dw.ChannelsState[i])
                    {
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = 1;
                    }
                    else
                    {
                        tn.ImageIndex = 3;
                        tn.SelectedImageIndex = 3;
                    }

                    tvStorage.Nodes[0].Nodes.Add(tn);
                }
                tvStorage.Nodes[0].ImageIndex = 8;
                tvStorage.Nodes[0].SelectedImageIndex = 9;
                tvStorage.Nodes[0].Expand();

                tvStorage.EndUpdate();

                // After the tree, the working device list, the division set and the work UI are
                // refreshed and channel scanning restarts, in that order.
                UpdWkDevice(false);
                LoadNowDivisionSet();
                SetDvrWorkUI();
                StartAutoScanChannels();
                statusBar1.Panels[1].Text = "Scan wherther all the channels' statuses have been completed in the live mode.";
                tvStorage.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Redraws the channel nodes with live-mode icons only; unlike UpdateLiveUI it does not
        /// restart scanning, touch the status bar or reset the cursor.
        /// </summary>
        private void UpdateVlossUI(string strReturnValue)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }

                #region System

                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;
                string strHostAddr = dp.DeviceIPAddress.ToString();


                #endregion


                tvStorage.BeginUpdate();
                tvStorage.Nodes[0].Nodes.Clear();
                for (int i = 0; i < m_dw.NumberOfChannels; i++)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = m_dw.ChannelTitles[i];
                    tn.Tag = new Uri(m_dw.GetImageString(i));
                    tn.ForeColor = Color.Black;
                    if (m_dw.ChannelsState[i])
                    {
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = 1;
                    }
                    else
                    {
                        tn.ImageIndex = 3;
                        tn.SelectedImageIndex = 3;
                    }
                    tvStorage.Nodes[0].Nodes.Add(tn);
                }
                tvStorage.Nodes[0].ImageIndex = 8;
                tvStorage.Nodes[0].SelectedImageIndex = 9;
                tvStorage.Nodes[0].Expand();

                tvStorage.EndUpdate();
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Sets the record label, the record button and status panel 4 from m_dw.RecordState.
        /// </summary>
        private void UpdateRecUI(string strReturnValue)
        {
            try
            {
                if(m_dw.RecordState == DvrRecordStatus.Recording)
                {
                    lblRecState.Text = resRecordOn;
                    tbtmRecord.Pushed = true;
                    tbtmRecord.ToolTipText = Tip28;
                    tbtmRecord.Tag = "Stop record";
                    statusBar1.Panels[4].Text = "REC";
                    // On a MachineCode3014 device in live mode, recording disables Play, Stop and
                    // Backup; when not recording, Play and Backup are enabled and Stop stays
                    // disabled.
                    if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014 && m_dw.WorkState == DvrWorkStatus.Live)
                    {
                        FindToolBarButton(tbMain, "Play").Enabled = false;
                        FindToolBarButton(tbMain, "Play").ImageIndex = 0;
                        FindToolBarButton(tbMain, "Play").ToolTipText = Tip21;
                        FindToolBarButton(tbMain, "Stop").Enabled = false;
                        FindToolBarButton(tbMain, "Backup").Enabled = false;
                        
                    }
                }
                else
                {
                    lblRecState.Text = resRecordOff;
                    tbtmRecord.Pushed = false;
                    tbtmRecord.ToolTipText = Tip27;
                    tbtmRecord.Tag = "Record";
                    statusBar1.Panels[4].Text = "";
                    if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014 && m_dw.WorkState == DvrWorkStatus.Live)
                    {
                        FindToolBarButton(tbMain, "Play").Enabled = true;
                        FindToolBarButton(tbMain, "Play").ImageIndex = 0;
                        FindToolBarButton(tbMain, "Play").ToolTipText = Tip21;
                        FindToolBarButton(tbMain, "Stop").Enabled = false;
                        FindToolBarButton(tbMain, "Backup").Enabled = true;
                    }
                }
                

            }
            catch (Exception)
            {
            }
        }




        /// <summary>
        /// Shows one alarm icon at a time, or hides the picture when no alarm is active.
        /// </summary>
        private void UpdateAlarmUI(string strReturnValue)
        {
            try
            {
                // A sensor alarm wins over motion: if both are active only the sensor image is
                // shown.
                if (m_dw.SensorAlarmState == DvrSensorAlarmStatus.SensorAlarming)
                {
                    picAlarmState.Image = imgSensor;
                    picAlarmState.Visible = true;
                }
                else if (m_dw.MotionAlarmState == DvrMotionAlarmStatus.Motioning)
                {
                    picAlarmState.Image = imgMotion;
                    picAlarmState.Visible = true;

                }
                else
                {
                    picAlarmState.Image = null;
                    picAlarmState.Visible = false;
                }
                

            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Shows the disk-full image only in the DiskFulled state and hides the picture otherwise.
        /// </summary>
        private void UpdateDiskFullUI(string strReturnValue)
        {
            try
            {
                if (m_dw.DiskFullState == DvrDiskFullStatus.DiskFulled)
                {
                    picDiskFullState.Image = imgDiskFull;
                    picDiskFullState.Visible = true;
                }
                else
                {
                    picDiskFullState.Image = null;
                    picDiskFullState.Visible = false;
                }

            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Maps the disk error state to one of seven images; any state not listed hides the
        /// picture.
        /// </summary>
        private void UpdateDiskErrorUI(string strReturnValue)
        {
            try
            {
                // Each DiskError value has its own image, including the combined ones such as
                // DiskError12 and DiskError123.
                if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError1)
                {
                    picDiskErrorState.Image = imgDiskError1;
                    picDiskErrorState.Visible = true;
                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError2)
                {
                    picDiskErrorState.Image = imgDiskError2;
                    picDiskErrorState.Visible = true;

                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError3)
                {
                    picDiskErrorState.Image = imgDiskError3;
                    picDiskErrorState.Visible = true;
                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError12)
                {
                    picDiskErrorState.Image = imgDiskError12;
                    picDiskErrorState.Visible = true;
                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError13)
                {
                    picDiskErrorState.Image = imgDiskError13;
                    picDiskErrorState.Visible = true;
                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError23)
                {
                    picDiskErrorState.Image = imgDiskError23;
                    picDiskErrorState.Visible = true;
                }
                else if (m_dw.DiskErrorState == DvrDiskErrorStatus.DiskError123)
                {
                    picDiskErrorState.Image = imgDiskError123;
                    picDiskErrorState.Visible = true;
                }
                else
                {
                    picDiskErrorState.Image = null;
                    picDiskErrorState.Visible = false;
                }

            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Rebuilds the channel list for device-play mode; it matches UpdatePlayUI except for its
        /// status text and does not call UpdWkDevice as the live redraw does.
        /// </summary>
        private void UpdateDVRPlayUI(string strReturnValue)
        {
            try
            {
            
            
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }


                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;

                tvStorage.BeginUpdate();
                tvStorage.Nodes[0].Nodes.Clear();
                for (int i = 0; i < m_dw.NumberOfChannels; i++)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = m_dw.ChannelTitles[i];
                    tn.Tag = new Uri(m_dw.GetImageString(i));
                    tn.ForeColor = Color.Black;

                    #region Option

                    // In both play redraws, channels in the true state get image 11 and the rest
                    // image 12.
                    if (m_dw.ChannelsState[i])
                    {
                        tn.ImageIndex = 11;
                        tn.SelectedImageIndex = 11;
                    }
                    else
                    {
                        tn.ImageIndex = 12;
                        tn.SelectedImageIndex = 12;
                    }

                    #endregion
                    
                    tvStorage.Nodes[0].Nodes.Add(tn);
                }
                tvStorage.Nodes[0].ImageIndex = 8;
                tvStorage.Nodes[0].SelectedImageIndex = 9;

                tvStorage.Nodes[0].Expand();
                tvStorage.EndUpdate();

                // The division set and work UI are restored before scanning restarts, as in the
                // live redraw.
                LoadNowDivisionSet();
                SetDvrWorkUI();
                StartAutoScanChannels();
                statusBar1.Panels[1].Text = "Query the local play state has completed.";
                tvStorage.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Rebuilds the channel list for play mode, then reloads the division set, refreshes the
        /// work UI and restarts channel scanning.
        /// </summary>
        private void UpdatePlayUI(string strReturnValue)
        {
            try
            {
                #region Check

                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }
                #endregion

                #region System

                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;

                #endregion

                tvStorage.BeginUpdate();
                tvStorage.Nodes[0].Nodes.Clear();
                for (int i = 0; i < m_dw.NumberOfChannels; i++)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = m_dw.ChannelTitles[i];
                    tn.Tag = new Uri(m_dw.GetImageString(i));
                    tn.ForeColor = Color.Black;

                    #region Option

                    if (m_dw.ChannelsState[i])
                    {
                        tn.ImageIndex = 11;
                        tn.SelectedImageIndex = 11;
                    }
                    else
                    {
                        tn.ImageIndex = 12;
                        tn.SelectedImageIndex = 12;
                    }

                    #endregion

                    tvStorage.Nodes[0].Nodes.Add(tn);
                }
                tvStorage.Nodes[0].ImageIndex = 8;
                tvStorage.Nodes[0].SelectedImageIndex = 9;

                tvStorage.Nodes[0].Expand();
                tvStorage.EndUpdate();

                LoadNowDivisionSet();
                SetDvrWorkUI();
                StartAutoScanChannels();
                statusBar1.Panels[1].Text = "Scan whether all the channels' statuses have been completed in the play mode.";
                tvStorage.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Rebuilds the channel list for pause mode with icons that also show the PTZ state, then
        /// refreshes the work UI; channel scanning is not restarted here.
        /// </summary>
        private void UpdatePauseUI(string strReturnValue)
        {
            try
            {
                if (tvStorage.Nodes.Count == 0)
                {
                    return;
                }

                #region System

                DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;

                #endregion

                tvStorage.BeginUpdate();
                tvStorage.Nodes[0].Nodes.Clear();
                for (int i = 0; i < m_dw.NumberOfChannels; i++)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = m_dw.ChannelTitles[i];
                    tn.Tag = new Uri(m_dw.GetImageString(i));
                    tn.ForeColor = Color.Black;
                    #region Option

					// Two flags choose four icons: channel and PTZ true gives 21, channel only 13,
					// PTZ only 22, neither 14. PTZChannelsState must cover as many indexes as
					// NumberOfChannels.
					if(m_dw.ChannelsState[i])
					{
						if ( m_dw.PTZChannelsState[i])
						{
							tn.ImageIndex = 21;
							tn.SelectedImageIndex = 21;
						}
						else
						{
							tn.ImageIndex = 13;
							tn.SelectedImageIndex = 13;
						}
					}
					else
					{
						if (m_dw.PTZChannelsState[i])
						{
							tn.ImageIndex = 22;
							tn.SelectedImageIndex = 22;
						}
						else
						{
							tn.ImageIndex = 14;
							tn.SelectedImageIndex = 14;
						}
					}

                    #endregion

                    tvStorage.Nodes[0].Nodes.Add(tn);
                }
                tvStorage.Nodes[0].ImageIndex = 8;
                tvStorage.Nodes[0].SelectedImageIndex = 9;

                tvStorage.Nodes[0].Expand();
                tvStorage.EndUpdate();
                SetDvrWorkUI();
                statusBar1.Panels[1].Text = "Scan whether all the channels' statuses have been completed in the pause mode.";
                tvStorage.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Marks the current device as timed out: when the timed-out address matches the root
        /// node's IP it restarts scanning and updates the work UI, and in every case it empties the
        /// channel list.
        /// </summary>
        private void UpdateTimedOutUI(string strSourceIP)
        {
            try
            {
                string strDeviceIP1 = ((DevicePacket)tvStorage.Nodes[0].Tag).DeviceIPAddress.ToString();
                LoadNowDivisionSet();
                // Both addresses are trimmed before comparing, so surrounding spaces do not stop a
                // match.
                if (strDeviceIP1.Trim() == strSourceIP.Trim())
                {
                    // A new scan is started only when no scan thread exists or the last one has
                    // ended, so two scans never run from here.
                    if (tAutoScanChannels == null || !tAutoScanChannels.IsAlive)
                    {
                        this.StartAutoScanChannels();
                    }
                    SetDvrWorkUI();
                    statusBar1.Panels[1].Text = "Connection timed out ...!";
                }

                // Whatever the address, existing channel nodes are removed and the root goes back
                // to images 6 and 7; a tree with no children keeps its root images.
                if (tvStorage.Nodes[0].Nodes.Count != 0)
                {
                    tvStorage.Nodes[0].Nodes.Clear();
                    tvStorage.Nodes[0].ImageIndex = 6;
                    tvStorage.Nodes[0].SelectedImageIndex = 7;
                }
                tvStorage.Cursor = Cursors.Default;

            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region Call Login

        /// <summary>
        /// Shows the login dialog for the device in the root node and re-runs the live query after
        /// a successful login. bCanAuto asks to prefill the stored user name and password.
        /// </summary>
        private void CallLoginForm(bool bCanAuto)
        {
            #region Check

            tvStorage.Cursor = Cursors.Default;

            // bLoginFlag keeps a second queued call from opening another dialog while one is
            // already in progress; each return path below clears it again.
            if (bLoginFlag)
            {
                return;
            }

            bLoginFlag = true;

            // No device in the root node means there is nothing to log into.
            if (tvStorage.Nodes[0].Tag == null)
            {
                bLoginFlag = false;
                return;
            }

            DevicePacket dp = (DevicePacket)tvStorage.Nodes[0].Tag;

            if (dp == null)
            {
                bLoginFlag = false;
                return;
            }


            try
            {
                // check the brand of the device
                lordaTor.DVRNetRequest req = new lordaTor.DVRNetRequest(dp.DeviceIPAddress.ToString(),
                                                        dp.Port,
                                                        m_WebProxy);
                req.SpecifiedRespType = "text/html";
                string ret = req.WaitRequest("/vb.htm?", "sys.brand");
                // The brand reply is split on '=' and newlines so the value sits in the second
                // part: "sys.brand=X" followed by a newline gives the parts "sys.brand", "X" and
                // an empty string.
                string[] strParts = ret.Split(new char[] { '=', '\n' });
                // A reply with fewer than two parts is let through, and any exception from the
                // request is ignored, so the login then goes ahead.
                if (strParts.Length >= 2 && strParts[1] != "American Dynamics")
                {

                    MessageBox.Show(MsglvAvDevices1 + dp.DeviceIPAddress.ToString() + MsglvAvDevices2);
                    statusBar1.Panels[0].Text = "EDVR [" + dp.DeviceIPAddress.ToString() + "] is unknown device.";
                    bLoginFlag = false;
                    return;
                }
            }
            catch (Exception)
            {
            }

            
            
            // Automatic login is turned off when the device is not marked as logged in or no user
            // name is stored.
            if (!IfDVRLogined(dp) || dp.UserName.Trim()=="")
            {
                bCanAuto = false;
            }
            
            frmLoginDVR frmLoginDvr = new frmLoginDVR(
                       dp.DeviceIPAddress.ToString(),
                        dp.Port,
                        bCanAuto,
                        m_dw,
                        m_WebProxy);

            if (dp.DNS == "")
            {
                frmLoginDvr.SetLoginCaption("Login EDVR: " + dp.DeviceIPAddress.ToString());
            }
            else
            {
                frmLoginDvr.SetLoginCaption("Login EDVR: " + dp.DNS.ToString());
            }

            // A null user name is replaced with an empty string so the Trim calls below do not
            // fail.
            if (dp.UserName == null)
            {
                dp.UserName = "";
            }

            // Stored credentials are copied into the dialog only when automatic login is still
            // allowed and a user name exists.
            if (bCanAuto && dp.UserName.Trim()!="")
            {
                frmLoginDvr.txtUsername.Text = dp.UserName.Trim();
                frmLoginDvr.txtPassword.Text = dp.UserPassword.Trim();
            }

            try
            {
                statusBar1.Panels[0].Text = "EDVR [" + dp.DeviceIPAddress.ToString() + "] launched.";
            }
            catch
            {
            }

            

            #endregion

            #region Exec

            // Work is stopped first unless the device is idle or in live mode.
            if (m_dw.WorkState != DvrWorkStatus.Live && m_dw.WorkState != DvrWorkStatus.None)
            {
                AskStopWork();
            }

            // ShowDialog blocks the UI thread until the user closes the login form.
            DialogResult drRetValue = frmLoginDvr.ShowDialog();

            if (drRetValue == DialogResult.OK)
            {
                dp.UserName = frmLoginDvr.txtUsername.Text.Trim();
                dp.UserPassword = frmLoginDvr.txtPassword.Text.Trim();
                // The trimmed credentials are written back to the same packet, which stays in the
                // root node for later requests.
                tvStorage.Nodes[0].Tag = dp;
                UpdWkDevice(false);
                // A packet with a title came from a packet query and goes back through that
                // overload; one without a title is rebuilt from its parts.
                if (dp.Title !=null )
                    this.QueryLive(dp);
                else 
                    this.QueryLive(dp.DeviceIPAddress, dp.Port, dp.DNS,dp.UserName,dp.UserPassword);
            }
            else
            {
                // On cancel, scanning is ended only when automatic login was allowed.
                if (bCanAuto)
                {
                    EndAutoScanChannels();
                }
                tvStorage.Cursor = Cursors.Default;
            }

            bLoginFlag = false;

            #endregion
        }

        #endregion
	}
}
