/*
 * Holds one wave bank and sound bank pair named after a sound, loaded on an engine that the caller
 * supplies. Regist sets the in-use flag and loads the banks, and Dispose frees them and clears the
 * flag so that the object can be registered again. The engine is not disposed here.
 */
using Microsoft.Xna.Framework.Audio;

namespace Sound
{
	/// <summary>
	/// ゲーム中のサウンドをコントロールする、汎用的なサウンドオブジェクト
	/// </summary>
	class SoundObject
	{
		public bool UseFlag
		{
			get
			{
				return useFlag;
			}
		}

		public float Volume
		{
			get
			{
				return volume;
			}
		}

		public SoundObject()
		{
			useFlag = false;
			waveBank = null;
			soundBank = null;
			cue = null;
		}

		/// <summary>
		/// directoryPath is joined to name with no separator, so it must end with one, e.g.
		/// "Audio\\" and "bgm" give "Audio\\bgm.xwb".
		/// </summary>
		public void Regist(AudioEngine audio, string directoryPath, string name)
		{
			useFlag = true;

			waveBank = new WaveBank(audio, directoryPath + name + ".xwb");
			soundBank = new SoundBank(audio, directoryPath + name + ".xsb");
			soundName = name;

			this.audioCategory = audio.GetCategory("Default");
			volume = 2.0f;
			audioCategory.SetVolume(volume);
		}

		public void Play()
		{
		}

		public void Stop()
		{
			if (cue != null)
			{
				cue.Stop(AudioStopOptions.AsAuthored);
			}
		}

		/// <param name="volume"></param>
		public void SetVolume(float volume)
		{
			// This needs Regist to have run, because that is where the category is set. The
			// category is shared, so the change affects everything in "Default" on that engine.
			this.volume = volume;
			audioCategory.SetVolume(this.volume);
		}

		public void Dispose()
		{
			if (cue != null)
			{
				cue.Dispose();
				cue = null;
			}

			if (soundBank != null)
			{
				soundBank.Dispose();
				soundBank = null;
			}

			if (waveBank != null)
			{
				waveBank.Dispose();
				waveBank = null;
			}

			useFlag = false;
		}

		private bool useFlag;
		private WaveBank waveBank;
		private SoundBank soundBank;
		private string soundName;
		private Cue cue;
		private AudioCategory audioCategory;
		private float volume;
	}
}
