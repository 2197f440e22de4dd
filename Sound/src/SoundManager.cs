/*
 * Loads an XACT audio engine, wave bank and sound bank from one directory, then plays four fixed
 * cue names, keeping the latest cue of each in its own field. Play takes a fresh cue from the
 * sound bank on each call and silently ignores any other name. Only the music cue is stopped and
 * disposed before it is replaced, and Stop acts only on it. Play needs the two-argument
 * constructor, because the parameterless one leaves the sound bank null.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace Sound
{
	/// <summary>
	/// ゲーム中のサウンドをコントロールします
	/// </summary>
	public class SoundManager
	{
		const int SOUND_OBJECT_MAX = 20;

		/// <summary>
		/// 効果音の番号（SceneManager.soundName の添字）
		/// </summary>
		public enum SoundNumber
		{
			/// <summary>制限時間中の BGM "theme_park"</summary>
			Time_Limit = 2
		}

		private AudioEngine audio;
		private WaveBank waveBank;
		private SoundBank soundBank;
		private AudioCategory audioCategory;
		private string path;

		private Cue cueCursor;
		private Cue cueDecide;
		private Cue cueBGM;
		private Cue cueFanfare;

		/// <summary>
		/// 音を管理します
		/// </summary>
		public SoundManager()
		{
		}

		/// <summary>
		/// 音素材オブジェクトを設定、ロードします
		/// </summary>
		/// <param name="directoryPath">ディレクトリまでのパス</param>
		/// <param name="xgsFileName">XGSファイル名</param>
		public SoundManager(string directoryPath, string xgsFileName)
		{
			// The separator is added here so that file names can be appended directly, e.g.
			// "Audio" gives "Audio\\WaveBank.xwb".
			path = directoryPath + "\\";

			// The engine must exist first, because both banks take it as an argument.
			audio = new AudioEngine(path + xgsFileName);
			waveBank = new WaveBank(audio, path + "WaveBank.xwb");
			soundBank = new SoundBank(audio, path + "SoundBank.xsb");

			//デフォルトのカテゴリをセットする
			this.audioCategory = audio.GetCategory("Default");
			// The volume is set on the "Default" category rather than on each cue, so it covers
			// every cue in that category.
			audioCategory.SetVolume(2.0f);
		}

		/// <summary>
		/// サウンドの再生を行う
		/// </summary>
		/// <param name="soundName">サウンド名</param>
		public void Play(string soundName)
		{
			if (soundName == "cursor2")
			{
				// Each call overwrites the field without stopping the previous cue, so rapid calls
				// can overlap.
				cueCursor = soundBank.GetCue(soundName);
				if (cueCursor != null)
				{
					try
					{
						// A failed play is swallowed and stays silent, while the field still holds
						// the cue.
						cueCursor.Play();
					}
					catch (InvalidOperationException)
					{
					}
				}
			}
			else if (soundName == "asioto")
			{
				cueDecide = soundBank.GetCue(soundName);
				if (cueDecide != null)
				{
					try
					{
						cueDecide.Play();
					}
					catch (InvalidOperationException)
					{
					}
				}
			}
			else if (soundName == "theme_park")
			{
				// The music that is still playing stops before a new one starts.
				if (cueBGM != null)
				{
					// AsAuthored lets the cue end as authored in the sound bank instead of cutting
					// it off at once.
					cueBGM.Stop(AudioStopOptions.AsAuthored);
					cueBGM.Dispose();
				}
				cueBGM = soundBank.GetCue(soundName);
				if (cueBGM != null)
				{
					try
					{
						cueBGM.Play();
					}
					catch (InvalidOperationException)
					{
					}
				}
			}
			else if (soundName == "fanfare1")
			{
				cueFanfare = soundBank.GetCue(soundName);
				if (cueFanfare != null)
				{
					try
					{
						cueFanfare.Play();
					}
					catch (InvalidOperationException)
					{
					}
				}
			}
		}

		/// <summary>
		/// サウンドの再生を停止する
		/// </summary>
		/// <param name="soundName">サウンド名</param>
		public void Stop(string soundName)
		{
			// Any other name does nothing, and the cue is not disposed here, so Play or Dispose
			// still frees it.
			if (soundName == "theme_park")
			{
				if (cueBGM != null)
				{
					cueBGM.Stop(AudioStopOptions.AsAuthored);
				}
			}
		}

		/// <summary>
		/// このクラスを参照するスコープが無くなったときに必ず呼ぶ
		/// </summary>
		public void Dispose()
		{
			// Cues are freed before the banks, and the engine is freed last; setting each field to
			// null makes a second call do nothing.
			if (cueCursor != null)
			{
				cueCursor.Stop(AudioStopOptions.AsAuthored);
				cueCursor.Dispose();
				cueCursor = null;
			}
			if (cueDecide != null)
			{
				cueDecide.Stop(AudioStopOptions.AsAuthored);
				cueDecide.Dispose();
				cueDecide = null;
			}
			if (cueBGM != null)
			{
				cueBGM.Stop(AudioStopOptions.AsAuthored);
				cueBGM.Dispose();
				cueBGM = null;
			}
			if (cueFanfare != null)
			{
				cueFanfare.Stop(AudioStopOptions.AsAuthored);
				cueFanfare.Dispose();
				cueFanfare = null;
			}

			if (waveBank != null)
			{
				waveBank.Dispose();
				waveBank = null;
			}
			if (soundBank != null)
			{
				soundBank.Dispose();
				soundBank = null;
			}
			if (audio != null)
			{
				audio.Dispose();
				audio = null;
			}
		}
	}
}
