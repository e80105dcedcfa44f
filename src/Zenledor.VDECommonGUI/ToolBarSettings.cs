/*
 * Holds the application-wide toolbar appearance: whether icons are small, and how button text is
 * shown. Each instance is immutable. Every Update method replaces Current with a new instance and
 * raises the static CurrentChanged event, passing the new settings as the sender so subscribers
 * can apply them.
 */
using System;

namespace Zenledor.VDECommonGUI
{
    public class ToolBarSettings
    {
        public const int SHOW_ICON = 0;
        public const int SHOW_TEXT_ICON = 1;
        public const int SHOW_TEXT = 2;

        public readonly bool SmallIcons;
        public readonly int ShowText;

        private ToolBarSettings(bool smallIcons, int showText)
        {
            this.SmallIcons = smallIcons;
            this.ShowText = showText;
        }

        /// <summary>
        /// Starts with small icons and text below the icon (mode 1, SHOW_TEXT_ICON).
        /// </summary>
        private static ToolBarSettings m_Current = new ToolBarSettings(true, 1);
        public static ToolBarSettings Current
        {
            get { return m_Current; }
        }

        public static event EventHandler CurrentChanged;
        public static void UpdateCurrent(bool smallIcons, int showText)
        {
            m_Current = new ToolBarSettings(smallIcons, showText);
            if (CurrentChanged != null)
                CurrentChanged(m_Current, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the current text mode and changes only the icon size.
        /// </summary>
        public static void UpdateCurrentIconSize(bool smallIcons)
        {
            m_Current = new ToolBarSettings(smallIcons, m_Current.ShowText);
            if (CurrentChanged != null)
                CurrentChanged(m_Current, EventArgs.Empty);
        }


        /// <summary>
        /// Keeps the current icon size and changes only the text mode.
        /// </summary>
        public static void UpdateCurrentTextShowing(int showText)
        {
            m_Current = new ToolBarSettings(m_Current.SmallIcons, showText);
            if (CurrentChanged != null)
                CurrentChanged(m_Current, EventArgs.Empty);
        }
    }
}
