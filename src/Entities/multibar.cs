/*
 * Draws one 133 by 30 frame of a horizontal sprite strip at the position given to the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class MultiBar
    {
        private Texture2D texture;
        private Rectangle rectangle, frameRect;
        private Vector2 position;

        public MultiBar(Texture2D tex, Vector2 pos)
        {
            texture = tex;
            position.X = pos.X;
            position.Y = pos.Y;
            rectangle = new Rectangle((int)pos.X, (int)pos.Y, 133, 30);
        }

        public void draw (SpriteBatch spriteBatch, int frame)
        {
            // Frame n reads from source X n times 133, so frame 2 covers pixels 266 to 398 of the
            // strip.
            spriteBatch.Draw(texture, rectangle, new Rectangle(frame * 133, 0, 133, 30), Color.White);
        }
    }
}
