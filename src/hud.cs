/*
 * Draws one texture, untinted, stretched into the rectangle passed to the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid
{
    class Hud
    {
        private Texture2D texture;
        private Rectangle rectangle;
        private Vector2 position;

        public Hud(Texture2D tex, Rectangle rect, Vector2 pos)
        {
            texture = tex;
            rectangle = rect;
            position = pos;
        }

        public void draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(texture, rectangle, Color.White);
        }
    }
}
