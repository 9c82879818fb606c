/*
 * Sets up the app shell: a navigation root page and, on iOS and Android, UI resources matched to
 * the device culture. On start it shows a banner unless Global.RemoveBanner is set, applies the
 * iOS menu setup, and sends a device registration. Platform services come from DependencyService,
 * and the registration runs without OnStart waiting for it.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using SolleZa.Common;
using System.Globalization;
using Xamarin.Forms;
using SolleZa.Resourses;
using SolleZa.Interfaces;

namespace SolleZa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // Wrapping MainPage in a NavigationPage gives CurrentPage a navigation stack to read
            // from.
            MainPage = new NavigationPage(new MainPage());


            // Other platforms keep the default resource culture.
            if ((Device.OS == TargetPlatform.iOS) || (Device.OS == TargetPlatform.Android))
            {
                //Pull out culture info of the OS
                CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                //Set the .NET resources to the same culture
                AppResources.Culture = ci;
                //Set the DependencyService with the same culture
                DependencyService.Get<ILocalize>().SetLocale(ci);
            }
        }

        protected override void OnStart()
        {
            if (!SolleZa.Common.Global.RemoveBanner)
            {
                var i_ads = DependencyService.Get<IGoogleAds> ();
                i_ads.AddBanner ();
            }

            var am = DependencyService.Get<IActivityManager>();
            am.SetResideMenuForiOS();

            // Request is async void, so OnStart returns before registration finishes.
            Request();
        }

        protected override void OnSleep() { }

        protected override void OnResume() { }

        public static Page CurrentPage
        {
            get
            {
                var page = Current.MainPage;
                // With a navigation stack this returns the top page, otherwise MainPage itself.
                if (page != null && page.Navigation != null)
                    page = page.Navigation.NavigationStack.Last();
                return page;
            }
        }

        public async void Request()
        {
            // Android is reported as "aos", and any other platform as "unknown".
            var os = "unknown";
            if (Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.iOS)
            {
                os = "ios";
            }
            else if (Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.Android)
            {
                os = "aos";
            }

            var appInfo = DependencyService.Get<IAppInfo>();

            // The install date is sent in UTC, with one package entry for this app.
            await Common.RequestManager.Instance.RegisterDevice(new SolleZa.Models.Device
			{
				DeviceType = os, 
				Uid = appInfo.UID(), 
				InstalledDate = appInfo.InstalledDate().ToUniversalTime(), 
				PackageInfos = new Models.PackageInfo[] { new SolleZa.Models.PackageInfo() { AppVersion = appInfo.AppVersion(), PackageName = appInfo.PackageName() } }
			});
        }

    }
}
