/*
 * Sends HTTP GET requests to a recorder and gathers each reply body, either blocking the caller
 * (WaitRequest) or reporting through the RequestComplete event (DoRequest). Every call builds a
 * new RequestState that owns one HttpWebRequest; respCallback ends the response and starts a chain
 * of reads, each readCallBack scheduling the next until a zero-length read, and any failure jumps
 * straight to OnComplete. OnComplete converts the collected body, raises RequestComplete unless a
 * timeout was already reported, and then sets CompleteSignal, which releases a blocked
 * WaitRequest. RState, the last error message and the timeout flag live on the object, so it
 * carries one request at a time.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;

namespace lordaTor
{
	/// <summary>
	/// Summary description for DVRNetRequest.
	/// </summary>
	public class DVRNetRequest
	{
		//Declare asynchronize resoponse callback event,and hand oneself event.
		public event DVRNetCompleteCallBack RequestComplete;
		
		private string m_hostname = null;
		private int m_port = 80;
		private string m_AbsolutePath = "";
		private string m_lastMessage = null;
		private int m_timeout = 10000;
		private RequestState RState;
		private Object m_context = null;
		private string m_strRespType = "";
		private WebProxy m_WebProxy = null;
		private bool m_TimedOutFlag = false;
		/// <summary>
		/// Bytes asked for in each read; a larger reply just takes more rounds of readCallBack.
		/// </summary>
		private const int BUFFER_SIZE = 1028;
		/// <summary>
		/// Auto-reset, so each Set releases one WaitOne and then clears itself; OnComplete sets it
		/// after every request, including DoRequest, which nobody waits on.
		/// </summary>
		public System.Threading.AutoResetEvent CompleteSignal = new System.Threading.AutoResetEvent(false);


		/// <summary>
		/// Runs once the response headers arrive or the request fails or is aborted. Every
		/// exception, including one caused by Abort, becomes a failed OnComplete, because without
		/// that call CompleteSignal is never set and WaitRequest blocks.
		/// </summary>
		private void respCallback(IAsyncResult rs)
		{
			RequestState state = (RequestState)rs.AsyncState;
			
			try
			{
				state.EndGetResponse(rs);
				state.BeginRead(new AsyncCallback(readCallBack));
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}
			catch(System.NullReferenceException e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}
			catch(System.Exception e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}
		}

		/// <summary>
		/// One step of the read loop: a positive count means data was appended and another read
		/// starts on the same state; zero means the body is finished, and only then does the
		/// request complete successfully.
		/// </summary>
		private void readCallBack(IAsyncResult rs)
		{
			RequestState state = (RequestState)rs.AsyncState;

			try
			{
				
				if(state.EndRead(rs) > 0)
				{
					state.BeginRead(new AsyncCallback(readCallBack));
				}
				else
				{
					OnComplete(state,true);
				}
				
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}
			catch(System.NullReferenceException e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}
			catch(System.Exception e)
			{
				m_lastMessage = e.Message;
				OnComplete(state,false);
			}

		}


		/// <summary>
		/// Called by the thread pool when the response handle is signalled or m_timeout
		/// milliseconds pass; only the timed-out case acts.
		/// </summary>
		private void TimeoutCallback(object state,  bool timedOut)
		{
			if (timedOut) 
			{
				HttpWebRequest request = state as HttpWebRequest;

				if (request != null) 
				{
					// Set before Abort: the abort makes respCallback fail and reach OnComplete,
					// which sees this flag, raises no second event, clears the flag and still sets
					// CompleteSignal.
					m_TimedOutFlag = true;
					DVRNetCompleteEventArgs args = new DVRNetCompleteEventArgs(false, DVRNetCompleteEventArgs.DataType.String , new DVRNetCompleteEventArgs.ReceviceData("TIMED OUT", null));
					try
					{
						args.Context = this.Context;
						// With no handler attached this call throws, and the empty catch lets the
						// abort below still run.
						RequestComplete(this, args);    
					}
					catch(Exception)
					{
					}
					
					request.Abort();
				}
			}
		} 
	
		/// <summary>
		/// Every request registers two timeout waits. Mono's thread pool holds a worker thread for
		/// each pending wait, so enough workers are made ready that the waits of many running
		/// channels cannot starve the completions they wait for.
		/// </summary>
		static DVRNetRequest()
		{
			int iWorkerThreads, iCompletionPortThreads;
			ThreadPool.GetMinThreads(out iWorkerThreads, out iCompletionPortThreads);
			// Only raises the minimum; a pool already at 100 or more workers is left alone, and
			// the completion-port minimum is kept.
			if(iWorkerThreads < 100)
			{
				ThreadPool.SetMinThreads(100, iCompletionPortThreads);
			}
		}

		//Create new object.
		public DVRNetRequest(string strHostname,int port,WebProxy wp)
		{
			m_hostname = strHostname;
			m_port = port;
			m_WebProxy = wp;	
		}

		//Handling hostname.
		public string Hostname
		{
			get{return m_hostname;}
			set{m_hostname = value;}
		}

		//Handling port.
		public int Port
		{
			get{return m_port;}
			set{m_port = value;}
		}

		//Handling request path.
		public string AbsolutePath
		{
			get{return m_AbsolutePath;}
			set{m_AbsolutePath = value;}
		}

		//Handling timeout time of request.
		public int Timeout
		{
			get{return m_timeout;}
			set{m_timeout = value;}
		}

		//Get the last message of request.
		public string LastMessage
		{
			get{return m_lastMessage;}
		}

		//Handling context information.
		public Object Context
		{
			get { return m_context; }
			set { m_context = value; }
		}

		//Handling the type of response.
		public string SpecifiedRespType
		{
			get{return m_strRespType;}
			set{m_strRespType = value;}
		}

		//Waiting until request complete.
		public string WaitRequest(string strAbsolutePath,string strRequest)
		{		
			// Returns the reply as text; a reply that is not text/html gives an empty string, and
			// a failure inside the callbacks returns whatever text was gathered, often none, with
			// the reason in LastMessage. An exception while starting returns its message, where
			// the other overloads return null.
			try
			{
				
				m_AbsolutePath = strAbsolutePath;
				RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				RState.SpecifiedRespType = this.SpecifiedRespType;
				// A signal left by an earlier DoRequest on this object must not end this wait.
				CompleteSignal.Reset();
				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(TimeoutCallback));
				
				// Has no time limit of its own; a request stalled before its headers is aborted by
				// TimeoutCallback, which leads through respCallback to OnComplete and the Set.
				CompleteSignal.WaitOne();
				
				return RState.ResponseMessage;
				
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message; 
				return m_lastMessage;
			}
			catch(System.IO.IOException e)
			{
				m_lastMessage = e.Message; 
				return m_lastMessage;
			}
			catch(System.NullReferenceException e)
			{
				m_lastMessage = e.Message; 
				return m_lastMessage;
			}
					
	
		}

		/// <summary>
		/// Same flow as the text overload, but also hands back a copy of the whole body whatever
		/// its content type. memStream starts as an empty stream, so it is not null even when an
		/// exception makes the method return null.
		/// </summary>
		public string WaitRequest(string strAbsolutePath,string strRequest,out MemoryStream memStream)
		{
			memStream = new MemoryStream();

			try
			{			
				m_AbsolutePath = strAbsolutePath;
				RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				RState.SpecifiedRespType = this.SpecifiedRespType;
				CompleteSignal.Reset();
				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(TimeoutCallback));
				

				CompleteSignal.WaitOne();
								
				// The copy's Position is at its end, so read it with ToArray or rewind it first.
				memStream = RState.ResponseMemoryStream;

				return RState.ResponseMessage;
				
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message; 
				return null;
			}
			catch(System.IO.IOException e)
			{
				m_lastMessage = e.Message; 
				return null;
			}

			catch(System.NullReferenceException e)
			{
				m_lastMessage = e.Message; 
				return null;
			}
		}

		/// <summary>
		/// The proxy flag is copied only after the wait, since EndGetResponse sets it on a pool
		/// thread during the request.
		/// </summary>
		public string WaitRequest(string strAbsolutePath,string strRequest,out bool bProxyAuthenticationRequired)
		{
			bProxyAuthenticationRequired = false;
			try
			{				
				m_AbsolutePath = strAbsolutePath;
				RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				RState.SpecifiedRespType = this.SpecifiedRespType;
				CompleteSignal.Reset();
				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(TimeoutCallback));
				

				CompleteSignal.WaitOne();			
				bProxyAuthenticationRequired = RState.ProxyAuthenticationRequired;
				
				return RState.ResponseMessage;				
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message; 
				return null;
			}
			catch(System.IO.IOException e)
			{
				m_lastMessage =e.Message; 
				return null;
			}
			catch(System.NullReferenceException e)
			{
				m_lastMessage = e.Message; 
				return null;
			}
		}


		//Do a special request.
		public void DoRequest(string strAbsolutePath,string strRequest)
		{
			//Init off request.
			try
			{
				// Starts a request and returns at once; the result arrives only through
				// RequestComplete, and the Set that follows stays pending until the next
				// WaitRequest resets it. A WebException here is kept in LastMessage, the I/O and
				// null-reference cases are dropped, and in each case no event is raised.
				m_AbsolutePath = strAbsolutePath;
				RState = new RequestState(m_hostname,m_port,m_AbsolutePath,strRequest,m_timeout,m_WebProxy);
				RState.SpecifiedRespType = this.SpecifiedRespType;
				RState.BeginGetResponse(new AsyncCallback(respCallback),new WaitOrTimerCallback(TimeoutCallback));
			}
			catch(System.Net.WebException e)
			{
				m_lastMessage = e.Message;				
			}
			catch(System.IO.IOException)
			{}
			catch(System.NullReferenceException)
			{}
			
					
		}

		/// <summary>
		/// Aborts the current RState's request, which surfaces as a failed completion through the
		/// callbacks; before any request RState is null and the exception is ignored.
		/// </summary>
		public void AbortRequest()
		{
			try
			{
				RState.GetRequestObject().Abort();
			}
			catch(Exception)
			{
			}					
		}

		public void AddOnRequestComplete(DVRNetCompleteCallBack handler)
		{
			if(RequestComplete == null)
			{
				RequestComplete = handler;
			}
			else
			{
				RequestComplete += handler;
			}
		}

		public void RemoveOnRequestComplete(DVRNetCompleteCallBack handler)
		{
			RequestComplete -= handler;
		}
		
		/// <summary>
		/// Final step of every request, on success or failure. complete yields the type to report,
		/// a body copy and any decoded text; text/html goes out as a String payload, any other type
		/// as a Memory payload whose stream is null on failure. After a timeout the event was
		/// already raised, so this pass only clears the flag for the next request. CompleteSignal
		/// is set last in every case.
		/// </summary>
		protected virtual void OnComplete(RequestState state,bool bSuccess)
		{         
			string contentType = "";
			MemoryStream stream;
			string strComplete;
			state.complete(out contentType,out stream,out strComplete);			
			
			if(!m_TimedOutFlag)
			{
				if(RequestComplete != null)
				{
					// For an image/jpeg request this is text/html when the recorder answered with
					// a text message instead of an image, so such replies reach handlers as text.
					if(contentType == "text/html")
					{							
						DVRNetCompleteEventArgs args = new DVRNetCompleteEventArgs(bSuccess,DVRNetCompleteEventArgs.DataType.String,new DVRNetCompleteEventArgs.ReceviceData(strComplete,null));
						args.Context = this.Context;
						args.ProxyAuthenticationRequired = state.ProxyAuthenticationRequired;
						RequestComplete(this,args);
					}
					else
					{
						DVRNetCompleteEventArgs args = new DVRNetCompleteEventArgs(bSuccess,DVRNetCompleteEventArgs.DataType.Memory,new DVRNetCompleteEventArgs.ReceviceData(null,bSuccess?stream:null));
						args.Context = this.Context;
						args.ProxyAuthenticationRequired = state.ProxyAuthenticationRequired;
						RequestComplete(this,args);
					}			
				}
			}
			else
			{
				m_TimedOutFlag = false;
			}
			CompleteSignal.Set();
		}

		/// <summary>
		/// State of a single request: the HttpWebRequest, its response and stream, the read buffer,
		/// and m_memstream, which accumulates the body across reads.
		/// </summary>
		public class RequestState
		{
			private byte[] m_buffer;
			private HttpWebRequest m_request = null;
			private HttpWebResponse m_response = null;
			private Stream m_streamResponse = null;
			private string m_contentType;
			private MemoryStream m_memstream = new MemoryStream();
			private string strResponseMessage = "";
			private string m_strRespType = "";
			private int miTimeOut;
			private Encoding enc;
			private WebProxy m_WebProxy;
			private bool bProxyAuthenticationRequired;

			public RequestState(string strHostname,int port,string strAbsolutePath,string strRequest,int timeout,WebProxy wp)
			{			
				try
				{
					//Declare requesting file Uri.
					m_buffer = new byte[BUFFER_SIZE];
					Uri uriFileName = new Uri("http://" + strHostname + ":" + Convert.ToString(port) + strAbsolutePath + strRequest);
			
					m_request = (HttpWebRequest)WebRequest.Create(uriFileName);
			
					WebHeaderCollection myWebHeaderCollection = m_request.Headers;	

					myWebHeaderCollection.Set("Cache-Control", "no-cache");
					miTimeOut = timeout;
					m_WebProxy = wp;
					bProxyAuthenticationRequired = false;
				}
				catch(WebException e)
				{
					throw e;
				}
				catch(Exception e)
				{
					throw e;
				}

			}
			~RequestState()
			{
				if(m_memstream != null)
					m_memstream.Close();
			}


			public HttpWebRequest GetRequestObject()
			{
				return m_request;
			}


			/// <summary>
			/// Chooses the proxy, starts the request and registers the header-stage timeout;
			/// without an explicit proxy the system default is used with the current user's
			/// credentials.
			/// </summary>
			public IAsyncResult BeginGetResponse(AsyncCallback cb,WaitOrTimerCallback timeoutCb)
			{
				IAsyncResult rs = null;
				try
				{
					// If specified proxy,the server will use the proxy.
					if(m_WebProxy == null)
					{
						m_request.Proxy = WebProxy.GetDefaultProxy();
						m_request.Proxy.Credentials = CredentialCache.DefaultCredentials;
					}
					else
					{
						m_request.Proxy = m_WebProxy;
					}
				
					// Started on a pool thread. There the completion is not posted back to a UI
					// thread that a WaitRequest is blocking, and under Mono an Interrupt of the
					// caller (a channel being stopped) cannot stop the address's request queue.
					rs = System.Threading.Tasks.Task.Run(() => m_request.BeginGetResponse(cb,this)).GetAwaiter().GetResult();
					// Registered to fire once; m_request is the state because TimeoutCallback
					// aborts the request it receives, and miTimeOut is in milliseconds.
					ThreadPool.RegisterWaitForSingleObject(rs.AsyncWaitHandle, timeoutCb,m_request,miTimeOut, true);
				}
				catch(WebException e)
				{
					throw e;
				}
				catch(Exception e)
				{
					throw e;
				}
				return rs;
			}


			public void EndGetResponse(IAsyncResult rs)
			{	
				try
				{
					m_response = (HttpWebResponse)m_request.EndGetResponse(rs);
					m_contentType = m_response.ContentType;
				}
				catch(WebException e)
				{
					//Check whether Authentication required.
					WebExceptionStatus status = e.Status;
					// Only a protocol error carries an HTTP reply; 407, 403 and 502 all set the
					// proxy flag. The exception is rethrown in every case, so respCallback still
					// reports failure.
					if(status == WebExceptionStatus.ProtocolError)
					{
						HttpWebResponse hwr = (HttpWebResponse)e.Response;
						if((hwr.StatusCode == HttpStatusCode.ProxyAuthenticationRequired) || (hwr.StatusCode == HttpStatusCode.Forbidden) || (hwr.StatusCode == HttpStatusCode.BadGateway))
						{
							bProxyAuthenticationRequired = true;
						}
						// The error reply is released, so its connection goes back to the pool.
						hwr.Close();
					}
					throw e;
				}
				catch(IOException e)
				{
					throw e;
				}
				catch(Exception e)
				{
					throw e;
				}
			}


			/// <summary>
			/// Starts one read into m_buffer with this state as AsyncState. Each read registers its
			/// own timeout, so the limit applies per read, not to the whole body.
			/// </summary>
			public void BeginRead(AsyncCallback cb)
			{
				try
				{
					m_streamResponse = m_response.GetResponseStream();
					IAsyncResult arRead = m_streamResponse.BeginRead(m_buffer,0,m_buffer.Length,cb,this);
					ThreadPool.RegisterWaitForSingleObject(arRead.AsyncWaitHandle,new WaitOrTimerCallback(ReadWriteTimeoutCallback),null,miTimeOut,true);
				}
				catch(WebException e)
				{
					throw e;
				}
				catch(IOException e)
				{
					throw e;
				}
				catch(Exception e)
				{
					throw e;
				}
			}

			/// <summary>
			/// Returns the bytes added to m_memstream; 0 marks the end of the body, after which the
			/// stream and response are closed and no further read may start.
			/// </summary>
			public int EndRead(IAsyncResult rs)
			{
				try
				{
					int count = m_streamResponse.EndRead(rs);

					// When the count is greater than zero.
					if(count > 0)
					{
						// Write the data into the memory stream.
						m_memstream.Write(m_buffer, 0, count);
						return count;
					}
					else
					{
						//Close the object of the Stream and response object.
						if(m_streamResponse != null)
						{
							m_streamResponse.Close();
							m_streamResponse = null;
						}
						if(m_response != null)
						{
							m_response.Close();
							m_response = null;
						}
					}
				}
				catch(Exception e)
				{					
					// A failed read releases the stream and response, so the connection is not held.
					if(m_streamResponse != null)
						m_streamResponse.Close();
					if(m_response != null)
						m_response.Close();
					throw e;
				}
				return 0;
			}

			/// <summary>
			/// When a read has not finished within miTimeOut, closes the stream and response
			/// beneath it.
			/// </summary>
			private void ReadWriteTimeoutCallback(Object state,  bool timedOut)
			{
				if(timedOut) 
				{
					if(m_streamResponse != null)
					{
						m_streamResponse.Close();
					}

					if(m_response != null)
					{
						m_response.Close();
					}
				} 
			} 
			
			/// <summary>
			/// Turns the collected body into OnComplete's results. Text is decoded when the
			/// server's or the requested type is text/html, with the default code page and ASCII if
			/// that throws; otherwise the message is empty. A requested type is reported, except
			/// that an image/jpeg request answered with text/html reports text/html; with none
			/// requested, the server's type is reported and remembered.
			/// </summary>
			public void complete(out string contentType,out MemoryStream memStream,out string strReceive)
			{			
				contentType = "";
				memStream = new MemoryStream();
				strReceive = "";
				try
				{
					// Make sure that memory stream is not null.
					if(m_memstream != null)
					{
						if((m_contentType == "text/html") || (this.m_strRespType == "text/html"))
						{					
							byte[] buffer = m_memstream.ToArray();
							try
							{
							
								enc = Encoding.Default;
								strResponseMessage = enc.GetString(buffer,0,buffer.Length);
					
							}
							catch
							{
								strResponseMessage = Encoding.ASCII.GetString(buffer,0,buffer.Length);
							}
							strReceive = strResponseMessage;
						}
						else
						{
							strResponseMessage = "";
							strReceive = "";
						}
					}

					//Write a memory stream.
					m_memstream.WriteTo(memStream);							
				
					//Return type of the response.
					if(this.m_strRespType != "")
					{
						if((this.m_strRespType == "image/jpeg") && (m_contentType == "text/html"))
						{
							m_contentType = contentType = "text/html";
						}
						else
						{
							m_contentType = contentType = this.m_strRespType;
						}
					}
					else
					{
						contentType = this.m_strRespType = m_contentType;
					}
								
				}
				catch(Exception e)
				{
					throw e;
				}
			}

			public string ResponseMessage
			{
				get{return strResponseMessage;}

			}

			public MemoryStream ResponseMemoryStream
			{
				get{
					MemoryStream stream = new MemoryStream();			
					m_memstream.WriteTo(stream);
					return stream;
				}
			}

			public string SpecifiedRespType
			{
				get{return m_strRespType;}
				set{m_strRespType = value;}
			}

			public bool ProxyAuthenticationRequired
			{
				get{return bProxyAuthenticationRequired;}
			}
		}
	}


}
