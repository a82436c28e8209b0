// Stand-in for the DVR (digital video recorder) device that the client (SYBEVEL.exe, through
// lordaTor.DVRNetRequest and ScanNetDevices) talks to. It answers, on 127.0.0.1 only, the HTTP
// commands and the UDP discovery of one machine code: 2234, 2235, 2236 (DvrWork3016 family,
// /api.htm), 1340 (DvrWork3024) and 1240 (DvrWork3014). The reply shapes follow the client's
// parsers (notes/class.md §2-3, notes/lordator.md §2, notes/forms.md §4).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DvrStandIn
{
	/// <summary>
	/// The disk state the device reports (op.record reply, stg.status, getsearchlist).
	/// </summary>
	public enum DvrDiskState
	{
		Ok = 0,
		Full = 1,
		None = 2,
	}

	/// <summary>
	/// A simulated DVR: an HTTP server and a UDP discovery responder on 127.0.0.1, a login, channel
	/// titles, generated frames, a play list made from the current time, playback and recording.
	/// </summary>
	public class DvrDevice
	{
		/// <summary>
		/// One recording on a disk.
		/// </summary>
		private class Rec
		{
			public int m_iHdd;
			public int m_iNumber;
			public int m_iEntryId;
			public char m_cCause;
			public DateTime m_dtStart;
			public DateTime m_dtEnd;
		}

		/// <summary>
		/// One HTTP reply.
		/// </summary>
		private class Reply
		{
			public int m_iStatus = 200;
			public string m_strType = "text/html";
			public byte[] m_bBody;
			/// <summary>Frames to draw after the state lock is left (image replies).</summary>
			public FrameInfo[] m_afi;
		}

		private const int PageSize = 8;
		private const int FrameMs = 200;

		private string m_strCode;
		private int m_iChannels;
		private bool m_b3016;
		private string m_strUser;
		private string m_strPassword;
		private FrameMaker m_frames;
		private object m_oLock = new object();
		private object m_oLogLock = new object();

		private string m_strBrand = null;
		private DvrDiskState m_diskState = DvrDiskState.Ok;
		private bool m_bMotion;
		private bool m_bSensor;
		private int m_iVideoLossMask;
		private bool m_bDiskFull;
		private int m_iDiskError;
		private bool m_bRecording;
		private string[] m_astrTitles;
		private string m_strTitle;
		private TextWriter m_log = Console.Out;

		private List<string> m_alLoggedIn = new List<string>();
		private bool[] m_abNetIds = new bool[8];
		private List<Rec> m_alRecs = new List<Rec>();
		private int m_iPage;
		private int m_iRecsPerDisk = 12;

		// Play state: m_iMode 0 live, 1 playing, 2 paused. While playing, the position is
		// m_dtAnchor plus the time since m_dtWall times m_iRate.
		private int m_iMode;
		private int m_iRate = 1;
		private Rec m_rec;
		private DateTime m_dtAnchor;
		private DateTime m_dtWall;
		private int m_iEdge;
		private int m_iSession = 20710;
		private int m_iStepSeq;
		private int[] m_aiStepSeen = new int[17];
		private DateTime m_dtLastStep;

		private TcpListener m_listener;
		private UdpClient m_udp;
		private Thread m_tHttp;
		private Thread m_tUdp;
		private volatile bool m_bRunning;
		private int m_iHttpPort;
		private int m_iUdpPort;

		/// <summary>
		/// A device of the given machine code (2234, 2235, 2236, 1340 or 1240) that accepts the
		/// given user and password.
		/// </summary>
		public DvrDevice(string strMachineCode, string strUser, string strPassword)
		{
			switch(strMachineCode)
			{
				case "2234": m_iChannels = 16; m_b3016 = true; break;
				case "2235": m_iChannels = 9; m_b3016 = true; break;
				case "2236": m_iChannels = 4; m_b3016 = true; break;
				case "1340": m_iChannels = 4; break;
				case "1240": m_iChannels = 4; break;
				default: throw new ArgumentException("Unknown machine code " + strMachineCode);
			}
			m_strCode = strMachineCode;
			m_strUser = strUser;
			m_strPassword = strPassword;
			m_strTitle = "DVR-" + strMachineCode;
			string[] astrNames = new string[] { "Front", "Back", "Gate", "Yard", "Lobby", "Hall", "Garage", "Office",
				"Store", "Stairs", "Roof", "Lift", "Dock", "Path", "Shop", "Desk" };
			m_astrTitles = new string[m_iChannels];
			Array.Copy(astrNames, m_astrTitles, m_iChannels);
			m_frames = new FrameMaker(strMachineCode);
			MakeRecordings(DateTime.Now);
		}

		#region public members

		public string MachineCode { get { return m_strCode; } }
		public int NumberOfChannels { get { return m_iChannels; } }
		/// <summary>The HTTP port in use (after Start; useful when Start was given 0).</summary>
		public int HttpPort { get { return m_iHttpPort; } }
		/// <summary>The UDP discovery port in use, 0 when there is none.</summary>
		public int UdpPort { get { return m_iUdpPort; } }
		/// <summary>The sys.brand answer; null answers an empty body.</summary>
		public string Brand { get { return m_strBrand; } set { m_strBrand = value; } }
		public DvrDiskState DiskState { get { return m_diskState; } set { m_diskState = value; } }
		public bool MotionAlarm { get { return m_bMotion; } set { m_bMotion = value; } }
		public bool SensorAlarm { get { return m_bSensor; } set { m_bSensor = value; } }
		/// <summary>Channels with no video: bit n set = channel n+1 has none.</summary>
		public int VideoLossMask { get { return m_iVideoLossMask; } set { m_iVideoLossMask = value; } }
		/// <summary>The disk-full flag of the frames (also set while DiskState is Full).</summary>
		public bool DiskFull { get { return m_bDiskFull; } set { m_bDiskFull = value; } }
		/// <summary>Disk error 0..7 of the frames (2234 family).</summary>
		public int DiskError { get { return m_iDiskError; } set { m_iDiskError = value; } }
		public bool Recording { get { return m_bRecording; } set { m_bRecording = value; } }
		/// <summary>Channel titles, one per channel; the elements may be set.</summary>
		public string[] ChannelTitles { get { return m_astrTitles; } }
		public string DeviceTitle { get { return m_strTitle; } set { m_strTitle = value; } }
		/// <summary>Where one line per served request goes; null for none.</summary>
		public TextWriter Log { get { return m_log; } set { m_log = value; } }
		/// <summary>
		/// How many recordings each of the two disks holds (12 unless set), spread evenly over its
		/// 24 hours; setting it makes the recordings again from the current time.
		/// </summary>
		public int RecordingsPerDisk
		{
			get { return m_iRecsPerDisk; }
			set { lock(m_oLock) { m_iRecsPerDisk = value; m_alRecs.Clear(); MakeRecordings(DateTime.Now); } }
		}

		/// <summary>
		/// Starts the HTTP server on 127.0.0.1:iHttpPort (0 = any free port) and, unless iUdpPort
		/// is 0, the discovery responder on 127.0.0.1:iUdpPort.
		/// </summary>
		public void Start(int iHttpPort, int iUdpPort)
		{
			m_listener = new TcpListener(IPAddress.Loopback, iHttpPort);
			m_listener.Start();
			m_iHttpPort = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			m_bRunning = true;
			m_tHttp = new Thread(new ThreadStart(AcceptLoop));
			m_tHttp.IsBackground = true;
			m_tHttp.Start();
			if(iUdpPort != 0)
			{
				m_udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, iUdpPort));
				m_iUdpPort = ((IPEndPoint)m_udp.Client.LocalEndPoint).Port;
				m_tUdp = new Thread(new ThreadStart(UdpLoop));
				m_tUdp.IsBackground = true;
				m_tUdp.Start();
			}
		}

		/// <summary>
		/// Stops both servers.
		/// </summary>
		public void Stop()
		{
			m_bRunning = false;
			if(m_listener != null)
			{
				m_listener.Stop();
			}
			if(m_udp != null)
			{
				m_udp.Close();
			}
			if(m_tHttp != null)
			{
				m_tHttp.Join(2000);
			}
			if(m_tUdp != null)
			{
				m_tUdp.Join(2000);
			}
		}

		#endregion

		#region HTTP

		private void AcceptLoop()
		{
			while(m_bRunning)
			{
				TcpClient tc;
				try
				{
					tc = m_listener.AcceptTcpClient();
				}
				catch(Exception)
				{
					break;
				}
				ThreadPool.QueueUserWorkItem(new WaitCallback(Serve), tc);
			}
		}

		/// <summary>
		/// Reads one request, answers it with Content-Length and Connection: close, and closes.
		/// </summary>
		private void Serve(object oClient)
		{
			TcpClient tc = (TcpClient)oClient;
			try
			{
				tc.ReceiveTimeout = 5000;
				tc.SendTimeout = 10000;
				NetworkStream ns = tc.GetStream();
				string strHead = ReadHead(ns);
				string[] astrLine = (strHead ?? "").Split('\r', '\n')[0].Split(' ');
				if(astrLine.Length < 2)
				{
					return;
				}
				string strTarget = astrLine[1];
				if(strTarget.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
				{
					int iSlash = strTarget.IndexOf('/', 7);
					strTarget = (iSlash < 0) ? "/" : strTarget.Substring(iSlash);
				}
				string strClient = ((IPEndPoint)tc.Client.RemoteEndPoint).Address.ToString();
				Reply r;
				try
				{
					r = Handle(strTarget, strClient);
				}
				catch(Exception ex)
				{
					r = Text("NG " + ex.GetType().Name + "\n");
					r.m_iStatus = 500;
				}
				string strReason = (r.m_iStatus == 200) ? "OK" : (r.m_iStatus == 404 ? "Not Found" : "Error");
				string strHeader = "HTTP/1.1 " + r.m_iStatus + " " + strReason + "\r\nContent-Type: " + r.m_strType +
					"\r\nContent-Length: " + r.m_bBody.Length + "\r\nCache-Control: no-cache\r\nConnection: close\r\n\r\n";
				byte[] bHeader = Encoding.ASCII.GetBytes(strHeader);
				ns.Write(bHeader, 0, bHeader.Length);
				ns.Write(r.m_bBody, 0, r.m_bBody.Length);
				ns.Flush();
				WriteLog(astrLine[0] + " " + astrLine[1] + " -> " + r.m_iStatus + " " + r.m_strType + " " + r.m_bBody.Length);
				tc.Client.Shutdown(SocketShutdown.Send);
			}
			catch(Exception)
			{
			}
			finally
			{
				tc.Close();
			}
		}

		private static string ReadHead(NetworkStream ns)
		{
			MemoryStream ms = new MemoryStream();
			while(ms.Length < 16384)
			{
				int iByte = ns.ReadByte();
				if(iByte < 0)
				{
					break;
				}
				ms.WriteByte((byte)iByte);
				byte[] b = ms.GetBuffer();
				long l = ms.Length;
				if(l >= 4 && b[l - 4] == '\r' && b[l - 3] == '\n' && b[l - 2] == '\r' && b[l - 1] == '\n')
				{
					break;
				}
			}
			return Encoding.ASCII.GetString(ms.ToArray());
		}

		/// <summary>
		/// Splits the raw target (a '&amp;' in the path, as in "/dms0100&amp;net_id=3" or
		/// "/logout&amp;net_id=", starts the query), drops net_id, checks the login and runs the
		/// command.
		/// </summary>
		private Reply Handle(string strTarget, string strClient)
		{
			string strPath = strTarget;
			string strQuery = "";
			int iMark = strPath.IndexOf('?');
			if(iMark >= 0)
			{
				strQuery = strPath.Substring(iMark + 1);
				strPath = strPath.Substring(0, iMark);
			}
			iMark = strPath.IndexOf('&');
			if(iMark >= 0)
			{
				strQuery = strPath.Substring(iMark + 1) + (strQuery.Length > 0 ? "&" + strQuery : "");
				strPath = strPath.Substring(0, iMark);
			}
			strPath = Uri.UnescapeDataString(strPath).ToLowerInvariant();
			List<string> alKeys = new List<string>();
			List<string> alValues = new List<string>();
			foreach(string strItem in strQuery.Split('&'))
			{
				if(strItem.Length == 0)
				{
					continue;
				}
				int iEq = strItem.IndexOf('=');
				string strKey = Uri.UnescapeDataString(iEq < 0 ? strItem : strItem.Substring(0, iEq));
				if(strKey == "net_id")
				{
					continue;
				}
				alKeys.Add(strKey);
				alValues.Add(iEq < 0 ? "" : Uri.UnescapeDataString(strItem.Substring(iEq + 1)));
			}

			if(strPath == "/" || strPath == "/main.htm" || strPath == "/index.htm" || strPath == "/blank.htm")
			{
				string strPageTitle = (strPath == "/blank.htm") ? "blank" : Clean(m_strTitle) + " (" + m_strCode + ")";
				return Text("<html><head><title>" + strPageTitle + "</title></head><body><h3>" + strPageTitle +
					"</h3><p>DVR stand-in, " + m_iChannels + " channels.</p></body></html>");
			}
			bool bApi = (strPath == "/api.htm" || strPath == "/vb.htm");
			bool bFree = (strPath == "/login");
			if(bApi)
			{
				bFree = alKeys.Count > 0;
				foreach(string strKey in alKeys)
				{
					if(strKey != "getmachinecode" && strKey != "sys.brand" && strKey != "sys.login")
					{
						bFree = false;
					}
				}
			}
			Reply r;
			lock(m_oLock)
			{
				if(!bFree && !m_alLoggedIn.Contains(strClient) && (bApi || !m_b3016))
				{
					return Text("UA\n");
				}
				r = bApi ? Api(alKeys, alValues, strClient) : (m_b3016 ? null : Path3024(strPath, alKeys, alValues, strClient));
			}
			if(r != null && r.m_afi != null)
			{
				// 1240 sends one frame per recorder channel back to back; each frame carries its own
				// length in header bytes 8-11.
				MemoryStream ms = new MemoryStream();
				foreach(FrameInfo fi in r.m_afi)
				{
					byte[] bFrame = m_frames.MakeFrame(fi);
					ms.Write(bFrame, 0, bFrame.Length);
				}
				r.m_bBody = ms.ToArray();
			}
			if(r != null)
			{
				return r;
			}
			Reply rNotFound = Text("NG\n");
			rNotFound.m_iStatus = 404;
			return rNotFound;
		}

		/// <summary>
		/// /api.htm and /vb.htm: one reply line per key, or a frame, or the settings block.
		/// </summary>
		private Reply Api(List<string> alKeys, List<string> alValues, string strClient)
		{
			if(alKeys.Count == 1)
			{
				string strKey = alKeys[0];
				string strValue = alValues[0];
				if(strKey == "getsystemdata" && !m_b3016)
				{
					Reply r = new Reply();
					r.m_strType = "application/octet-stream";
					r.m_bBody = FrameMaker.MakeSystemData(m_strCode, m_strUser, m_strPassword, m_strTitle, m_astrTitles);
					return r;
				}
				if(m_b3016 && (strKey == "op.liveimage" || strKey == "op.playimage" || strKey == "op.fstep" || strKey == "op.rstep"))
				{
					string strMask = strValue.Substring(strValue.IndexOf(':') + 1);
					int iChannel = strMask.Length - strMask.IndexOf('1');
					if(strMask.IndexOf('1') < 0 || iChannel > m_iChannels)
					{
						return null;
					}
					if(strKey == "op.fstep" || strKey == "op.rstep")
					{
						Step(strKey == "op.fstep" ? 1 : -1, iChannel);
					}
					return Image(new FrameInfo[] { Snapshot(iChannel, strKey != "op.liveimage") });
				}
			}
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < alKeys.Count; i++)
			{
				sb.Append(ApiLine(alKeys[i], alValues[i], strClient));
			}
			return Text(sb.ToString());
		}

		/// <summary>
		/// The answer line of one /api.htm or /vb.htm key.
		/// </summary>
		private string ApiLine(string strKey, string strValue, string strClient)
		{
			int iValue;
			switch(strKey)
			{
				case "getmachinecode":
					return "OK getmachinecode=" + m_strCode + "\n";
				case "sys.brand":
					return (m_strBrand == null) ? "" : "OK sys.brand=" + m_strBrand + "\n";
				case "sys.login":
					int iColon = strValue.IndexOf(':');
					if(iColon >= 0 && Login(strValue.Substring(0, iColon), strValue.Substring(iColon + 1), strClient))
					{
						return "OK sys.login=0\n";
					}
					return "NG sys.login\n";
				case "sys.logout":
					m_alLoggedIn.Remove(strClient);
					return "OK sys.logout\n";
				case "ch.title":
					if(Int32.TryParse(strValue, out iValue) && iValue >= 1 && iValue <= m_iChannels)
					{
						return "OK ch.title=" + iValue + ":" + Clean(m_astrTitles[iValue - 1]) + "\n";
					}
					return "NG ch.title\n";
				case "sys.ver":
					return "OK sys.ver=Rev1.02\n";
				case "sys.title":
					return "OK sys.title=" + Clean(m_strTitle) + "\n";
				case "sys.vstandard":
					return "OK sys.vstandard=0\n";
				case "ch.connectstate":
				case "ch.playstate":
				case "ptz.ch":
					StringBuilder sbBits = new StringBuilder();
					for(int i = m_iChannels - 1; i >= 0; i--)
					{
						sbBits.Append((strKey == "ptz.ch" || (m_iVideoLossMask & (1 << i)) == 0) ? '1' : '0');
					}
					return "OK " + strKey + "=" + sbBits + "\n";
				case "ptz.set":
					return "OK ptz.set=" + strValue + "\n";
				case "stg.last":
					return "OK stg.last=" + (m_diskState == DvrDiskState.None ? "0" : "1") + "\n";
				case "stg.status":
					return "OK stg.status=" + (m_diskState == DvrDiskState.None ? "000" : "110") + "\n";
				case "playlist.total":
					Int32.TryParse(strValue, out iValue);
					return "OK playlist.total=" + DiskList(iValue).Count + "\n";
				case "playlist.getentries":
					return "OK playlist.getentries=" + Entries(strValue) + "\n";
				case "playlist.search":
					return "OK playlist.search=" + Search3016(strValue) + "\n";
				case "op.play":
					return Play3016(strValue);
				case "op.pause":
					if(m_iMode == 0)
					{
						return "NG op.pause\n";
					}
					if(strValue.EndsWith(":0"))
					{
						Pause();
					}
					else
					{
						Resume();
					}
					return "OK op.pause=" + strValue + "\n";
				case "op.ff":
				case "op.rr":
					if(m_iMode == 0)
					{
						return "NG " + strKey + "\n";
					}
					if(strKey == "op.ff")
					{
						SetRate((m_iRate < 0 || m_iRate >= 16) ? 1 : m_iRate * 2);
					}
					else
					{
						SetRate((m_iRate > 0 || m_iRate <= -16) ? -1 : m_iRate * 2);
					}
					return "OK " + strKey + "=" + m_iRate + "\n";
				case "op.stopplay":
					m_iMode = 0;
					return "OK op.stopplay\n";
				case "op.record":
					if(m_diskState == DvrDiskState.Ok)
					{
						m_bRecording = true;
					}
					return "OK op.record=" + (int)m_diskState + "\n";
				case "op.stoprecord":
					m_bRecording = false;
					return "OK op.stoprecord\n";
				case "getsoftwareversion":
					return "OK getsoftwareversion=1.40\n";
				case "gettitle":
					return "OK gettitle=" + Clean(m_strTitle) + "\n";
				case "keepalive":
					return "OK keepalive\n";
				default:
					return "NS " + strKey + "\n";
			}
		}

		/// <summary>
		/// The paths of models 1340 and 1240; null when the path is not theirs.
		/// </summary>
		private Reply Path3024(string strPath, List<string> alKeys, List<string> alValues, string strClient)
		{
			string strValue = Find(alKeys, alValues, "value");
			switch(strPath)
			{
				case "/login":
					if(Login(Find(alKeys, alValues, "user"), Find(alKeys, alValues, "pw"), strClient))
					{
						// The right is character [21] of this reply.
						return Text("OK login.users.right=0\n");
					}
					return Text("NG login\n");
				case "/logout":
					m_alLoggedIn.Remove(strClient);
					return Text("OK logout\n");
				case "/netid":
					if(m_strCode != "1340")
					{
						return null;
					}
					string strDelete = Find(alKeys, alValues, "delete");
					int iId;
					if(Int32.TryParse(strDelete, out iId) && iId >= 1 && iId <= 7)
					{
						m_abNetIds[iId] = false;
						return Text("OK netid\n");
					}
					for(iId = 1; iId <= 7; iId++)
					{
						if(!m_abNetIds[iId])
						{
							m_abNetIds[iId] = true;
							return Text(iId.ToString());
						}
					}
					return Text("NG");
				case "/getstate":
					if(strValue == "ntsc")
					{
						return Text("0");
					}
					return Text(m_iMode != 0 ? "23\n" : (m_bRecording ? "1\n" : "0\n"));
				case "/getsearchlistpgdn":
				case "/getsearchlistpgup":
					int iPages = (m_alRecs.Count + PageSize - 1) / PageSize;
					m_iPage = Math.Max(0, Math.Min(iPages - 1, m_iPage + (strPath.EndsWith("pgdn") ? 1 : -1)));
					return Text("OK " + strPath.Substring(1) + "=" + m_iPage + "\n");
				case "/getsearchlist":
					return Text(SearchList());
				case "/playsearchlist":
					int iEntry;
					Int32.TryParse(strValue, out iEntry);
					List<Rec> alPage = PageList();
					if(iEntry < 1 || iEntry > alPage.Count)
					{
						return Text("NG playsearchlist\n");
					}
					StartPlay(alPage[iEntry - 1], alPage[iEntry - 1].m_dtStart);
					return Text("OK playsearchlist\n");
				case "/timesearch":
					string[] astr = (strValue ?? "").Split(':');
					if(astr.Length == 6 && SearchPlay(astr[2], astr[0], astr[1], astr[3], astr[4], astr[5]))
					{
						return Text("OK timesearch\n");
					}
					return Text("NG timesearch\n");
				case "/btn":
					if(strValue == "1")
					{
						if(m_iMode != 0)
						{
							m_iMode = 0;
						}
						else
						{
							m_bRecording = false;
						}
					}
					else if(strValue == "2")
					{
						Resume();
					}
					else if(strValue == "4")
					{
						if(!m_bRecording && m_diskState != DvrDiskState.Ok)
						{
							return Text("NG btn\n");
						}
						m_bRecording = !m_bRecording;
					}
					return Text("OK btn=" + strValue + "\n");
			}
			if(strPath.Length == 8 && strPath.StartsWith("/dms0") && strPath.EndsWith("00"))
			{
				int iChannel = strPath[5] - '0';
				if(iChannel < 1 || iChannel > m_iChannels)
				{
					return null;
				}
				int iBn;
				int iPn;
				Int32.TryParse(Find(alKeys, alValues, "skip_bn"), out iBn);
				Int32.TryParse(Find(alKeys, alValues, "skip_pn"), out iPn);
				if(m_iMode != 0 && (iPn == 1 || iPn == -1))
				{
					Step(iPn, m_strCode == "1240" ? 0 : iChannel);
				}
				else if(m_iMode == 1)
				{
					int iRate = (iBn != 0) ? 2 * iBn : (iPn != 0 ? iPn / 5 : 1);
					if(iRate != m_iRate && iRate != 0)
					{
						SetRate(iRate);
					}
				}
				if(m_strCode == "1340")
				{
					return Image(new FrameInfo[] { Snapshot(iChannel, true) });
				}
				// 1240 answers every image URL with the SEQUENCE_PLAY reply: all four channels.
				return Image(new FrameInfo[] { Snapshot(1, true), Snapshot(2, true), Snapshot(3, true), Snapshot(4, true) });
			}
			return null;
		}

		#endregion

		#region state and play list

		private bool Login(string strUser, string strPassword, string strClient)
		{
			if(strUser != m_strUser || strPassword != m_strPassword)
			{
				return false;
			}
			if(!m_alLoggedIn.Contains(strClient))
			{
				m_alLoggedIn.Add(strClient);
			}
			return true;
		}

		/// <summary>
		/// What a frame of a channel shows now; bPlay false asks for the live picture.
		/// </summary>
		private FrameInfo Snapshot(int iChannel, bool bPlay)
		{
			FrameInfo fi = new FrameInfo();
			fi.m_iChannel = iChannel;
			fi.m_strTitle = Clean(m_astrTitles[iChannel - 1]);
			fi.m_dtTime = DateTime.Now;
			if(bPlay && m_iMode != 0)
			{
				fi.m_dtTime = Position();
				fi.m_iMode = m_iMode;
				fi.m_iRate = m_iRate;
				fi.m_iStatus = (m_iMode == 2) ? m_iEdge : 0;
			}
			fi.m_bRecording = m_bRecording;
			fi.m_bMotion = m_bMotion;
			fi.m_bSensor = m_bSensor;
			fi.m_bVideoLoss = (m_iVideoLossMask & (1 << (iChannel - 1))) != 0;
			fi.m_iVideoMask = ~m_iVideoLossMask & 0x0F;
			fi.m_bDiskFull = m_bDiskFull || m_diskState == DvrDiskState.Full;
			fi.m_iDiskError = m_iDiskError;
			return fi;
		}

		/// <summary>
		/// The play position. Reaching the end (or, in reverse, the start) of the recording pauses
		/// there with EOF (or TOP).
		/// </summary>
		private DateTime Position()
		{
			if(m_iMode != 1)
			{
				return m_dtAnchor;
			}
			DateTime dt = m_dtAnchor.AddMilliseconds((DateTime.UtcNow - m_dtWall).TotalMilliseconds * m_iRate);
			if(dt >= m_rec.m_dtEnd)
			{
				m_dtAnchor = m_rec.m_dtEnd;
				m_iMode = 2;
				m_iEdge = 3;
			}
			else if(dt <= m_rec.m_dtStart && m_iRate < 0)
			{
				m_dtAnchor = m_rec.m_dtStart;
				m_iMode = 2;
				m_iEdge = 4;
			}
			else
			{
				return dt;
			}
			return m_dtAnchor;
		}

		private void Rebase()
		{
			m_dtAnchor = Position();
			m_dtWall = DateTime.UtcNow;
		}

		private void StartPlay(Rec rec, DateTime dtPosition)
		{
			m_rec = rec;
			m_dtAnchor = dtPosition;
			m_dtWall = DateTime.UtcNow;
			m_iMode = 1;
			m_iRate = 1;
			m_iEdge = 0;
		}

		private void SetRate(int iRate)
		{
			Rebase();
			m_iRate = iRate;
			m_iMode = 1;
			m_iEdge = 0;
		}

		private void Pause()
		{
			Rebase();
			m_iMode = 2;
		}

		private void Resume()
		{
			if(m_iMode == 2)
			{
				SetRate(1);
			}
		}

		/// <summary>
		/// One frame forward or back, paused. Several panes ask for the step of one click: a pane
		/// that has not yet seen the latest step only catches up, so one click moves one frame.
		/// </summary>
		private void Step(int iDirection, int iKey)
		{
			if(m_iMode == 0)
			{
				return;
			}
			Rebase();
			m_iMode = 2;
			if(m_aiStepSeen[iKey] == m_iStepSeq || (DateTime.UtcNow - m_dtLastStep).TotalMilliseconds > 1000)
			{
				m_iStepSeq++;
				m_dtLastStep = DateTime.UtcNow;
				DateTime dt = m_dtAnchor.AddMilliseconds(iDirection * FrameMs);
				m_iEdge = 0;
				if(dt >= m_rec.m_dtEnd)
				{
					dt = m_rec.m_dtEnd;
					m_iEdge = 3;
				}
				else if(dt <= m_rec.m_dtStart)
				{
					dt = m_rec.m_dtStart;
					m_iEdge = (iDirection < 0) ? 4 : 0;
				}
				m_dtAnchor = dt;
			}
			m_aiStepSeen[iKey] = m_iStepSeq;
		}

		/// <summary>
		/// Two disks of RecordingsPerDisk recordings over the last two days: disk 0 the day before
		/// yesterday's 24 hours, disk 1 the last 24 hours. Each lasts half the time between two
		/// starts: with twelve a disk, one-hour recordings every two hours.
		/// </summary>
		private void MakeRecordings(DateTime dtNow)
		{
			DateTime dtBase = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, 0, 0);
			string strCauses = "MTA";
			double dSpacing = 1440.0 / m_iRecsPerDisk;
			for(int iHdd = 0; iHdd < 2; iHdd++)
			{
				for(int i = 0; i < m_iRecsPerDisk; i++)
				{
					Rec rec = new Rec();
					rec.m_iHdd = iHdd;
					rec.m_iNumber = m_alRecs.Count + 1;
					rec.m_iEntryId = 10000 * (iHdd + 1) + i + 1;
					rec.m_cCause = strCauses[i % 3];
					rec.m_dtStart = dtBase.AddHours(-48 + 24 * iHdd).AddMinutes(i * dSpacing + ((i * 5) % 30) * dSpacing / 120);
					rec.m_dtEnd = rec.m_dtStart.AddMinutes(dSpacing / 2);
					m_alRecs.Add(rec);
				}
			}
		}

		private List<Rec> DiskList(int iHdd)
		{
			List<Rec> al = new List<Rec>();
			foreach(Rec rec in m_alRecs)
			{
				if(rec.m_iHdd == iHdd && m_diskState != DvrDiskState.None)
				{
					al.Add(rec);
				}
			}
			return al;
		}

		/// <summary>
		/// playlist.getentries=hdd:start:count: all entries on one line, each exactly seven
		/// tokens "hdd rec entryId YYYY/MM/DD hh/mm YYYY/MM/DD hh/mm", single spaces.
		/// </summary>
		private string Entries(string strValue)
		{
			string[] astr = strValue.Split(':');
			int iHdd = 0;
			int iStart = 0;
			int iCount = 0;
			if(astr.Length == 3)
			{
				Int32.TryParse(astr[0], out iHdd);
				Int32.TryParse(astr[1], out iStart);
				Int32.TryParse(astr[2], out iCount);
			}
			List<Rec> al = DiskList(iHdd);
			StringBuilder sb = new StringBuilder();
			for(int i = Math.Max(0, iStart); i < iStart + iCount && i < al.Count; i++)
			{
				Rec rec = al[i];
				if(sb.Length > 0)
				{
					sb.Append(' ');
				}
				sb.AppendFormat("{0} {1} {2} {3:0000}/{4:00}/{5:00} {6:00}/{7:00} {8:0000}/{9:00}/{10:00} {11:00}/{12:00}",
					rec.m_iHdd, rec.m_iNumber, rec.m_iEntryId,
					rec.m_dtStart.Year, rec.m_dtStart.Month, rec.m_dtStart.Day, rec.m_dtStart.Hour, rec.m_dtStart.Minute,
					rec.m_dtEnd.Year, rec.m_dtEnd.Month, rec.m_dtEnd.Day, rec.m_dtEnd.Hour, rec.m_dtEnd.Minute);
			}
			return sb.ToString();
		}

		/// <summary>
		/// op.play=hdd:entryId. The reply splits on ':' and '\n' into exactly four tokens.
		/// </summary>
		private string Play3016(string strValue)
		{
			string[] astr = strValue.Split(':');
			int iHdd;
			int iEntry;
			if(astr.Length == 2 && Int32.TryParse(astr[0], out iHdd) && Int32.TryParse(astr[1], out iEntry))
			{
				foreach(Rec rec in DiskList(iHdd))
				{
					if(rec.m_iEntryId == iEntry)
					{
						StartPlay(rec, rec.m_dtStart);
						m_iSession++;
						return "OK op.play=\n0:" + m_iSession + ":" + rec.m_iNumber;
					}
				}
			}
			return "NG op.play\n";
		}

		/// <summary>
		/// playlist.search=YYYY:MM:DD:hh:mm:ss, answered "YYYY:MM:DD:hh:mm:ss:status" (0 found
		/// and playing, 3 not found).
		/// </summary>
		private string Search3016(string strValue)
		{
			string[] astr = strValue.Split(':');
			if(astr.Length != 6)
			{
				return "0000:00:00:00:00:00:3";
			}
			bool bFound = SearchPlay(astr[0], astr[1], astr[2], astr[3], astr[4], astr[5]);
			return strValue + ":" + (bFound ? "0" : "3");
		}

		/// <summary>
		/// Plays from the given time: the recording that holds it, else the next one from its
		/// start. False when no recording ends after it.
		/// </summary>
		private bool SearchPlay(string strYear, string strMonth, string strDay, string strHour, string strMinute, string strSecond)
		{
			DateTime dt;
			try
			{
				dt = new DateTime(Int32.Parse(strYear), Int32.Parse(strMonth), Int32.Parse(strDay),
					Int32.Parse(strHour), Int32.Parse(strMinute), Int32.Parse(strSecond));
			}
			catch(Exception)
			{
				return false;
			}
			if(m_diskState == DvrDiskState.None)
			{
				return false;
			}
			foreach(Rec rec in m_alRecs)
			{
				if(rec.m_dtEnd > dt)
				{
					StartPlay(rec, (dt > rec.m_dtStart) ? dt : rec.m_dtStart);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The recordings of the current list page, newest first.
		/// </summary>
		private List<Rec> PageList()
		{
			List<Rec> al = new List<Rec>();
			for(int i = m_alRecs.Count - 1 - m_iPage * PageSize; i >= 0 && al.Count < PageSize; i--)
			{
				al.Add(m_alRecs[i]);
			}
			return al;
		}

		/// <summary>
		/// /getsearchlist: "HHCC" then CC items of 24 characters "0Cnnnn MM/DD/YY hh:mm:ss", where
		/// the count is (c0-'0')*16+(c1-'0').
		/// </summary>
		private string SearchList()
		{
			if(m_diskState == DvrDiskState.None)
			{
				return "0000";
			}
			List<Rec> al = PageList();
			StringBuilder sb = new StringBuilder("01");
			sb.Append((char)('0' + al.Count / 16));
			sb.Append((char)('0' + al.Count % 16));
			foreach(Rec rec in al)
			{
				sb.AppendFormat("0{0}{1:0000} {2:00}/{3:00}/{4:00} {5:00}:{6:00}:{7:00}", rec.m_cCause, rec.m_iNumber,
					rec.m_dtStart.Month, rec.m_dtStart.Day, rec.m_dtStart.Year % 100,
					rec.m_dtStart.Hour, rec.m_dtStart.Minute, rec.m_dtStart.Second);
			}
			return sb.ToString();
		}

		#endregion

		#region UDP discovery

		/// <summary>
		/// Answers each 84-byte request (55 AA, [8]=0x11, [9]=0x01) with the 88-byte DevicePacket.
		/// </summary>
		private void UdpLoop()
		{
			while(m_bRunning)
			{
				IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
				byte[] b;
				try
				{
					b = m_udp.Receive(ref ep);
				}
				catch(Exception)
				{
					if(!m_bRunning)
					{
						break;
					}
					continue;
				}
				if(b.Length == 84 && b[0] == 0x55 && b[1] == 0xAA && b[8] == 0x11 && b[9] == 0x01)
				{
					byte[] bReply = MakeDevicePacket();
					try
					{
						m_udp.Send(bReply, bReply.Length, ep);
					}
					catch(Exception)
					{
					}
					WriteLog("UDP discovery from " + ep + " -> " + bReply.Length + " bytes");
				}
				else
				{
					WriteLog("UDP ignored " + b.Length + " bytes from " + ep);
				}
			}
		}

		/// <summary>
		/// [0..1] 55 AA, [8..9] 11 01, [19] 0x41, [20..23] IPv4 (network order), [24..25] HTTP
		/// port big-endian, [26..29] machine code ASCII, [30..61] title ASCII NUL-padded, rest 0.
		/// </summary>
		private byte[] MakeDevicePacket()
		{
			byte[] b = new byte[88];
			b[0] = 0x55;
			b[1] = 0xAA;
			b[8] = 0x11;
			b[9] = 0x01;
			b[19] = 0x41;
			Array.Copy(IPAddress.Loopback.GetAddressBytes(), 0, b, 20, 4);
			b[24] = (byte)(m_iHttpPort >> 8);
			b[25] = (byte)m_iHttpPort;
			Encoding.ASCII.GetBytes(m_strCode, 0, 4, b, 26);
			byte[] bTitle = Encoding.ASCII.GetBytes(Clean(m_strTitle));
			Array.Copy(bTitle, 0, b, 30, Math.Min(bTitle.Length, 31));
			return b;
		}

		#endregion

		#region helpers

		private static Reply Text(string strBody)
		{
			Reply r = new Reply();
			r.m_bBody = Encoding.ASCII.GetBytes(strBody);
			return r;
		}

		private static Reply Image(FrameInfo[] afi)
		{
			Reply r = new Reply();
			r.m_strType = "image/jpeg";
			r.m_afi = afi;
			return r;
		}

		private static string Find(List<string> alKeys, List<string> alValues, string strKey)
		{
			int i = alKeys.IndexOf(strKey);
			return (i < 0) ? null : alValues[i];
		}

		/// <summary>
		/// Text as the parsers can take it: no ':', '=', '&amp;' or line breaks, ASCII only.
		/// </summary>
		private static string Clean(string strText)
		{
			StringBuilder sb = new StringBuilder();
			foreach(char c in strText ?? "")
			{
				sb.Append((c < ' ' || c > '~' || c == ':' || c == '=' || c == '&') ? ' ' : c);
			}
			return sb.ToString();
		}

		private void WriteLog(string strLine)
		{
			TextWriter tw = m_log;
			if(tw != null)
			{
				lock(m_oLogLock)
				{
					tw.WriteLine(strLine);
					tw.Flush();
				}
			}
		}

		#endregion
	}
}
