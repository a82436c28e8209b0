using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.IO;
using lordaTor;

namespace VALDATO.Class
{
	/// <summary>
	/// Control system class.
	/// </summary>
	public class DvrWork3024:DvrSystemData ,IDvrWorkOrg
	{
		/// <summary>
		/// IP Address of DVR.
		/// </summary>
		private string m_sDvrIP;

		/// <summary>
		/// Port number of DVR.
		/// </summary>
		private int m_iDvrPort;

		/// <summary>
		/// Firmware version of DVR.
		/// </summary>
		private string m_firmwareVersion;

		/// <summary>
		/// Hard version of DVR.
		/// </summary>
		private string m_HardNumber;

		/// <summary>
		/// Channels state of DVR.
		/// </summary>
		private bool[]	m_bChannelsState				= new bool[16]{true,true,true,true,false,false,false,false,false,false,false,false,false,false,false,false};

		private bool[] m_bPTZChannelsState				= new bool[16];

		/// <summary>
		/// Client work status.
		/// </summary>
		private DvrWorkStatus		m_WorkState			= DvrWorkStatus.None;

		// DVR system status
		private DvrRecordStatus		m_RecordState		= DvrRecordStatus.NoRecord;
		private DvrMotionAlarmStatus m_MotionAlarmState	= DvrMotionAlarmStatus.NoMotion;
		private DvrSensorAlarmStatus m_SensorAlarmState	= DvrSensorAlarmStatus.NoSensorAlarm;
		private DvrDiskFullStatus	m_DiskFullState		= DvrDiskFullStatus.NoDiskFull;
		private DvrDiskErrorStatus	m_DiskErrorState	= DvrDiskErrorStatus.NoDiskError;

		private string				m_netID				= "";
		private short				m_playRate			= 1;
		private dsPlayList			m_ds				= null;
		private string				m_DvrRight			= "0";

		/// <summary>
		/// Image play rate.  0:Low Quilty , 1:Default , 2-4:High Quilty.
		/// </summary>
		private short				m_imgPlayRate		= 0;
		private bool				m_NPterm			= false;
		private WebProxy			m_WebProxy				= null;
		private string				m_DvrDns					= "";

		/// <summary>
		/// Constractor of DvrWork.
		/// </summary>
		public DvrWork3024()
		{
			ClearWork();
		}

		#region public functions

		/// <summary>
		/// Start work.
		/// </summary>
		/// <param name="strDvrIP">DVR IP address.</param>
		/// <param name="intDvrPort">DVR port number.</param>
		public void StartWork(string strDvrIP , int intDvrPort , WebProxy wp , string strDvrDns)
		{
			// WorkState goes back to Live only when the target address or port changes.
			// Reconnecting to the same recorder keeps the current playback state. The comparison
			// uses the untrimmed IP, so a padded string counts as a change.
			if(m_sDvrIP != strDvrIP || m_iDvrPort != intDvrPort)
			{
				m_WorkState = DvrWorkStatus.Live;
			}
			m_sDvrIP = strDvrIP.Trim();
			m_iDvrPort = intDvrPort;
			m_WebProxy = wp;
			m_DvrDns = strDvrDns;
		}

		/// <summary>
		/// Clear all work.
		/// </summary>
		public void ClearWork()
		{
			m_WorkState = DvrWorkStatus.None;
			m_sDvrIP = null;
			m_iDvrPort = 0;
			m_netID = "";
		}

