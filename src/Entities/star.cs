/*
 * Draws a 2 by 2 twinkling star by picking a column of a sprite strip from a frame counter that
 * steps down at random; update does nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    class Star
    {
        private Texture2D texture;
        private Rectangle rectangle;
        private Vector2 position;
        private int speedMod;
        public bool paused;
        private Random rand = new Random();
        private int frame = 64;

        public Star (Texture2D tex, Vector2 pos, int spdMod)
        {
            texture = tex;
            position.X = pos.X;
            position.Y = pos.Y;
            rectangle = new Rectangle((int)pos.X, (int)pos.Y, 2, 2);
            speedMod = spdMod;
            // This replaces the initial 64, so spdMod sets the starting column.
            frame = speedMod;
        }

        public void draw (SpriteBatch spriteBatch)
        {
            // Next(4) returns 0 to 3 and only 3 passes, so the frame steps down on about one draw
            // in four.
            if (rand.Next(4) > 2)
            {
                frame--;
                // A frame that reaches 1 resets to 64, so after the first wrap source X stays
                // between 4 and 128.
                if (frame <= 1)
                {
                    frame = 64;
                }
            }
            rectangle.X = frame * 2;
            rectangle.Width = 2;
            spriteBatch.Draw(texture, position, rectangle, Color.White);
        }

        public void update ()
        {
        }
    }
}
