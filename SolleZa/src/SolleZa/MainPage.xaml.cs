/*
 * Runs a calculator page that pairs a keypad bound to a KeypadViewModel with a scrollable history
 * list whose rows are built in code. The constructor has InitView subscribe to the view model's
 * property changes, which scroll the process display and store the chosen person count in
 * Settings; a second later it rebuilds rows from the saved history string. AddLabel caps,
 * restripes and, unless loading, saves the whole list through GetAllHistory and
 * Global.SaveHistory. Tapping a row opens an action sheet to copy, mail, share or remove entries,
 * and removals save the list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using SolleZa.Common;
using SolleZa.Interfaces;
using SolleZa.Resourses;
using SolleZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolleZa
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Yields null when the grid's binding context is not a KeypadViewModel; OnAppearing calls
        /// through it without a null check.
        /// </summary>
        public KeypadViewModel KeypadViewModel => grid.BindingContext as KeypadViewModel;

        public MainPage()
        {
            InitializeComponent();
            InitView();
            DependencyService.Get<IGA>().SendScreen(Global.ScreenName_Main);
            NavigationPage.SetHasNavigationBar(this,false);
        }

        /// <summary>
        /// Adds the banner and shows the instructions popup while the stored flag is still false,
        /// then recalculates and scrolls the process label. Because this is async void, an
        /// exception after an await cannot be caught by whoever raised the appearance.
        /// </summary>
        protected override  async void OnAppearing()
        {
            ShowAd();
            if (!DependencyService.Get<IUserPreference>().GetBool(Global.Key_ShowedInstructionsView))
            {
                DependencyService.Get<IActivityManager>().ShowPopupActivity("InstructionsViewController");
            }

            // Returns control first, so the page finishes appearing before the view model
            // recalculates.
            await Task.Yield();

            KeypadViewModel.ProcessCalculating();



            // The scroll runs at least one second after ProcessCalculating returns, and the false
            // argument turns off its animation.
            await Task.Delay(1000);

            await processLabelContainerScrollView.ScrollToAsync(processLabelContainer, ScrollToPosition.End, false);
        }



        /// <summary>
        /// Being async void and called from the constructor, this runs synchronously only up to the
        /// delay below. The history rows and the picker focus handler are therefore attached about
        /// a second after construction. The handler subscribes through Content.BindingContext,
        /// while the KeypadViewModel property reads grid.BindingContext.
        /// </summary>
        async void InitView()
        {
          

            if (Global.RemoveBanner)
            {
                Padding = new Thickness(0);
            }


            Device.OnPlatform(() =>
            {
            });
            
            (Content.BindingContext as KeypadViewModel).PropertyChanged += (s, e) =>
            {
                // These property names are compared as plain strings and must match what the view
                // model raises.
                if (e.PropertyName == "CalculatedProcess")
                {
                    processLabelContainerScrollView.ScrollToAsync(processLabelContainer, ScrollToPosition.End, false);
                }
                else if (e.PropertyName == "SelectedPersonIndex")
                {
                    // Reads the picker's own index. Index 0 turns N mode off with count 0; any
                    // other index maps to index + 1, so index 1 gives 2 persons and index 3 gives
                    // 4.
                    var selectedIndex = personCountPicker.SelectedIndex;
                    if (selectedIndex == 0)
                    {
                        Settings.Instance.UseNmode = false;
                        Settings.Instance.PersonCount = 0;
                    }
                    else
                    {
                        Settings.Instance.UseNmode = true;
                        Settings.Instance.PersonCount = selectedIndex + 1;
                    }
                }
            };

            historyPlaceholderLabel.Text =
                AppResources.Calculation + " " + AppResources.History;
            
            var culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            // Non-Korean cultures get a smaller person unit label, 8 on iOS and 9 on Android.
            // Korean keeps the size set in XAML.
            if (Device.OS == TargetPlatform.iOS && culture.TwoLetterISOLanguageName.ToLower() != "ko")
            {
                personUnitLabel.FontSize = 8;
            }
            if (Device.OS == TargetPlatform.Android && culture.TwoLetterISOLanguageName.ToLower() != "ko")
            {
                personUnitLabel.FontSize = 9;
            }

            await Task.Delay(1000);

            // Rows are rebuilt on the main thread with ignoreSave set, so loading the stored
            // history does not write it straight back.
            Device.BeginInvokeOnMainThread(() =>
            {
                DisplayHelper.ParseHistory(Global.GetHistory(),
                    (expression, result) =>
                    {
                        AddLabel(expression, result, true);
                    });
            });


            // Attached only after the delay, so focusing the picker within the first second plays
            // no sound.
            personCountPicker.Focused += (s, e) =>
            {
                DependencyService.Get<IAudioManager>().PlayNBBangButtonSound();
            };
        }

        /// <summary>
        /// Each row is a stack of a zero-height divider, the expression label with " =" appended
        /// and the result label. That child order matters, because ShowActionSheet and
        /// GetAllHistory read the labels at indexes 1 and 2.
        /// </summary>
        public void AddLabel(string expression, string result, bool ignoreSave = false)
        {
            var paddingView = new BoxView
            {
                HeightRequest = 0,
                Margin = new Thickness(0,0,0,5),
                BackgroundColor = Color.FromHex("#d3d3d3")
            };

            // Trims the oldest rows from the front until at most 100 remain. This runs before the
            // new row is appended, so the container can hold 101 rows afterwards.
            while (historyContainer.Children.Count > 100)
            {
                historyContainer.Children.RemoveAt(0);
            }

            var expressionView = new Label
            {
                Text = expression + " =",
                TextColor = Color.FromHex("#d3d3d3"),
                FontSize = 18,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10,0,10,0)
            };

            var resultView = new Label
            {
                Text = result,
                TextColor = Color.FromHex("#d3d3d3"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 22,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10,0,10,0)
            };
               
            var stackLayout = new TKStackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex("#414141")
            };
                
            // Press feedback keeps the row's RGB but sets alpha to 0.7. OnUp and OnCancel restore
            // full opacity through the three-argument constructor, and only OnUp opens the action
            // sheet.
            stackLayout.OnDown += (object s, EventArgs e) => {
                var rowLayout = s as TKStackLayout;
                rowLayout.BackgroundColor = new Color(rowLayout.BackgroundColor.R, rowLayout.BackgroundColor.G, rowLayout.BackgroundColor.B, 0.7);
            };
            
            stackLayout.OnUp += (object s, EventArgs e) => {
                var rowLayout = s as TKStackLayout;
                rowLayout.BackgroundColor = new Color(rowLayout.BackgroundColor.R, rowLayout.BackgroundColor.G, rowLayout.BackgroundColor.B);
                
                ShowActionSheet(s as TKStackLayout);
            };

            stackLayout.OnCancel += (object s, EventArgs e) => {
                var rowLayout = s as TKStackLayout;
                rowLayout.BackgroundColor = new Color(rowLayout.BackgroundColor.R, rowLayout.BackgroundColor.G, rowLayout.BackgroundColor.B);
            };
            
            stackLayout.OnLongPress += (object sender, EventArgs args) => {
            };

            stackLayout.Children.Add(paddingView);
            stackLayout.Children.Add(expressionView);
            stackLayout.Children.Add(resultView);

            historyContainer.Children.Add(stackLayout);
            
            // The stripe colours depend on the total row count, so every row is recoloured after
            // each add.
            UpdateHistoryPlaceholerAndHistoryBackgroundColor();
            
            if (!ignoreSave)
            {
                // Saves the whole serialized list each time rather than appending only the new
                // row.
                Global.SaveHistory(GetAllHistory());
            }
        }
        
        public void RemoveLabel(View view)
        {
            if (view != null)
            {
                historyContainer.Children.Remove(view);
            }
        }

        public void ShowErrorView(bool show)
        {
            errorView.IsVisible = show;
        }
        
        /// <summary>
        /// Reads the labels by position in the row. For expression "2+3" and result "5",
        /// expressionString is "2+3 = 5" and the copy item is the Copy text, two spaces, then that
        /// string. The chosen action is matched by comparing this text.
        /// </summary>
        async void ShowActionSheet(TKStackLayout stackLayout)
        {
            Label expressionLabel = stackLayout.Children[1] as Label;
            Label resultLabel = stackLayout.Children[2] as Label;
            string expressionString = 
                $"{expressionLabel.Text} {resultLabel.Text}";

            string menuName = $"{AppResources.Copy}  {expressionString}";
            
            string action = "";

            action = await this.DisplayActionSheet(
                AppResources.PopupMenu_HistoryMenu_Title,
                AppResources.Cancel,
                null,
                menuName,
                AppResources.PopupMenu_HistoryMenu_ToEmail,
                AppResources.PopupMenu_HistoryMenu_Remove,
                AppResources.PopupMenu_HistoryMenu_RemoveAll,
                AppResources.PopupMenu_HistoryMenu_Share);

            if (action == menuName)
            {
                DependencyService.Get<IClipBoard>().SetText(expressionString);
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_ToEmail)
            {
                IDataSharer dataSharer = DependencyService.Get<IDataSharer>();
                var subject = AppResources.Calculation + " " + AppResources.History;
                var data = DisplayHelper.GetStringForShare(GetAllHistory());

                var sent = await dataSharer.SendMail(subject, data);
                if (sent && historyContainer.Children.Count > 0)
                {
                    // After a successful send, scrolls the outer panel so the newest row is in
                    // view.
                    await panelScrollView.ScrollToAsync(historyContainer.Children.Last(), ScrollToPosition.End, false);
                }
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_Remove)
            {
                // The label's parent is the row itself, so removing it drops the whole row; the
                // remaining rows are then saved.
                RemoveLabel(expressionLabel.Parent as View);
                Global.SaveHistory(GetAllHistory());
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_RemoveAll)
            {
                historyContainer.Children.Clear();
                // Clears both the visible rows and the stored history.
                Global.SaveHistory("");
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_Share)
            {

                IDataSharer dataSharer = DependencyService.Get<IDataSharer>();
                string shareString = DisplayHelper.GetStringForShare(expressionString);

                // Rewrites Y as the distance from the row's bottom edge to the bottom of
                // historyRootView. With a root height of 600 and a row at Y 100 with height 50, Y
                // becomes 450.
                var r = stackLayout.Bounds;
                r.Y = historyRootView.Bounds.Height - (r.Y + r.Height);
                dataSharer.ShowShareView(shareString, r);
            }



            // Runs after every outcome, Cancel included, so the placeholder and stripes match the
            // current rows.
            UpdateHistoryPlaceholerAndHistoryBackgroundColor();
        }

        /// <summary>
        /// Handles an expression and result that are not tied to a row. It offers no single Remove,
        /// builds the string with " = " itself, and anchors sharing on statePanelLayout.
        /// </summary>
        public async void ShowActionSheet(string expression, string result)
        {
                string expressionString = $"{expression} = {result}";

                string menuName = $"{AppResources.Copy}  {expressionString}";

                string action = "";

                action = await this.DisplayActionSheet(
                    AppResources.PopupMenu_HistoryMenu_Title,
                    AppResources.Cancel,
                    null,
                    menuName,
                    AppResources.PopupMenu_HistoryMenu_ToEmail,
                    AppResources.PopupMenu_HistoryMenu_RemoveAll, 
                    AppResources.PopupMenu_HistoryMenu_Share);

                if (action == menuName)
                {
                    DependencyService.Get<IClipBoard>().SetText(expressionString);
                }
                else if (action == AppResources.PopupMenu_HistoryMenu_ToEmail)
                {
                    IDataSharer dataSharer = DependencyService.Get<IDataSharer>();
                    var subject = AppResources.Calculation + " " + AppResources.History;
                    var data = DisplayHelper.GetStringForShare(GetAllHistory());

                    var sent = await dataSharer.SendMail(subject, data);
                    if (sent && historyContainer.Children.Count > 0)
                    {
                        await panelScrollView.ScrollToAsync(historyContainer.Children.Last(), ScrollToPosition.End, false);
                    }
                }
                else if (action == AppResources.PopupMenu_HistoryMenu_RemoveAll)
                {
                    historyContainer.Children.Clear();
                    Global.SaveHistory("");
                }
            else if (action == AppResources.PopupMenu_HistoryMenu_Share)
            {

                IDataSharer dataSharer = DependencyService.Get<IDataSharer>();
                string shareString = DisplayHelper.GetStringForShare(expressionString);

                var r = statePanelLayout.Bounds;
                r.Y = historyRootView.Bounds.Height - (r.Y + r.Height);
                dataSharer.ShowShareView(shareString, r);
            }

                UpdateHistoryPlaceholerAndHistoryBackgroundColor();
        }

        /// <summary>
        /// Joins each row's expression text, which already ends in " =", directly to its result,
        /// one row per line, for example "2+3 =5\n". Every child must be a stack with labels at
        /// indexes 1 and 2, or reading Text throws.
        /// </summary>
        string GetAllHistory()
        {
            var historyBuilder = new StringBuilder();
            foreach (var history in historyContainer.Children)
            {
                Label expressionLabel = (history as StackLayout)?.Children[1] as Label;
                Label resultLabel = (history as StackLayout)?.Children[2] as Label;
                historyBuilder.Append($"{expressionLabel.Text}{resultLabel.Text}\n");
            }

            return historyBuilder.ToString();
        }
        
        /// <summary>
        /// The placeholder shows only when there are no rows.
        /// </summary>
        void UpdateHistoryPlaceholerAndHistoryBackgroundColor()
        {
            historyPlaceholderLabel.IsVisible = historyContainer.Children.Count <= 0;

            // True when the count is odd. Odd counts start index 0 at #414141 and even counts
            // start it at #222222, so the last row is always #414141. For example, 3 rows give
            // 414141, 222222, 414141, and 4 rows give 222222, 414141, 222222, 414141.
            bool hasEvenHistory = historyContainer.Children.Count % 2 != 0;
            for (var i = 0; i < historyContainer.Children.Count; i++)
            {
                var color = Color.FromHex("#414141");
                if (hasEvenHistory)
                {
                    if (i % 2 == 0)
                    {
                        color = Color.FromHex("#414141");
                    }
                    else
                    {
                        color = Color.FromHex("#222222");
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        color = Color.FromHex("#222222");
                    }
                    else
                    {
                        color = Color.FromHex("#414141");
                    }
                }
                
                historyContainer.Children[i].BackgroundColor = color;
            }
        }
        
        /// <summary>
        /// Opens settings through the platform activity manager instead of pushing a Forms page.
        /// </summary>
        public void ShowSettingsView()
        {
            DependencyService.Get<IActivityManager>().ShowSettingsActivity();
        }

        public async void OnToglledUseZeroSkip(object sender, EventArgs args)
        {

        }
   
        void ShowAd()
        {
            // Same flag that makes InitView zero the page padding, so the banner space and the
            // banner go together.
            if (!Global.RemoveBanner)
            {
                DependencyService.Get<IGoogleAds>().AddBanner();
            }
        }

        public void OnTouchProGrid(object sender, EventArgs args)
        {
            // Focusing the picker also fires the Focused handler from InitView, which plays the
            // button sound once it is attached.
            personCountPicker.Focus();
        }
    }
}
