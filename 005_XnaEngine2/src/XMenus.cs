/*
 * Keeps named menus and a stack of open ones: ToggleMenu pushes or removes a menu, the select and
 * choose calls act on the topmost one, and Draw paints every open menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace XnaEngine2
{
    public static class XMenus
    {
        static Dictionary<string, XMenu> Menus = new Dictionary<string, XMenu>();
        // In the order they were opened; the last one takes the keys.
        public static List<XMenu> Open = new List<XMenu>();

        static XMenu Active
        {
            // Null when no menu is open, which makes the select calls do nothing.
            get { return Open.Count > 0 ? Open[Open.Count - 1] : null; }
        }
        public static void AddMenu(string Name, string Title, XMenuButtonStyle ButtonStyle, XMenuStyle Style)
        {
            Menus[Name] = new XMenu(Title, Style, ButtonStyle);
        }
        public static XMenu Menu(string Name)
        {
            return Menus[Name];
        }
        public static void ToggleMenu(string Name)
        {
            // Remove returns false when the menu was not open, so one call opens it and the next
            // closes it; an unknown name throws KeyNotFoundException.
            if (!Open.Remove(Menus[Name]))
                Open.Add(Menus[Name]);
        }
        public static void SelectNextMenuItem()
        {
            // Together with SelectPreviousMenuItem, this keeps Selected within 0 to Values.Count -
            // 1.
            if (Active != null && Active.Selected < Active.Values.Count - 1)
                Active.Selected++;
        }
        public static void SelectPreviousMenuItem()
        {
            if (Active != null && Active.Selected > 0)
                Active.Selected--;
        }
        public static string ChooseMenuItem()
        {
            if (Active == null || Active.Values.Count == 0)
                return null;
            return Active.Values[Active.Selected];
        }
        public static void CloseAll()
        {
            Open.Clear();
        }
        internal static void Reset()
        {
            Menus.Clear();
            Open.Clear();
        }
        internal static void Draw(SpriteBatch Batch)
        {
            // Menus are drawn in the order they were opened, so the latest one lands on top.
            foreach (XMenu menu in Open)
                menu.Draw(Batch);
        }
    }
}
