/*
 * Checks one known device over HTTP on a background thread. Connect starts the thread, which asks
 * the device at dp's address and port for its machine code and raises OnDeviceFound with dp when
 * the reply begins with OK. dp must be set before Connect. Stop aborts a pending request and waits
 * for the thread to end.
 */
using System;
using System.Net;
using System.Threading;

namespace VALDATO.Class
{
	public class GetRemoteNetDevice
	{

		public delegate void DelegateDeviceFound(GetRemoteNetDevice sender, DevicePacket dp); 

		private DelegateDeviceFound m_OnDeviceFound;

		public DevicePacket midp;
		//Thread and thread functions
		private Thread m_tScan;
		
		public event DelegateDeviceFound OnDeviceFound
		{
			add
			{
				m_OnDeviceFound += value;
			}
			remove 
			{
				m_OnDeviceFound -= value;
			}
		}

		public WebProxy m_WebProxy = null;
		lordaTor.DVRNetRequest req = null;

		public GetRemoteNetDevice()
		{
			m_tScan = new Thread(new ThreadStart(threadScan));
			m_tScan.Name = "GetRemoteNetDevice Thread";
			m_tScan.IsBackground = true;
		}

		public void Connect()
		{
			try
			{
				// A finished thread cannot be started again, so a later Connect throws here and
				// the catch turns it into a no-op.
				if(! m_tScan.IsAlive)
				{
					m_tScan.Start();
				}
			}
			catch(Exception)
			{}
		}

		public void Stop()
		{
			try
			{
                if(req != null)
                    req.AbortRequest();
				m_tScan.Join();
			}
			catch(Exception)
			{}
		}

		private void threadScan()
		{
			try
			{
				req = new lordaTor.DVRNetRequest( dp.DeviceIPAddress.ToString(), dp.Port, m_WebProxy);
				req.SpecifiedRespType = "text/html";
				bool bTimeout = false;
				string resultXml = req.WaitRequest("/vb.htm?","getmachinecode",out bTimeout);
				
				// The reply must be "OK" followed by at least one more character; "OK" alone or
				// any other reply raises no event.
				if (resultXml != "" && resultXml.Length>2 && resultXml.Substring(0,2) == "OK")
				{
                    DevicePacket dt = dp;
                    if(dt != null)
						m_OnDeviceFound(this, dt);
                }
			}
			catch 
			{
            }
		}

		public DevicePacket dp
		{
			get{ return midp; }
			set{ midp = value; }
		}

		public WebProxy WebProxy
		{
			get{ return m_WebProxy; }
			set{ m_WebProxy = value; }
		}
	}
}
