/*
 * Connects the viewer to a recorder or camera picked from the add dialog or from the list of
 * discovered devices, and rebuilds which stored channels the live monitors show. Each launch path
 * asks the device for its machine code through /vb.htm. When the proxy refuses the request, it
 * asks for proxy settings and retries once. It then checks the brand reply and looks the code up
 * in the MACHINE table before it switches devices. A switch closes both division monitors, logs
 * out the old m_dw, builds a new one through DeviceFactory, resets the record and alarm
 * indicators, then loads the saved division mode and starts live view. The form fields m_dw,
 * m_WebProxy and scaner are shared by all of these paths, and AskStopWork pauses and stops the
 * current device when it is playing or paused.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using lordaTor;

namespace VALDATO
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Launches a device entered in frmAddNewDVR. Each rejection (empty reply, reply not
        /// starting with "OK", too few fields, wrong brand, unknown code) calls UpdNullMCDevice,
        /// shows the DNS name if one was given or else the IP, and returns before the list refresh
        /// at the end. A cancelled dialog skips straight to that refresh. Exceptions from int.Parse
        /// or the requests are not caught here.
        /// </summary>
        private void miAddNewDVR_Click(object sender, System.EventArgs e)
        {
            bool bProxyAuthRequired = false;
            frmAddNewDVR am = new frmAddNewDVR();
            if (am.ShowDialog() == DialogResult.OK)
            {

                if (tabWork.SelectedIndex != 0)
                {
                    tabWork.SelectedIndex = 0;
                }

                string strDvrName, strDvrPwd;
                // The stored name and password for this user and IP are only used at the end,
                // where they are passed to QueryLive.
                GetDVRIdAndPwd(msUSER_ID, am.GetIP().ToString(), out strDvrName, out strDvrPwd);
                
                dsSetting.OWNER_DVRDataTable ow_dvr_dt = ds.OWNER_DVR;
                // Single quotes in the user ID are doubled to escape them in DataTable filter
                // syntax, and a null ID becomes an empty string; the IP comes from an address
                // object and is inserted as is.
                ow_dvr_dt.Select("USER_ID='" + (msUSER_ID ?? "").Replace("'", "''") + "' and DVR_IP='" + am.GetIP().ToString() + "'");

                // The first request uses the WaitRequest overload with an out flag, which is set
                // when the proxy demands authentication.
                DVRNetRequest dvrNetRequestA = new DVRNetRequest(am.GetIP().ToString(), am.GetPort(), m_WebProxy);
                dvrNetRequestA.SpecifiedRespType = "text/html";
                string sRet2 = dvrNetRequestA.WaitRequest("/vb.htm?", "getmachinecode", out bProxyAuthRequired);
                // On a proxy refusal, the proxy is rebuilt only if the dialog returns OK, but the
                // retry at the end of this block runs either way. The retry uses the overload
                // without the flag, so a second refusal is not prompted again and just yields
                // whatever reply comes back.
                if (bProxyAuthRequired)
                {
                    //USER/PASSWORD 認證資訊有誤，請透過代理伺服器認証資訊詢問您系統的管理者
                    frmProxyAuthentication f = new frmProxyAuthentication();
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        if (f.defineproxy)
                        {//不使用代理伺服器	
                            m_WebProxy = null;
                        }
                        else
                        {
                            // int.Parse throws on a non-numeric port; in this handler nothing
                            // catches it.
                            m_WebProxy = new WebProxy(f.txtProxyAddr.Text, int.Parse(f.txtProxyPort.Text));
                            // A non-blank domain selects the three-argument NetworkCredential;
                            // otherwise only user name and password are sent. The user name and
                            // domain are trimmed, the password is not.
                            if (f.txtDomain.Text.Trim() != "")
                            {
                                m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text, f.txtDomain.Text.Trim());
                            }
                            else
                            {
                                m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text);
                            }
                        }

                        // Both monitors take the same proxy object, so their streams go the same
                        // route as these requests; when no proxy is chosen they receive null.
                        dm1.WebProxy = m_WebProxy;
                        dm2.WebProxy = m_WebProxy;
                        // The scanner is created once. If its constructor throws, scaner stays
                        // null and a later refusal tries again; if Scan throws, scaner is already
                        // assigned with its handler attached and is reused later.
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
                    }
                    DVRNetRequest r = new DVRNetRequest(am.GetIP().ToString(), am.GetPort(), m_WebProxy);
                    r.SpecifiedRespType = "text/html";
                    sRet2 = r.WaitRequest("/vb.htm?", "getmachinecode");
                }
                if (sRet2 == "")
                {
                    UpdNullMCDevice(am.GetIP().ToString(), am.GetPort(),am.GetDNS());
                    if (am.GetDNS() == "")
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetIP().ToString() + MsgAddNewDVR2);
                    }
                    else
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetDNS() + MsgAddNewDVR2);
                    }
                    return;
                }
                else if ((sRet2.Length <= 2) || (sRet2.Substring(0, 2) != "OK"))
                {
                    UpdNullMCDevice(am.GetIP().ToString(), am.GetPort(), am.GetDNS());
                    if (am.GetDNS() == "")
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetIP().ToString() + MsgAddNewDVR2);
                    }
                    else
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetDNS() + MsgAddNewDVR2);
                    }
                    return;
                }

                // For a reply such as "OK getmachinecode=1340\n", splitting on '=', newline and
                // NUL gives "OK getmachinecode", "1340" and "", so element 1 holds the code.
                string[] asRet = sRet2.Split('=', '\n', '\0');
                // A reply that starts with "OK" but contains none of the three separators splits
                // into a single element and is rejected here.
                if (asRet.Length < 2)
                {
                    UpdNullMCDevice(am.GetIP().ToString(), am.GetPort(), am.GetDNS());
                    if (am.GetDNS() == "")
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetIP().ToString() + MsgAddNewDVR2);
                    }
                    else
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetDNS() + MsgAddNewDVR2);
                    }
                    return;
                }

                //ipcamera 判斷品牌
                DVRNetRequest dvrNetRequestB = new DVRNetRequest(am.GetIP().ToString(), am.GetPort(), m_WebProxy);
                dvrNetRequestB.SpecifiedRespType = "text/html";
                // The brand query goes through a fresh request without the proxy flag. If its
                // reply splits into fewer than two fields, the brand test is skipped and the
                // device is still accepted.
                string sRetB = dvrNetRequestB.WaitRequest("/vb.htm?", "sys.brand");
                string[] asRetB = sRetB.Split('=', '\n', '\0');
                if (asRetB.Length >= 2)
                {
                    // Any brand value other than the one expected string rejects the device, the
                    // same way an unknown machine code does.
                    if (asRetB[1] != "American Dynamics")
                    {
                        UpdNullMCDevice(am.GetIP().ToString(), am.GetPort(), am.GetDNS());
                        if (am.GetDNS() == "")
                        {
                            MessageBox.Show(MsgAddNewDVR1 + am.GetIP().ToString() + MsgAddNewDVR2);
                        }
                        else
                        {
                            MessageBox.Show(MsgAddNewDVR1 + am.GetDNS() + MsgAddNewDVR2);
                        }
                        return;
                    }
                }

                // Code 1341 is rewritten to 1340 before the table lookup and before am.MachineCode
                // is set, so both codes find the same MACHINE row and the same device class.
                if (asRet[1] == "1341")
                {
                    asRet[1] = "1340";//1340,1341 Rev 2.04
                }
                am.MachineCode = asRet[1];

                // Linear search over the first column of every MACHINE row; codes must match
                // exactly as strings, with no trimming.
                DataRow[] drMAC = ds.MACHINE.Select();
                bool bisFound = false;
                foreach (DataRow dr2 in drMAC)
                {
                    if (am.MachineCode == dr2[0].ToString())
                    {
                        bisFound = true;
                        break;
                    }
                }
                if (!bisFound)
                {
                    UpdNullMCDevice(am.GetIP().ToString(), am.GetPort(), am.GetDNS());
                    if (am.GetDNS() == "")
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetIP().ToString() + MsgAddNewDVR2);
                    }
                    else
                    {
                        MessageBox.Show(MsgAddNewDVR1 + am.GetDNS() + MsgAddNewDVR2);
                    }
                    
                    return;
                }

                // Reached only once the code is accepted, so the DNS entry is updated only for
                // devices that pass every check.
                EditWkDeviceDNS(am.GetIP().ToString(), am.GetPort(), am.GetDNS());

                // Teardown order: stop auto scanning, release the net ID of a 3024 device, save
                // the division set while the old channels are still assigned, then close both
                // monitors and log out before m_dw is replaced.
                EndAutoScanChannels();

                if (m_dw != null && m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    m_dw.DestroyNetID();
                }
                UpdNowDivisionSet();

                if (m_dw != null)
                {
                    dm1.AllClose();
                    dm2.AllClose();
                    
                    m_dw.DoLogout();
                   

                }

                // CreateDevice can return null for a code with no device class; the method then
                // stops with the old device already logged out and both monitors closed.
                m_dw = VALDATO.Class.DeviceFactory.CreateDevice(am.MachineCode);
                if (m_dw == null)
                {
                    statusBar1.Panels[0].Text = "DVR is not supported by the viewer.";
                    return;
                }
                m_dw.WorkState = VALDATO.Class.DvrWorkStatus.None;


                SetDvrWorkUI();


                // The record button, recording label, alarm and disk-full icons and the
                // per-monitor state fields go back to their idle values, and the frame counter and
                // its decided flag are cleared for the new device.
                tbtmRecord.Enabled = false;
                tbtmRecord.Pushed = false;
                tbtmRecord.Text = "Record";
                lblRecState.Text = resRecordOff;
                picAlarmState.Visible = false;
                picDiskFullState.Visible = false;
                dm1.MonitorVlossWorkState = 255;
                dm2.MonitorVlossWorkState = 255;
                dm1.MonitorWorkState = lordaTor.ImgWorkStatus.None;
                dm2.MonitorWorkState = lordaTor.ImgWorkStatus.None;
                dm1.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
                dm2.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
                dm1.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
                dm2.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
                dm1.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
                dm2.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
                miFPScount = 0;
                bFPSdecided = false;

                // The saved division mode and multi-play UI are looked up by IP before QueryLive
                // starts live view with the stored credentials.
                LoadWkDeviceDivMode(am.GetIP().ToString());
                SetSupportMultiUI(am.GetIP().ToString());
                QueryLive(am.GetIP(), am.GetPort(), am.GetDNS(), strDvrName, strDvrPwd);
                statusBar1.Panels[0].Text = "DVR [" + am.GetIP().ToString() + "] launched.";


            }

            // Runs after the dialog closes, whether OK or cancelled, but not after the early
            // returns above. It clears and reloads the device list and rescans when a scanner
            // exists.
            UpdWkDevice(true);
            lvAvDevices.Clear();
            LoadInitAvDevices();
            if (scaner != null)
            {
                scaner.Scan();
            }
        }
        /// <summary>
        /// The toolbar button reuses the menu handler, so both behave identically.
        /// </summary>
        private void butAddNewDvr_Click(object sender, System.EventArgs e)
        {
            miAddNewDVR_Click(sender, e);
        }
		/// <summary>
		/// 工具列：重讀頻道
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks>重讀原先所設定的通道和選項，例如：分割數。</remarks>
		private void miReconfigure_Click(object sender, System.EventArgs e)
		{
			mfReconfigureChannels();
		}


		/// <summary>
		/// Reassigns the visible monitor's slots to the next page of channels listed under
		/// tvStorage's first node, then starts them. Example with 16 stored channels and 4 dm1
		/// slots: if the last used real ID is 4, slots get channels 5 to 8. If it is 16, which is
		/// not below 16, paging wraps to channel 1. If it is 14, channels 15 and 16 are assigned
		/// and the loop stops at 16. It does nothing without stored channels or a device.
		/// </summary>
		private void mfReconfigureChannels()
		{

            if (dm1.Visible)
            {
                if (tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0)
                {
                    return;
                }

                if (m_dw == null)
                {
                    return;
                }

                if (tabWork.SelectedIndex != 0)
                {
                    tabWork.SelectedIndex = 0;
                }

                int miServChannelCount = tvStorage.Nodes[0].Nodes.Count;
                int miMonChannelRealId = 0;
                // Slots are numbered from 1 to Count. The scan starts at the highest slot and
                // keeps the first non-zero real ID, which is the channel in the last occupied
                // slot.
                for (int i = dm1.Channels.Count; i >= 1; i--)
                {
                    if (dm1.Channels[i].RealChannelID != 0)
                    {
                        miMonChannelRealId = dm1.Channels[i].RealChannelID;
                        break;
                    }
                }

                //關閉原有通道
                dm1.AllClose();

                int miChannelIndex = 1;
                if (miMonChannelRealId < miServChannelCount)
                {
                    miChannelIndex = (miMonChannelRealId + 1);
                }
                for (int i = 1; i <= dm1.Channels.Count; i++)
                {
                    // A node whose Tag is not a Uri leaves the slot unassigned and does not
                    // advance miChannelIndex, so the next slot retries the same node.
                    Uri uVideoUrl = tvStorage.Nodes[0].Nodes[(miChannelIndex - 1)].Tag as Uri;
                    if (uVideoUrl != null)
                    {
                        string title = tvStorage.Nodes[0].Nodes[(miChannelIndex - 1)].Text;
                        dm1.Channels[i].Uri = uVideoUrl;
                        dm1.Channels[i].RealChannelID = miChannelIndex;
                        // The title keeps the text after the first colon; with no colon, IndexOf
                        // gives -1 and the whole text is kept.
                        dm1.Channels[i].ChannelTitle = title.Substring(title.IndexOf(':') + 1);
                        if (miChannelIndex >= miServChannelCount)
                        {
                            break;
                        }
                        else
                        {
                            miChannelIndex++;
                        }
                    }
                }

                // 儲存目前的分割邏輯
                UpdNowDivisionSet();

                // Multi-play is used only if the device supports it and cmbMode is on its first
                // entry.
                dm1.TargetMachineCode = m_dw.MachineCode;
                dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
                if (m_dw.SupportMultiPlay)
                {
                    dm1.UseMultiPlay = cmbMode.SelectedIndex == 0;
                }
                else
                {
                    dm1.UseMultiPlay = false;
                }




                //韌體版本Rev:1.34檢查
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
                // FirmwareVersion is parsed with en-US number format, so '.' is the decimal point
                // whatever the system locale; "1.30" gives 1.3, which is below 1.34, so a 3014
                // device shows the error and no slot is started. A version string that is not
                // numeric makes Convert.ToSingle throw.
                if ((m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014) && (Convert.ToSingle(m_dw.FirmwareVersion, ci.NumberFormat) < 1.34))
                {
                    MessageBox.Show(MsgReconfigureChannels, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    for (int i = 1; i <= dm1.Channels.Count; i++)
                    {
                        // Only slots not already in the Run state are started, so a slot that is
                        // still running is not started twice.
                        if (dm1.Channels[i].ChannelState != DivisionMonitor.ChannelStatus.Run)
                        {
                            dm1.Channels[i].Run();
                        }
                    }
                }
            }
            else  if (dm2.Visible)
            //重讀頻道
            {
                // The dm2 branch repeats the empty-tree and no-device guards, because either
                // monitor can be the visible one.
                if (tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0)
                {
                    return;
                }

                if (m_dw == null)
                {
                    return;
                }

                if (tabWork.SelectedIndex != 0)
                {
                    tabWork.SelectedIndex = 0;
                }

                int miServChannelCount = tvStorage.Nodes[0].Nodes.Count;
                // The page start comes from slot 1: showing channel 3 of 16 continues at 4, and
                // showing 16 wraps to 1.
                int miMonChannelRealId = dm2.Channels[1].RealChannelID;

                //關閉原有通道
                dm2.AllClose();

                int miChannelIndex = 1;
                if (miMonChannelRealId < miServChannelCount)
                {
                    miChannelIndex = (miMonChannelRealId + 1);
                }
                for (int i = 1; i <= dm2.Channels.Count; i++)
                {
                    Uri uVideoUrl = tvStorage.Nodes[0].Nodes[(miChannelIndex - 1)].Tag as Uri;
                    if (uVideoUrl != null)
                    {
                        string title = tvStorage.Nodes[0].Nodes[(miChannelIndex - 1)].Text;
                        dm2.Channels[1].Uri = uVideoUrl;
                        dm2.Channels[1].RealChannelID = miChannelIndex;
                        dm2.Channels[1].ChannelTitle = title.Substring(title.IndexOf(':') + 1);
                        if (miChannelIndex >= miServChannelCount)
                        {
                            break;
                        }
                        else
                        {
                            miChannelIndex++;
                        }
                    }
                }

                // Unlike the dm1 branch, this one neither saves the division set nor checks the
                // firmware version before starting.
                dm2.TargetMachineCode = m_dw.MachineCode;
                dm2.SupportMultiPlay = m_dw.SupportMultiPlay;
                if (m_dw.SupportMultiPlay)
                {
                    dm2.UseMultiPlay = cmbMode.SelectedIndex == 0;
                }
                else
                {
                    dm2.UseMultiPlay = false;
                }

                for (int i = 1; i <= dm2.Channels.Count; i++)
                {
                    if (dm2.Channels[1].ChannelState != DivisionMonitor.ChannelStatus.Run)
                    {
                        dm2.Channels[1].Run();
                    }
                }
            }
			// Set even when neither monitor is visible and nothing was reloaded.
			statusBar1.Panels[0].Text = "All channels reloaded.";
		}
		/// <summary>
		/// Items 0 and 2 are enabled only when the menu opened over a TreeView that has nodes; when
		/// it opens over any other control, their state is left unchanged.
		/// </summary>
		private void ctxWDevice_Popup(object sender, System.EventArgs e)
		{

            TreeView tv = (ctxWDevice.SourceControl as System.Windows.Forms.TreeView);

            if (tv != null)
            {
                if (tv.Nodes.Count != 0)
                {
                    ctxWDevice.MenuItems[0].Enabled = true;
                    ctxWDevice.MenuItems[2].Enabled = true;
                }
                else
                {
                    ctxWDevice.MenuItems[0].Enabled = false;
                    ctxWDevice.MenuItems[2].Enabled = false;
                }
            }
		}

		/// <summary>
		/// Launches the device double-clicked in the discovered list. A reply that is not "OK" does
		/// not stop the launch: pkt keeps whatever MachineCode it already had, and that value is
		/// still checked against MACHINE. Launching uses the packet overload of QueryLive, without
		/// the stored ID and password.
		/// </summary>
		private void lvAvDevices_DoubleClick(object sender, System.EventArgs e)
		{
            bool bProxyAuthRequired = false;
			UpdWkDevice(false);

			if(tabWork.SelectedIndex != 0)
			{
				tabWork.SelectedIndex = 0;
			}
			if(lvAvDevices.SelectedItems.Count == 0)
			{
				return;
			}

            DevicePacket pkt = lvAvDevices.SelectedItems[0].Tag as DevicePacket;
           
            // A device with a DNS name is resolved first. On success the stored entry is updated
            // and the packet's address is overwritten, so every later request goes to the resolved
            // IP.
            if (pkt.DNS != "")
            {
                VALDATO.Class.ResDnsData rdnsd = new VALDATO.Class.ResDnsData();
                rdnsd.StrDNS = pkt.DNS;
                VALDATO.Class.DNStoIP DtoIp = new VALDATO.Class.DNStoIP();
                DtoIp.SearchDNStoIp(rdnsd);
                if (rdnsd.bSearchIP)
                {
                    EditWkDevice(pkt.DeviceIPAddress.ToString(), pkt.Port, rdnsd.StrNetIP);
                    pkt.DeviceIPAddress = IPAddress.Parse(rdnsd.StrNetIP);
                }

            }

            DVRNetRequest dvrNetRequest = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
            dvrNetRequest.SpecifiedRespType = "text/html";
            string sRet = dvrNetRequest.WaitRequest("/vb.htm?", "getmachinecode", out bProxyAuthRequired);                               

            if (bProxyAuthRequired)
            {
                //USER/PASSWORD 認證資訊有誤，請透過代理伺服器認証資訊詢問您系統的管理者
                frmProxyAuthentication f = new frmProxyAuthentication();
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    if (f.defineproxy)
                    {//不使用代理伺服器
                        m_WebProxy = null;
                    }
                    else
                    {
                        m_WebProxy = new WebProxy(f.txtProxyAddr.Text, int.Parse(f.txtProxyPort.Text));
                        if (f.txtDomain.Text.Trim() != "")
                        {
                            m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text, f.txtDomain.Text.Trim());
                        }
                        else
                        {
                            m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text);
                        }

                    }

                    dm1.WebProxy = m_WebProxy;
                    dm2.WebProxy = m_WebProxy;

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

                }

                DVRNetRequest r = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
                r.SpecifiedRespType = "text/html";
                sRet = r.WaitRequest("/vb.htm?", "getmachinecode");
            }

            // The brand and code are read only from a reply longer than two characters that starts
            // with "OK"; otherwise the code already in the packet is used.
            if (((sRet != "") && (sRet.Length > 2)) && (sRet.Substring(0, 2) == "OK"))
            {
                DVRNetRequest dvrNetRequestA = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
                dvrNetRequestA.SpecifiedRespType = "text/html";
                string sRetA = dvrNetRequestA.WaitRequest("/vb.htm?", "sys.brand");
                string[] asRetA = sRetA.Split('=', '\n', '\0');
                if (asRetA.Length >= 2)
                {	//ipcamera 判斷品牌
                    if (asRetA[1] != "American Dynamics")
                    {
                        MessageBox.Show(MsglvAvDevices1 + pkt.DeviceIPAddress.ToString() + MsglvAvDevices2);
                        statusBar1.Panels[0].Text = "DVR [" + pkt.DeviceIPAddress.ToString() + "] is unknown device.";
                        return;
                    }
                }

                string[] asRet = sRet.Split('=', '\n', '\0');
                if (asRet.Length >= 2)
                {
                    if (asRet[1] == "1341")
                    {
                        asRet[1] = "1340";//1340,1341 Rev 2.04
                    }
                    pkt.MachineCode = asRet[1];
                }
            }

            DataRow[] drMAC = ds.MACHINE.Select();

            bool bisFound = false;
            foreach (DataRow dr2 in drMAC)
            {
                if (pkt.MachineCode == dr2[0].ToString())
                {
                    bisFound = true;
                    break;
                }
            }

            // Clearing an unmatched code lets the single null test below reject both a code
            // missing from MACHINE and a code that was never set.
            if (!bisFound)
            {
                pkt.MachineCode = null;
            }

            if (pkt.MachineCode == null)
            {
                MessageBox.Show(MsglvAvDevices1 + pkt.DeviceIPAddress.ToString() + MsglvAvDevices2);
                statusBar1.Panels[0].Text = "DVR [" + pkt.DeviceIPAddress.ToString() + "] is unknown device.";
                return;
            }

            EndAutoScanChannels();


            if (m_dw != null && m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
            {
                m_dw.DestroyNetID();
            }
            UpdNowDivisionSet();

            if (m_dw != null)
            {
                dm1.AllClose();
                dm2.AllClose();
                m_dw.DoLogout();
            }

            m_dw = VALDATO.Class.DeviceFactory.CreateDevice(pkt.MachineCode);
            // A code with no device class leaves m_dw null; the check below reports it.
            if (m_dw != null)
                m_dw.WorkState = VALDATO.Class.DvrWorkStatus.None;
            // SetDvrWorkUI and the indicator resets run before the null check at the end, so they
            // also run when no device class was found.
            SetDvrWorkUI();

            tbtmRecord.Enabled = false;
            tbtmRecord.Pushed = false;
            tbtmRecord.Text = "Record";
            lblRecState.Text = resRecordOff;

            picAlarmState.Visible = false;
            picDiskFullState.Visible = false;

            dm1.MonitorVlossWorkState = 255;
            dm2.MonitorVlossWorkState = 255;
            dm1.MonitorWorkState = lordaTor.ImgWorkStatus.None;
            dm2.MonitorWorkState = lordaTor.ImgWorkStatus.None;
            dm1.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
            dm2.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
            dm1.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
            dm2.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
            dm1.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
            dm2.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;

            if (m_dw == null)
            {
                statusBar1.Panels[0].Text = "DVR is not supported by the viewer.";
                return;
            }

            LoadWkDeviceDivMode(pkt.DeviceIPAddress.ToString());
            SetSupportMultiUI(pkt.DeviceIPAddress.ToString());
            miFPScount = 0;
            bFPSdecided = false;

            // Live view is started from the packet itself; the wait after it is blocking, on the
            // calling thread.
            QueryLive(pkt);

            // ライブを実行してからでないと、tvStrageが現れないので、0.5秒間遅らせる。
            Thread.Sleep(500);

            statusBar1.Panels[0].Text = "DVR [" + pkt.DeviceIPAddress.ToString() + "] launched.";
		}
        /// <summary>
        /// Same launch as a double-click, but every step is inside a try block, so failures show
        /// their message in a dialog. Such failures include an empty selection (SelectedItems[0]
        /// throws) and a bad proxy port. Here the brand check and the table lookup run for any
        /// non-empty reply, even one without "OK"; an empty reply goes straight to the null test
        /// with the packet's existing code.
        /// </summary>
        private void miAddDVR_Click(object sender, System.EventArgs e)
        {
            bool bProxyAuthRequired = false;
            try
            {
                UpdWkDevice(false);

                if (tabWork.SelectedIndex != 0)
                {
                    tabWork.SelectedIndex = 0;
                }
                DevicePacket pkt = lvAvDevices.SelectedItems[0].Tag as DevicePacket;

                if (pkt.DNS != "")
                {
                    VALDATO.Class.ResDnsData rdnsd = new VALDATO.Class.ResDnsData();
                    rdnsd.StrDNS = pkt.DNS;
                    VALDATO.Class.DNStoIP DtoIp = new VALDATO.Class.DNStoIP();
                    DtoIp.SearchDNStoIp(rdnsd);
                    if (rdnsd.bSearchIP)
                    {
                        EditWkDevice(pkt.DeviceIPAddress.ToString(), pkt.Port, rdnsd.StrNetIP);
                        pkt.DeviceIPAddress = IPAddress.Parse(rdnsd.StrNetIP);
                    }

                }

                DVRNetRequest dvrNetRequest = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
                dvrNetRequest.SpecifiedRespType = "text/html";
                string sRet = dvrNetRequest.WaitRequest("/vb.htm?", "getmachinecode", out bProxyAuthRequired);
                if (bProxyAuthRequired)
                {
                    //USER/PASSWORD 認證資訊有誤，請透過代理伺服器認証資訊詢問您系統的管理者
                    frmProxyAuthentication f = new frmProxyAuthentication();
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        if (f.defineproxy)
                        {//不使用代理伺服器
                            m_WebProxy = null;
                        }
                        else
                        {
                            m_WebProxy = new WebProxy(f.txtProxyAddr.Text, int.Parse(f.txtProxyPort.Text));
                            if (f.txtDomain.Text.Trim() != "")
                            {
                                m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text, f.txtDomain.Text.Trim());
                            }
                            else
                            {
                                m_WebProxy.Credentials = new NetworkCredential(f.txtUserName.Text.Trim(), f.txtPassword.Text);
                            }

                        }

                        dm1.WebProxy = m_WebProxy;
                        dm2.WebProxy = m_WebProxy;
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

                    }

                    DVRNetRequest r = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
                    r.SpecifiedRespType = "text/html";
                    sRet = r.WaitRequest("/vb.htm?", "getmachinecode");
                }

                if (sRet != "")
                {
                    // Only a reply longer than two characters that starts with "OK" replaces
                    // pkt.MachineCode; element 1 after the split is the code, with 1341 mapped to
                    // 1340.
                    if ((sRet.Length > 2) && (sRet.Substring(0, 2) == "OK"))
                    {
                        string[] asRet = sRet.Split('=', '\n', '\0');
                        if (asRet.Length >= 2)
                        {
                            if (asRet[1] == "1341")
                            {
                                asRet[1] = "1340";//1340,1341 Rev 2.04
                            }
                            pkt.MachineCode = asRet[1];
                        }
                    }

                    DVRNetRequest dvrNetRequestA = new DVRNetRequest(pkt.DeviceIPAddress.ToString(), pkt.Port, m_WebProxy);
                    dvrNetRequestA.SpecifiedRespType = "text/html";
                    string sRetA = dvrNetRequestA.WaitRequest("/vb.htm?", "sys.brand");
                    string[] asRetA = sRetA.Split('=', '\n', '\0');
                    if (asRetA.Length >= 2)
                    {	//ipcamera 判斷品牌
                        if (asRetA[1] != "American Dynamics")
                        {
                            MessageBox.Show(MsgAddDVR1 + pkt.DeviceIPAddress.ToString() + MsgAddDVR2);
                            statusBar1.Panels[0].Text = "DVR [" + pkt.DeviceIPAddress.ToString() + "] is not online.";
                            return;
                        }
                    }

                    DataRow[] drMAC = ds.MACHINE.Select();

                    bool bisFound = false;
                    foreach (DataRow dr2 in drMAC)
                    {
                        if (pkt.MachineCode == dr2[0].ToString())
                        {
                            bisFound = true;
                            break;
                        }
                    }
                    if (!bisFound)
                    {
                        pkt.MachineCode = null;
                    }
                }

                // A device rejected here is reported as not online, whether its reply was empty or
                // its code was unknown.
                if (pkt.MachineCode == null)
                {
                    MessageBox.Show(MsgAddDVR1 + pkt.DeviceIPAddress.ToString() + MsgAddDVR2);
                    statusBar1.Panels[0].Text = "EDVR" +  " [" + pkt.DeviceIPAddress.ToString() + "] is not online.";
                    return;
                }

                // Same teardown order as the other launch paths: stop auto scanning, release the
                // 3024 net ID, save the division set, then close the monitors and log out.
                EndAutoScanChannels();

                if (m_dw != null && m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    m_dw.DestroyNetID();
                }
                UpdNowDivisionSet();

                if (m_dw != null)
                {
                    dm1.AllClose();
                    dm2.AllClose();
                    m_dw.DoLogout();
                }

                m_dw = VALDATO.Class.DeviceFactory.CreateDevice(pkt.MachineCode);
                m_dw.WorkState = VALDATO.Class.DvrWorkStatus.None;
                SetDvrWorkUI();

                tbtmRecord.Enabled = false;
                tbtmRecord.Pushed = false;
                tbtmRecord.Text = "Record";
                lblRecState.Text = resRecordOff;
                picAlarmState.Visible = false;
                picDiskFullState.Visible = false;

                dm1.MonitorVlossWorkState = 255;
                dm2.MonitorVlossWorkState = 255;
                dm1.MonitorWorkState = lordaTor.ImgWorkStatus.None;
                dm2.MonitorWorkState = lordaTor.ImgWorkStatus.None;
                dm1.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
                dm2.MonitorRecWorkState = lordaTor.ImgRecordState.NoRecord;
                dm1.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
                dm2.MonitorMotionAlarmWorkState = lordaTor.ImgMotionAlarmState.NoMotion;
                dm1.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
                dm2.MonitorSensorAlarmWorkState = lordaTor.ImgSensorAlarmState.NoSensorAlarm;
                miFPScount = 0;
                bFPSdecided = false;
                if (m_dw == null)
                {
                    statusBar1.Panels[0].Text = "EDVR" + " is not supported by the viewer.";
                    return;
                }

                LoadWkDeviceDivMode(pkt.DeviceIPAddress.ToString());
                SetSupportMultiUI(pkt.DeviceIPAddress.ToString());
                QueryLive(pkt);

                statusBar1.Panels[0].Text = "EDVR" + " [" + pkt.DeviceIPAddress.ToString() + "] launched.";


            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The selected packet is used only for the IP in the status text, which is set before
        /// DelNonUseDevice runs. The direct cast throws if the Tag is not a DevicePacket.
        /// </summary>
        private void miDelDVRRec_Click(object sender, System.EventArgs e)
        {
            if (lvAvDevices.SelectedItems.Count == 0)
            {
                return;
            }
            DevicePacket pkt = (DevicePacket)lvAvDevices.SelectedItems[0].Tag;
            string sip = pkt.DeviceIPAddress.ToString();
            statusBar1.Panels[0].Text = "EDVR" + " [" + sip + "] deleted.";
            DelNonUseDevice();
        }

        /// <summary>
        /// 切換顯示支援的 DEVICE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuSupportedDevices_Click(object sender, System.EventArgs e)
        {
            // The hard cast throws if the sender is some other menu item type. Toggling the check
            // and then reloading and rescanning rebuilds the list with the changed setting.
            VALDATO.Class.TELLALIXMenuItem miSender = (VALDATO.Class.TELLALIXMenuItem)sender;
            miSender.Checked = !miSender.Checked;
            lvAvDevices.Clear();
            LoadInitAvDevices();
            if (scaner != null)
            {
                scaner.Scan();
            }
            statusBar1.Panels[0].Text = "Device list updated.";
        }

		/// <summary>
		/// 暫停作業
		/// </summary>
		/// <remarks>停止目前的紀錄、同時暫停播放者 (回傳結果，2005-08-18)</remarks>
		private bool AskStopWork()
		{
			// Returns false when there is no device or it has no address. When the device is
			// neither playing nor paused, nothing is done and the result is true.
			if(m_dw == null || m_dw.IPAddress == null)
			{
				return false;
			}

			if(m_dw.WorkState == VALDATO.Class.DvrWorkStatus.Play
				|| m_dw.WorkState == VALDATO.Class.DvrWorkStatus.Pause)
			{
				// Only the visible monitor is paused; if neither is visible, DoStop is still
				// called.
				if(dm1.Visible)
				{
					dm1.AllPause();
				}
				else if(dm2.Visible)
				{
					dm2.AllPause();
				}

				//暫停目前的工作狀態
				if(!m_dw.DoStop())
				{
					// A failed stop writes to the second status panel and returns false without
					// restoring the division set.
					statusBar1.Panels[1].Text = "Stop error";
					return false;
				}
				// After a successful stop, the division set saved earlier by UpdNowDivisionSet is
				// loaded back.
				LoadNowDivisionSet();
			}
			return true;
		}

        
    }
}
