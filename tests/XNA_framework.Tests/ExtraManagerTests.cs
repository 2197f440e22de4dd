/*
 * Checks ExtraManager's choice of a target person without running a game. Crowd builds a manager
 * whose people stand where a position function puts them, and SetTarget calls the manager's
 * SetTarget once more than ExtraMax times, keeping only the last call's result. One test lines
 * everyone up closer than fifteen units and blocks the farthest person. The other test blocks
 * everyone.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace XNA_framework.Tests
{
    /// <summary>The target choice, without a game around it.</summary>
    public class ExtraManagerTests
    {
        /// <summary>
        /// Puts person i at place(i), with a direction and an extra value of 0 and an identity
        /// matrix, for each i below ExtraMax.
        /// </summary>
        private static ExtraManager Crowd(Func<int, Vector3> place)
        {
            ExtraManager manager = new ExtraManager();
            for (int i = 0; i < manager.ExtraMax; i++)
            {
                manager.InitializeExtra(i, place(i), 0, 0, Matrix.Identity);
            }
            return manager;
        }

        /// <summary>One scan of every person, then the decision.</summary>
        private static bool SetTarget(ExtraManager manager, Vector3 from)
        {
            bool result = false;
            // The bound is <=, so the loop makes ExtraMax + 1 calls, and only the last call's
            // result is returned.
            for (int i = 0; i <= manager.ExtraMax; i++)
            {
                result = manager.SetTarget(from);
            }
            return result;
        }

        [Fact]
        public void WithNobodyFifteenAwayTheFarthestAvailablePersonIsTheTarget()
        {
            // Person i stands at X = i * 0.5, so person 22 is 11 away and person 23 is 11.5 away;
            // nobody reaches 15.
            ExtraManager manager = Crowd(i => new Vector3(i * 0.5f, 0, 0));
            // With the farthest person blocked, the next farthest (index 22) is the one expected.
            manager.Extras[23].SetTargetStateCannot();

            Assert.True(SetTarget(manager, Vector3.Zero));
            Assert.Same(manager.Extras[22], manager.TargetExtra);
            Assert.Equal(1, manager.TargetExtra.TargetState);
        }

        [Fact]
        public void WithNobodyAvailableEveryoneIsFreedAndNoTargetIsSet()
        {
            // Everyone stands at X = 20, which is at least 20 from the origin.
            ExtraManager manager = Crowd(i => new Vector3(20, 0, i));
            foreach (Extra extra in manager.Extras)
            {
                extra.SetTargetStateCannot();
            }

            Assert.False(SetTarget(manager, Vector3.Zero));
            // The failed choice leaves every state back at 0, including those set to "cannot"
            // above.
            Assert.All(manager.Extras, e => Assert.Equal(0, e.TargetState));
        }
    }
}
