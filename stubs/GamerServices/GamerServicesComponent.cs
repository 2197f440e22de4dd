// Stand-in for XNA's GamerServicesComponent (Microsoft.Xna.Framework.GamerServices): each update
// it moves the stand-in guide on, answering and closing its message boxes and sign-in screen.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
            base.Update(gameTime);
        }
    }
}
