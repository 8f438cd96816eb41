/*
 * Describes a menu through two style structs and draws it with a SpriteBatch. The draw puts down
 * an optional full-viewport fill, a panel spanning TopLeft to BottomRight, and the title. It then
 * stacks one button per item vertically and highlights the Selected index. Textures and fonts are
 * asset names, loaded through the game's ContentManager on every draw.
 */
using System.Collections.Generic;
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

    public class XMenu
    {
        public string Title;
        public XMenuStyle Style;
        public XMenuButtonStyle ButtonStyle;
        /// <summary>
        /// Items and Values are parallel lists that AddItem keeps index-aligned, so Values[i]
        /// belongs to Items[i].
        /// </summary>
        public List<string> Items = new List<string>();
        public List<string> Values = new List<string>();
        /// <summary>
        /// Compared against each item index in Draw, so a value outside 0 to Count-1 highlights no
        /// button.
        /// </summary>
        public int Selected;

        public XMenu(string Title, XMenuStyle Style, XMenuButtonStyle ButtonStyle)
        {
            this.Title = Title;
            UpdateStyles(Style, ButtonStyle);
        }
        public void AddItem(string Text, string Value)
        {
            Items.Add(Text);
            Values.Add(Value);
        }
        public void UpdateStyles(XMenuStyle Style, XMenuButtonStyle ButtonStyle)
        {
            this.Style = Style;
            this.ButtonStyle = ButtonStyle;
        }
        /// <summary>
        /// The caller must have begun the batch. Assets are loaded by name each call, relying on
        /// ContentManager's cache.
        /// </summary>
        internal void Draw(SpriteBatch Batch)
        {
            Microsoft.Xna.Framework.Content.ContentManager content = XE2.game.Content;
            // Only the fill is optional, because Background, TitleFont and Font are loaded without
            // a null check.
            if (Style.FillTexture != null)
                Batch.Draw(content.Load<Texture2D>(Style.FillTexture), Batch.GraphicsDevice.Viewport.Bounds, Color.White);
            // For example, TopLeft (100,50) and BottomRight (500,450) give a 400x400 panel, with
            // fractions truncated by the int casts.
            Vector2 size = Style.BottomRight - Style.TopLeft;
            Batch.Draw(content.Load<Texture2D>(Style.Background), new Rectangle((int)Style.TopLeft.X, (int)Style.TopLeft.Y, (int)size.X, (int)size.Y), Color.White);
            Batch.DrawString(content.Load<SpriteFont>(Style.TitleFont), Title, Style.TopLeft + Style.TitleLocation, Style.TitleColor);
            SpriteFont font = content.Load<SpriteFont>(ButtonStyle.Font);
            for (int i = 0; i < Items.Count; i++)
            {
                bool selected = i == Selected;
                // With Height 40 and Spacing 10, item 2 sits 100 pixels below TopLeft plus
                // Padding.
                Vector2 place = Style.TopLeft + Style.Padding + new Vector2(0, i * (ButtonStyle.Height + ButtonStyle.Spacing));
                Batch.Draw(content.Load<Texture2D>(selected ? ButtonStyle.HighlightedBackground : ButtonStyle.Background), new Rectangle((int)place.X, (int)place.Y, ButtonStyle.Width, ButtonStyle.Height), Color.White);
                Batch.DrawString(font, Items[i], place + ButtonStyle.Padding, selected ? ButtonStyle.HighlightedTextColor : ButtonStyle.TextColor);
            }
        }
    }
}
