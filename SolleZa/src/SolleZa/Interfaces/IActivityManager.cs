/*
 * Interface for opening screens by class name, settings, popups, and the iOS side menu.
 */
using SolleZa.Common;

namespace SolleZa.Interfaces
{
    public interface IActivityManager
    {
        void ShowActivity(string className);

        void ShowSettingsActivity();

        void ShowPopupActivity(string className);

        void SetResideMenuForiOS();
    }
}
