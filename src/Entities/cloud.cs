/*
 * Scrolls a cloud sprite right by speedMod pixels on each update call unless paused, and wraps it
 * back to X -128 once it passes 800.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class Cloud
    {
        private Texture2D texture;
        private Rectangle rectangle;
        private Vector2 position;
        private int speedMod;
        public bool paused;

        public Cloud (Texture2D tex, Rectangle rect, int spdMod)
        {
            texture = tex;
            rectangle = rect;
            position.X = rect.X;
            position.Y = rect.Y;
            speedMod = spdMod;
        }

        public void draw (SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, rectangle, Color.White);
        }

        public void update ()
        {
            if (!paused)
            {
                position.X += speedMod;
                rectangle.X += speedMod;
            }
            // This check runs even while paused. It happens after the step, so with speedMod 3 a
            // cloud at 798 moves to 801 and is reset to -128.
            if (position.X > 800)
            {
                position.X = -128;
                rectangle.X = -128;
            }
        }
    }
}
