/*
 * Moves a ball sprite each call by its per-axis speeds times the elapsed value given to update,
 * then either bounces it off the right, left and top edges or wraps it around all four edges,
 * depending on ballStopWall. The float position carries the motion; update copies it into
 * rectangle at the end, and draw uses rectangle. boundRect takes rectangle's corner before the
 * move, so it lags one call behind. playWall is set on a bounce and nothing here clears it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DoCoNoid
{
    class Ball
    {
        public Vector2 position;
        public Texture2D texture;
        /// <summary>
        /// boundRect is 1 by 1 and update moves only its corner, so it marks a single point.
        /// </summary>
        public Rectangle rectangle, boundRect = new Rectangle(0, 0, 1, 1);
        private float maxX, maxY;
        public Color clr;
        public bool playWall;
        public bool ballStopWall = true;
        public float ballXSpeed = .5f, ballYSpeed = .5f;
        /// <summary>
        /// The constructor fixes both at 32, so the left and top bounces happen at 32, while the
        /// right bounce happens at maxX less 16.
        /// </summary>
        private int minX, minY;

        public Ball(Texture2D tex, Vector2 pos, Rectangle rect, float maxXX, float maxYY, int speedMod, float xSpeed, float ySpeed)
        {
            position = pos;
            texture = tex;
            rectangle = rect;
            maxX = maxXX;
            maxY = maxYY;
            minX = 32;
            minY = 32;
            clr = Color.White;
            ballXSpeed = xSpeed;
            ballYSpeed = ySpeed;
        }
        public void update(float ballTime)
        {
            boundRect.X = rectangle.X;
            boundRect.Y = rectangle.Y;
            position.X += ballXSpeed * ballTime;
            position.Y += ballYSpeed * ballTime;
            // The else-if chain fixes one edge per call, so a ball past a side and the top at once
            // has only X corrected this call. Y past maxY is not checked in this branch.
            if (ballStopWall)
            {
                if (position.X > maxX - 16f)
                {
                    playWall = true;
                    position.X = maxX - 16f;
                    invertX();
                }
                else if (position.X < minX)
                {
                    playWall = true;
                    position.X = minX;
                    invertX();
                }
                else if (position.Y < minY)
                {
                    playWall = true;
                    position.Y = minY;
                    invertY();
                }
            }
            else
            {
                // With maxX 800, an X of 801 becomes -16 and an X of -17 becomes 800, so the ball
                // leaves one side fully before it comes back on the other.
                if (position.X > maxX)
                    position.X = -16f;
                else if (position.X < -16f)
                    position.X = maxX;
                if (position.Y > maxY)
                    position.Y = -16f;
                else if (position.Y < -16f)
                    position.Y = maxY;
            }

            // A zero speed becomes .3 so no axis stalls; the new value is always positive.
            if (ballXSpeed == 0)
                ballXSpeed = .3f;
            if (ballYSpeed == 0)
                ballYSpeed = .3f;
            // The casts truncate toward zero, so a position of -15.7 gives a rectangle X of -15.
            rectangle.X = (int)position.X;
            rectangle.Y = (int)position.Y;
        }

        public void draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(texture, rectangle, clr);
        }

        public void invertX()
        {
            ballXSpeed *= -1;
        }
        public void invertY()
        {
            ballYSpeed *= -1;
        }
    }
}
