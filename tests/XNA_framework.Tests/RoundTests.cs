/*
 * Plays the whole game on the test host and follows a round from Play through loading, the
 * gamerscore bonus, target setting and the hunt. Each test passes a local iterator script to
 * GameHost.Play. The script moves through the menu with the Driver's helpers, then waits on the
 * current task's type and asserts on the round's map, people, player, camera, clock and sound.
 * Private fields are read through Driver.Get. A failed assertion inside a script ends the game,
 * and Play throws it again.
 */
using System;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using CustomAvatarAnimation;
using Xunit;

namespace XNA_framework.Tests
{
    public class RoundTests
    {
        [Fact]
        public void PlayLoadsTheMapThePeopleAndThePlayerThenTheMusic()
        {
            // Script is a local iterator declared below. It only runs when the driver steps it
            // once per update.
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToMenu();
                yield return d.Tap(Buttons.A);
                // Waiting for the load task first shows that Play passes through loading before
                // the bonus task.
                yield return d.Until(() => d.Task is GameTaskLoad, "the loading");
                // The bonus task is taken as the point where loading has finished, and it gets up
                // to 60 seconds.
                yield return d.Until(() => d.Task is GameTaskGamerScoreBonus, "the loaded round", 60);

                MapManager map = d.Round.MapManager;
                Assert.All(map.MapArray, m => Assert.NotNull(m.FloorModel));
                // Map piece 8 is expected at (10, 0, 10). This pins down how pieces are laid out
                // from their index.
                Assert.Equal(new Vector3(10, 0, 10), map.MapArray[8].Position);
                for (int type = 0; type < 4; type++)
                {
                    Assert.NotNull(map.GetModelData(type));
                }
                Extra[] extras = d.Round.ExtraManager.Extras;
                Assert.Equal(24, extras.Length);
                Assert.All(extras, e => Assert.NotNull(e.Renderer));
                // Directions are angles in radians between 0 and about 2π.
                Assert.All(extras, e => Assert.InRange(e.Direction, 0, 6.28));
                // At least two different directions, so people do not all face one way.
                Assert.True(extras.Select(e => e.Direction).Distinct().Count() > 1);
                Assert.NotNull(d.Round.Player.Renderer);
                Assert.Equal(map.StartPosition, d.Round.Player.Position);
                // The music cue is already playing once the round has loaded.
                Assert.True(Driver.Get<Cue>(d.Scenes.SoundManager, "cueBGM").IsPlaying);
            }
        }

