using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaEngine2
{
    public struct XMenuButtonStyle
    {
        public string Background;
        public Color TextColor;
        public string HighlightedBackground;
        public Color HighlightedTextColor;
        public int Width;
        public int Height;
        public Vector2 Padding;
        public int Spacing;
        public string Font;
    }

    public struct XMenuStyle
    {
        public string Background;
        public Vector2 TopLeft;
        public Vector2 BottomRight;
        public Vector2 Padding;
        public Vector2 TitleLocation;
        public string TitleFont;
        public Color TitleColor;
        public string FillTexture;
    }
}
