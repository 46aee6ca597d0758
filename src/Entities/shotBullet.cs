/*
 * A shot that rises by four times the whole part of gt on each update. A one-pixel-wide strip on
 * its left edge follows it up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class ShotBullet
    {
        private Texture2D texture;
        public Rectangle rectangle, boundRect;
        public Vector2 position;
        public float maxX, maxY;

        public ShotBullet (Texture2D tex, Rectangle rect, float mx, float my)
        {
            texture = tex;
            rectangle = rect;
            position.X = rect.X;
            position.Y = rect.Y;
            maxX = mx;
            maxY = my;
            // boundRect keeps the shot's left edge and full height but is one pixel wide; update
            // changes only its Y.
            boundRect = new Rectangle(rect.X, rect.Y, 1, rect.Height);
        }

        public void update (float gt)
        {
            // gt is truncated first, so a gt of 2.7 lifts the shot 8 pixels and a gt below 1
            // leaves it still.
            rectangle.Y -= 4 * (int)gt;
            position.Y -= 4 * (int)gt;
            boundRect.Y = rectangle.Y;
        }

        public void draw (SpriteBatch spritebatch)
        {
            spritebatch.Draw(texture, rectangle, Color.White);
        }
    }
}