        [Fact]
        public void GamerscoreBonusIsShownAndAddedToTheClock()
        {
            // The gamerscore is read from this variable. It is cleared in finally so that later
            // tests start with no bonus.
            Environment.SetEnvironmentVariable("XNA_GAMERSCORE", "45300");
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
                yield return d.ToMenu();
                yield return d.Tap(Buttons.A);
                yield return d.Until(() => d.Task is GameTaskGamerScoreBonus, "the bonus", 60);
                // The screen is fully faded while the bonus is shown.
                Assert.Equal(1, d.Round.FadeAlpha);
                // Step 3 is the point where the bonus has been added and the fade has cleared.
                yield return d.Until(() => Driver.Get<short>(d.Task, "step") == 3, "the bonus added");
                Assert.Equal(0, d.Round.FadeAlpha);
                Assert.Equal("45300", Driver.Get<string>(d.Task, "gamerScore"));
                Assert.Equal("45", Driver.Get<string>(d.Task, "bonusTime"));
                // The five-minute clock plus the 45-second bonus gives 5:45.
                Assert.Equal(new TimeSpan(0, 5, 45), d.Round.TotalGameTime);
            }
        }

        [Fact]
        public void TargetIsAFarPersonFramedInTheWindowAfterTwoSeconds()
        {
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToMenu();
                yield return d.Tap(Buttons.A);
                yield return d.Until(() => d.Task is GameTaskTargetSetting, "the target setting", 60);
                // Counts frames from the start of target setting. At 60 per second, 120 to 200
                // frames is about 2 to 3.3 seconds.
                int start = d.Frame;
                yield return d.Until(() => d.Task is GameTaskDetect, "the hunt");
                Assert.InRange(d.Frame - start, 120, 200);

                ExtraManager extras = d.Round.ExtraManager;
                Extra target = extras.TargetExtra;
                // Exactly one person is marked as the target, and it is the manager's TargetExtra.
                Assert.Single(extras.Extras, e => e.TargetState == 1);
                Assert.Equal(1, target.TargetState);
                // The target is at least 15 units from where the player stands.
                Assert.True((target.Position - d.Round.Player.Position).Length() >= 15);
                Camera window = d.Round.TargetWindow.Camera;
                // The window camera looks at the target 0.5 below its height, on its X and Z.
                Assert.Equal(new Vector3(target.Position.X, target.Description.Height - 0.5f, target.Position.Z), window.Target);
                // The window camera sits 1.5 from its look point, compared to three decimal
                // places.
                Assert.Equal(1.5f, (window.Position - window.Target).Length(), 3);
                // The target's index must be among the people the target window shows.
                Assert.Contains(Array.IndexOf(extras.Extras, target), d.Round.TargetWindowExtraList);
            }
        }

        [Fact]
        public void HuntMovesThePlayerTurnsTheCameraAndCountsDown()
        {
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                Player player = d.Round.Player;
                TimeSpan clock = d.Round.TotalGameTime;
                // A gamerscore under 1000 gives no bonus.
                Assert.InRange(clock, new TimeSpan(0, 4, 59), new TimeSpan(0, 5, 0));
                Vector3 start = player.Position;
                // Y is dropped so that forward is the camera's heading on the ground.
                Vector3 forward = d.Round.Camera.Target - d.Round.Camera.Position;
                forward.Y = 0;

                d.Pad.Sticks(0, 1);
                yield return d.Frames(30);
                // Full stick up for 30 frames must carry the player more than 0.5 along that
                // heading.
                Assert.True(Vector3.Dot(player.Position - start, Vector3.Normalize(forward)) > 0.5f);
                CustomAvatarAnimationPlayer run = Assert.IsType<CustomAvatarAnimationPlayer>(player.CustomAnimation);
                Assert.True(run.CurrentPosition > TimeSpan.Zero);
                d.Pad.Sticks(0, 0);
                // Letting go of the stick switches the player back to the standing animation.
                yield return d.Until(() => player.CustomAnimation is AvatarAnimation, "the stand motion");

                // The D-pad walks at the stick's pace, diagonals too.
                start = player.Position;
                d.Pad.Set(Buttons.DPadUp, true);
                d.Pad.Set(Buttons.DPadRight, true);
                yield return d.Frames(25);
                d.Pad.Set(Buttons.DPadUp, false);
                d.Pad.Set(Buttons.DPadRight, false);
                // Two extra frames let the release register before the distance is measured.
                yield return d.Frames(2);
                // The upper bound of 1.05 would not hold if a diagonal walked faster than one
                // direction alone.
                Assert.InRange((player.Position - start).Length(), 0.79f, 1.05f);

                double angle = player.CameraPosRotateY;
                // Full right stick X turns the camera around the player.
                d.Pad.Sticks(0, 0, 1);
                yield return d.Frames(20);
                d.Pad.Sticks(0, 0);
                Assert.NotEqual(angle, player.CameraPosRotateY);
                // The clock has counted down during the hunt.
                Assert.True(d.Round.TotalGameTime < clock);
            }
        }

        [Fact]
        public void BuildingsPeopleAndTheWorldEdgeStopThePlayer()
        {
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                Player player = d.Round.Player;

                // The building stands at (-10.5, -12), 5 wide and deep: its front is at Z -9.5.
                d.Teleport(new Vector3(-10.5f, 0, -8.5f));
                // Walk undoes the camera's turn, so the player heads toward the building's front
                // at Z = -9.5.
                d.Walk(-Vector3.UnitZ);
                yield return d.Frames(60);
                // The player stops at least 0.15 short of the wall and has moved at least 0.1 from
                // -8.5.
                Assert.InRange(player.Position.Z, -9.5f + 0.15f, -8.6f);

                d.Teleport(new Vector3(-13.5f, 0, 4));
                // Starting at X -13.5 and walking -X, the player must stop between -14.5 and
                // -14.4.
                d.Walk(-Vector3.UnitX);
                yield return d.Frames(60);
                Assert.InRange(player.Position.X, -14.5f, -14.4f);

                // A person with state 0 is not the target, so touching them must count for
                // nothing.
                Extra person = d.Round.ExtraManager.Extras.First(e => e.TargetState == 0);
                // The player starts 1 to the person's +X side, offset 0.1 in Z.
                d.Teleport(person.Position + new Vector3(1, 0, 0.1f));
                d.Walk(-Vector3.UnitX);
                yield return d.Frames(60);
                d.Pad.Sticks(0, 0);
                // The player stops 0.35 to 0.9 from the person's X and does not pass through.
                Assert.InRange(player.Position.X, person.Position.X + 0.35f, person.Position.X + 0.9f);
                // Running into a person is not a detection, so the score stays 0.
                Assert.Equal(0, d.Round.Score);
            }
        }
    }
}
