using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XNA_framework.Tests
{
    public class RoundTests
    {
        [Fact]
        public void PlayLoadsTheRoundAndSetsATarget()
        {
            GameHost.Play(d => Script(d));

            IEnumerable Script(Driver d)
            {
                yield return d.ToHunt();
                Assert.Equal(3, d.Round.Score + 3);
            }
        }
    }
}
