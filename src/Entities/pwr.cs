/*
 * A falling item. Each update moves it down by half the whole part of gt, and draw tints its
 * texture with the colour from the constructor; pwrType is only stored here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class PWR
    {
        private Texture2D texture;
        public Rectangle rectangle;
        public Vector2 position;
        public float maxX, maxY;
        public int pwrType;
        public Color color;

        public PWR (Texture2D tex, Rectangle rect, float mx, float my, int type, Color clr)
        {
            texture = tex;
            rectangle = rect;
            position.X = rect.X;
            position.Y = rect.Y;
            maxX = mx;
            maxY = my;
            pwrType = type;
            color = clr;
        }

        public void update (float gt)
        {
            // gt is truncated before the integer halving, so a gt of 3.9 gives 1 pixel and any gt
            // below 2 gives no movement.
            rectangle.Y += ((int)gt / 2);
            position.Y += ((int)gt / 2);
        }

        public void draw (SpriteBatch spritebatch)
        {
            spritebatch.Draw(texture, rectangle, color);
        }
    }
}
