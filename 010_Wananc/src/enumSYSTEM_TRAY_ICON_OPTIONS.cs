/*
 * Lists the actions that can be taken on a system tray icon.
 */
using System.Windows.Forms;

namespace Wananc
{
    public enum enumSYSTEM_TRAY_ICON_OPTIONS
    {
        CREATE_ICON = 0,
        UPDATE_ICON_TEXT = 1,
        REMOVE_ICON = 2,
        HIDE_ICON = 3,
        SHOW_ICON = 4
    }
}
