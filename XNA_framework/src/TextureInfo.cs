/*
 * Holds a texture name together with an ordered list of source rectangles, which GetPos looks up
 * by index.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;



namespace XNA_framework
{
    class TextureInfo
    {
        string textureName;
        List<Rectangle> posList;

        public string TextureName
        {
            get { return textureName; }
        }

        public TextureInfo() {}

        public TextureInfo(string name, Rectangle[] arrayRectangle)
        {
            this.textureName = name;
            posList = new List<Rectangle>();
            // Copies each rectangle into a new list, so later changes to the passed array do not
            // affect it.
            for (int i = 0; i < arrayRectangle.Length; i++)
            {
                posList.Add(arrayRectangle[i]);
            }
        }

        public Rectangle GetPos(int index)
        {
            return posList[index];
        }
    }
}
