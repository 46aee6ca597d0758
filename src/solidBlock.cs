/*
 * A still block, drawn untinted at the rectangle given to its constructor; position holds that
 * rectangle's corner as floats.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid
{
    class SolidBlock
    {
        private Texture2D texture;
        public Rectangle rectangle;
        public Vector2 position;

        public SolidBlock(Texture2D tex, Rectangle rect)
        {
            texture = tex;
            rectangle = rect;
            position.X = rect.X;
            position.Y = rect.Y;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, rectangle, Color.White);
        }
    }
}