		/// <summary>
		/// Releases the session id on the recorder. The local id is cleared only after an "OK"
		/// reply; with no session held it returns false without any request.
		/// </summary>
		public virtual bool DestroyNetID()
		{
			if(m_netID != "")
			{
				string strReturnValue = this.doRequest("/" , "netid?delete=" + m_netID);
				if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
				{
					m_netID = "";
					return true;
				}
				else
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Any session already held is released first. A reply is accepted only if it is a single
		/// character from '1' to '7', which then becomes the session id added to later requests.
		/// </summary>
		public virtual bool GetNetID()
		{
			if(m_netID != "")
			{
				DestroyNetID();
			}
			string strReturnValue = this.doRequest("/" , "netid?get=1");
			if(strReturnValue.Length == 1 && strReturnValue[0] >= '1' && strReturnValue[0] <= '7')
			{
				m_netID = strReturnValue;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Get a play list.
		/// </summary>
		/// <param name="nHDDNo"></param>
		/// <param name="nStartIndex"></param>
		/// <param name="nCounts"></param>
		/// <param name="DisplayNPterm"></param>
		/// <returns>True:Sucess , False:fail.</returns>
		public bool GetPlayList(int nHDDNo , int nStartIndex , int nCounts , short DisplayNPterm)
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue = this.doRequest("/" , "getsearchlist?net_id=" + m_netID);
			}
			else
			{
				strReturnValue = this.doRequest("/" , "getsearchlist");
			}
			// The ntsc state is fetched on every call because createPlayList needs it to order the
			// date fields.
			string strNPterm = this.doRequest("/" , "getstate?value=ntsc");
			return createPlayList(strReturnValue , strNPterm , DisplayNPterm);
		}

		/// <summary>
		/// Pausing is local only: no request is sent, and WorkState becomes Pause. Resuming sends
		/// button 2 and, on failure, returns without resetting the rate.
		/// </summary>
		public bool DoPause(bool bPause)
		{
			if(bPause)
			{
				m_WorkState = DvrWorkStatus.Pause;
			}
			else
			{
				string strReturnValue;
				if(m_netID != "")
				{
					strReturnValue = this.doRequest("/" , "btn?value=2&net_id=" + m_netID);
				}
				else
				{
					strReturnValue = this.doRequest("/" , "btn?value=2");
				}
				if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
				{
					m_WorkState = DvrWorkStatus.Play;
				}
				else
				{
					return false;
				}
			}
			// Both pause and resume reset the playback speed to normal.
			this.PlayRate = 1;
			return true;
		}

		/// <summary>
		/// Forward speeds cycle 1 -&gt; 2 -&gt; 4 -&gt; 1, and reverse speeds step back toward 1
		/// (-4 -&gt; -2 -&gt; 1). Any other rate stays unchanged.
		/// </summary>
		public bool DoForward()
		{
			if(this.PlayRate == 1)
			{
				this.PlayRate = 2;
			}
			else
				if(this.PlayRate == 2)
			{
				this.PlayRate = 4;
			}
			else
				if(this.PlayRate == 4)
			{
				this.PlayRate = 1;
			}
			else
				if(this.PlayRate == -2)
			{
				this.PlayRate = 1;
			}
			else
				if(this.PlayRate == -4)
			{
				this.PlayRate = -2;
			}
			return true;
		}

		/// <summary>
		/// Reverse speeds cycle 1 -&gt; -2 -&gt; -4 -&gt; -2, and forward speeds step down (4 -&gt;
		/// 2 -&gt; 1). Any other rate stays unchanged.
		/// </summary>
		public bool DoReward()
		{
			if(this.PlayRate == 1)
			{
				this.PlayRate = -2;
			}
			else
				if(this.PlayRate == 2)
			{
				this.PlayRate = 1;
			}
			else
				if(this.PlayRate == 4)
			{
				this.PlayRate = 2;
			}
			else
				if(this.PlayRate == -2)
			{
				this.PlayRate = -4;
			}
			else
				if(this.PlayRate == -4)
			{
				this.PlayRate = -2;
			}
			return true;
		}

		/// <summary>
		/// Stop work.
		/// </summary>
		public bool DoStop()
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue = this.doRequest("/" , "btn?value=1&net_id=" + m_netID);
			}
			else
			{
				strReturnValue = this.doRequest("/" , "btn?value=1");
			}
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Live;
				this.PlayRate = 1;
				return true;
			}
			else
			{
				return false;
			}
			
		}

		public void DoStop(DVRWorkCallBack frmCB)
		{
			doTrap(frmCB);
		}

