/*
 * A block that can slide sideways. moveDir 4 starts it moving left, 6 moving right, and any other
 * value leaves it still. draw both sets the tint and moves the block, so movement happens once per
 * draw call, at speed divided by four truncated to whole pixels, and stops while paused. A block
 * that leaves the band between 32 and maxX minus 32 reappears at the other side. twoHits affects
 * the tint, while destructible is only stored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid
{
    class SoftBlock
    {
        private Texture2D texture;
        public Rectangle rectangle;
        public Vector2 position;
        public bool movingLeft, movingRight;
        public float maxX, maxY;
        public bool twoHits;
        public Color clr;
        public bool paused, destructible=true;

        public SoftBlock(Texture2D tex, Rectangle rect, float mx, float my, int moveDir, bool destruct, bool twoHit)
        {
            texture = tex;
            rectangle = rect;
            position.X = rect.X;
            position.Y = rect.Y;
            maxX = mx;
            maxY = my;
            clr = Color.White;
            destructible = destruct;
            twoHits = twoHit;

            // Values other than 0, 4 and 6 leave both flags false, the same as 0.
            if (moveDir == 0)
            {
                movingLeft = false;
                movingRight = false;
            }
            if (moveDir == 4)
            {
                movingLeft = true;
            }
            if (moveDir == 6)
            {
                movingRight = true;
            }
        }

        public void draw(SpriteBatch spriteBatch, float speed)
        {
            // The tint changes only when speed is 4 or lower; above 4, the colour from the
            // previous call stays.
            if (twoHits && speed == 4f)
            {
                clr = Color.DarkGray;
            }
            else if (!twoHits && speed == 4f)
            {
                clr = Color.White;
            }
            else if (speed < 4f)
            {
                clr = Color.Black;
            }
            // move truncates the step, so speed 4 moves the block 1 pixel and any speed under 4
            // moves it none.
            move(speed / 4f);
            spriteBatch.Draw(texture, rectangle, clr);
        }

        private void move(float speed)
        {
            if (movingLeft && !paused)
            {
                rectangle.X -= (int)speed;
                position.X -= (int)speed;

                if ((rectangle.X < 32) && (position.X < 32))
                {
                    rectangle.X = (int)maxX - 32;
                    position.X = (int)maxX - 32;
                }
            }

            if (movingRight && !paused)
            {
                rectangle.X += (int)speed;
                position.X += (int)speed;

                // With maxX 800, a left-moving block passing under 32 jumps to 768, and a
                // right-moving one passing 768 jumps to 32.
                if ((rectangle.X > maxX - 32) && (position.X > maxX - 32))
                {
                    rectangle.X = 32;
                    position.X = 32;
                }
            }
        }
    }
}
