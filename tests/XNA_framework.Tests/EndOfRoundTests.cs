/*
 * Plays the game through three scripted rounds with GameHost.Play: pausing and quitting, touching
 * the target in the trial, and running out of time in the full version. Each test's local iterator
 * yields taps, waits and frame counts to a Driver. Between yields it asserts on the round and on
 * private task fields that Driver.Get reads by name. Environment variables are set before play and
 * cleared in a finally block, so a failing script still restores them.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XNA_framework.Tests
{
    public class EndOfRoundTests
    {
        /// <summary>
        /// Reads the current task's private pauseState and turns it into a string, so the asserts
        /// compare state names such as Pause and Continue.
        /// </summary>
        private static string PauseState(Driver d)
        {
            return Driver.Get<object>(d.Task, "pauseState").ToString();
        }

        [Fact]
        public void PauseFreezesTheHuntResumesAfterADelayClosesOnStartAndQuitsToTitle()
        {
            Environment.SetEnvironmentVariable("XNA_GAMERSCORE", "75000");
            try
            {
                GameHost.Play(d => Script(d));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XNA_GAMERSCORE", null);
            }

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                // The bonus is held to a minute.
                Assert.InRange(d.Round.TotalGameTime, new TimeSpan(0, 5, 59), new TimeSpan(0, 6, 0));
                Func<int> cursor = () => Driver.Get<int>(d.Task, "cursor");

                yield return d.Tap(Buttons.Start);
                Assert.Equal("Pause", PauseState(d));
                // Holds the clock at the moment of pausing, so the test can check that the resume
                // delay does not run it.
                TimeSpan clock = d.Round.TotalGameTime;
                // Up and then Down leaves the cursor on 0, the item that A then acts on.
                yield return d.Tap(Buttons.DPadUp);
                Assert.Equal(1, cursor());
                yield return d.Tap(Buttons.DPadDown);
                Assert.Equal(0, cursor());
                yield return d.Tap(Buttons.A);
                Assert.Equal("ResumeGame", PauseState(d));
                // The resume lasts between 80 and 100 frames, and the clock stays frozen
                // throughout. Two frames after Continue, TotalGameTime has fallen below the held
                // value, so it counts down the time left.
                int resumed = d.Frame;
                yield return d.Until(() => PauseState(d) == "Continue", "the resume");
                Assert.InRange(d.Frame - resumed, 80, 100);
                Assert.Equal(clock, d.Round.TotalGameTime);
                yield return d.Frames(2);
                Assert.True(d.Round.TotalGameTime < clock);

                // A second Start closes the pause menu at once, with no resume delay.
                yield return d.Tap(Buttons.Start);
                Assert.Equal("Pause", PauseState(d));
                yield return d.Tap(Buttons.Start);
                Assert.Equal("Continue", PauseState(d));

                yield return d.Tap(Buttons.Start);
                yield return d.Tap(Buttons.DPadDown);
                yield return d.Tap(Buttons.A);
                // The music cue is taken before leaving the round, so the test can check
                // afterwards that it stopped.
                Cue music = Driver.Get<Cue>(d.Scenes.SoundManager, "cueBGM");
                yield return d.Until(() => d.Scenes.Now is SceneTitle, "the title");
                Assert.False(music.IsPlaying);
            }
        }

        /// <summary>Walks the player into the target from one step away.</summary>
        private static IEnumerable TouchTarget(Driver d)
        {
            // Puts the player 0.1 to the side of the target and 1 behind it, then walks along +Z
            // into it. The sticks are released once contact begins, so the player stops there.
            Vector3 target = d.Round.ExtraManager.TargetExtra.Position;
            d.Teleport(target + new Vector3(0.1f, 0, -1));
            d.Walk(Vector3.UnitZ);
            yield return d.Until(() => d.Task is GameTaskContact, "the contact");
            d.Pad.Sticks(0, 0);
        }

        [Fact]
        public void TouchingTheTargetScoresThenSetsANewOneAndTheTrialEndsAtThree()
        {
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                Extra first = d.Round.ExtraManager.TargetExtra;
                yield return TouchTarget(d);
                Assert.Equal(1, d.Round.Score);
                Assert.True(d.Played("cueFanfare"));
                Assert.InRange(first.AnimationNumber, 5, 6);
                yield return d.Until(() => d.Task is GameTaskTargetSetting, "the next target");
                Assert.Equal(2, first.TargetState);
                yield return d.Until(() => d.Task is GameTaskDetect, "the hunt");
                Assert.NotSame(first, d.Round.ExtraManager.TargetExtra);

                // With the score set to 2, the next touch makes 3, which ends the trial.
                d.Round.Score = 2;
                yield return TouchTarget(d);
                yield return d.Until(() => d.Task is GameTaskTimeUp, "the end of the trial", 60);
                yield return d.Frames(1);
                // In the trial, the time-up task is on step 1 one frame in; the full-version run
                // below reaches step 2 instead.
                Assert.Equal(1, Driver.Get<short>(d.Task, "step"));
                yield return d.Until(() => d.Scenes.Now is SceneTitle, "the title");
            }
        }

        [Fact]
        public void TimeUpInTheFullVersionFadesOutAndSavesANewRecord()
        {
            // A fresh temporary folder means no earlier record exists, so any score counts as a
            // new record; the folder is deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "xna-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", folder);
            Environment.SetEnvironmentVariable("XNA_GAMERTAG", "Tester");
            bool blinked = false, faded = false;
            try
            {
                GameHost.Play(d => Script(d), fullVersion: true);
                // The save file is named after the gamertag set above, and it is read only after
                // play has returned.
                Assert.Contains("<score>5</score>", File.ReadAllText(Path.Combine(folder, "Detect", "save_Tester.xml")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", null);
                Directory.Delete(folder, true);
            }
            // The flags are set inside the script and checked after cleanup, so a missing blink or
            // fade still leaves the folder removed.
            Assert.True(blinked);
            Assert.True(faded);

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                // With 0.1 seconds left, time-up comes almost at once, carrying a score of 5.
                d.Round.Score = 5;
                d.Round.TotalGameTime = TimeSpan.FromSeconds(0.1);
                yield return d.Until(() => d.Task is GameTaskTimeUp, "the time up");
                yield return d.Frames(1);
                Assert.Equal(2, Driver.Get<short>(d.Task, "step"));
                Assert.True(Driver.Get<bool>(d.Task, "newRecordFlag"));
                Assert.Equal(5, d.Scenes.SaveDataManager.SaveData.score);
                // Samples newRecord every frame while step 2 lasts, yielding null between samples,
                // to see that it took the value 1 at least once.
                while (Driver.Get<short>(d.Task, "step") == 2)
                {
                    blinked |= Driver.Get<short>(d.Task, "newRecord") == 1;
                    yield return null;
                }
                while (!(d.Scenes.Now is SceneTitle))
                {
                    // Round can be null during the switch to the title. The alpha check catches a
                    // midway value, which shows that the fade passed through partial alpha instead
                    // of jumping.
                    faded |= d.Round != null && d.Round.FadeAlpha > 0.3f && d.Round.FadeAlpha < 0.7f;
                    yield return null;
                }
            }
        }
    }
}