		/// <summary>
		/// Returns "0" when the recorder answers "OK" and "5" otherwise. Both this and DoStopRecord
		/// send the same button 4.
		/// </summary>
		public string DoRecord()
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue= this.doRequest("/" , "btn?value=4&net_id=" + m_netID);
			}
			else
			{
				strReturnValue= this.doRequest("/" , "btn?value=4");
			}
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				return "0";
			}
			else
			{
				return "5";
			}
		}

		public bool DoStopRecord()
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue= this.doRequest("/" , "btn?value=4&net_id=" + m_netID);
			}
			else
			{
				strReturnValue= this.doRequest("/" , "btn?value=4");
			}
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Play a dvr video.
		/// </summary>
		/// <param name="strEntryID">Entry ID in play list dataset.</param>
		/// <returns>True:Success , False:fail.</returns>
		public bool DoPlay(string HDDNo , string strEntryID)
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue = this.doRequest("/" , "playsearchlist?value=" + strEntryID + "&net_id=" + m_netID);
			}
			else
			{
				strReturnValue = this.doRequest("/" , "playsearchlist?value=" + strEntryID);
			}
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Play;
				this.PlayRate = 1;
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool DoSearch(string strDateTime)
		{
			string strReturnValue;
			if(m_netID != "")
			{
				strReturnValue = this.doRequest("/" , "timesearch?value=" + strDateTime + "&net_id=" + m_netID);
			}
			else
			{
				strReturnValue = this.doRequest("/" , "timesearch?value=" + strDateTime);
			}
			if(strReturnValue.Length >= 2 
				&& strReturnValue.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Play;
				this.PlayRate = 1;
				return true;
			}
			else
			{
				return false;
			}
		
		}

		public virtual void DoGetInfo(DVRWorkCallBack frmCB)
		{
			this.doRequest("/vb.htm?" , "getsoftwareversion" , new DVRNetCompleteCallBack(this.onGetInfo) , frmCB , true);
		}

		public bool DoLogout()
		{
			string strreq = "";
			// The session id goes into the path and an empty query is sent. If there is no
			// session, the path becomes "/logout&net_id=".
			string strReturnValue = this.doRequest("/logout&net_id=" + m_netID , strreq);
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool DoLogin(string strUserName , string strPassword)
		{
			// User name and password are trimmed and percent-escaped so that '&' or '=' cannot
			// split the query.
			string strReq = "user=" + Uri.EscapeDataString(strUserName.Trim()) + "&pw=" + Uri.EscapeDataString(strPassword.Trim());
			string strReturnValue = this.doRequest("/login?" , strReq);
			if(strReturnValue.Length >= 2 && strReturnValue.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void DoLogin(string strUserName , string strPassword , DVRWorkCallBack frmCB)
		{
			string strReq = "user=" + Uri.EscapeDataString(strUserName.Trim()) + "&pw=" + Uri.EscapeDataString(strPassword.Trim());
			this.doRequest("/login?" , strReq , new DVRNetCompleteCallBack(this.onLogin) , frmCB , true);
		}

		public bool GetChannelsState(out string strReturnValue)
		{
			string strRtValue = this.doTrap();
			strReturnValue = strRtValue;
			if(strRtValue.Length >= 2 && strRtValue.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Only the low four bits are used, bit n giving channel n. For 0x05, channels 0 and 2 are
		/// set and channels 1 and 3 are cleared; entries 4 to 15 are never changed.
		/// </summary>
		public bool SetChannelsState(byte VlossState)
		{
			if((VlossState & 0x01) != 0)
			{
				m_bChannelsState[0] = true;
			}
			else
			{
				m_bChannelsState[0] = false;
			}
			if((VlossState & 0x02) != 0)
			{
				m_bChannelsState[1] = true;
			}
			else
			{
				m_bChannelsState[1] = false;
			}
			if((VlossState & 0x04) != 0)
			{
				m_bChannelsState[2] = true;
			}
			else
			{
				m_bChannelsState[2] = false;
			}
			if((VlossState & 0x08) != 0)
			{
				m_bChannelsState[3] = true;
			}
			else
			{
				m_bChannelsState[3] = false;
			}

			return true;
		}

		public void GetChannelsState(DVRWorkCallBack frmCB)
		{
			this.doTrap(frmCB);
		}

		/// <summary>
		/// ImgPlayRate and PlayRate together choose a skip option. Lower quality levels skip by
		/// "bn" and higher ones by "pn" with shrinking steps, and levels 4 to 10 all share the same
		/// values. Rate 1 or a level outside 0 to 10 adds no option.
		/// </summary>
		public string GetForwardImageString(int channelID , bool bForward)
		{
			string strOption = "";
			switch(this.ImgPlayRate)
			{
				case 0:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_bn=2";
					if(this.PlayRate == -2)
						strOption = "?skip_bn=-2";
					if(this.PlayRate == 4)
						strOption = "?skip_bn=4";
					if(this.PlayRate == -4)
						strOption = "?skip_bn=-4";
					break;
				case 1:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_bn=1";
					if(this.PlayRate == -2)
						strOption = "?skip_bn=-1";
					if(this.PlayRate == 4)
						strOption = "?skip_bn=2";
					if(this.PlayRate == -4)
						strOption = "?skip_bn=-2";
					break;
				case 2:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=40";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-40";
					if(this.PlayRate == 4)
						strOption = "?skip_bn=1";
					if(this.PlayRate == -4)
						strOption = "?skip_bn=-1";
					break;
				case 3:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-20";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=40";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-40";
					break;
				case 4:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 5:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 6:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 7:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 8:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 9:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
				case 10:
					if(this.PlayRate == 1)
						strOption = "";
					if(this.PlayRate == 2)
						strOption = "?skip_pn=10";
					if(this.PlayRate == -2)
						strOption = "?skip_pn=-10";
					if(this.PlayRate == 4)
						strOption = "?skip_pn=20";
					if(this.PlayRate == -4)
						strOption = "?skip_pn=-20";
					break;
			}
			if(this.m_netID == "")
			{
				// The channel index is 0-based and "/dms0" + (n+1) + "00" gives "/dms0100" to
				// "/dms0400" for the four channels. A channel of 9 or more would change the path
				// length.
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/dms0" + (channelID + 1) + "00" + strOption;
			}
			else
			{
				// When there is no option, "&net_id" follows the path directly with no '?'.
				// GetImageString builds the same form.
				return "http://" + m_sDvrIP + ":" + m_iDvrPort  + "/dms0" + (channelID + 1) + "00" + strOption + "&net_id=" + this.m_netID;
			}
		}

		public string GetStepImageString(int channelID , bool bForward)
		{
			string strOption = "?skip_pn=" + (bForward ? "1" : "-1");
			if(this.m_netID == "")
			{
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/dms0" + (channelID + 1) + "00" + strOption;
			}
			else
			{
				return "http://" + m_sDvrIP + ":" + m_iDvrPort  + "/dms0" + (channelID + 1) + "00" + strOption + "&net_id=" + this.m_netID;
			}
		}

		public string GetImageString(int channelID)
		{
			if(this.m_netID == "")
			{
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/dms0" + (channelID + 1) + "00";
			}
			else
			{
				return "http://" + m_sDvrIP + ":" + m_iDvrPort  + "/dms0" + (channelID + 1) + "00&net_id=" + this.m_netID;
			}
		}

		#endregion

		#region public properties
		public string DvrDns
		{
			get{return m_DvrDns;}
			set{m_DvrDns = value;}
		}

		public virtual WebProxy WebProxy
		{
			get{return m_WebProxy;}
			set{m_WebProxy = value;}
		}
		public string BlankPageUrl
		{
			get{return "http:\\\\" + this.m_sDvrIP + ":" + m_iDvrPort + "\\blank.htm";}
		}

		public virtual string MainPageUrl
		{
			get
			{
				// The session id is added to the main page only for right "0".
				if(this.m_netID != "" && this.m_DvrRight == "0")
				{
					return "http:\\\\" + this.m_sDvrIP + ":" + m_iDvrPort + "\\main.htm?net_id=" + this.m_netID;
				}
				else
				{
					return "http:\\\\" + this.m_sDvrIP + ":" + m_iDvrPort + "\\main.htm";
				}
			}
		}

		public virtual bool SupportMultiPlay
		{
			get{return true;}
		}

		public dsPlayList PlayList
		{
			get{return m_ds;}
		}

		public short PlayRate
		{
			get{return m_playRate;}
			set{m_playRate = value;}
		}

		public short ImgPlayRate
		{
			get{return this.m_imgPlayRate;}
			set{this.m_imgPlayRate = value;}
		}

		/// <summary>
		/// IP address of DVR.
		/// </summary>
		public string IPAddress
		{
			get{return m_sDvrIP;}
		}

		/// <summary>
		/// Dvr net port.
		/// </summary>
		public int NetPort
		{
			get{return m_iDvrPort;}
		}

		/// <summary>
		/// Dvr work status
		/// </summary>
		public DvrWorkStatus WorkState
		{
			get{return m_WorkState;}
			set{m_WorkState = value;}
		}

		/// <summary>
		/// Dvr record status.
		/// </summary>
		public DvrRecordStatus RecordState
		{
			get{return m_RecordState;}
			set{m_RecordState = value;}
		}

		/// <summary>
		/// Dvr motion alarm state.
		/// </summary>
		public DvrMotionAlarmStatus MotionAlarmState
		{
			get{return m_MotionAlarmState;}
			set{m_MotionAlarmState = value;}
		}

		/// <summary>
		/// Dvr sensor alarm state.
		/// </summary>
		public DvrSensorAlarmStatus SensorAlarmState
		{
			get{return m_SensorAlarmState;}
			set{m_SensorAlarmState = value;}
		}

		/// <summary>
		/// Dvr disk full state.
		/// </summary>
		public DvrDiskFullStatus DiskFullState
		{
			get{return m_DiskFullState;}
			set{m_DiskFullState = value;}
		}

		/// <summary>
		/// Dvr disk error state.
		/// </summary>
		public DvrDiskErrorStatus DiskErrorState
		{
			get{return m_DiskErrorState;}
			set{m_DiskErrorState = value;}
		}

		/// <summary>
		/// Channels state.
		/// </summary>
		public bool[] ChannelsState
		{
			get{return m_bChannelsState;}
		}

		public bool[] PTZChannelsState
		{
			get{return m_bPTZChannelsState;}
		}

		/// <summary>
		/// Firmware version of DVR.
		/// </summary>
		public string FirmwareVersion
		{
			get{return m_firmwareVersion;}
		}

		/// <summary>
		/// DVR channel titles.
		/// </summary>
		public string[] ChannelTitles
		{
			get{return m_chTitles;}
		}

		/// <summary>
		/// Device title.
		/// </summary>
		public string DeviceTitle
		{
			get{return m_devTitle;}
		}

		public int NumberOfChannels
		{
			get{return 4;}
		}

		public virtual string MachineCode
		{
			get{return DeviceFactory.MachineCode3024;}
		}

		public bool SupportPlay
		{
			get{return true;}
		}
		public bool SupportPause
		{
			get{return true;}
		}
		public bool SupportForward
		{
			get{return false;}
		}
		public bool SupportReward
		{
			get{return true;}
		}
		public bool SupportForwardStep
		{
			get{return false;}
		}
		public bool SupportRewardStep
		{
			get{return false;}
		}
		public bool SupportRecord
		{
			get{return false;}
		}

		/// <summary>
		/// Hard version of DVR.
		/// </summary>
		public string HardNumber
		{
			get{return m_HardNumber;}
		}

		public bool NPterm
		{
			get{return m_NPterm;}
		}

		public virtual string DvrRight
		{
			get{return m_DvrRight;}
			set{m_DvrRight = value;}
		}

		#endregion

		#region private functions
		
		private void onGetInfo(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.ToUpper().StartsWith("UA"))
					{
						this.callBack("UA" , (DVRWorkCallBack)e.Context);
						return;
					}
					char[] seps = {'=' , '\0' , '\n'};
					string[] spString = strReturnValue.Split(seps);
					if(spString.Length >= 2)
					{
						if(spString[0].Substring(0 , 2) == "OK")
						{
							// The firmware version is the first four characters after '=' when the
							// reply starts with "OK", otherwise the first four characters of the
							// whole reply. Shorter values throw.
							m_firmwareVersion = spString[1].Substring(0 , 4) ;
						}
						else
						{
							m_firmwareVersion = spString[0].Substring(0 , 4);
						}
					}
					else
					{
						if(e.ProxyAuthenticationRequired)
						{
							this.callBack("PA" , (DVRWorkCallBack)e.Context);
							return;
						}
						if(e.IsTimedOut)
						{
							this.callBack("TE" , (DVRWorkCallBack)e.Context);
							return;
						}
						this.callBack("NG" , (DVRWorkCallBack)e.Context);
						return;
					}
					// Each step of the info chain goes to the next request only when a form
					// callback is present: software version, then getstate, then the ntsc state,
					// then the title, then the binary system data. With no callback the chain
					// stops silently after the first step.
					if(e.Context != null)
					{
						this.doRequest("/" , "getstate" , new DVRNetCompleteCallBack(this.onGetInfo1) , (DVRWorkCallBack)e.Context , true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					this.callBack("PA" , (DVRWorkCallBack)e.Context);
					return;
				}
				if(e.IsTimedOut)
				{
					this.callBack("TE" , (DVRWorkCallBack)e.Context);
					return;
				}
				this.callBack("NE" , (DVRWorkCallBack)e.Context);
			}
		}

		private void onGetInfo1(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.Length > 2 && strReturnValue.Substring(0 , 2).ToUpper() == "UA")
					{
						this.callBack("UA" , (DVRWorkCallBack)e.Context);
						return;
					}
					char[] seps = {'=' , '\0' , '\n'};
					string[] spString = strReturnValue.Split(seps);
					if(spString.Length >= 2)
					{
						// A first field of "23" in the getstate reply is taken to mean the
						// recorder is already playing back, so WorkState moves to Play without any
						// local command.
						if(spString[0] == "23")
						{
							this.m_WorkState = DvrWorkStatus.Play;
						}
					}
					if(e.Context != null)
					{
						this.doRequest("/" , "getstate?value=ntsc" , new DVRNetCompleteCallBack(this.onGetInfo2) , (DVRWorkCallBack)e.Context , true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					this.callBack("PA" , (DVRWorkCallBack)e.Context);
					return;
				}
				if(e.IsTimedOut)
				{
					this.callBack("TE" , (DVRWorkCallBack)e.Context);
					return;
				}
				this.callBack("NE" , (DVRWorkCallBack)e.Context);
			}

		}

		private void onGetInfo4(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.Memory)
				{
					if(this.SetData(e.Data.ReceviceMemory))
					{
						this.callBack("OK" , (DVRWorkCallBack)e.Context);
					}
					else
					{
						this.callBack("NG" , (DVRWorkCallBack)e.Context);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					this.callBack("PA" , (DVRWorkCallBack)e.Context);
					return;
				}
				if(e.IsTimedOut)
				{
					this.callBack("TE" , (DVRWorkCallBack)e.Context);
					return;
				}
				this.callBack("NE" , (DVRWorkCallBack)e.Context);
			}
		}

		private void onGetInfo2(object sender , lordaTor.DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.Length > 2 && strReturnValue.Substring(0 , 2).ToUpper() == "UA")
					{
						this.callBack("UA" , (DVRWorkCallBack)e.Context);
						return;
					}
					// A reply of "0" sets NPterm, and any other reply clears it. The trailing-null
					// forms cover replies that keep the C string terminator.
					if(strReturnValue == "0" || strReturnValue == "0\0")
					{
						m_NPterm = true;
					}
					else if(strReturnValue == "1" || strReturnValue == "1\0")
					{
						m_NPterm = false;
					}
					else
					{
						m_NPterm = false;
					}
					if(e.Context != null)
					{
						this.doRequest("/vb.htm?", "gettitle" , new DVRNetCompleteCallBack(this.onGetInfo3) , (DVRWorkCallBack)e.Context , true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					this.callBack("PA" , (DVRWorkCallBack)e.Context);
					return;
				}
				if(e.IsTimedOut)
				{
					this.callBack("TE" , (DVRWorkCallBack)e.Context);
					return;
				}
				this.callBack("NE" , (DVRWorkCallBack)e.Context);
			}

		}

		private void onGetInfo3(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.ToUpper().StartsWith("UA"))
					{
						this.callBack("UA" , (DVRWorkCallBack)e.Context);
						return;
					}
					char[] seps = {'=' , '\0' , '\n'};
					string[] spString = strReturnValue.Split(seps);
					if(spString.Length >= 2)
					{
						if(spString[0].Substring(0 , 2) == "OK")
						{
							m_devTitle = spString[1];
						}
					}
					else
					{
						if(e.ProxyAuthenticationRequired)
						{
							this.callBack("PA" , (DVRWorkCallBack)e.Context);
							return;
						}
						this.callBack("NG" , (DVRWorkCallBack)e.Context);
						return;
					}
					if(e.Context != null)
					{
						// The last step asks for octet-stream so the reply comes back as a File
						// payload for SetData. A Text reply here would end the chain without any
						// callback.
						this.doRequest("/vb.htm?", "getsystemdata" , new DVRNetCompleteCallBack(this.onGetInfo4) , (DVRWorkCallBack)e.Context , false);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					this.callBack("PA" , (DVRWorkCallBack)e.Context);
					return;
				}
				if(e.IsTimedOut)
				{
					this.callBack("TE" , (DVRWorkCallBack)e.Context);
					return;
				}
				this.callBack("NE" , (DVRWorkCallBack)e.Context);
			}
		}

		private void onLogin(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.Length >= 2)
					{
						// The user right is the single character at index 21 of the login reply
						// when the reply is long enough; otherwise the previous DvrRight is kept.
						if(strReturnValue.Length > 21)
						{
							this.m_DvrRight = strReturnValue[21].ToString();
						}
						// Machine code "1240" always forces right "0". That can apply to derived
						// classes that override MachineCode, since this class returns "1340".
						if(this.MachineCode == DeviceFactory.MachineCode3014)
						{
							this.m_DvrRight = "0";
						}
						// The two-character status is passed to the form as is, and the method
						// returns so that the trailing "NE" is not sent as well.
						this.callBack(strReturnValue.Substring(0 , 2) , (DVRWorkCallBack)e.Context);
						return;
					}
					else
					{
						if(e.ProxyAuthenticationRequired)
						{
							this.callBack("PA" , (DVRWorkCallBack)e.Context);
						}
						else
						{
							this.callBack("NE" , (DVRWorkCallBack)e.Context);
						}
						return;
					}
				}
			}
			this.callBack("NE" , (DVRWorkCallBack)e.Context);
		}

		private void onTrap(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strReturnValue = e.Data.ReceviceString;
					if(strReturnValue.ToUpper().StartsWith("UA"))
					{
						this.callBack("UA" , (DVRWorkCallBack)e.Context);
						return;
					}
					// Any non-"OK" status is passed through unchanged. Only an "OK" keepalive goes
					// on to fetch the binary system data.
					if(!strReturnValue.ToUpper().StartsWith("OK"))
					{
						this.callBack(strReturnValue.Length >= 2 ? strReturnValue.Substring(0,2) : "NE" , (DVRWorkCallBack)e.Context);
						return;
					}
				}
				// With no form callback, a successful keepalive falls through to the proxy,
				// timeout and "NE" checks below; callBack ignores a null callback, so nothing
				// visible happens.
				if(e.Context != null)
				{
					this.doRequest("/vb.htm?" , "getsystemdata" , new DVRNetCompleteCallBack(this.onTrap1) , (DVRWorkCallBack)e.Context , false);
					return;
				}
			}
			if(e.ProxyAuthenticationRequired)
			{
				this.callBack("PA" , (DVRWorkCallBack)e.Context);
				return;
			}
			if(e.IsTimedOut)
			{
				this.callBack("TE" , (DVRWorkCallBack)e.Context);
				return;
			}
			this.callBack("NE" , (DVRWorkCallBack)e.Context);
		}

		private void onTrap1(object sender , DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.Memory)
				{
					if(this.SetData(e.Data.ReceviceMemory))
					{
						this.callBack("OK" , (DVRWorkCallBack)e.Context);
						return;
					}
					else
					{
						this.callBack("NG" , (DVRWorkCallBack)e.Context);
						return;
					}
				}
			}
			if(e.ProxyAuthenticationRequired)
			{
				this.callBack("PA" , (DVRWorkCallBack)e.Context);
				return;
			}
			if(e.IsTimedOut)
			{
				this.callBack("TE" , (DVRWorkCallBack)e.Context);
				return;
			}
			this.callBack("NE" , (DVRWorkCallBack)e.Context);
		}

		/// <summary>
		/// Parses the recording list: two header characters, a two-character item count, then fixed
		/// 24-character items. Returns false on null, empty, a first character other than '0', a
		/// length that is not 4 plus a multiple of 24, or a zero count, and in those cases the
		/// previous PlayList is kept.
		/// </summary>
		private bool createPlayList(string strPlayList , string strNPterm , short DisplayNPterm)
		{
			if(strPlayList == null || strPlayList == "" 
				|| strPlayList[0] != '0' || (strPlayList.Length - 4) % 24 != 0)
			{
				return false;
			}
			char[] ch = strPlayList.Substring(2 , 2).ToCharArray();
			// The count is read as two hex-like digits, each character minus '0', high digit times
			// 16. For "0A" followed by "12" the count is 1*16+2 = 18; letters are not handled as
			// hex digits.
			int iItemLen = ((int)ch[0] - 0x30) * 16 + (int)ch[1] - 0x30;
			this.m_HardNumber = strPlayList.Substring(0,2);
			// Any header other than "01" or "02" is stored as "03", so HardNumber only ever holds
			// one of those three values after a parse.
			if(this.m_HardNumber != "01" && this.m_HardNumber != "02")
			{
				this.m_HardNumber = "03";
			}
			if(iItemLen == 0)
				return false;
			// A fresh dataset replaces the old one only once the header checks pass, so a failed
			// request never leaves a half-filled list.
			m_ds = new dsPlayList();
			for(int i = 0 ; i < iItemLen ; i++)
			{
				// Items start after the four header characters. The count is not checked against
				// the string length, so a count larger than the items present makes Substring
				// throw.
				string strItem = strPlayList.Substring(i * 24 + 4 , 24);
				DataRow dr = m_ds.Tables[0].NewRow();
				// The second character of an item gives the record cause: 'A' alarm, 'T' schedule,
				// anything else manual.
				if(strItem[1] == 'A')
				{
					dr["Recordby"] = "Alarm";
				}
				else if(strItem[1] == 'T')
				{
					dr["Recordby"] = "Schedule";
				}
				else
				{
					dr["Recordby"] = "Manual";
				}
				dr["RecordNumber"] = strItem.Substring(2 , 4);
				string strStartTime;
				// The device answer "0" (with or without a trailing null) and the DisplayNPterm
				// flag together decide whether the two-digit fields at offsets 7 and 10 are shown
				// in stored order or swapped. When both sides agree they keep the stored order;
				// otherwise they are swapped.
				if(strNPterm == "0" || strNPterm == "0\0")
				{
					if(DisplayNPterm == 0)
					{
						strStartTime = strItem.Substring(7,2) + "/" + strItem.Substring(10,2) + "/" + strItem.Substring(13 , 2) + " "
							+ strItem.Substring(16 , 2) + ":" + strItem.Substring(19 , 2) + ":" + strItem.Substring(22 , 2);
					}
					else
					{
						strStartTime = strItem.Substring(10,2) + "/" + strItem.Substring(7,2) + "/" + strItem.Substring(13 , 2) + " "
							+ strItem.Substring(16 , 2) + ":" + strItem.Substring(19 , 2) + ":" + strItem.Substring(22 , 2);
					}
				}
				else
				{
					if(DisplayNPterm == 0)
					{
						strStartTime = strItem.Substring(10,2) + "/" + strItem.Substring(7,2) + "/" + strItem.Substring(13 , 2) + " "
							+ strItem.Substring(16 , 2) + ":" + strItem.Substring(19 , 2) + ":" + strItem.Substring(22 , 2);
					}
					else
					{
						strStartTime = strItem.Substring(7,2) + "/" + strItem.Substring(10,2) + "/" + strItem.Substring(13 , 2) + " "
							+ strItem.Substring(16 , 2) + ":" + strItem.Substring(19 , 2) + ":" + strItem.Substring(22 , 2);
					}
				}
				dr["StartTime"] = strStartTime;
				// EntryID is the 1-based position within this page. This is the value DoPlay sends
				// as playsearchlist?value=.
				dr["EntryID"] = i + 1;
				m_ds.Tables[0].Rows.Add(dr);
			}			
			return true;
		}

		private string doTrap()
		{
			return this.doRequest("/vb.htm?" , "keepalive");
		}

		private void doTrap(DVRWorkCallBack frmCB)
		{
			this.doRequest("/vb.htm?" , "keepalive" , new DVRNetCompleteCallBack(this.onTrap) , frmCB , true);
		}

		private string doRequest(string strPath , string strReq)
		{
			DVRNetRequest dvrnr = new DVRNetRequest(m_sDvrIP , m_iDvrPort , m_WebProxy);
			dvrnr.SpecifiedRespType = "text/html";
			return dvrnr.WaitRequest(strPath , strReq);
		}

		private string doRequest(string strPath , string strReq , out bool bProxyAuthenticationRequired)
		{
			DVRNetRequest dvrnr = new DVRNetRequest(m_sDvrIP , m_iDvrPort , m_WebProxy);
			dvrnr.SpecifiedRespType = "text/html";
			return dvrnr.WaitRequest(strPath , strReq , out bProxyAuthenticationRequired);
		}

		private void doRequest(string strPath , string strReq , DVRNetCompleteCallBack netCB , DVRWorkCallBack frmCB , bool bRespText)
		{
			DVRNetRequest dvrnr = new DVRNetRequest(m_sDvrIP , m_iDvrPort , m_WebProxy);
			dvrnr.SpecifiedRespType = bRespText ? "text/html" : "application/octet-stream";
			// Asynchronous requests time out after 10000 ms. The form callback travels as the
			// request context and comes back as e.Context in every handler.
			dvrnr.Timeout = 10000;
			dvrnr.Context = frmCB;
			dvrnr.AddOnRequestComplete(netCB);
			dvrnr.DoRequest(strPath , strReq);
		}

		/// <summary>
		/// A null callback is ignored, so handlers can report results even when the caller passed
		/// no form.
		/// </summary>
		private void callBack(object obj , DVRWorkCallBack frmCB)
		{
			if(frmCB != null)
			{
				frmCB(obj);
			}
		}
		#endregion

		/// <summary>
		/// 转到下页.
		/// </summary>
		public bool PlayListPagedown()
		{
			string	reData;
			if(this.m_netID != "")
			{
				reData = this.doRequest("/" , "getsearchlistpgdn?net_id=" + m_netID);
			}
			else
			{
				reData = this.doRequest("/" , "getsearchlistpgdn");
			}
			// Paging needs more than two characters with an "OK" prefix, so a bare "OK" counts as
			// failure, unlike the other commands.
			if(reData.Length > 2 && reData.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 转到上页.
		/// </summary>
		public bool PlayListPageup()
		{
			string	reData;
			if(this.m_netID != "")
			{
				reData = this.doRequest("/" , "getsearchlistpgup?net_id=" + m_netID);
			}
			else
			{
				reData = this.doRequest("/" , "getsearchlistpgup");
			}
			if(reData.Length > 2 && reData.Substring(0,2) == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool ChannelStateSet()
		{
			return true;
		}
	}
}
