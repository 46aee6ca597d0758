/*
 * Draws a string in white with the given font at the given position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class Stats
    {
        public Stats ()
        {
        }

        public void draw (SpriteBatch spritebatch, SpriteFont font, string str, Vector2 pos)
        {
            // Any exception from DrawString, such as a character missing from the font, is
            // swallowed and that string is not drawn.
            try
            {
                spritebatch.DrawString(font, str, pos, Color.White);
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
