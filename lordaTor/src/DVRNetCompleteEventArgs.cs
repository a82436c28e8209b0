/*
 * Carries the outcome of one DVRNetRequest to its RequestComplete handlers: a success flag,
 * whether the payload is text or a memory stream, the payload itself, the caller's context object
 * and whether a proxy asked for authentication.
 */
using System;

namespace lordaTor
{
	/// <summary>
	/// Summary description for DVRNetCompleteEventArgs.
	/// </summary>
	public class DVRNetCompleteEventArgs:EventArgs
	{
		private bool mbSuccess = false;
		private DataType mdtType;
		private ReceviceData mrData;
		private Object m_context = null;
		private bool bProxyAuthenticationRequired = false;
		private bool bTimedOut = false;

		//Define type of received data.
		public enum DataType:int
		{
			String = 0,
			Memory = 1,
		}

		//Struct of received data.
		public struct ReceviceData
		{
			/// <summary>
			/// OnComplete fills only one of the two members: text with a null stream, or a null
			/// string with a stream.
			/// </summary>
			private System.IO.MemoryStream mReceiveMemory;
			private string mReceiveString;


			public ReceviceData(string receiveString,System.IO.MemoryStream receiveMemory)
			{			
				this.mReceiveMemory = receiveMemory;
				this.mReceiveString = receiveString;
			}

			public System.IO.MemoryStream ReceviceMemory
			{
				get{return mReceiveMemory;}
			}

			public string ReceviceString
			{
				get{return mReceiveString;}
			}
		}


		public DVRNetCompleteEventArgs(bool bSuccess,DataType dtType,ReceviceData rData)
		{
			this.mbSuccess = bSuccess;
			this.mdtType = dtType;
			this.mrData = rData;

			// The timeout path of DVRNetRequest sends exactly this text as a failed String result,
			// so IsTimedOut is derived from the payload rather than passed in; any other text
			// leaves it false.
			if(rData.ReceviceString == "TIMED OUT")
			{
				bTimedOut = true;
			}
		}

		public DataType ReceviceDataType
		{ get {return mdtType;} }

		public ReceviceData Data
		{ get { return mrData; } }

		public bool IsSuccess
		{ get { return mbSuccess; } }

		public Object Context
		{ 
			get { return m_context; } 
			set { m_context = value; }		
		}

		public bool ProxyAuthenticationRequired
		{
			get { return bProxyAuthenticationRequired; }
			set {bProxyAuthenticationRequired = value; }
		}

		public bool IsTimedOut
		{
			get { return bTimedOut; }
		}
		
	}
}
