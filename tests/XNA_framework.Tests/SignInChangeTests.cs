/*
 * Checks that a sign-in change makes the game show the change message box and return to the title,
 * both during a hunt and in the title menu. Each test changes sign-in through the simulated Guide
 * in the middle of a script, waits for SceneErrorMessage and then SceneTitle, and checks the
 * console output after Play returns.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XNA_framework.Tests
{
    public class SignInChangeTests
    {
        /// <summary>
        /// The box's text. Output prints it after "CAUTION: ".
        /// </summary>
        private const string CHANGED = "Your sign-in status has changed. Return to the title screen.";

        [Fact]
        public void SigningOutDuringTheRoundShowsTheChangeBoxAndGoesBackToTitle()
        {
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                // Signing out player one in the middle of the hunt.
                Guide.SimulateSignOut(PlayerIndex.One);
                yield return d.Until(() => d.Scenes.Now is SceneErrorMessage, "the error scene");
                // A guide that closes with the answer does not open the box again.
                yield return d.CloseGuideWithTheAnswer();
                yield return d.Until(() => d.Scenes.Now is SceneTitle, "the title");
                Assert.False(Guide.IsVisible);
            }

            Assert.Contains("CAUTION: " + CHANGED, driver.Output);
        }

        [Fact]
        public void AGamerSigningInOnTheGuestsPadInTheMenuShowsTheChangeBox()
        {
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                // With sign-in off, the guide signs nobody in.
                Guide.SimulateSignIn = false;
                yield return d.ToPressButton();
                yield return d.Tap(Buttons.A);
                // Answer 1 goes on to a guest's menu.
                Guide.MessageBoxAnswers.Enqueue(1);
                yield return d.Until(() => d.TitleStatus == 5, "the guest's menu");
                // Playing as a guest does not count as a sign-in change.
                Assert.DoesNotContain(CHANGED, d.Output);
                Guide.SimulateSignIn = true;
                // Opens the sign-in with one pane, not online-only, and now signs a gamer in.
                Guide.ShowSignIn(1, false);
                yield return d.Until(() => d.Scenes.Now is SceneErrorMessage, "the error scene");
                yield return d.Until(() => d.Scenes.Now is SceneTitle, "the title");
            }

            Assert.Contains(CHANGED, driver.Output);
        }
    }
}
