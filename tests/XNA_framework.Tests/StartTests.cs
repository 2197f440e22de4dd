/*
 * Checks the trial start: a 1280×720 back buffer, SceneCheckTrial first, then the trial caution
 * box, then the title.
 */
using System.Collections;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace XNA_framework.Tests
{
    public class StartTests
    {
        [Fact]
        public void TrialStartShowsTheCautionBoxThenTheTitle()
        {
            // Set inside the script and checked after Play returns.
            bool black = false;
            Driver driver = GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.Frames(2);
                Assert.Equal(1280, d.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, d.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                // The first scene is SceneCheckTrial, which the test name calls black.
                black = d.Scenes.Now is SceneCheckTrial;
                yield return d.Until(() => Guide.IsVisible, "the caution box");
                yield return d.Until(() => d.Scenes.Now is SceneTitle, "the title");
            }

            Assert.True(black);
            // The box's text is written to output with a "CAUTION: " prefix.
            Assert.Contains("CAUTION: Trial mode, back to title screen when you detected 3 people.", driver.Output);
        }
    }
}
