// Stand-in for the DVR (digital video recorder) device: the command line that runs one simulated
// recorder (DvrDevice) on 127.0.0.1 until Enter is pressed or the process is killed.
using System;
using System.Threading;

namespace DvrStandIn
{
	/// <summary>
	/// DvrStandIn.exe &lt;code&gt; [--port N] [--udp-port N] [--user U] [--password P] [--brand B]
	/// [--motion] [--sensor] [--vloss MASK] [--diskfull] [--diskerror N] [--disk ok|full|none]
	/// [--recordings N]
	/// </summary>
	public class Program
	{
		private const string Usage = "usage: DvrStandIn.exe <2234|2235|2236|1340|1240> [--port N] [--udp-port N (0 = none)] " +
			"[--user U] [--password P] [--brand B] [--motion] [--sensor] [--vloss MASK] [--diskfull] [--diskerror N] " +
			"[--disk ok|full|none] [--title T] [--record] [--recordings N (a disk)]";

		public static int Main(string[] args)
		{
			if(args.Length < 1)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			int iPort = 8080;
			int iUdpPort = 8992;
			string strUser = "admin";
			string strPassword = "1234";
			DvrDevice dvr;
			try
			{
				for(int i = 1; i < args.Length; i++)
				{
					if(args[i] == "--user")
					{
						strUser = args[++i];
					}
					else if(args[i] == "--password")
					{
						strPassword = args[++i];
					}
				}
				dvr = new DvrDevice(args[0], strUser, strPassword);
				for(int i = 1; i < args.Length; i++)
				{
					switch(args[i])
					{
						case "--port": iPort = Int32.Parse(args[++i]); break;
						case "--udp-port": iUdpPort = Int32.Parse(args[++i]); break;
						case "--user": case "--password": i++; break;
						case "--brand": dvr.Brand = args[++i]; break;
						case "--title": dvr.DeviceTitle = args[++i]; break;
						case "--motion": dvr.MotionAlarm = true; break;
						case "--sensor": dvr.SensorAlarm = true; break;
						case "--record": dvr.Recording = true; break;
						case "--recordings": dvr.RecordingsPerDisk = Int32.Parse(args[++i]); break;
						case "--diskfull": dvr.DiskFull = true; break;
						case "--diskerror": dvr.DiskError = Int32.Parse(args[++i]); break;
						case "--vloss":
							string strMask = args[++i];
							dvr.VideoLossMask = strMask.StartsWith("0x") ? Convert.ToInt32(strMask.Substring(2), 16) : Int32.Parse(strMask);
							break;
						case "--disk":
							dvr.DiskState = (DvrDiskState)Enum.Parse(typeof(DvrDiskState), args[++i], true);
							break;
						default: throw new ArgumentException("unknown option " + args[i]);
					}
				}
				dvr.Start(iPort, iUdpPort);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				Console.Error.WriteLine(Usage);
				return 2;
			}
			Console.WriteLine("DvrStandIn " + dvr.MachineCode + " (" + dvr.NumberOfChannels + " ch) on http://127.0.0.1:" + dvr.HttpPort +
				(dvr.UdpPort != 0 ? ", discovery on udp 127.0.0.1:" + dvr.UdpPort : "") + "; Enter stops it.");
			if(Console.ReadLine() == null)
			{
				// No console input (started in the background): run until killed.
				Thread.Sleep(Timeout.Infinite);
			}
			dvr.Stop();
			return 0;
		}
	}
}
