/*
 * Moves a paddle from the moveLeft and moveRight flags, with each step scaled by the elapsed value
 * and by Faster. It then either clamps the paddle between X 32 and maxX minus its width, or wraps
 * it across the screen. update also picks the draw tint and copies the float position and current
 * width into rect, which draw uses, so a new playerWidth shows only after the next update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid
{
    class Player
    {
        private Texture2D playerTex;
        private float speed;
        public int playerWidth, playerHeight;
        public float playerX, playerY;
        private int maxX;
        public Rectangle rect;
        public bool moveLeft, moveRight, playerStopWall;
        public int halfWidth;
        private Color clr = Color.White;
        private float speedStep = 1.8f;
        public float Faster = 1f;

        public Player(Texture2D tex, int pX, int pY, int width, int height, float pSpeed, int mX)
        {
            playerWidth = width;
            playerHeight = height;
            playerX = pX;
            playerY = pY;
            speed = pSpeed;
            maxX = mX;
            playerTex = tex;
            moveLeft = false;
            moveRight = false;
            playerStopWall = false;
            rect = new Rectangle((int)playerX, (int)playerY, playerWidth, playerHeight);
            halfWidth = playerWidth / 2;
        }

        public void update (float gameTime)
        {
            // Recomputed each call so halfWidth follows any change to playerWidth.
            halfWidth = playerWidth / 2;
            if (moveLeft)
            {
                // With speedStep 1.8, gameTime 4 and Faster 1, the paddle moves 7.2 pixels;
                // setting both flags cancels the move.
                playerX -= (speedStep * gameTime) * Faster;
            }
            if (moveRight)
            {
                playerX += (speedStep * gameTime) * Faster;
            }
            if (playerStopWall)
            {
                playerX = MathHelper.Clamp(playerX, 32, (maxX - playerWidth));
            }
            else
            {
                // Wrapping to -playerWidth puts the paddle fully off the left side. One passing
                // -playerWidth on the left goes to maxX.
                if (playerX > maxX)
                {
                    playerX = -playerWidth;
                }
                if (playerX < -playerWidth)
                {
                    playerX = maxX;
                }
            }
            // A gameTime below 4 tints the paddle black, and 4 or more tints it white.
            if (gameTime < 4f)
            {
                clr = Color.Black;
            }
            else
            {
                clr = Color.White;
            }
            rect.X = (int)playerX;
            rect.Y = (int)playerY;
            rect.Width = playerWidth;
        }

        public void draw (SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(playerTex, rect, clr);
        }
    }
}
