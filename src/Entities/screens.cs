/*
 * Draws one texture stretched over an 800 by 600 rectangle at the top-left corner of the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class Screens
    {
        private Texture2D texture;
        private Vector2 position;

        public Screens (Texture2D tex, Vector2 pos)
        {
            texture = tex;
            position = pos;
        }

        public void draw (SpriteBatch spritebatch)
        {
            spritebatch.Draw(texture, new Rectangle(0, 0, 800, 600), Color.White);
        }
    }
}
