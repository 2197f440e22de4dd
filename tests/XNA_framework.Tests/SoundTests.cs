/*
 * Checks that SoundManager plays each of the four cues from the sound banks, that the music is
 * replaced when played again, and that it stops on request. The script plays every name in the
 * scene manager's list and reads the cue fields through the Driver's helpers.
 */
using System.Collections;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace XNA_framework.Tests
{
    public class SoundTests
    {
        [Fact]
        public void TheFourCuesPlayFromTheBanksAndTheMusicStops()
        {
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                // Two frames let the scene manager create its SoundManager.
                yield return d.Frames(2);
                Sound.SoundManager sound = d.Scenes.SoundManager;
                foreach (string name in d.Scenes.soundName)
                {
                    sound.Play(name);
                }
                foreach (string cue in new[] { "cueCursor", "cueDecide", "cueBGM", "cueFanfare" })
                {
                    // A cue counts as played once it is no longer just prepared.
                    Assert.True(d.Played(cue), cue);
                }
                Cue music = Driver.Get<Cue>(sound, "cueBGM");
                // The music is still playing after 30 frames.
                yield return d.Frames(30);
                Assert.True(music.IsPlaying);
                // Played again, the music starts over: the first cue is stopped and released.
                sound.Play("theme_park");
                Assert.True(music.IsDisposed);
                music = Driver.Get<Cue>(sound, "cueBGM");
                Assert.True(music.IsPlaying);
                sound.Stop("theme_park");
                // Stopping may take some frames, so the script waits instead of checking at once.
                yield return d.Until(() => !music.IsPlaying, "the music to stop");
            }
        }
    }
}
