/*
 * Drives a 16-channel DVR over HTTP through one "/api.htm?" endpoint. It sends text commands such
 * as sys.login, ch.connectstate, playlist.getentries and op.play, and parses the text replies.
 * Blocking methods call doRequest, which waits for the reply, then return a bool or a code and
 * update fields. Asynchronous overloads chain handlers: each handler parses its reply, then issues
 * the next request with the same DVRWorkCallBack carried as Context, and the last step reports a
 * two-letter status. StartWork must set the address first, since every request and URL is built
 * from it; m_WorkState and m_strPlaySessionID decide between live and playback commands.
 */
using System;
using System.Net;
using System.Data;
using System.Windows.Forms;

using lordaTor;


namespace VALDATO.Class
{
	/// <summary>
	/// DvrWork3016 的摘要描述。
	/// </summary>
	public class DvrWork3016:IDvrWorkOrg
	{
		/// <summary>
		/// Set by StartWork (trimmed) and cleared to null by ClearWork; every request and image URL
		/// is built from it with m_iDvrPort.
		/// </summary>
		private string			m_sDvrIP;
		private int				m_iDvrPort;
		private string			m_firmwareVersion;
		/// <summary>
		/// Index 0 is channel 1. Every entry starts true and keeps that value until
		/// fillChannelsState overwrites it from a reply.
		/// </summary>
		private bool[]			m_bChannelsState = new bool[16]{true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true};
		/// <summary>
		/// PTZ flags start false and are set only by fillPTZChannelsState.
		/// </summary>
		private bool[]			m_bPTZChannelsState = new bool[16];
		/// <summary>
		/// None or Live selects the live commands and URLs; Play or Pause selects the playback
		/// ones. StartWork, DoPlay, DoPause, DoForward, DoReward and the blocking DoStop change it.
		/// </summary>
		private DvrWorkStatus	m_WorkState = DvrWorkStatus.None;
		private DvrRecordStatus m_RecordState = DvrRecordStatus.NoRecord;
		private DvrMotionAlarmStatus m_MotionAlarmState = DvrMotionAlarmStatus.NoMotion;
		private DvrSensorAlarmStatus m_SensorAlarmState = DvrSensorAlarmStatus.NoSensorAlarm;
		private DvrDiskFullStatus m_DiskFullState = DvrDiskFullStatus.NoDiskFull;
		private DvrDiskErrorStatus m_DiskErrorState = DvrDiskErrorStatus.NoDiskError;
		private string			m_devTitle = "";
		/// <summary>
		/// Defaults, replaced entry by entry when a channel-title reply has a usable line for that
		/// index.
		/// </summary>
		private string[]		m_chTitles = new string[16]{"CH1","CH2","CH3","CH4","CH5","CH6","CH7","CH8","CH9","CH10","CH11","CH12","CH13","CH14","CH15","CH16"};
		/// <summary>
		/// Holds "0" until DoPlay or DoSearch store a value; op.pause, op.ff, op.rr, op.stopplay
		/// and the blocking ch.playstate query send it.
		/// </summary>
		private string			m_strPlaySessionID = "0";
		/// <summary>
		/// One flag per disk (three disks), filled by GetHDDInfo from the stg.status reply.
		/// </summary>
		private bool[]			m_HDDsState = new bool[3];
		private int				m_lastHDDNo = 0;
		private int				m_totalEntriesInOneHDD = 0;
		/// <summary>
		/// Stays null until the first GetPlayList call whose reply passes every check.
		/// </summary>
		private dsPlayList		m_ds = null;
		private short			m_playRate = 0;
		/// <summary>
		/// After a login reply is handled by onLogin, it holds either "0" or "2".
		/// </summary>
		private string			m_DvrRight = "0";
		private short			m_imgPlayRate = 0;
		/// <summary>
		/// Set by onGetInfo3 from the sys.vstandard reply: true only when the reply value is "0".
		/// </summary>
		private	bool			m_NPterm = false;
		/// <summary>
		/// Passed to every DVRNetRequest this class creates.
		/// </summary>
		private	WebProxy		m_WebProxy = null;
		private string			m_DvrDns = "";

		public DvrWork3016()
		{}

		#region IDvrWorkOrg Members

		/// <summary>
		/// The channel-title queries are built from this count, while the state and title arrays
		/// are fixed at 16 entries.
		/// </summary>
		public virtual int NumberOfChannels{get{return 16;}}
		public virtual string MachineCode{get{return DeviceFactory.MachineCode3016;}}
		/// <summary>
		/// Handles completion of the asynchronous DoStop. Unlike the blocking DoStop, it leaves
		/// m_WorkState unchanged, and on failure it reports only "PA" or "NE", without a separate
		/// timeout code.
		/// </summary>
		private void onStop(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					// The callback gets only the two-letter status, or "NE" for a shorter reply.
					callBack(strResp.Length >= 2 ? strResp.Substring(0,2) : "NE",(DVRWorkCallBack)e.Context);
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}

