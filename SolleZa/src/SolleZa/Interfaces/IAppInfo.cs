/*
 * Interface reporting app version, screen size, name, install date, UID and package name.
 */
using System;

namespace SolleZa.Interfaces
{
    public interface IAppInfo
    {
        string AppVersion();

        int Width();

        int Height();

        string ApplicationName();

        DateTime InstalledDate();

        string UID();

        string PackageName();
    }
}
