/*
 * These xUnit tests drive the title screen through GameHost.Play, which runs a local iterator
 * script in which each yielded Driver wait (reaching the menu, a button tap, a condition, a frame
 * count) lets the game advance. Assertions inside the script check scene state mid-run, while
 * locals captured there are checked after Play returns. Tests also set process-wide state: an
 * environment variable, Guide.SimulateSignIn and the Guide.MessageBoxAnswers queue.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XNA_framework.Tests
{
    public class TitleTests
    {
        [Fact]
        public void APressSignsInThePadsGamerAndOpensTheMenu()
        {
            // The final assertion expects the signed-in gamer's tag to equal this value.
            Environment.SetEnvironmentVariable("XNA_GAMERTAG", "Tester");
            GamerInfo info = null;
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToMenu();
                info = d.Scenes.GamerTagManager.GamerInfo;
                // The cursor is read by its field name and starts on the first entry.
                Assert.Equal(0, Driver.Get<int>(d.Scenes.Now, "cursor"));
            }

            Assert.False(info.IsGuest);
            Assert.Equal(PlayerIndex.One, info.PlayerIndex);
            Assert.Equal("Tester", info.Gamer.Gamertag);
        }

        [Fact]
        public void NobodySignedInAsksAgainThenGoesOnAsAGuest()
        {
            GamerInfo info = null;
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                // Set before the first yield, so the sign-in is not simulated for this run.
                Guide.SimulateSignIn = false;
                yield return d.ToPressButton();
                yield return d.Tap(Buttons.Start);
                // "select a gamerprofile" opens the sign-in again, which nobody answers either.
                Guide.MessageBoxAnswers.Enqueue(0);
                // The second count comes from the box reopening after answer 0.
                yield return d.Until(() => Count(d.Output, "not selected to a gamer profile") == 2, "the second box");
                Guide.MessageBoxAnswers.Enqueue(1);
                // A guide that closes with the answer does not open the sign-in again.
                yield return d.CloseGuideWithTheAnswer();
                // TitleStatus 5 is the menu state the test waits for.
                yield return d.Until(() => d.TitleStatus == 5, "the menu");
                Assert.False(Guide.IsVisible);
                info = d.Scenes.GamerTagManager.GamerInfo;
            }

            Assert.True(info.IsGuest);
            Assert.Null(info.Gamer);
            Assert.Equal(0, Gamer.SignedInGamers.Count);
            Assert.Contains("[select a gamerprofile | not select a gamerprofile]", driver.Output);
        }

        private static int Count(string text, string part)
        {
            // Split yields one more piece than matches: "xAyA" split on "A" gives three pieces, so
            // 2; text without the part gives 0.
            return text.Split(part).Length - 1;
        }

        [Fact]
        public void MenuCursorWrapsHowToPlayClosesOnBAndExitEndsTheProgram()
        {
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToMenu();
                Func<int> cursor = () => Driver.Get<int>(d.Scenes.Now, "cursor");

                yield return d.Tap(Buttons.DPadUp);
                // Up from 0 wraps to 2, the last entry.
                Assert.Equal(2, cursor());
                Assert.True(d.Played("cueCursor"));
                d.Pad.Sticks(0, -1);
                yield return d.Until(() => cursor() == 0, "the stick to wrap the cursor down");
                d.Pad.Sticks(0, 0);
                yield return d.Frames(2);
                yield return d.Tap(Buttons.DPadDown);
                Assert.Equal(1, cursor());

                // Entry 1 opens status 6, which A keeps open and B closes.
                yield return d.Tap(Buttons.A);
                Assert.Equal(6, d.TitleStatus);
                Assert.True(d.Played("cueDecide"));
                yield return d.Tap(Buttons.A);
                Assert.Equal(6, d.TitleStatus);
                yield return d.Tap(Buttons.B);
                Assert.Equal(5, d.TitleStatus);

                // Down moves from 1 to 2, and Start picks it.
                yield return d.Tap(Buttons.DPadDown);
                yield return d.Tap(Buttons.Start);
                yield return d.Frames(600);
            }

            // Unfinished means the program ended before the 600 frames ran out.
            Assert.False(driver.ScriptFinished);
        }
    }
}