		/// <summary>
		/// First step of the DoGetInfo chain. Each reply line is split on ':' and its second part
		/// becomes the title for that line's index. For example, "1:Door\n2:Lobby" sets
		/// m_chTitles[0] to "Door" and m_chTitles[1] to "Lobby". Afterwards it asks for sys.ver,
		/// handled by onGetInfo1.
		/// </summary>
		private void onGetInfo(object sender, DVRNetCompleteEventArgs e)
		{

			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					// A reply starting with "UA" in any letter case ends the chain and reports
					// "UA".
					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					string[] channelTitles = strResp.Split('\n') ;

					for(int i = 0 ; i < channelTitles.Length && i < m_chTitles.Length ; i++)
					{
						// Skips a line made of a single NUL, which is what remains after the final
						// newline of the reply.
						if(channelTitles[i] != "\0")
						{
							string[] ct = channelTitles[i].Split(':');
							if(ct.Length >= 2)
							{
								// Keeps only the second colon-separated part, so "3:Gate:East"
								// gives "Gate". Lines without a colon keep the old title.
								m_chTitles[i] = ct[1] ;
							}
						}
					}

					// Without a form callback the chain stops here, because no one would receive
					// the final result.
					if(e.Context != null)
					{
						doRequest(	"/api.htm?",
							"sys.ver",
							new DVRNetCompleteCallBack(onGetInfo1),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{

				// Failure codes are checked in order: proxy authentication ("PA"), then timeout
				// ("TE"), then any other error ("NE").
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}

		}


		/// <summary>
		/// Second step of the DoGetInfo chain. It reads the firmware version from the sys.ver
		/// reply, then requests sys.title for onGetInfo2.
		/// </summary>
		private void onGetInfo1(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					// A reply that does not start with "OK" leaves the stored version as it was,
					// but the chain still continues.
					if(strResp.StartsWith("OK"))
					{
						string[] strArr = strResp.Split('=', '\0', '\n');
						if(strArr.Length >= 2)
						{
							// Takes the four characters at offset 3 of the value after '=', so a
							// value of "abc1234xyz" gives "1234". The value must be at least seven
							// characters long.
							m_firmwareVersion = strArr[1].Substring(3, 4);
						}
					}

					if(e.Context != null)
					{
						doRequest(	"/api.htm?",
							"sys.title",
							new DVRNetCompleteCallBack(onGetInfo2),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}


		/// <summary>
		/// Third step of the DoGetInfo chain. It stores the device title, then requests
		/// sys.vstandard for onGetInfo3.
		/// </summary>
		private void onGetInfo2(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					if(strResp.StartsWith("OK"))
					{
						string[] strArr = strResp.Split('=', '\0', '\n');
						if(strArr.Length >= 2)
						{
							// The title is the text between '=' and the first NUL or newline.
							m_devTitle = strArr[1] ;
						}
					}

					if(e.Context != null)
					{
						doRequest(	"/api.htm?",
							"sys.vstandard",
							new DVRNetCompleteCallBack(onGetInfo3),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}

		/// <summary>
		/// Last step of the DoGetInfo chain. It sets m_NPterm and reports "OK" to the caller.
		/// </summary>
		private void onGetInfo3(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					if(strResp.StartsWith("OK"))
					{
						string[] strArr = strResp.Split('=', '\0', '\n');
						if(strArr.Length >= 2)
						{
							// A value of "0" gives true and any other value gives false. A non-OK
							// reply also gives false, while an OK reply with no '=' part leaves
							// the flag as it was.
							if(strArr[1] == "0")
								m_NPterm = true ;
							else
								m_NPterm = false ;
						}

					}
					else
						m_NPterm = false ;

					// "OK" is reported even if earlier replies in the chain were not OK, because a
					// non-OK reply only skips that step's parsing.
					callBack("OK",(DVRWorkCallBack)e.Context);
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}


		/// <summary>
		/// Handles the asynchronous login. It takes the right code from an OK reply, normalizes it,
		/// then passes the reply's first two characters to the form callback.
		/// </summary>
		private void onLogin(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;
					if(strResp.StartsWith("OK"))
					{
						if(strResp.Length >= 14)
						{
							// Index 13 is the fourteenth character. If an OK reply is shorter than
							// that, the previous right is kept.
							m_DvrRight = strResp[13].ToString() ;

						}
					}

					// The normalization runs even when the reply was not OK. For example, a stored
					// "1" becomes "2".
					if(m_DvrRight != "0" && m_DvrRight != "2")
						m_DvrRight = "2" ;	// 根據"Image_Server_Communication_Protocol_Native_C1.0.pdf"之" 2.3.2.1 帳號登入(account login)"， e.Data.ReceviceString.Chars(14) 返回 0( 標準帳號)或 1( Guest 帳號)，但機器似乎有回 DVR...

					callBack(strResp.Length >= 2 ? strResp.Substring(0,2) : "NE",(DVRWorkCallBack)e.Context);
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}

		/// <summary>
		/// TimerSchdule,Play,Standby 一定要正確，預設 NoMotion,NoSensorAlarm,NoDiskFull,NoDiskError
		/// </summary>
		/// <param name="strReturnValue"></param>
		/// <returns></returns>
		public bool GetChannelsState(out string strReturnValue)
		{
			// Blocking status query; it returns true only when the reply starts with "OK", after
			// the channel flags have been refreshed.
			string strReq = "ch.connectstate";

			// During playback it asks for the state of the current session instead of the
			// connection state.
			if(m_WorkState == DvrWorkStatus.Play ||
				m_WorkState == DvrWorkStatus.Pause)
			{
				strReq = "ch.playstate=" + m_strPlaySessionID ;
			}

			string strResp = doRequest("/api.htm?",strReq);

			// The raw reply is handed back even when the method returns false.
			strReturnValue = strResp;

			if(strResp.Length >= 2)
			{
				if(strResp.Substring(0,2) == "OK")
				{
					fillChannelsState(strResp);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Starts the asynchronous status chain: channel state, then ptz.ch, then sys.title, then
		/// the channel titles. In None or Live it queries connection state; in any other state it
		/// queries playback state with session "0".
		/// </summary>
		public void GetChannelsState(DVRWorkCallBack frmCB)
		{
			if(m_WorkState == DvrWorkStatus.None ||
				m_WorkState == DvrWorkStatus.Live )
			{
				doRequest("/api.htm?",
					"ch.connectstate",
					new DVRNetCompleteCallBack(onGetChannelsState),
					frmCB,
					true);
			}
			else
			{
				doRequest("/api.htm?",
					"ch.playstate=0",
					new DVRNetCompleteCallBack(onGetChannelsState),
					frmCB,
					true);
			}
		}
			

		public bool SetChannelsState(byte VlossState)
		{
			// The argument is not used and no request is sent.
			return true;
		}

		public string GetForwardImageString(int channelID,bool bForward)
		{			
			// The direction flag is not used; the result is the same URL as GetImageString.
			return GetImageString(channelID);
		}

		public string GetStepImageString(int channelID,bool bForward)
		{
			// The mask is "1" followed by channelID zeros, so channelID 2 gives "100".
			string strMask = "1";

			for(int i=0 ; i < channelID;i++)
				strMask += "0";

			// Outside Pause the result is an empty string.
			if(m_WorkState == DvrWorkStatus.Pause)
			{
				// bForward picks "fstep" or "rstep"; the session number in the URL is fixed at 0.
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/api.htm?op." + (bForward ? "f" : "r") + "step=0:" + strMask;
			}
			return "";
		}

		public string GetImageString(int channelID)
		{
			//http://<device_ip>:<port>/api.htm?op.liveimage=10100
			string strMask = "1";
			
			// For example, channelID 0 gives mask "1" and, in Live, the URL ends with
			// "op.liveimage=1".
			for(int i=0 ; i < channelID ; i++)
				strMask += "0";

			// None and Live produce a live-image URL; Play and Pause produce a playback-image URL
			// for session 0.
			if(m_WorkState == DvrWorkStatus.None || m_WorkState == DvrWorkStatus.Live )
			{
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/api.htm?op.liveimage=" + strMask;
			}
			else
			{							
				return "http://" + m_sDvrIP + ":" + m_iDvrPort + "/api.htm?op.playimage=0:" + strMask; 
			}
		}
		
		/// <summary>
		/// Cancel the net request and clear data
		/// </summary>
		public void ClearWork()
		{
			// No request is sent to the DVR. Because the address becomes null, the next StartWork
			// sees a change and sets the state to Live.
			m_WorkState = DvrWorkStatus.None;

			m_sDvrIP = null;
			m_iDvrPort = 0;
		}

		/// <summary>
		///  1.Set such as  IP,Port
		///  2.Chang WorkState = DvrWorkStatus.Live;
		/// </summary>
		/// <param name="strDvrIP"></param>
		/// <param name="intDvrPort"></param>
		public void StartWork(string strDvrIP,int intDvrPort,WebProxy wp,string strDvrDns)
		{
			// The state resets to Live only on a new address or port, so calling again with the
			// same target keeps Play or Pause. An argument with surrounding spaces always differs
			// from the stored trimmed value, so it resets the state.
			if(m_sDvrIP != strDvrIP || m_iDvrPort != intDvrPort)
			{			
				m_WorkState = DvrWorkStatus.Live;
			}

			// strDvrIP must not be null, because Trim is called on it.
			m_sDvrIP = strDvrIP.Trim();
			m_iDvrPort = intDvrPort;
			
			m_WebProxy = wp;

			m_DvrDns = strDvrDns;
		}

		/// <summary>
		/// DestroyNetID
		/// </summary>
		/// <returns></returns>
		public bool DestroyNetID()
		{
			// Returns false without contacting the DVR.
			return false ;
		}

		/// <summary>
		/// GetNetID
		/// </summary>
		/// <returns></returns>
		public bool GetNetID()
		{
			// Returns false without contacting the DVR.
			return false;
		}

		/// <summary>
		/// Get Play List, for PlayBack
		/// </summary>
		/// <returns></returns>
		public bool GetPlayList(int nHDDNo, int nStartIndex, int nCounts, short DisplayNPterm)
		{
			// Asks the given disk for nCounts entries starting at nStartIndex, in the form
			// "playlist.getentries=disk:start:count".
			string strRequest = "playlist.getentries="+nHDDNo+":"+nStartIndex+":"+nCounts;

			string strResp = doRequest("/api.htm?", strRequest);

			// A reply of two characters or fewer, including a bare "OK", counts as failure. The
			// same rule is used by most of the blocking commands below.
			if(strResp.Length <= 2)
				return false;

			if(strResp.Substring(0,2) != "OK")
				return false;

			// Only strArr[1] is parsed: the text after the first '=' up to the next '=' or
			// newline.
			string[] strArr = strResp.Split('=', '\n');			
			if(strArr.Length < 2)
				return false;
			
			//Example
			//OK=
			//0 14 1201119908 2005 /11/ 9 16/30 2005 /11/ 9 2/0 
			//0 14 1201119910 2005 /11/ 9 17/50 2005 /11/ 9 2/0 
			//0 14 1201119911 2005 /11/ 9 17/55 2005 /11/ 9 2/0 
			//0 14 1201119912 2005 /11/ 9 20/20 2005 /11/ 9 2/0 
			string[] strArrEntries = strArr[1].Split(' ');

			// Tokens are split on single spaces and must come in groups of seven, so 14 tokens
			// give two rows and 15 tokens return false. m_ds is left unchanged when this check
			// fails.
			if(strArrEntries.Length % 7 != 0)
				return false;
			
			//Array[0]: HDD_Number
			//Array[1]: Record_Index
			//Array[2]: Entry_ID
			//Array[3]~Array[4]: StartTime
			//Array[5]~Array[6]: EndTime

			m_ds = new dsPlayList();

			// Each group holds, in order: disk number, record index, entry ID, start date, start
			// time, end date and end time.
			for(int i=0 ; i < strArrEntries.Length / 7 ; i++)
			{
				string strMakeDate = "";
				string strEndDate = "";

				DataRow drNew = m_ds.Tables[0].NewRow();

				drNew["HardiskNumber"] = strArrEntries[(i*7)].Trim(); 
				drNew["RecordNumber"] = strArrEntries[(i*7)+1].Trim();
				drNew["EntryID"] = strArrEntries[(i*7)+2].Trim();
				strMakeDate = strArrEntries[(i*7)+3].Trim();
				strMakeDate += " ";
				strMakeDate += strArrEntries[(i*7)+4].Trim();

				try
				{
					// A date token "A/B/C" and a time token "D/E" split into A, B, C, D and E.
					// DisplayNPterm 0 gives "B/C/A D"; any other value gives "C/B/A D".
					string[] strDateTimeArr = strMakeDate.Split('/',' ', '\n');
					// A first piece of "0000" marks an empty time and stores DBNull. Fewer than
					// four pieces throw, and the catch also stores DBNull.
					if(strDateTimeArr[0] != "0000")//"0000/ 0/ 0 0/ 0"
					{

						if (DisplayNPterm == 0)
						{
							strMakeDate = strDateTimeArr[1] + "/" + strDateTimeArr[2] + "/" + strDateTimeArr[0] + " " + strDateTimeArr[3];
						}
						else
						{
							strMakeDate = strDateTimeArr[2] + "/" + strDateTimeArr[1] + "/" + strDateTimeArr[0] + " " + strDateTimeArr[3];
						}
						drNew["StartTime"] = strMakeDate;
					}
					else
					{
						drNew["StartTime"] = DBNull.Value;
					}
				}
				catch
				{
					drNew["StartTime"] = DBNull.Value;
				}

				strEndDate = strArrEntries[(i*7)+5].Trim();
				strEndDate += " ";
				strEndDate += strArrEntries[(i*7)+6].Trim();

				try
				{
					// The end time follows the same split, order rule and "0000" check as the
					// start time.
					string[] strDateTimeArr = strEndDate.Split('/',' ', '\n');
					if(strDateTimeArr[0] != "0000")//"0000/ 0/ 0 0/ 0"
					{

						if (DisplayNPterm == 0)
						{
							strEndDate = strDateTimeArr[1] + "/" + strDateTimeArr[2] + "/" + strDateTimeArr[0] + " " + strDateTimeArr[3];
						}
						else
						{
							strEndDate = strDateTimeArr[2] + "/" + strDateTimeArr[1] + "/" + strDateTimeArr[0] + " " + strDateTimeArr[3];
						}
						drNew["EndTime"] = strEndDate;
					}
					else
					{
						drNew["EndTime"] = DBNull.Value;
					}
				}

				catch
				{
					drNew["EndTime"] = DBNull.Value;
				}
				// Rows are added in the order the reply lists them.
				m_ds.Tables[0].Rows.Add(drNew);
			}

			return true;
		}

		/// <summary>
		/// for PlayBack
		/// </summary>
		/// <param name="bPause"></param>
		/// <returns></returns>
		public bool DoPause(bool bPause)
		{
			//01.
			if(m_WorkState != DvrWorkStatus.Play &&
				m_WorkState != DvrWorkStatus.Pause)
				return false;
			
			// The flag sent is inverted: "0" pauses and "1" resumes.
			string strRequest = "op.pause="+m_strPlaySessionID+":"+(bPause ? "0" : "1");

			string strResp = doRequest("/api.htm?", strRequest);

			//02.
			if(strResp.Length <= 2)
				return false;
			
			// Only an OK reply changes the state: to Pause when pausing, and to Play when
			// resuming.
			if(strResp.Substring(0,2) == "OK" )
			{
				if(bPause)					
					m_WorkState = DvrWorkStatus.Pause;
				else
					m_WorkState = DvrWorkStatus.Play;

				return true;
			}
			return false;
		}

		/// <summary>
		/// for PlayBack
		/// </summary>
		/// <returns></returns>
		public bool DoForward()
		{
			//01.
			if(m_WorkState != DvrWorkStatus.Play )
				return false;
			
			// Allowed only from Play. It neither touches PlayRate nor tracks a speed level.
			string strRequest = "op.ff="+m_strPlaySessionID;

			string strResp = doRequest("/api.htm?", strRequest);

			//02.
			if(strResp.Length <= 2)
				return false;
			
			if(strResp.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Play ;
				return true;
			}
			return false;
		}

		/// <summary>
		/// for PlayBack
		/// </summary>
		/// <returns></returns>
		public bool DoReward()
		{
			//01.
			if(m_WorkState != DvrWorkStatus.Play)
				return false;
			
			// Allowed only from Play, and sends the session stored by DoPlay or DoSearch.
			string strRequest = "op.rr="+m_strPlaySessionID;

			string strResp = doRequest("/api.htm?", strRequest);
			//02.
			if(strResp.Length <= 2)
				return false;
			
			if(strResp.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Play ;
				return true;
			}
			return false;
		}

		/// <summary>
		/// for PlayBack		
		/// </summary>
		/// <returns></returns>
		public bool DoStop()
		{
			//01.
			string strRequest = "op.stopplay="+m_strPlaySessionID;

			// Runs in any state. An OK reply moves the state back to Live.
			string strResp = doRequest("/api.htm?", strRequest);

			//02.
			if(strResp.Length <= 2)			
				return false;			
			
			if(strResp.Substring(0,2) == "OK")
			{
				m_WorkState = DvrWorkStatus.Live;
				return true;
			}
			return false;
		}

		public void DoStop(DVRWorkCallBack frmCB)
		{
			string strRequest = "op.stopplay="+m_strPlaySessionID;
			// onStop reports the result; m_WorkState is not changed on this path.
			doRequest("/api.htm?",
				strRequest,
				new DVRNetCompleteCallBack(onStop),
				frmCB,
				true);
		}

		public string DoRecord()
		{
			// Returns "5" when the reply is too short or not OK. An OK reply longer than 14
			// characters returns its character at index 13 if that is "0", "1" or "2"; every other
			// OK reply returns "0".
			string strResp = doRequest("/api.htm?","op.record");

			if(strResp.Length <= 2)
				return "5";

			if(strResp.Substring(0,2) == "OK")
			{
				if(strResp.Length > 14)
				{
					if(strResp.Substring(13,1) == "0")
						return "0" ;
					else if(strResp.Substring(13,1) == "1")
						return "1" ;
					else if(strResp.Substring(13,1) == "2")
						return "2" ;
				}

				return "0";
			}
			return "5";
		}

		public bool DoStopRecord()
		{
			// True only for an OK reply longer than two characters.
			string strResp = doRequest("/api.htm?","op.stoprecord");

			if(strResp.Length <= 2)
				return false;

			if(strResp.Substring(0,2) == "OK")
				return true;

			return false;
		}



		/// <summary>
		/// for PlayBack	
		/// </summary>
		/// <param name="HDDNo"></param>
		/// <param name="strEntryID"></param>
		/// <returns></returns>
		public bool DoPlay(string HDDNo, string strEntryID)
		{
			string strRequest = "op.play=" + HDDNo + ":" + strEntryID;

			string strResp = doRequest("/api.htm?", strRequest);

			//01.
			if(strResp.Length <= 2)
				return false;

			if(strResp.Substring(0,2) !="OK")
				return false;
			
			// The reply must split on ':' and newline into exactly four pieces. For example,
			// "OK=:0:S:20" gives "OK=", "0", "S" and "20", so "S" becomes the session ID.
			string[] strArr = strResp.Split(':', '\n');
			
			//OK=
			//0:
			//20710:
			//20

			//Array[0]:OK=
			//Array[1]:0
			//Array[2]:PlaySessionID
			//Array[3]:20			
			if(strArr.Length != 4)
				return false;
			
			m_strPlaySessionID = strArr[2];

			// The state becomes Play only after a session ID has been stored.
			m_WorkState = DvrWorkStatus.Play;

			//02.
			return true;
		}

		public bool DoSearch(string strDateTime)
		{
			// Repeats the same search while field 7 of the reply is "1" or "2". That field is also
			// kept as the play session ID.
			do 
			{
				string strRequest = "playlist.search=" + strDateTime;

				string strResp = doRequest("/api.htm?", strRequest);

				//01.
				if(strResp.Length <= 2)
					return false;
				
				if(strResp.Substring(0,2) !="OK")
					return false;
				
				string[] arrString = strResp.Split('=', ':', '\n');
				
				if(arrString.Length > 0)
					m_strPlaySessionID = arrString[7];
			}while(m_strPlaySessionID == "2" || m_strPlaySessionID == "1" );


			// A final value of "3" returns false; any other value that ends the loop returns true.
			if ( m_strPlaySessionID == "3")
			{
				//Error.
				return false;
			}
		
			return true;
		}
		
		public void DoGetInfo(DVRWorkCallBack frmCB)
		{
			// Builds "ch.title=1&ch.title=2&..." up to NumberOfChannels, so all titles come back
			// in one reply.
			string strTemp ="ch.title=1";

			for(int i=2 ; i <= NumberOfChannels ; i++)
			{
				strTemp += "&ch.title=" + i.ToString();
			}


			// Starts the chain onGetInfo, then sys.ver, then sys.title, then sys.vstandard; frmCB
			// receives the final code.
			doRequest("/api.htm?",
				strTemp,
				new DVRNetCompleteCallBack(onGetInfo),
				frmCB,
				true);
		}

		/// <summary>
		/// for Login and Logout
		/// </summary>
		/// <returns></returns>
		public bool DoLogout()
		{
			//01.
			string strLogout = "sys.logout";

			// Unlike most commands here, a reply of exactly "OK" counts as success.
			string strResp = doRequest("/api.htm?", strLogout);

			//02.
			if(strResp.Length >= 2)
				return ( strResp.Substring(0,2) == "OK");
			else
				return false;
		}

		public bool DoLogin(string strUserName, string strPassword)
		{
			// The user name and password are trimmed and joined with ':'. The blocking login does
			// not update m_DvrRight.
			string strLogin="sys.login="+strUserName.Trim()+":"+strPassword.Trim();

			string strResp = doRequest("/api.htm?", strLogin);

			if(strResp.Length >= 2)
				return (strResp.Substring(0,2) == "OK");
			else
				return false;
		}

		public void DoLogin(string strUserName,
			string strPassword,
			DVRWorkCallBack frmCB)
		{
			string strLogin="sys.login="+strUserName.Trim()+":"+strPassword.Trim();

			// onLogin stores the right code before reporting.
			doRequest("/api.htm?",
				strLogin,
				new DVRNetCompleteCallBack(onLogin),
				frmCB,
				true);
		}

		/// <summary>
		/// Second step of the status chain. It fills the channel flags from an OK reply, then
		/// requests ptz.ch.
		/// </summary>
		private void onGetChannelsState(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					if(strResp.StartsWith("OK"))
					{
						fillChannelsState(strResp);
					}

					if(e.Context != null)
					{
						doRequest("/api.htm?",
							"ptz.ch",
							new DVRNetCompleteCallBack(onGetPTZChannelsState),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}

		/// <summary>
		/// Third step of the status chain. It fills the PTZ flags, then requests sys.title.
		/// </summary>
		private void onGetPTZChannelsState(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					if(strResp.StartsWith("OK"))
					{
						fillPTZChannelsState(strResp);
					}

					if(e.Context != null)
					{
						doRequest("/api.htm?",
							"sys.title",
							new DVRNetCompleteCallBack(onGetDVRtitle),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}

		}

		/// <summary>
		/// Fourth step of the status chain. It stores the device title, then requests every channel
		/// title for onGetChannelstitle.
		/// </summary>
		private void onGetDVRtitle(object sender, DVRNetCompleteEventArgs e)
		{
			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					if(strResp.StartsWith("OK"))
					{
						string[] strArr = strResp.Split('=', '\0', '\n');
						if(strArr.Length >= 2)
						{
							m_devTitle = strArr[1] ;
						}
					}

					if(e.Context != null)
					{

						string strTemp ="ch.title=1";

						for(int i=2 ; i <= NumberOfChannels ; i++)
						{
							strTemp += "&ch.title=" + i.ToString();
						}


						doRequest("/api.htm?",
							strTemp,
							new DVRNetCompleteCallBack(onGetChannelstitle),
							(DVRWorkCallBack)(e.Context),
							true);
					}
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}
		}

		/// <summary>
		/// Last step of the status chain. It parses the titles the same way as onGetInfo, then
		/// reports the reply's first two characters.
		/// </summary>
		private void onGetChannelstitle(object sender, DVRNetCompleteEventArgs e)
		{

			if(e.IsSuccess)
			{
				if(e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.String)
				{
					string strResp = e.Data.ReceviceString ;

					if(strResp.ToUpper().StartsWith("UA"))
					{
						callBack("UA",(DVRWorkCallBack)e.Context);
						return ;
					}

					string[] channelTitles = strResp.Split('\n') ;

					for(int i = 0 ; i < channelTitles.Length && i < m_chTitles.Length ; i++)
					{
						if(channelTitles[i] != "\0")
						{
							string[] ct = channelTitles[i].Split(':');
							if(ct.Length >= 2)
							{
								m_chTitles[i] = ct[1] ;
							}
						}
					}

					callBack(strResp.Length >= 2 ? strResp.Substring(0,2) : "NE",(DVRWorkCallBack)e.Context);
				}
			}
			else
			{
				if(e.ProxyAuthenticationRequired)
				{
					callBack("PA",(DVRWorkCallBack)e.Context);
				}
				else if(e.IsTimedOut)
				{
					callBack("TE",(DVRWorkCallBack)e.Context);
				}
				else
				{
					callBack("NE",(DVRWorkCallBack)e.Context);
				}
			}

		}

		private void fillChannelsState(string strResp)
		{
			// Splitting on '=', NUL and newline leaves the flag string as the second piece.
			string[] strArr = strResp.Split('=', '\0', '\n');

			if(strArr.Length >= 2)
			{
				char[] arrChar = strArr[1].ToCharArray();

				for (int i = 0 ; i < arrChar.Length && i < m_bChannelsState.Length ; i++)
				{
					// The string is read right to left. For example, value "0101" sets channel 1
					// true, channel 2 false, channel 3 true and channel 4 false, and leaves
					// channels 5 to 16 unchanged.
					m_bChannelsState[i] = (arrChar[arrChar.Length-i-1] == '1');
				}
			}
		}

		private void fillPTZChannelsState(string strResp)
		{
			string[] strArr = strResp.Split('=', '\0', '\n');

			if(strArr.Length >= 2)
			{
				char[] arrChar = strArr[1].ToCharArray();

				for (int i = 0 ; i < arrChar.Length && i < m_bPTZChannelsState.Length ; i++)
				{
					// Same right-to-left rule as fillChannelsState, applied to the PTZ flags.
					m_bPTZChannelsState[i] = (arrChar[arrChar.Length-i-1] == '1');
				}
			}
		}

		private string doRequest(string strPath,string strReq)
		{
			// Each call creates a new request object from the current address, port and proxy,
			// then blocks until the reply text arrives.
			DVRNetRequest dnr = new DVRNetRequest(m_sDvrIP,
				m_iDvrPort ,
				m_WebProxy);

			dnr.SpecifiedRespType = "text/html";

			return dnr.WaitRequest(strPath,strReq);
		}

		private string doRequest(string strPath,string strReq,out bool bProxyAuthenticationRequired)
		{
			DVRNetRequest dnr = new DVRNetRequest(m_sDvrIP,
				m_iDvrPort,
				m_WebProxy);

			dnr.SpecifiedRespType = "text/html";

			return dnr.WaitRequest(strPath,strReq,out bProxyAuthenticationRequired);
		}

		private void doRequest(string strPath,string strReq,
			DVRNetCompleteCallBack netCB,
			DVRWorkCallBack frmCB,
			bool bRespText)
		{
			DVRNetRequest dnr = new DVRNetRequest(m_sDvrIP,
				m_iDvrPort,
				m_WebProxy);

			if(bRespText)
				dnr.SpecifiedRespType = "text/html";
			else
				dnr.SpecifiedRespType = "";

			// Asynchronous requests use a 10000 ms limit, which is what makes the "TE" timeout
			// code possible.
			dnr.Timeout = 10000 ;

			// The form callback travels as Context, so each handler can pass it on to the next
			// request in the chain.
			dnr.Context = frmCB ;

			// The handler is registered before the request starts, so a fast completion still
			// reaches it.
			dnr.AddOnRequestComplete(netCB);

			dnr.DoRequest(strPath,strReq);
		}

		private void callBack(object obj, DVRWorkCallBack frmCB)
		{
			// With a null callback the result is dropped silently.
			if(frmCB != null)
			{
				frmCB.Invoke(obj);
			}
		}

		public string DvrDns
		{
			get
			{
				return m_DvrDns;
			}
			set
			{
				m_DvrDns = value ;
			}
		}

		public System.Net.WebProxy WebProxy
		{
			get
			{
				return m_WebProxy;
			}
			set
			{
				m_WebProxy = value ;
			}
		}

		public string BlankPageUrl { get { return @"http:\\" + m_sDvrIP + ":" + m_iDvrPort + @"\blank.htm"; } }

		public string MainPageUrl { get { return @"http:\\" + m_sDvrIP + ":" + m_iDvrPort + @"\"; } }

		public bool SupportMultiPlay { get { return true; } }

		/// <summary>
		/// Null until a GetPlayList call succeeds; each success replaces it with a new data set.
		/// </summary>
		public dsPlayList PlayList
		{
			get
			{
				return m_ds;
			}			
		}

		public short PlayRate
		{
			get
			{
				return m_playRate;
			}
			set
			{
				m_playRate = value;
			}
		}

		public short ImgPlayRate
		{
			get
			{
				return m_imgPlayRate;
			}
			set
			{

				m_imgPlayRate = value;
			}


		}

		public string IPAddress { get { return m_sDvrIP; } }

		public int NetPort { get { return m_iDvrPort; } }

		public DvrWorkStatus WorkState
		{
			get{return m_WorkState;}
			set{m_WorkState = value;}
		}

		public DvrRecordStatus RecordState
		{
			get{return m_RecordState;}
			set{m_RecordState = value;}
		}

		public DvrMotionAlarmStatus MotionAlarmState
		{
			get{return m_MotionAlarmState;}
			set{m_MotionAlarmState = value;}
		}

		public DvrSensorAlarmStatus SensorAlarmState
		{
			get{return m_SensorAlarmState;}
			set{m_SensorAlarmState = value;}
		}

		public DvrDiskFullStatus DiskFullState
		{
			get{return m_DiskFullState;}
			set{m_DiskFullState = value;}
		}

		public DvrDiskErrorStatus DiskErrorState
		{
			get{return m_DiskErrorState;}
			set{m_DiskErrorState = value;}
		}

		public bool[] ChannelsState
		{
			// Returns the internal array itself, so changes made by a caller also change this
			// object's state.
			get{return m_bChannelsState;}
		}

		public bool[] PTZChannelsState
		{
			get{return m_bPTZChannelsState;}
		}

		public string FirmwareVersion
		{
			get{return m_firmwareVersion;}
		}

		public string[] ChannelTitles
		{
			get{return m_chTitles;}
		}

		public string DeviceTitle
		{
			get{return m_devTitle;}
		}

		public bool SupportPlay{get{return true;}}

		public bool SupportPause{get{return true;}}

		public bool SupportForward{get{return true;}}

		public bool SupportReward{get{return true;}}

		public bool SupportForwardStep{get{return true;}}

		public bool SupportRewardStep{get{return true;}}

		public bool SupportRecord{get{return false;}}


		/// <summary>
		/// A constant; nothing is read from the device.
		/// </summary>
		public string HardNumber{get{return "00";}}
		#endregion

		public bool NPterm
		{
			get{return m_NPterm;}
		}

		public virtual string DvrRight
		{
			get{return m_DvrRight;}
			set{m_DvrRight = value;}
		}

		/// <summary>
		/// for PlayBack
		/// </summary>
		/// <returns></returns>
		public bool GetHDDInfo()
		{
			// Both queries go in one request; the reply is expected as "OK=<last disk>" followed
			// by "OK=<three disk flags>".
			string strRequest = "stg.last&stg.status";
			
			string strResp = doRequest("/api.htm?", strRequest);

			//01
			if(strResp.Length <= 2)
				return false;
			
			string[] strArr = strResp.Split('=', '\n');
							
			if(strArr.Length < 4)
				return false;

			if(strArr[0].Substring(0,2) != "OK")
				return false;

			if(strArr[2].Substring(0,2) != "OK")
				return false;
			
			// Convert.ToInt32 throws if the value is not a number.
			m_lastHDDNo = Convert.ToInt32(strArr[1]);

			// The disk flags are read left to right: the first character is disk 0.
			m_HDDsState[0] = strArr[3].Substring(0,1) == "1" ;
			m_HDDsState[1] = strArr[3].Substring(1,1) == "1" ;
			m_HDDsState[2] = strArr[3].Substring(2,1) == "1" ;
			
			// For example, last disk "0" with flags "011" finds disk 0 unavailable and picks disk
			// 2. With no disk available, it falls back to 0.
			if(m_lastHDDNo < 0 || m_lastHDDNo >= m_HDDsState.Length || !m_HDDsState[m_lastHDDNo])
			{
				// 當Last HDD 不可用時，找最高編號的可用的HDD
				if(m_HDDsState[2])
					m_lastHDDNo = 2 ;
				else if(m_HDDsState[1])
					m_lastHDDNo = 1 ;
				else
					m_lastHDDNo = 0 ;
			}

			//02
			return true;
		}

		public bool GetPlayTotal(int nHDDNo)
		{
			// Asks for the number of playlist entries on one disk; GetPlayList can then page
			// through them.
			string strRequest = "playlist.total=" + nHDDNo;
			
			string strResp = doRequest("/api.htm?", strRequest);

			//01
			if(strResp.Length <= 2)
				return false;
			
			string[] strArr = strResp.Split('=', '\n');
			
			if(strArr.Length < 2)
				return false;

			if(strArr[0].Substring(0,2) != "OK")
				return false;
			
			// The count after '=' is stored only when the reply starts with "OK".
			m_totalEntriesInOneHDD = Convert.ToInt32(strArr[1]);
			//02
			return true;
		}

		public int TotalEntriesInOneHDD 
		{
			get
			{
				return m_totalEntriesInOneHDD;
			}
		}

		public bool[] HDDsState
		{
			get
			{
				return m_HDDsState;
			}
		}

		public int LastHDDNo
		{
			get
			{
				return m_lastHDDNo;
			}
		}
	}
}
