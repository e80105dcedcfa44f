using System;
using System.Collections.Generic;
using Zenledor.VDECompare;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// A helper class that manages the opened measurements/ground windows.
    /// </summary>
    /// <remarks>
    /// The actual window instances are NOT managed by this class.
    /// </remarks>
    /// <typeparam name="CompWindowClass">Must be a subclass of <see cref="BaseCompareWindow"/> and must provide a parameterless constructor.</typeparam>
    internal static class CompWindows<CompWindowClass> where CompWindowClass : BaseCompareWindow, new()
    {
        /// <summary>
        /// One list per closed generic type, so signal, trend and orbit windows are counted and
        /// capped separately.
        /// </summary>
        private static readonly List<CompWindowClass> m_CompWindows = new List<CompWindowClass>();

        /// <summary>
        /// Stays at its default until a window of this type raises Activated.
        /// </summary>
        private static CompWindowClass m_LastViewedWindow = default(CompWindowClass);

        /// <summary>
        /// Returns a new list, so callers may change it without touching the tracked set.
        /// </summary>
        public static List<Form> GetAllForms()
        {
            List<Form> l = new List<Form>(m_CompWindows.Count);
            foreach (CompWindowClass cwc in m_CompWindows) l.Add(cwc);
            return l;
        }

        public static int Count { get { return m_CompWindows.Count; } }

        /// <summary>
        /// A method that evaluates whether another compare window child can be created.
        /// </summary>
        public static bool CanOpenNewOne
        {
            get
            {
                // At most ten windows of each type; the check is strictly less than, so the
                // eleventh is refused.
                if (m_CompWindows.Count < 10)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets the current/last viewed window of the parameterized type.
        /// </summary>
        public static CompWindowClass LastViewedWindow { get { return m_LastViewedWindow; } }

        /// <summary>
        /// Opens a new window of this type with the lowest number not in use, lists it in the
        /// windows menu given (below "new window" and its separator) and follows its activation,
        /// its errors and its closing, which takes it off the list and the menu.
        /// </summary>
        public static void OpenNewWindow(ToolStripMenuItem windowsMenu)
        {
            if (!CanOpenNewOne)
                return;

            uint number = 1;
            bool numberInUse = true;
            while (numberInUse)
            {
                numberInUse = false;
                foreach (CompWindowClass cwc in m_CompWindows)
                {
                    if (cwc.FormNumber == number)
                    {
                        numberInUse = true;
                        number++;
                        break;
                    }
                }
            }

            CompWindowClass window = new CompWindowClass();
            window.InitForm(MainForm.TheForm, number, window.MaxCount);

            ToolStripMenuItem item = new ToolStripMenuItem(window.Text);
            item.Click += delegate
            {
                window.Restore();
                window.Activate();
            };
            window.TextChanged += delegate { item.Text = window.Text; };
            window.Activated += frm_Activated;
            window.UnhandledException += window_VDExceptionOccured;
            window.FormClosed += delegate
            {
                m_CompWindows.Remove(window);
                windowsMenu.DropDownItems.Remove(item);
                item.Dispose();
                if (ReferenceEquals(m_LastViewedWindow, window))
                    m_LastViewedWindow = default(CompWindowClass);
            };

            m_CompWindows.Add(window);
            windowsMenu.DropDownItems.Add(item);
            window.Show();
        }

        /// <summary>
        /// Closes every window of this type; false as soon as one refuses to close (it keeps
        /// unsaved data the user chose not to lose), the others after it staying open.
        /// </summary>
        public static bool TryCloseAll()
        {
            foreach (CompWindowClass cwc in m_CompWindows.ToArray())
            {
                cwc.Close();
                if (m_CompWindows.Contains(cwc))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The sender is cast to the type parameter, so this handler should be attached only to
        /// windows of that type.
        /// </summary>
        private static void frm_Activated(object sender, EventArgs e)
        {
            // If the event occurs, then the window has been activated.
            m_LastViewedWindow = (CompWindowClass)sender;
        }

        /// <summary>
        /// Forwards window errors to the main form's shared handling.
        /// </summary>
        private static void window_VDExceptionOccured(object sender, Zenledor.VDEFacade.VDClientException e)
        {
            MainForm.TreatVDException(e);
        }
    }

    /// <summary>
    /// A helper class that manages all kinds of opened comparison windows.
    /// </summary>
    /// <remarks>
    /// The actual window instances are NOT managed by this class.
    /// </remarks>
    internal static class CompWindows
    {
        /// <summary>
        /// Tries to close all of the opened comparison windows (of every type)
        /// returning 'false' if there are any opened, unsaved changes that would be lost.
        /// Otherwise the comparison windows are closed bringing total closure of
        /// the opened measurements and returning 'true'.
        /// </summary>
        /// <returns>True if all comparison windows closed themselves properly or false if not.</returns>
        public static bool TryCloseAll()
        {
            // Do not change the order of the calls!
            // First close all compare windows.
            if (!CompWindows<SignalCompareWindow>.TryCloseAll()) return false;
            // Each type is tried only when the one before closed completely; the first refusal
            // stops the rest, so later types stay open.
            if (!CompWindows<TrendCompareWindow>.TryCloseAll()) return false;
            if (!CompWindows<OrbitCompareWindow>.TryCloseAll()) return false;

            return true;
        }

        public static List<Form> GetAllForms()
        {
            List<Form> signals = CompWindows<SignalCompareWindow>.GetAllForms();
            List<Form> trends = CompWindows<TrendCompareWindow>.GetAllForms();
            List<Form> orbits = CompWindows<OrbitCompareWindow>.GetAllForms();

            // Sized up front for the three lists; the result is ordered signal, trend, then orbit
            // windows.
            List<Form> merged = new List<Form>(signals.Count + trends.Count + orbits.Count);
            merged.AddRange(signals);
            merged.AddRange(trends);
            merged.AddRange(orbits);

            return merged;            
        }
    }
}
