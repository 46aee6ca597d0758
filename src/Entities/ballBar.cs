/*
 * Draws one 120 by 24 frame of a horizontal sprite strip at the position given to the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class BallBar
    {
        private Texture2D texture;
        private Rectangle rectangle, frameRect;
        private Vector2 position;

        public BallBar(Texture2D tex, Vector2 pos)
        {
            texture = tex;
            position.X = pos.X;
            position.Y = pos.Y;
            rectangle = new Rectangle((int)pos.X, (int)pos.Y, 120,24);
        }

        public void draw (SpriteBatch spriteBatch, int frame)
        {
            // Frame n reads from source X n times 120, so frame 2 covers pixels 240 to 359 of the
            // strip.
            spriteBatch.Draw(texture, rectangle, new Rectangle(frame * 120, 0, 120, 24), Color.White);
        }
    }
}
