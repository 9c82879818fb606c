/*
 * Runs the app's portrait main screen, which holds the calculator fragment, a keypad view model,
 * an optional ad banner, a left context menu for the settings and SMS screens, and a right swipe
 * menu that lists currencies with converted values. OnCreate creates the view model before
 * InitViews, because building the currency menu ends with a refresh that reads the keypad's
 * current result. The currency menu loads currency.json into Settings and picks a base currency.
 * It rebuilds its rows when rates arrive, when the menu opens and when a row is tapped. Tooltip
 * hints keep appearing until bits in a stored preference flag record that the user has seen them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using Newtonsoft.Json;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using Com.Pellavex.Contextmenu;
using Com.Pellavex.Contextmenu.Interfaces;
using Android.Graphics;
using System.Reflection;
using SolleZa.Droid.Libraries.ResideMenu;
using SolleZa.Models;
using Android.Animation;
using Android.Util;
using Android.Net.Wifi;
using Android.Runtime;
using Java.Util;
using SolleZa.Common;
using SolleZa.Droid.Activities;
using SolleZa.Droid.Models;
using Android.Content;
using SolleZa.Droid.ViewModels;
using SolleZa.Droid.Activities.Models;
using SolleZa.Droid.Activities.Adapters;
using SolleZa.Droid.Fragments;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Common;
using IT.Sephiroth.Android.Library.Tooltip;
using Object = Java.Lang.Object;
using SolleZa.Resourses;
using SolleZa.Droid.Managers;


namespace SolleZa.Droid
{
    [Activity(Label = "@string/ApplicationName", Icon = "@drawable/icon", Theme = "@style/MainTheme",
		MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        ResideMenu resideMenu;
        ListView menuListView;
        CurrencyMenuAdapter menuListAdapter;
        /// <summary>
        /// Base currency for the menu. Every other currency is listed with the keypad result
        /// converted from this one. It starts from Settings and changes when a row is tapped.
        /// </summary>
        CurrencyInfo standardCurrencyInfo = null;
        /// <summary>
        /// Kept so the menu's open and close handlers can hide the tooltips. Each stays null until
        /// it is first shown.
        /// </summary>
        Tooltip.ITooltipView swipeTooltipView;
        Tooltip.ITooltipView menuInfoTooltipView;

        // Activity Views
        View rootView;
        MainFragment mainFragment;

        // Logics
        KeyPadViewModel keypadViewModel;

        /// <summary>
        /// Left context menu with close, settings and SMS entries. InitMenuFragment builds it once
        /// and ShowMenu displays it.
        /// </summary>
        ContextMenuDialogFragment mMenuDialogFragment;

        /// <summary>
        /// Builds the right currency menu: it wires the open and close handlers, loads the currency
        /// data, lays out the list and header, shows the first-run swipe hint and starts a rate
        /// update. keypadViewModel must already exist, because the rate update ends in
        /// RefreshMenuData.
        /// </summary>
        void InitRightMenu()
        {
            resideMenu = new ResideMenu(this);
            resideMenu.AttachToActivity(this);
            resideMenu.SetSwipeDirectionDisable(ResideMenu.Direction.Left);
            resideMenu.Use3D = false;

            resideMenu.Opened += (s, e) =>
            {
                // Bit 1 of the stored flag means the menu was opened while the swipe hint existed.
                // Bit 2 means the info hint was closed by a touch on it. For example, with the
                // flag at 0, opening the menu stores 1 and, since 1 & 2 is 0, shows the info hint;
                // closing that hint by touch later stores 3.
                var menuOpenedFlag = 0;

                if (swipeTooltipView != null)
                {
                    menuOpenedFlag = UserPreferenceHelper.GetInt(Global.Key_CurrencyMenuOpened);
                    if ((menuOpenedFlag & 1) == 0)
                        UserPreferenceHelper.SetInt(Global.Key_CurrencyMenuOpened, menuOpenedFlag | 1);

                    swipeTooltipView.Hide();
                }
                // Rebuilds the rows on every open so the values match the current keypad result.
                RefreshMenuData();

                // The flag is read again because the block above may have just changed it.
                menuOpenedFlag = UserPreferenceHelper.GetInt(Global.Key_CurrencyMenuOpened);
                if ((menuOpenedFlag & 2) == 0)
                    ShowTooltipMenuInfo();

                new GAManager(this).SendScreen(Global.ScreenName_CurrencyMenu);
            };
            resideMenu.Closed += (s, e) =>
            {
                if (menuInfoTooltipView != null)
                    menuInfoTooltipView.Hide();
            };

            // load currency infos
            using (var stream = Assets.Open("currency.json"))
            {
                // The asset is read line by line and joined without separators. For JSON this is
                // enough, since line breaks there only serve as whitespace.
                var builder = new StringBuilder();
                foreach (var line in FileHelper.ReadLines(stream, Encoding.UTF8))
                    builder.Append(line);

                var currencyInfos = JsonConvert.DeserializeObject<List<CurrencyInfo>>(builder.ToString());
                Settings.Instance.CurrencyInfos = currencyInfos;

                // A currency already saved in Settings wins. Otherwise the entry whose RegionName
                // matches the device locale's country is used, or USD if none matches. The code
                // further down reads standardCurrencyInfo.ISOCurrencySymbol, so it relies on one
                // of these lookups finding an entry.
                if (Settings.Instance.CurrencyInfo == null)
                {
                    var currencyInfo = currencyInfos.Find(ci => ci.RegionName == Locale.Default.Country);
                    if (currencyInfo == null)
                        currencyInfo = currencyInfos.Find(ci => ci.ISOCurrencySymbol == "USD");

                    Settings.Instance.CurrencyInfo = currencyInfo;
                }
            }
            standardCurrencyInfo = Settings.Instance.CurrencyInfo;

            // create menu items;

            var scrollViewMenu = resideMenu.ScrollViewRightMenu.FindViewById<LinearLayout>(Resource.Id.scrollViewMenu);
            var mainMenu = new LinearLayout(this);
            // The menu column is 150 dp wide converted to pixels, for example 300 px at density 2.
            // ShowTooltipMenuInfo uses the same 150 dp to anchor its hint where this column
            // starts.
            var mainMenuLayoutParams = new RelativeLayout.LayoutParams((int)(150 * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.WrapContent);
            mainMenuLayoutParams.AddRule(LayoutRules.AlignParentRight);
            mainMenuLayoutParams.AddRule(LayoutRules.CenterVertical);
            mainMenuLayoutParams.LeftMargin = (int)(30 * Resources.DisplayMetrics.Density);
            mainMenu.LayoutParameters = mainMenuLayoutParams;
            mainMenu.SetPadding(0, (int)(30 * Resources.DisplayMetrics.Density), 0, 0);

            // get currency menu layout
            var layoutListMenu = LayoutInflater.From(this).Inflate(Resource.Layout.layout_currency_menu_list, null) as LinearLayout;
            // The list is found by the platform list id, so the inflated layout must declare a
            // ListView with that id.
            menuListView = layoutListMenu.FindViewById<ListView>(Android.Resource.Id.List);
            mainMenu.AddView(layoutListMenu);

            // add screen menu items;
            resideMenu.ScrollViewRightMenu.AddView(mainMenu);

            // set signal data for currency menu list
            var currenyMenuList = new List<CurrencyMenu>();
            // The adapter starts empty. RefreshMenuData later replaces its rows through SetData.
            menuListAdapter = new CurrencyMenuAdapter(this, currenyMenuList);
            menuListView.Adapter = menuListAdapter;
            menuListView.ItemClick += (s, e) =>
            {
                // Tapping a row raises that currency's priority in CurrencyManager and makes it
                // the new base. The list then rebuilds, and the former base now appears as a row.
                CurrencyMenu mi = menuListAdapter[e.Position];
                CurrencyManager.Instance.IncreasePriority(mi.Name);
                var ci = Settings.Instance.CurrencyInfos.Find(x => x.ISOCurrencySymbol == mi.Name);
                standardCurrencyInfo = ci;
                RefreshMenuData();
            };

            // add currency menu header view

            var headerView = LayoutInflater.From(this).Inflate(Resource.Layout.layout_currency_menu_header, null);
            var headerViewParent = layoutListMenu.FindViewById<FrameLayout>(Resource.Id.headerView);
            // The holder's views must be set here, before any RefreshMenuData call, because
            // RefreshHeaderView writes into them.
            headerViewHolder.FlagImageView = headerView.FindViewById<ImageView>(Resource.Id.ivFlag);
            headerViewHolder.NameTextView = headerView.FindViewById<TextView>(Resource.Id.tvName);

            int resId = (int)typeof(Resource.Drawable).GetField("flag_" + standardCurrencyInfo.ISOCurrencySymbol).GetValue(null);
            headerViewParent.AddView(headerView);

            // The swipe hint is shown only while bit 1 of the flag is unset.
            if ((UserPreferenceHelper.GetInt(Global.Key_CurrencyMenuOpened) & 1) == 0)
                ShowTooltipSwipe();

            // update currency rate info 
            GetCurrencyRates();
        }

        /// <summary>
        /// Fetches rates only when CurrencyManager reports that a request is needed and stores the
        /// result. It refreshes the menu either way. As an async void method it returns to
        /// InitRightMenu at the first await, and the refresh runs once the request completes.
        /// </summary>
        async void GetCurrencyRates()
        {
            if (CurrencyManager.Instance.NeedRequest())
            {
                List<CurrencyRate> rates = await RequestManager.Instance.GetCurrencyRates();
                CurrencyManager.Instance.SetCurrencyRates(rates);
            }

            RefreshMenuData();
        }

        HeaderViewHolder headerViewHolder = new HeaderViewHolder();
        void RefreshHeaderView()
        {
            // refresh menu header view data
            int headerResId = (int)typeof(Resource.Drawable).GetField("flag_" + standardCurrencyInfo.ISOCurrencySymbol).GetValue(null);
            headerViewHolder.FlagImageView.SetImageResource(headerResId);
            headerViewHolder.NameTextView.Text = standardCurrencyInfo.ISOCurrencySymbol;
        }

        /// <summary>
        /// Rebuilds every row from Settings.CurrencyInfos. CurrencyManager converts the keypad's
        /// current result from the base currency, and the base currency itself is skipped.
        /// </summary>
        internal void RefreshMenuData()
        {
            // refresh menu data;
            RefreshHeaderView();

            // get all currency values;
            double result = keypadViewModel.GetCurrentResultValue();
            Dictionary<string, CurrencyManager.CurrencyValue> currencies = CurrencyManager.Instance.GetCurrencyValues(standardCurrencyInfo, result);

            // add data to menu list
            var currenyMenuList = new List<CurrencyMenu>();
            foreach (var currencyInfo in Settings.Instance.CurrencyInfos)
            {
                if (currencyInfo.ISOCurrencySymbol == standardCurrencyInfo.ISOCurrencySymbol)
                    continue;

                // Currencies missing from the converted set still get a row, filled with the
                // values of CurrencyValue.Empty.
                var currencyvalue = CurrencyManager.CurrencyValue.Empty;
                if (currencies.ContainsKey(currencyInfo.ISOCurrencySymbol))
                    currencyvalue = currencies[currencyInfo.ISOCurrencySymbol];

                int resId = (int)typeof(Resource.Drawable).GetField("flag_" + currencyInfo.ISOCurrencySymbol).GetValue(null);
                // The converted amount is rounded to two decimals for display, for example 3.14159
                // becomes 3.14.
                currenyMenuList.Add(new CurrencyMenu { Name = currencyInfo.ISOCurrencySymbol, Symbol = currencyInfo.CurrencySymbol, ImageResId = resId, Rate = currencyvalue.Rate, CurrentValue = Math.Round(currencyvalue.TranslatedMoney, 2) });
            }

            menuListAdapter.SetData(currenyMenuList);
        }

        void ShowTooltipSwipe()
        {
            // The swipe hint points left from the screen's right edge at 70% of the screen height,
            // e.g. y = 1400 on a screen 2000 pixels high. It shows with an overlay.
            swipeTooltipView = Tooltip.Make(this, new Tooltip.Builder(101)
            .Anchor(new Point(UIHelper.ScreenWidth, (int)(UIHelper.ScreenHeight * 0.7)), Tooltip.Gravity.Left)
            .ClosePolicy(new Tooltip.ClosePolicy()
                .InsidePolicy(true, false)
                .OutsidePolicy(true, false), 300 * 1000000)
            .ActivateDelay(800)
            .ShowDelay(300)
            .Text(AppResources.Tooltip_CurrencyMenuSwipe)
            .MaxWidth(400)
            .WithArrow(true)
            .WithOverlay(true)
            .WithStyleId(Resource.Style.ToolTipLayoutCustomStyle)
            .FloatingAnimation(Tooltip.AnimationBuilder.Default)
            .Build());
            swipeTooltipView.Show();
        }

        void ShowTooltipMenuInfo()
        {
            // The anchor sits 150 dp in from the right edge, where the menu column begins. Its
            // height is 70% of half the menu's bottom coordinate; for example, GetY 0 and Height
            // 2000 give y = 700.
            var x = UIHelper.ScreenWidth - (150 * Resources.DisplayMetrics.Density);
            var y = (resideMenu.GetY() + resideMenu.Height) / 2.0 * 0.7;
            menuInfoTooltipView = Tooltip.Make(this, new Tooltip.Builder(101)
            .Anchor(new Point((int)x, (int)y), Tooltip.Gravity.Right)
            .ClosePolicy(new Tooltip.ClosePolicy()
                .InsidePolicy(true, false)
                .OutsidePolicy(true, false), 300 * 1000000)
            .ActivateDelay(800)
            .ShowDelay(300)
            .Text(AppResources.Tooltip_CurrencyMenuInfo)
            .MaxWidth(400)
            .WithArrow(true)
            .WithOverlay(false)
            .WithStyleId(Resource.Style.ToolTipLayoutCustomStyle)
            .FloatingAnimation(Tooltip.AnimationBuilder.Default)
            .WithCallback(new TooltipCallback(this))
            .Build());

            menuInfoTooltipView.SetTextColor((int)Color.ParseColor("#FFFFFF"));
            menuInfoTooltipView.Show();

        }

        /// <summary>
        /// Callback for the info hint that sets bit 2 of the stored flag, which stops the menu's
        /// Opened handler from showing the hint again.
        /// </summary>
        class TooltipCallback : Object, Tooltip.ICallback
        {
            MainActivity activity;
            public TooltipCallback(MainActivity fragment)
            {
                activity = activity;
            }

            public void OnTooltipClose(Tooltip.ITooltipView tooltip, bool fromUser, bool containsTouch)
            {
                // Only a close caused by a touch inside the tooltip counts. Any other close leaves
                // the flag unchanged, so the hint shows again on the next menu open.
                if (containsTouch)
                {
                    var menuOpenedFlag = UserPreferenceHelper.GetInt(Global.Key_CurrencyMenuOpened);
                    UserPreferenceHelper.SetInt(Global.Key_CurrencyMenuOpened, menuOpenedFlag | 2);
                }
            }

            public void OnTooltipFailed(Tooltip.ITooltipView p0)
            {
            }

            public void OnTooltipHidden(Tooltip.ITooltipView p0)
            {
            }

            public void OnTooltipShown(Tooltip.ITooltipView p0)
            {
            }
        }

        /// <summary>
        /// Holds the header's flag image and code text. InitRightMenu fills it and
        /// RefreshHeaderView updates it.
        /// </summary>
        class HeaderViewHolder
        {
            public ImageView FlagImageView;
            public TextView NameTextView;
        }

        /// <summary>
        /// keypadViewModel is created before InitViews because InitRightMenu ends by reading the
        /// keypad result. InitViews also looks up views in the layout set just above.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            new GAManager(this).SendScreen(Global.ScreenName_Main);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.activity_main);

            TKInstallation.Instance(this).CheckInstalledDateTime();

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // ViewMode and Convertor
            keypadViewModel = new KeyPadViewModel(this);

            // Initialize Views;
            InitViews();

            // if this is first running, then start instruction activity
            if (UserPreferenceHelper.GetBool(Global.Key_ShowedInstructionsView) == false)
            {
                // Starts the instructions screen with request code 1 while the stored
                // Key_ShowedInstructionsView flag is false.
                var intent = new Intent(Android.App.Application.Context, typeof(InstructionsActivity));
                StartActivityForResult(intent, 1);
            }
        }

        /// <summary>
        /// Undoes OnResume: pauses ads, clears this activity as the current one and detaches the
        /// view-model handler, so the handler is not attached twice when OnResume runs again.
        /// </summary>
        protected override void OnPause()
        {
            GoogleAdsHelper.Pause();
            ClearReferences();

            RemoveEventHandlers();

            base.OnPause();
        }
        protected override void OnResume()
        {
            base.OnResume();

            MainApplication.CurrentActivity = this;
            GoogleAdsHelper.Resume();

            AddEventHandlers();

            // procedd current expression
            keypadViewModel.ProcessCalculating();
        }

        protected override void OnDestroy()
        {
            GoogleAdsHelper.Destroy();
            ClearReferences();
            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }
        /// <summary>
        /// Copies the keypad's person selection into Settings. Index 0 turns N mode off with a
        /// count of 0. Any other index turns it on with index + 1 people, e.g. index 2 gives 3.
        /// </summary>
        void OnPropertyChangedKeypadViewModel(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedPersonIndex")
            {
                var selectedPersonIndex = keypadViewModel.SelectedPersonIndex;

                if (selectedPersonIndex == 0)
                {
                    Settings.Instance.UseNmode = false;
                    Settings.Instance.PersonCount = 0;
                    return;
                }

                Settings.Instance.UseNmode = true;
                Settings.Instance.PersonCount = selectedPersonIndex + 1;
            }
        }

        void AddEventHandlers()
        {
            keypadViewModel.PropertyChanged += OnPropertyChangedKeypadViewModel;
        }
        void RemoveEventHandlers()
        {
            keypadViewModel.PropertyChanged -= OnPropertyChangedKeypadViewModel;
        }

        /// <summary>
        /// Builds the left context menu once. Item positions follow the order of GetMenuObjects.
        /// </summary>
        void InitMenuFragment()
        {
            var menuParams = new MenuParams();

            menuParams.ActionBarSize = (int)(60 * Resources.DisplayMetrics.Density);
            menuParams.MenuObjects = GetMenuObjects();
            menuParams.ClosableOutside = true;
            menuParams.AnimationDuration = 100;
            menuParams.LeftMenu = true;

            mMenuDialogFragment = ContextMenuDialogFragment.NewInstance(menuParams);

            mMenuDialogFragment.ItemClick += (s, e) =>
            {
                // Positions match GetMenuObjects: 0 is close and needs no action here, 1 opens
                // settings and 2 opens SMS management. Reordering that list requires updating
                // these cases.
                switch (e.P1)
                {
                    case 1:
                        StartActivity(typeof(SettingsActivity));
                        break;
                    case 2:
                        StartActivity(typeof(SmsActivity));
                        break;
                }
            };
        }

        List<MenuObject> GetMenuObjects()
        {
            List<MenuObject> objs = new List<MenuObject>();

            MenuObject close = new MenuObject();
            close.Resource = Resource.Drawable.icon_close;
            close.BgColor = (int)Color.ParseColor("#FF5E00");

            MenuObject settings = new MenuObject(AppResources.Settings);
            settings.Resource = Resource.Drawable.icon_setting;
            settings.BgColor = (int)Color.ParseColor("#FF5E00");

            MenuObject manageSms = new MenuObject(AppResources.ManageSms);
            manageSms.Resource = Resource.Drawable.icon_sms;
            manageSms.BgColor = (int)Color.ParseColor("#FF5E00");

            objs.Add(close);
            objs.Add(settings);
            objs.Add(manageSms);

            return objs;
        }

        /// <summary>
        /// Builds both menus, then either sets up ads or hides the ad area depending on
        /// Global.RemoveBanner. Finally it takes the main fragment declared in the layout.
        /// </summary>
        void InitViews()
        {
            InitMenuFragment();
            InitRightMenu();

            // get root view 
            rootView = FindViewById(Android.Resource.Id.Content) as ViewGroup;

            // init adsview
            if(Global.RemoveBanner == false)
            {
                GoogleAdsHelper.Init(this);
                GoogleAdsHelper.AddBanner(this);
            }
            else
            {
                UIHelper.SetVisible(FindViewById<LinearLayout>(Resource.Id.llAdsView), false);
            }

            // create and set main fragment;
            mainFragment = SupportFragmentManager.FindFragmentById(Resource.Id.frgMain) as MainFragment;
        }

        /// <summary>
        /// Passes the keypad's expression and result to the main fragment's share menu.
        /// mainFragment must already have been found by InitViews.
        /// </summary>
        internal void ShowShareMenu()
        {
            mainFragment.ShowShareMenu(keypadViewModel.CalculatedProcess, keypadViewModel.CalculatedResult);
        }

        /// <summary>
        /// Clears the static current activity only if it still points at this one, so another
        /// activity that has become current keeps its place.
        /// </summary>
        void ClearReferences()
        {
            Activity currActivity = MainApplication.CurrentActivity;
            if (currActivity != null && currActivity == this)
                MainApplication.CurrentActivity = null;
        }

        /// <summary>
        /// Adds the row to the list, then saves the fragment's whole history, not just the new
        /// entry.
        /// </summary>
        internal void AddCalculationHistory(string expression, string result)
        {
            mainFragment.ListAdapter.Add(new CalculationHistory { Expression = expression, Result = result });
            Global.SaveHistory(mainFragment.GetAllHistory());
        }

        /// <summary>
        /// Posting defers the selection until the list view runs its queued work, so a row just
        /// added is counted. Selecting the last index scrolls that row into view.
        /// </summary>
        internal void ScrollMyListViewToBottom()
        {
            mainFragment.historyListView.Post(new Action(() => {
                // Select the last row so it will scroll into view...
                mainFragment.historyListView.SetSelection(mainFragment.ListAdapter.Count - 1);
            }));
        }

        /// <summary>
        /// Returns early while the dialog fragment is already added, so the same fragment is not
        /// shown a second time.
        /// </summary>
        internal void ShowMenu()
        {
            if (mMenuDialogFragment.IsAdded)
            {
                return;
            }

            mMenuDialogFragment.Show(SupportFragmentManager, "ContextMenuDialogFragment");
        }
    }
}
