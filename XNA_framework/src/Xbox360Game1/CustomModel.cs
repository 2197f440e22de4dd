/*
 * An empty class with only a parameterless constructor; it holds no state and does no work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using CustomModelAnimation;
using Microsoft.Xna.Framework.Avatar;

namespace Xbox360Game1
{
    class CustomModel
    {
        public CustomModel()
        {

        }
    }
}
