/*
 * Keeps the per-user DVR settings in the typed DataSet `ds` in step with the monitoring UI and
 * saves them through the OleDb adapters. The `OWNER_DVR` rows are found by filter strings built
 * from `msUSER_ID` and the device IP, and usually its port. The first device node in `tvStorage`
 * supplies the working DVR, `m_dw` the machine details and `dm1` the channel layout.
 * `DIVISION_SET` rows keyed by `OWNER_ID` remember which real channel each screen showed. Edits
 * stay in memory until `SaveUserSettings` pushes them to the database. `dvrDA_RowUpdated` copies
 * each new identity value back into `OWNER_ID`.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

using VALDATO.Class;
using Microsoft.Win32;

namespace VALDATO
{
	/// <summary>
	/// frmMain 的摘要描述。
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
        #region Device Control
        
        /// <summary>
        /// 更新工作中的監視裝置
        /// </summary>
        /// <param name="bUpdate">是否略過裝置清單檢查</param>
        private void UpdWkDevice(bool bUpdate)
        {
            // When bUpdate is true the tree check is skipped, so the caller must make sure
            // `tvStorage` has a first node whose Tag is a `DevicePacket`; `m_dw` must also be set.
            if (!bUpdate)
            {
                //選中左邊DVR中樹狀目錄中第一個
                if (tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0) return;
            }
            //未設定
            if (m_dw == null) return;

            // The working DVR is always taken from the first root node, not from the selected
            // node.
            string strDvrIP = ((DevicePacket)tvStorage.Nodes[0].Tag).DeviceIPAddress.ToString();
            int iDvrPort = ((DevicePacket)tvStorage.Nodes[0].Tag).Port;
            string strDvrDns = ((DevicePacket)tvStorage.Nodes[0].Tag).DNS;
            string strDvrID = ((DevicePacket)tvStorage.Nodes[0].Tag).UserName;
            string strDvrPWD = ((DevicePacket)tvStorage.Nodes[0].Tag).UserPassword;
            
            //利用DVR IP尋找OWNER_DVR中符合的列
            string strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "' and DVR_PORT='" + iDvrPort.ToString() + "'";
            // IP and port together pick the row for this user; the same IP on another port gets
            // its own row.
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            // No match inserts a new row marked as the working DVR; the division code is "D" plus
            // the channel count, so 4 channels give "D4", and `cmbMode` index 0 is stored as
            // multi-play.
            if (rows.Length == 0)
            {
                //找不到，新增
                ds.OWNER_DVR.AddOWNER_DVRRow((dsSetting.USER_SETRow)ds.USER_SET.Rows.Find(msUSER_ID), //DB PK
                    strDvrIP,
                    iDvrPort,
                    m_dw.MachineCode,
                    strDvrID,
                    strDvrPWD,
                    true,
                    "D" + dm1.Channels.Count.ToString(),
                    (cmbMode.SelectedIndex == 0),       //UseMultiPlay
                    m_dw.DvrRight.Trim(),                 //DvrRight
                    strDvrDns);                         //DvrDns
            }
            else
            {
                // An existing row has everything refreshed except `DVR_DNS`, which is written only
                // on insert or through `EditWkDeviceDNS`.
                rows[0].BeginEdit();
                rows[0][ds.OWNER_DVR.DVR_IPColumn] = strDvrIP;
                rows[0][ds.OWNER_DVR.DVR_PORTColumn] = iDvrPort; 
                rows[0][ds.OWNER_DVR.MACHINE_CODEColumn] = m_dw.MachineCode;
                rows[0][ds.OWNER_DVR.DVR_IDColumn] = strDvrID;
                rows[0][ds.OWNER_DVR.DVR_PWDColumn] = strDvrPWD;
                rows[0][ds.OWNER_DVR.DIVISION_CODEColumn] = "D" + dm1.Channels.Count.ToString();
                rows[0][ds.OWNER_DVR.USE_MULTIPLAYColumn] = (cmbMode.SelectedIndex == 0);
                rows[0][ds.OWNER_DVR.DVR_RIGHTColumn] = m_dw.DvrRight.Trim();
                rows[0].EndEdit();
            }

            //下面數行是為了解決DataRow 被設成Detached，取出該列進行修改
            rows = ds.OWNER_DVR.Select(strFilter);       
            // The row found again here is held in edit mode while the loop below sets the working
            // flag on every row.
            rows[0].BeginEdit();

            //將其他項設定為不執行
            foreach (DataRow r in ds.OWNER_DVR.Rows)
            {
                // Deleted rows are skipped because reading their columns throws. Only rows with
                // this IP and port (compared as trimmed text) get `WORK_DVR` true, so one DVR ends
                // up as the working one.
                if (r.RowState != DataRowState.Deleted)
                {
                    //將其他的紀錄設為false，但必須先驗證資料不得為null，否則會造成exception
                    //the runtime will generate an exception and the new value will not be set	
                    if (r[ds.OWNER_DVR.DVR_IPColumn].ToString().Trim() == strDvrIP && r[ds.OWNER_DVR.DVR_PORTColumn].ToString().Trim() == iDvrPort.ToString().Trim())
                       r[ds.OWNER_DVR.WORK_DVRColumn] = true;
                    else
                       r[ds.OWNER_DVR.WORK_DVRColumn] = false;
                }
            }
            rows[0].EndEdit();
        }

        /// <summary>
        /// 使用新IP修改當前DVR IP
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="strNewIP"></param>
        private void EditWkDevice(DataRow[] rows, string strNewIP)
        {
            // Requires rows to hold at least one row. Either way the value written to the first
            // row is strNewIP.
            string strDvrIP = rows[0][ds.OWNER_DVR.DVR_IPColumn].ToString().Trim();
            if (strDvrIP != strNewIP) 
            {
                strDvrIP = strNewIP;
            }
            rows[0].BeginEdit();
            rows[0][ds.OWNER_DVR.DVR_IPColumn] = strDvrIP;
            rows[0].EndEdit();
        }

        /// <summary>
        /// Moves the user's row for the old IP and port to a new IP. If no row matches, nothing
        /// changes.
        /// </summary>
        private void EditWkDevice(string strOldIP, int iOldPort, string strNewIP)
        {
            string strDvrIP = strOldIP;
            int iDvrPort = iOldPort;
            //利用DVR IP尋找OWNER_DVR中符合的列
            string strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "' and DVR_PORT='" + iDvrPort.ToString() + "'";
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            if (rows.Length == 0)
            {
                return;
            }
            else
            {
                rows[0].BeginEdit();
                rows[0][ds.OWNER_DVR.DVR_IPColumn] = strNewIP;
                rows[0].EndEdit();
            }
            return;
        }
        
        /// <summary>
        /// 複製DNS到 Board Casting用
        /// </summary>
        /// <param name="strOldIP"></param>
        /// <param name="iOldPort"></param>
        /// <param name="strDNS"></param>
        private void EditWkDeviceDNS(string strOldIP, int iOldPort, string strDNS)
        {
            // Copies a DNS name into the `DVR_DNS` column of the row matching the old IP and port;
            // no match means no change.
            string strDvrIP = strOldIP;
            int iDvrPort = iOldPort;
            //利用DVR IP尋找OWNER_DVR中符合的列
            string strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "' and DVR_PORT='" + iDvrPort.ToString() + "'";
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            if (rows.Length == 0)
            {
                return;
            }
            else
            {
                rows[0].BeginEdit();
                rows[0][ds.OWNER_DVR.DVR_DNSColumn] = strDNS;
                rows[0].EndEdit();
            }
        }

        /// <summary>
        /// Registers a DVR seen at this IP without a machine code; an existing row for the user and
        /// IP is left untouched, whatever its port.
        /// </summary>
        private void UpdNullMCDevice(string tmp_DvrIp, ushort tmp_DvrPort, string tmp_DvrDns)
        {
            string strDvrIP = tmp_DvrIp;
            int iDvrPort = tmp_DvrPort;
            string strDvrDns = tmp_DvrDns;
            string strDvrID = "";
            string strDvrPWD = "";

            string strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "'";
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            // `MACHINE_CODE` is made nullable on the table before the insert below passes null.
            // The setting stays on the table after this call and applies even when no row is
            // added.
            ds.OWNER_DVR.MACHINE_CODEColumn.AllowDBNull = true;
            // The new row is not the working DVR and does not use multi-play; machine code,
            // division code and right are left null, and ID and password are empty.
            if (rows.Length == 0)
            {
                //找不到，新增
                ds.OWNER_DVR.AddOWNER_DVRRow((dsSetting.USER_SETRow)ds.USER_SET.Rows.Find(msUSER_ID), //DB PK
                    strDvrIP,
                    iDvrPort,
                    null,
                    strDvrID,
                    strDvrPWD,
                    false,
                    null,
                    false,
                    null,
                    strDvrDns);
            }
        }

        /// <summary>
        /// 移掉未登入到監控畫面
        /// </summary>
        private void DelNonUseDevice()
        {
            // Requires a selected item in `lvAvDevices` whose Tag is a `DevicePacket`.
            string strDvrIP = ((DevicePacket)lvAvDevices.SelectedItems[0].Tag).DeviceIPAddress.ToString();
            int iDvrPort = ((DevicePacket)lvAvDevices.SelectedItems[0].Tag).Port;
            string strFilter = "USER_ID = '" + msUSER_ID + "' and DVR_IP ='" + strDvrIP + "' and DVR_PORT='" + iDvrPort.ToString() + "'";

            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            if (rows.Length != 0)
            {
                // `Delete` only marks the row; the database delete happens at the next
                // `dvrDA.Update` in `SaveUserSettings`.
                rows[0].Delete();
            }
            // The list item is removed even when no stored row matched.
            lvAvDevices.SelectedItems[0].Remove();
        }

        /// <summary>
        /// Looks up by user and IP only, ignoring the port, and returns the first match trimmed;
        /// with no match both outputs are empty strings.
        /// </summary>
        private void GetDVRIdAndPwd(string strUSER_ID, string strDVR_IP, out string strDVR_ID, out string strDVR_PWD)
        {
            //利用DVR IP & User ID尋找OWNER_DVR中符合的列
            string strFilter = "USER_ID='" + strUSER_ID + "' and DVR_IP='" + strDVR_IP + "'";
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            if (rows.Length == 0)
            {
                strDVR_ID = "";
                strDVR_PWD = "";
            }
            else
            {
                strDVR_ID =  rows[0][ds.OWNER_DVR.DVR_IDColumn].ToString().Trim();
                strDVR_PWD = rows[0][ds.OWNER_DVR.DVR_PWDColumn].ToString().Trim();
            }
        }

        /// <summary>
        /// 依據DB設定，更新分割畫面上方的 Panel 顯示控制
        /// </summary>
        /// <param name="strDeviceIpAddress"></param>
        private void SetSupportMultiUI(string strDeviceIpAddress)
        {
            // Matches on IP alone across all users. Index 0 of `cmbMode` means multi-play, the
            // same meaning `UpdWkDevice` stores.
            DataRow[] rows = ds.OWNER_DVR.Select("DVR_IP='" + strDeviceIpAddress + "'");
            if (rows.Length != 0)
            {//已經登入過的
                cmbMode.Enabled = true;
                // The cast needs a non-null `USE_MULTIPLAY`; rows added by this file always give
                // it a value.
                if ((bool)rows[0][ds.OWNER_DVR.USE_MULTIPLAYColumn])
                    cmbMode.SelectedIndex = 0;
                else
                    cmbMode.SelectedIndex = 1;

                // For machine codes 3014 and 3024 the stored choice is shown but the user cannot
                // change it.
                if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014 || m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    cmbMode.Enabled = false;
                }
            }
            else
            {//剛增加進來的
                cmbMode.Enabled = true;
                // A DVR not seen before defaults to multi-play (index 0), except 3014 and 3024,
                // which are fixed to index 1.
                if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3014)
                {
                    cmbMode.SelectedIndex = 1;
                    cmbMode.Enabled = false;
                }
                else if (m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3024)
                {
                    cmbMode.SelectedIndex = 1;
                    cmbMode.Enabled = false;
                }
                else
                {
                    cmbMode.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 判斷DVR是否曾經用過
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        private bool IfDVRLogined(DevicePacket dp)
        {
            // True when the user has any row for this IP, on any port.
            string strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + dp.DeviceIPAddress.ToString() + "'";
            DataRow[] rows = ds.OWNER_DVR.Select(strFilter);
            if (rows.Length == 0) return false;
            return true;
        }

        /// <summary>
        /// 更新分割畫面
        /// </summary>
        private void UpdNowDivisionSet()
        {
            //沒有device
             if (tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0) return;
            //目前選定DVR
            string strDvrIP = ((DevicePacket)tvStorage.Nodes[0].Tag).DeviceIPAddress.ToString();

            // Saves the current `dm1` screen-to-channel mapping into `DIVISION_SET` for the
            // working DVR, under the current division code.
            string strFilter;
            DataRow[] ownerRows;
            dsSetting.OWNER_DVRRow ownerRow;
            DataRow[] rows;
            #region get old data from database by owner_id
            strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "'";
            ownerRows = ds.OWNER_DVR.Select(strFilter);
            // Without an `OWNER_DVR` row for the working DVR there is nothing to attach the layout
            // to, so nothing is saved.
            if (ownerRows.Length > 0)
            {
                ownerRow = (dsSetting.OWNER_DVRRow)ownerRows[0];
                //取得分割設定
                rows = ds.DIVISION_SET.Select("OWNER_ID='" + ownerRow.OWNER_ID + "' and DIVISION_CODE='D" + dm1.Channels.Count.ToString() + "'", "SCREEN_ID");
                if (rows.Length == 0)
                {
                    for (int i = 1; i <= dm1.Channels.Count; i++)
                    {
                        // First save for this division code: one row per screen. For "D4" that is
                        // four rows with screen numbers from `ChannelNO` and the real channel
                        // shown on each.
                        ds.DIVISION_SET.AddDIVISION_SETRow(ownerRow, "D" + dm1.Channels.Count.ToString(), dm1.Channels[i].ChannelNO, dm1.Channels[i].RealChannelID);
                    }
                }
                else
                {//避免DB中的分割設定與實際要顯示的不同，會造成init partial channel 錯誤
                    // A stored row count that differs from the screen count leaves the rows
                    // unchanged.
                    if (rows.Length != dm1.Channels.Count) return;
                    //更新現有資料
                    for (int i = 1; i <= rows.Length; i++)
                    {
                        // Only `CHANNEL_ID` is rewritten; the screen numbers of existing rows are
                        // kept.
                        rows[i - 1][ds.DIVISION_SET.CHANNEL_IDColumn] = dm1.Channels[i].RealChannelID;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 讀取最近監控設定存到分割畫面中
        /// </summary>
        private void LoadNowDivisionSet()
        {
            //沒有device
            if (tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0) return;

            // Only the first tab restores a layout.
            if (tabWork.SelectedIndex != 0) return;
            //目前選定DVR
            if(dm1.Visible || !this.Visible)
			{
				
				string strDvrIP = ((DevicePacket)tvStorage.Nodes[0].Tag).DeviceIPAddress.ToString();
		
				string strFilter;
				DataRow[] ownerRows;
				dsSetting.OWNER_DVRRow ownerRow;
				DataRow[] rows;

				strFilter = "USER_ID='" + msUSER_ID + "' and DVR_IP='" + strDvrIP + "'";
				ownerRows = ds.OWNER_DVR.Select(strFilter);
				if (ownerRows.Length > 0)
				{
					ownerRow = (dsSetting.OWNER_DVRRow)ownerRows[0];
					// Same lookup as `UpdNowDivisionSet`: this owner's rows for the current
					// division code, in screen order.
					rows = ds.DIVISION_SET.Select("OWNER_ID='" + ownerRow.OWNER_ID + "' and DIVISION_CODE='D" + dm1.Channels.Count.ToString() + "'", "SCREEN_ID");
					//若是原來有設定DivisionSet，避免DB中的分割設定與實際要顯示的不同，會造成init partial channel 錯誤
					if (rows.Length != 0)
					{
						if (rows.Length != dm1.Channels.Count) return;
						dm1.TargetMachineCode = m_dw.MachineCode;
						// Multi-play follows `cmbMode` only when the device supports it; otherwise
						// it is forced off.
						dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
		
						if (m_dw.SupportMultiPlay)
							dm1.UseMultiPlay = (cmbMode.SelectedIndex == 0);
						else
							dm1.UseMultiPlay = false;

						// Screen i gets its saved real channel. Example: a row for screen 2 with
						// `CHANNEL_ID` 3 takes its Uri from tree node index 2 and
						// `ChannelTitles[2]`.
						for (int i = 1; i <= rows.Length; i++)
						{
							int tmp_ChannelID = (int)rows[i - 1][ds.DIVISION_SET.CHANNEL_IDColumn];
							// A saved channel of 0 means the screen was empty, so it is closed.
							if (tmp_ChannelID != 0)
							{
								int tmp_Status = tvStorage.Nodes[0].Nodes[tmp_ChannelID - 1].ImageIndex;
								
								Uri myUri = tvStorage.Nodes[0].Nodes[tmp_ChannelID - 1].Tag as Uri;
								dm1.Channels[i].Uri = myUri;
								dm1.Channels[i].RealChannelID = tmp_ChannelID;
								dm1.Channels[i].ChannelTitle = m_dw.ChannelTitles[tmp_ChannelID - 1];
								dm1.Channels[i].Run();
								// A tree node whose `ImageIndex` is 2 is started and then paused
								// right away.
								if (tmp_Status == 2)
									dm1.Channels[i].Pause();
							}
							else
							{
								dm1.Channels[i].Close();
							}
						}
					}
					else
					{
						// With no saved layout, screen i shows real channel i, using tree node i-1
						// and title i-1.
						dm1.TargetMachineCode = m_dw.MachineCode;
						dm1.SupportMultiPlay = m_dw.SupportMultiPlay;
		
						if (m_dw.SupportMultiPlay)
							dm1.UseMultiPlay = (cmbMode.SelectedIndex == 0);
						else
							dm1.UseMultiPlay = false;

						for (int i = 1; i <= dm1.Channels.Count; i++)
						{
							int tmp_Status = tvStorage.Nodes[0].Nodes[i - 1].ImageIndex;
							Uri myUri = tvStorage.Nodes[0].Nodes[i - 1].Tag as Uri;
							dm1.Channels[i].Uri = myUri;
							dm1.Channels[i].RealChannelID = i;
							dm1.Channels[i].ChannelTitle = m_dw.ChannelTitles[i - 1];
							dm1.Channels[i].Run();
							if (tmp_Status == 2)
								dm1.Channels[i].Pause();
						}
						// The default mapping is then saved as new `DIVISION_SET` rows, so the
						// next load takes the saved-layout branch.
						UpdNowDivisionSet();
					}


					// Alarm detection starts only when an owner row exists and the row count did
					// not cause an early return.
					dm1.StartDetectAlarm();
				}
			}
			else if (dm2.Visible)
			{
				dm2.TargetMachineCode = m_dw.MachineCode;
				dm2.SupportMultiPlay = m_dw.SupportMultiPlay;

				// `dm2` has a single screen and keeps whatever real channel it already held; with
				// 0 nothing is started.
				int tmp_ChannelID = dm2.Channels[1].RealChannelID;
				if (tmp_ChannelID != 0)
				{
					Uri myUri = tvStorage.Nodes[0].Nodes[tmp_ChannelID - 1].Tag as Uri;
					dm2.Channels[1].Uri = myUri;
			
					dm2.Channels[1].ChannelTitle = m_dw.ChannelTitles[tmp_ChannelID - 1];
					dm2.Channels[1].Run();
		
					dm2.StartDetectAlarm();
				}
			}
        }

        /// <summary>
        /// 取得最近該DVR監控分割畫面的設定值
        /// </summary>
        /// <param name="strUSER_ID"></param>
        /// <param name="strDvrIP"></param>
        /// <returns></returns>
        private DataView GetDIVISION_SETDataView(string strUSER_ID, string strDvrIP)
        {
            // Returns an empty, unbound view when the user has no row for this IP. Otherwise the
            // view holds all of that owner's division codes, ordered by code and then screen.
            DataView dvt = new DataView();
            string strFilter;
            
            DataRow[] ownerRows;
            dsSetting.OWNER_DVRRow ownerRow;

            strFilter = "USER_ID='" + strUSER_ID + "' and DVR_IP='" + strDvrIP + "'";
            ownerRows = ds.OWNER_DVR.Select(strFilter);
            if (ownerRows.Length > 0)
            {
                ownerRow = (dsSetting.OWNER_DVRRow)ownerRows[0];
                dvt.Table = ds.Tables["DIVISION_SET"];
                dvt.RowFilter = "OWNER_ID='" + ownerRow.OWNER_ID + "'";
                dvt.Sort = "DIVISION_CODE,SCREEN_ID";
            }
            return dvt;
        }

        #endregion

        #region Support_Mach Control

        /// <summary>
        /// 讀取可支援的機型，以及該使用者的設定值
        /// </summary>
        private bool LoadSupportMachToMenuItems()
        {
            // Builds one menu item per `MACHINE` row, ordered by `SORT`, and checks the ones this
            // user has in `SUPPORT_MACH`.
            try
            {
                //** Load Device List
                DataRow[] drowDevs = ds.MACHINE.Select("", "SORT");
                DataRow[] drowSupsMach = ds.SUPPORT_MACH.Select("USER_ID='" + msUSER_ID + "'");
                TELLALIXMenuItem itm;
                foreach (DataRow drowDev in drowDevs)
                {
                    itm = new TELLALIXMenuItem();
                    // Columns are read by position: 0 is the machine code, 1 the description and 2
                    // the menu text.
                    itm.MachineCode = (string)drowDev[0];
                    itm.MachineDesc = (string)drowDev[1];
                    itm.Text = (string)drowDev[2];
                    itm.Click += new EventHandler(menuSupportedDevices_Click);
                    ctxADevice.MenuItems.Add(itm);

                    foreach (DataRow drowSupMach in drowSupsMach)
                    {
                        // `SUPPORT_MACH` column 1 holds the machine code that is matched against
                        // `MACHINE` column 0.
                        if ((string)drowSupMach[1] == (string)drowDev[0])
                        {
                            itm.Checked = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns false; items already added before the failure stay in the
                // menu.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 刪除記錄
        /// </summary>
        /// <param name="strMACHINE_CODE"></param>
        /// <returns></returns>
        private bool DelSupportMachRecord(string strMACHINE_CODE)
        {
            try
            {
                // Finds the row by the user and machine-code key. An absent record still counts as
                // success, and the delete is sent to the database only by `SaveUserSettings`.
                dsSetting.SUPPORT_MACHRow r = ds.SUPPORT_MACH.FindByUSER_IDMACHINE_CODE(msUSER_ID, strMACHINE_CODE);
                if (r != null)
                    r.Delete();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 新增記錄
        /// </summary>
        /// <param name="strMACHINE_CODE"></param>
        /// <returns></returns>
        private bool AddSupportMachRecord(string strMACHINE_CODE)
        {
            try
            {
                // The existence check keeps the user and machine-code key from being added twice.
                if (ds.SUPPORT_MACH.FindByUSER_IDMACHINE_CODE(msUSER_ID, strMACHINE_CODE) == null)
                {
                    ds.SUPPORT_MACH.AddSUPPORT_MACHRow(msUSER_ID, strMACHINE_CODE);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends pending changes table by table, with `OWNER_DVR` before `DIVISION_SET` so new
        /// owner rows already have their `OWNER_ID` from `dvrDA_RowUpdated`.
        /// </summary>
        private void SaveUserSettings() 
        {
            try
            {
                supportDA.Update(ds, "SUPPORT_MACH");
                userDA.Update(ds, "USER_SET");
                dvrDA.Update(ds, "OWNER_DVR");
                // Only added and modified `DIVISION_SET` rows are sent; deleted ones are not
                // passed to `divDA`.
                DataTable dtchanges = ds.DIVISION_SET.GetChanges(DataRowState.Added | DataRowState.Modified);
                if (dtchanges != null)
                {
                    divDA.Update(dtchanges);
                    dtchanges.Dispose();
                }
                // `AcceptChanges` runs only if every update succeeded; after an error the pending
                // changes stay and the message is shown to the user.
                ds.AcceptChanges();
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Runs the adapter's delete command straight against the database, opening and closing its
        /// connection, then queues one `SUPPORT_MACH` row per code in
        /// `DeviceFactory.SupportedMachineCodes` for this user. There is no try block, so database
        /// errors reach the caller.
        /// </summary>
        private void UpdateSupportedDevices()
        {
            supportDA.DeleteCommand.Connection.Open();
            supportDA.DeleteCommand.ExecuteNonQuery();
            supportDA.DeleteCommand.Connection.Close();
            ArrayList ary = DeviceFactory.SupportedMachineCodes;
            for (int i = 0; i < ary.Count; i++)
            {
                DataRow dr = ds.Tables["SUPPORT_MACH"].NewRow();
                dr["USER_ID"] = msUSER_ID;
                dr["MACHINE_CODE"] = (string)ary[i];
                ds.Tables["SUPPORT_MACH"].Rows.Add(dr);
            }
            // `Update` sends the rows added above as inserts, together with any other pending
            // `SUPPORT_MACH` changes.
            supportDA.Update(ds, "SUPPORT_MACH");
        }

        /// <summary>
        /// After each row `dvrDA` writes, reads the identity just generated on `conn` and stores it
        /// in the row's `OWNER_ID`; updates and deletes are left alone.
        /// </summary>
        private void dvrDA_RowUpdated(object sender, System.Data.OleDb.OleDbRowUpdatedEventArgs e)
        {
            int nids = 0;
            OleDbCommand cmdids = new OleDbCommand("SELECT @@IDENTITY", conn);
            if (e.StatementType == StatementType.Insert)
            {
                nids = (int)cmdids.ExecuteScalar();
                e.Row["OWNER_ID"] = nids;
            }
        }

        /// <summary>
        /// FrameRate time-out event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerFrameRate_Tick(object sender, System.EventArgs e)
        {
            // The picture count is read on every tick, even when `dm1` is hidden.
            int nPicCount = dm1.GetPicCount();
            //主畫面顯示
            if (dm1.Visible)
            {
                #region 判斷當 TI EVM 沒有啟動時轉換至 JPEG 模式
                if (m_dw != null)
                {
                    // Counts consecutive ticks where a 3016 in multi-play mode has running
                    // channels but no pictures. `bFPSdecided` stops the check once the user has
                    // been asked.
                    if (!bFPSdecided
                        && m_dw.MachineCode == VALDATO.Class.DeviceFactory.MachineCode3016
                        && dm1.UseMultiPlay
                        && nPicCount < 1
                        && dm1.Channels.RunStateCount > 0
                        )
                    {
                        // The counter reaches 6 after six such ticks, so the seventh in a row
                        // shows the prompt. The flag is set first, so the user is asked only once
                        // whatever the answer.
                        if (miFPScount > 5)
                        {
                            bFPSdecided = true;
                            if (MessageBox.Show(MsgtimerFrameRate, "AD EDVR Client Message", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                            {
                                // Accepting stops all channels, switches to the non-multi-play
                                // mode, saves that choice through `UpdWkDevice`, and restarts the
                                // channels.
                                dm1.AllStop();
                                cmbMode.SelectedIndex = 1;
                                dm1.UseMultiPlay = false;
                                UpdWkDevice(false);
                                dm1.AllRun();
                            }
                        }
                        else
                        {
                            //& State is RUN, fps is 0, but not continus for 5 seconds.
                            miFPScount++;
                        }
                    }
                    else
                    {
                        // Any tick that does not meet the condition resets the count, so only an
                        // unbroken run triggers the prompt.
                        miFPScount = 0;
                    }
                }
                #endregion

                // Status panel 5 shows the pictures counted for whichever of `dm1` or `dm2` is
                // visible.
                statusBar1.Panels[5].Text = nPicCount + " fps";
            }
            //會議圖文介紹顯示
            else if (dm2.Visible)
            {
                statusBar1.Panels[5].Text = dm2.GetPicCount() + " fps";
            }
        }

        private void axWebBrowser1_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
        {
            // Status panel 0 mirrors the embedded browser's status text.
            statusBar1.Panels[0].Text =e.text;
        }

        private void axWebBrowser1_NavigateComplete2(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)
        {
            // After every navigation the page title is set to "networkviewer" if it differs.
            mshtml.IHTMLDocument2 htmlDoc = (mshtml.IHTMLDocument2)axWebBrowser1.Document;
            if (htmlDoc.title != "networkviewer")
            {
                htmlDoc.title = "networkviewer";
            }
        }
        

    }
}
