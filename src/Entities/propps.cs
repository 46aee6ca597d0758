using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DoCoNoid.Entities
{
    /// <summary>
    /// draw keeps the source rectangle's Y and height, forces a width of 128, and takes the source
    /// X from sourceX.
    /// </summary>
    class Propps
    {
        private Texture2D texture;
        private Rectangle rectangle;
        private Vector2 position;
        
        public Propps (Texture2D tex, Rectangle rect, Vector2 pos)
        {
            texture = tex;
            rectangle = rect;
            position = pos;
        }

        public void draw (SpriteBatch spriteBatch, int sourceX)
        {
            rectangle.Width = 128;
            rectangle.X = sourceX;
            spriteBatch.Draw(texture, position, rectangle, Color.White);
        }
    }
}
