using System;
using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Lets a host use its own controls and images in place of the view's built-in UI.
    /// </summary>
    public interface ITrendsViewUISetup
    {
        /* This method binds a user action with a control on a form 
         * when the user of the view is not using the UI provided by
         * the view. For example, an application may provide its own
         * menus that contain items that are bound to actions on the view.
         * Pass null for 'control' to unbind all actions from their control
         * Currently, only Button controls are supported.
         */
        void BindToAction(TrendsViewUserAction actionID, Object button);

        /* This method unbinds a control from a user action. 
         * If the control was not bound to the action, this is a no-op
         */
        void UnbindFromAction(TrendsViewUserAction actionID);

        /* This method loads icons. 
         * Provides a mean for the caller to associate their own images
         * with an action for its menu item and button when the user of the view is not using the UI
         * provided by the view.
         * NOTE: the background color of the image has the color Color.White with the ARGB value (255; 255; 255; 255)
         * In addition color Color.White will be changed by the overall color of the panel
         * (for example, on left panel - ARGB = (255; 213; 213; 213)) and this matches with colors of the sample images.
         */
        void LoadImages(TrendsViewImage imageID, Image img);

        // This property hides or shows 'Prognosis' menu items
        void EnableMenuPrognosis(bool enabled);

        // This property hides or shows 'ExternalEvents' menu items
        void EnableMenuExternalEvents(bool enabled);

        // This property hides or shows 'DiscreteTrends' menu items
        void EnableMenuDiscreteTrends(bool enabled);

        // This property hides or shows 'Histogram' menu items
        void EnableMenuHistogram(bool enabled);

        // This property hides or shows 'ExportCsv' menu items
        void EnableMenuExportCsv(bool enabled);

        // This property hides or shows 'ExportExcel' menu items
        void EnableMenuExportExcel(bool enabled);

        // This property enables single trend view layout mode
        void SetSingleTrendLayout(bool single);
 
        // This property defines whether list's checkbox should be drawn (true) or is not (false)
        bool ShowCheckBoxes { set; get; }
 
        // This property switch on/off the option 'ShowUncheckedContinueTrends'
        void EnableHideUncheckedContinueTrends(bool enabled);

        // This property switch on/off the option 'ShowUncheckedDiscreteTrends'
        void EnableHideUncheckedDiscreteTrends(bool enabled);
    }
}
