// Stand-in for TellalixWaveLib, the wave sound library that AudioPlayerProxy (lordaTor) plays the
// alarm buzzer through. A sound device is not rebuilt here: the player accepts and holds the
// clip, and nothing is played.
namespace TellalixWaveLib
{
	public enum TellalixWaveFormat
	{
		Wave = 0,
	}

	/// <summary>
	/// A sound clip and its format.
	/// </summary>
	public class TellalixWaveWapper
	{
		private byte[] m_buffer;
		private TellalixWaveFormat m_format;

		public TellalixWaveWapper(byte[] buffer, TellalixWaveFormat format)
		{
			m_buffer = buffer;
			m_format = format;
		}
	}

	/// <summary>
	/// The player: InitialPlayer opens it, PlayWave takes a clip, DestoryPlayer closes it.
	/// </summary>
	public class TellalixWavePlayer
	{
		private bool m_bOpened = false;
		private TellalixWaveWapper m_lastWave = null;

		public void InitialPlayer()
		{
			m_bOpened = true;
		}

		public void PlayWave(TellalixWaveWapper wave)
		{
			if (m_bOpened)
			{
				m_lastWave = wave;
			}
		}

		public void DestoryPlayer()
		{
			m_bOpened = false;
			m_lastWave = null;
		}
	}
}
