/*
 * Keeps one shared static wave player for the application. InitProxy reads the embedded alarm
 * sound into a byte array, then creates and initializes the player. After that, PlayWave and
 * PlayAlarm hand sounds to that player. Both play methods throw while the player is null, that is
 * before InitProxy or after DestoryProxy.
 */
using System;
using System.IO;
using System.Reflection;
using TellalixWaveLib;

namespace lordaTor.AudioPlayer
{
    public class AudioPlayerProxy
    {
        /// <summary>
        /// Built once from the embedded resource and reused by every PlayAlarm call; DestoryProxy
        /// does not clear it.
        /// </summary>
        private static TellalixWaveWapper m_AlarmSoundWapper = null;
        private static TellalixWavePlayer wavePlayer = null;

        public static void InitProxy()
        {
            m_AlarmSoundWapper = new TellalixWaveWapper(TransferRscToArray("lordaTor.AudioPlayer.alarmring.wav"),
                TellalixWaveFormat.Wave);
            wavePlayer = new TellalixWavePlayer();
            wavePlayer.InitialPlayer();
        }

        public static void DestoryProxy()
        {
            if(null != wavePlayer)
            {
                wavePlayer.DestoryPlayer();
                wavePlayer = null;
            }
        }

        public static void PlayWave(byte[] audioBuffer, TellalixWaveFormat format)
        {
            if(null != wavePlayer)
            {
                // Each call wraps the caller's buffer in a new wrapper with the given format.
                TellalixWaveWapper waveSound = new TellalixWaveWapper(audioBuffer,format);
                wavePlayer.PlayWave(waveSound);
            }
            else
            {
                throw (new Exception("[AudioPlayerProxy] not be initialed!"));
            } 
        }

        public static void PlayAlarm()
        {
            if (null != wavePlayer)
            {
                wavePlayer.PlayWave(m_AlarmSoundWapper);
            }
            else
            {
                throw (new Exception("[AudioPlayerProxy] not be initialed!"));
            }
        }

        public static byte[] TransferRscToArray(string WaveResourceName)
        {
            // The name must be the full manifest resource name, including the namespace prefix, or
            // the stream comes back null.
            Stream RscStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(WaveResourceName);
            if (RscStream == null)
                throw new Exception("Unable to find specified Resource");
            byte[] buffer = new byte[RscStream.Length];
            RscStream.Position = 0;
            RscStream.Read(buffer, 0, (int)RscStream.Length);
            RscStream.Close();
            return buffer;
        }
    }
}
