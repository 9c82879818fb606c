/*
 * Drives a keypad calculator screen by wiring the activity's key views to handlers that feed an
 * expression container, then recalculating after each change. Each result is written straight into
 * the activity's text views as the expression, a formatted value and its letter text. Every
 * recalculation also saves the container as JSON, and construction reloads it along with the
 * settings, so an unfinished expression survives a restart. Most keys pressed after a finished
 * calculation first clear the container. Equals appends "=" and, on success, adds the line to the
 * activity's history and records an analytics action. A double tap on the top area opens a popup
 * that pastes clipboard text, either as an expression or, after parsing it as a card message, as
 * an amount added to the running total.
 */
using Android.Support.V4.Content.Res;
using Android.Text;
using Android.Views;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Droid = SolleZa.Droid;
using Managers = SolleZa.Droid.Managers;
using Views = SolleZa.Droid.Views;

namespace SolleZa.Droid.ViewModels
{
    // Inside the namespace, so Common means SolleZa.Common rather than SolleZa.Droid.Common.
    using Common = SolleZa.Common;

    public class KeyPadViewModel
    {
        /// <summary>
        /// Source of every view, resource and menu call here; the setters below look their views up
        /// through it on each change.
        /// </summary>
        private MainActivity activity;
        /// <summary>
        /// Assigned in InitQuickAction and shown by the double-tap handler registered there.
        /// </summary>
        private Libraries.QuickAction.QuickAction quickAction;

        private string calculatedProcess;
        public string CalculatedProcess
        {
            get
            {
                return this.calculatedProcess;
            }
            set
            {
                // Skipping equal values avoids rewriting the view, rescrolling and raising
                // PropertyChanged when the text is unchanged.
                if (this.calculatedProcess != value)
                {
                    this.calculatedProcess = value;
                    activity.FindViewById<Android.Widget.TextView>(Resource.Id.TextViewCalculatedProcess).Text = this.calculatedProcess;

                    var scrollView = activity.FindViewById<Android.Widget.HorizontalScrollView>(Resource.Id.HorizontalScrollView);
                    // The scroll is posted with a 100 ms delay rather than run at once, so it
                    // happens after the view has had time to measure the new, possibly longer text
                    // and keeps the end of the expression visible.
                    scrollView.PostDelayed(() => { scrollView.FullScroll(FocusSearchDirection.Right); }, 100);

                    OnPropertyChanged("CalculatedProcess");
                }
            }
        }

        private string calculatedResult;
        public string CalculatedResult
        {
            get
            {
                return this.calculatedResult;
            }
            set
            {
                if (this.calculatedResult != value)
                {
                    this.calculatedResult = value;
                    activity.FindViewById<Android.Widget.TextView>(Resource.Id.TextViewCalculatedResult).Text = this.calculatedResult;

                    OnPropertyChanged("CalculatedResult");
                }
            }
        }
        
        private string calculatedResultLetter;
        public string CalculatedResultLetter
        {
            get
            {
                return this.calculatedResultLetter;
            }
            set
            {
                if (this.calculatedResultLetter != value)
                {
                    this.calculatedResultLetter = value;
                    activity.FindViewById<Android.Widget.TextView>(Resource.Id.TextViewCalculatedResultLetter).Text = this.calculatedResultLetter;
                    OnPropertyChanged("CalculatedResultLetter");
                }
            }
        }

        /// <summary>
        /// Holds the expression as a sequence of operand and operator nodes; every key handler
        /// mutates it and then recalculates from it.
        /// </summary>
        private Common.ActionContainer _actionContainer = new Common.ActionContainer();
        
        /// <summary>
        /// Starts at -1 so the first assignment in InitData always differs and runs the setter,
        /// including its recalculation.
        /// </summary>
        private int selectedPersonIndex = -1;
        public int SelectedPersonIndex
        {
            get
            {
                return this.selectedPersonIndex;
            }
            set
            {
                if (this.selectedPersonIndex != value)
                {
                    this.selectedPersonIndex = value;

                    var persons = activity.Resources.GetStringArray(Resource.Array.persons);
                    var textBox = activity.FindViewById<Android.Widget.EditText>(Resource.Id.EditTextPerson);
                    // The index must be within the persons string array, or this indexing throws.
                    textBox.Text = persons[this.selectedPersonIndex];
                    
                    OnPropertyChanged("SelectedPersonIndex");

                    // Recalculates after a person change, which also saves the container again.
                    ProcessCalculating();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// InitView runs first so handlers are attached and the result view's size cache is off
        /// before InitData sets the first texts.
        /// </summary>
        public KeyPadViewModel(MainActivity activity)
        {
            this.activity = activity;
            InitView();
            InitData();
        }

        private void AddOperand(object sender, EventArgs e)
        {
            var view = sender as Views.ClickableTextView;
            // The key's label text is parsed as the digit, so a label that is not a whole number
            // throws a FormatException.
            AddOperand(int.Parse(view.Text));
        }

        private void AddOperand(int key)
        {
            // Clearing a finished calculation before adding means a digit typed after equals
            // begins a new expression instead of extending the old one.
            CheckCalculatingDone();

            Managers.AudioManager.Instance(activity).PlayButtonSound();

            _actionContainer.AddOperand(key);
            ProcessCalculating();
        }

        private void AddOperator(object sender, EventArgs e)
        {
            var view = sender as View;
            AddOperator((view.Tag).ToString());
        }

        private void AddOperator(string key)
        {
            CheckCalculatingDone();

            _actionContainer.AddOperator(key);
            ProcessCalculating();
        }

        private void AddOperatorOthers(object sender, EventArgs e)
        {
            var view = sender as View;
            AddOperatorOthers((view.Tag).ToString());
        } 

        /// <summary>
        /// The tag string of the clicked view chooses the case; a tag matching none of them does
        /// nothing. The method is async void only because of the person picker dialog.
        /// </summary>
        private async void AddOperatorOthers(string key)
        {
            var audio = Managers.AudioManager.Instance(activity);

            switch (key)
            {
                case "delete":
                    CheckCalculatingDone();
                    audio.PlayDeleteButtonSound();

                    _actionContainer.DeleteLastNode();
                    ProcessCalculating();
                    break;
                case "delete_all":
                    CheckCalculatingDone();
                    audio.PlayDeleteButtonSound();

                    Initialize();
                    break;
                // Equals does not call CheckCalculatingDone, so ProcessEqual sees the container as
                // it stands.
                case "=":
                    audio.PlayEqualButtonSound();
                    ProcessEqual();
                    break;
                case "positive_or_negative":
                    CheckCalculatingDone();
                    audio.PlayButtonSound();

                    ProcessNegative();
                    break;
                case "share":
                    audio.PlayShareButtonSound();
                    activity.ShowShareMenu();
                    break;
                case "nbbang":
                    audio.PlayNBBangButtonSound();
                    var strings = activity.Resources.GetStringArray(Resource.Array.persons);
                    // The picker opens on the current index; a negative return is treated as no
                    // choice, leaving the selection unchanged.
                    var index = await Droid.Helpers.UIHelper.ShowPickerDialog(activity, SelectedPersonIndex, strings);

                    if (index >= 0)
                    {
                        SelectedPersonIndex = index;
                    }
                    break;
            }
        }

        private void InitData()
        {
            // Settings are loaded before any mode flag or person count is read below.
            Common.Settings.Instance.Load();

            // The saved expression is restored before SelectedPersonIndex is set, because that
            // setter recalculates and saves; setting it first would overwrite the stored JSON with
            // the still-empty container.
            var json = Droid.Helpers.SaveAndLoadHelper.LoadText(Common.Global.Key_SaveCalculationProcess);
            if (!string.IsNullOrEmpty(json))
            {
                _actionContainer.SetJson(json);
            }
            
            if (Common.Settings.Instance.UseNmode)
            {
                var personCount = Common.Settings.Instance.PersonCount;

                // Picks the entry matching the stored count, for example PersonCount 4 selects
                // index 3, while a count of 0 or 1 falls back to index 0.
                if (personCount <= 1)
                {
                    SelectedPersonIndex = 0;
                }
                else
                {
                    SelectedPersonIndex = personCount - 1;
                }
            }
            else
            {
                SelectedPersonIndex = 0;
            }

            // Refreshes the display from the restored container.
            ProcessCalculating();
        }

        private void Initialize()
        {
            _actionContainer.Clear();
            ProcessCalculating();
        }

        private void CheckCalculatingDone()
        {
            // When the container reports a completed calculation it is emptied, so the next input
            // starts from nothing.
            if (_actionContainer.IsDone())
            {
                _actionContainer.Clear();
            }
        }

        /// <summary>
        /// Returns false when the container's calculation threw; in that case the result and letter
        /// views keep their previous text, while the expression view and the saved JSON are still
        /// updated.
        /// </summary>
        public bool ProcessCalculating()
        {
            var succeed = true;
            var result = _actionContainer.Calculate();
            
            // An empty or whitespace expression is shown as "0" rather than as a blank line.
            this.CalculatedProcess = string.IsNullOrWhiteSpace(result.ExpressionString) ? "0" : result.ExpressionString;

            if (result.ThrowedException == false)
            {
                string resultValue;
                string resultLetter;

                Common.DisplayHelper.GetCalculatedResult(result.Value, out resultValue, out resultLetter);
                
                this.CalculatedResult = resultValue;
                this.CalculatedResultLetter = resultLetter;
            }
            else
            {
                succeed = false;
            }

            // Saving on every recalculation, failed or not, keeps stored state equal to the
            // container, which InitData restores.
            SaveCalculatingHistory();
            return succeed;
        }

        /// <summary>
        /// Recomputes from the container instead of reading the displayed text, then applies both
        /// modes. Example: a value of 12.5 with ZeroSkipCount 3 becomes 12500, and with four
        /// persons in N mode 3125. Any calculation failure yields 0.
        /// </summary>
        public double GetCurrentResultValue()
        {
            var result = _actionContainer.Calculate();
            
            if (result.ThrowedException == false)
            {
                var value = result.Value;

                if (Common.Settings.Instance.UseZeroSkip && Common.Settings.Instance.ZeroSkipCount > 0)
                {
                    value *= Math.Pow(10, Common.Settings.Instance.ZeroSkipCount);
                }

                if (Common.Settings.Instance.UseNmode)
                {
                    // This is floating-point division, so a PersonCount of 0 gives infinity or NaN
                    // instead of throwing.
                    value /= Common.Settings.Instance.PersonCount;
                }

                return value;
            }
                
            return 0d;
        }

        public void ProcessEqual()
        {
            // An empty container makes equals a no-op, with no "=" node, history entry or
            // analytics.
            if (_actionContainer.IsEmpty())
            {
                return;
            }

            var ga = new Managers.GAManager(this.activity);
            _actionContainer.AddOperator("=");

            // On success the displayed strings, not the scaled value from GetCurrentResultValue,
            // go into the activity's history.
            if (ProcessCalculating())
            {
                activity.AddCalculationHistory(CalculatedProcess, CalculatedResult);
                activity.ScrollMyListViewToBottom();

                // Exactly one usage label is sent, chosen by which of the two modes are on, with
                // "Both" taking precedence.
                if (Common.Settings.Instance.UseNmode == true && Common.Settings.Instance.UseZeroSkip == true)
                {
                    ga.SendAction("CalculatedDone", "UseMode", "Both");
                }
                else if (Common.Settings.Instance.UseNmode == true)
                {
                    ga.SendAction("CalculatedDone", "UseMode", "Nmode");
                }
                else if (Common.Settings.Instance.UseZeroSkip == true)
                {
                    ga.SendAction("CalculatedDone", "UseMode", "ZeroSkip");
                }
                else
                {
                    ga.SendAction("CalculatedDone", "UseMode", "Nothing");
                }

                // Counted only for successful calculations.
                Common.BannerManager.Instance.AddCount();
            }
            else
            {
                ga.SendAction("CalculatedDone", "OnClickEqual", "Fail");
            }
        }

        /// <summary>
        /// Toggles the sign marker. If the last node is a sign operator it is removed, if it is an
        /// operand a sign operator is appended, and any other operator leaves the container
        /// unchanged. Example: "5", press once gives "5" plus the sign node, press again removes
        /// it.
        /// </summary>
        private void ProcessNegative()
        {
            var lastNode = _actionContainer.LastNode();
            if (lastNode == null)
            {
                return;
            }

            if (lastNode is SolleZa.Models.Operator)
            {
                var @operator = lastNode as SolleZa.Models.Operator;
                if (@operator.OperatorType == "positive_or_negative")
                {
                    _actionContainer.DeleteLastNode();
                }
            }
            else
            {
                _actionContainer.AddOperator("positive_or_negative");
            }

            ProcessCalculating();
        }

        private void SaveCalculatingHistory()
        {
            // Uses the same key that InitData reads, overwriting the previous save.
            Droid.Helpers.SaveAndLoadHelper.SaveText(Common.Global.Key_SaveCalculationProcess, _actionContainer.ToJson());
        }

        private void InitView()
        {
            // Handlers are chosen by kind: digits go to AddOperand, views routed to AddOperator
            // pass their tag straight to the container, and views routed to AddOperatorOthers are
            // dispatched through its switch by tag.
            activity.FindViewById<Views.ClickableImageButton>(Resource.Id.ImageButtonOperatorPositiveOrNegative).Click += AddOperatorOthers;
            activity.FindViewById<Android.Widget.LinearLayout>(Resource.Id.RelativeLayoutNbbang).Click += AddOperatorOthers;
            activity.FindViewById<Android.Widget.EditText>(Resource.Id.EditTextPerson).Click += AddOperatorOthers;

            activity.FindViewById<Views.ClickableImageButton>(Resource.Id.ImageButtonOperatorDelete).Click += AddOperatorOthers;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorDivision).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorMultifly).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorPlus).Click += AddOperator;

            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorMinus).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorBlank).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorEqual).Click += AddOperatorOthers;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorAllClear).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorShare).Click += AddOperatorOthers;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorDoubleZero).Click += AddOperator;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewOperatorDeleteAll).Click += AddOperatorOthers;

            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber0).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber1).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber2).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber3).Click += AddOperand;

            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber4).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber5).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber6).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber7).Click += AddOperand;

            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber8).Click += AddOperand;
            activity.FindViewById<Views.ClickableTextView>(Resource.Id.TextViewNumber9).Click += AddOperand;

            var fontPath = "fonts/NotoSans-Regular.ttf";
            var typeface = Android.Graphics.Typeface.CreateFromAsset(activity.Assets, fontPath);

            var textViewNumber = activity.FindViewById<Views.AutoResizeTextView>(Resource.Id.TextViewCalculatedResult);
            // Size caching is turned off for the result view, whose text changes with every
            // recalculation.
            textViewNumber.EnableSizeCache(false);

            InitQuickAction();

            // Tapping the bottom area opens the activity's menu.
            activity.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LinearLayoutBottom).Click += (s, e) => { activity.ShowMenu(); };
        }

        private void InitQuickAction()
        {
            var topLayout = activity.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LayoutTop);

            // The listener consumes all touches on the top layout and reports only double taps,
            // which open the popup at the tap's raw screen coordinates.
            var touchListener = new TouchListener(topLayout);
            touchListener.DoubleTap += (s, e) => { quickAction.Show(e.MotionEvent.RawX, e.MotionEvent.RawY); };
            topLayout.SetOnTouchListener(touchListener);

            var itemPaste = new Libraries.QuickAction.ActionItem()
            {
                Title = Resourses.AppResources.Paste,
                Icon = ResourcesCompat.GetDrawable(activity.Resources, Resource.Drawable.paste_number_icon, null)
            };

            var itemPasteCard = new Libraries.QuickAction.ActionItem()
            {
                Title = Resourses.AppResources.PasteCard,
                Icon = ResourcesCompat.GetDrawable(activity.Resources, Resource.Drawable.paste_card_number_icon, null)
            };

            quickAction = new Libraries.QuickAction.QuickAction(topLayout);
            // Insertion order sets the popup positions used in ItemClick: plain paste is position
            // 0 and card paste is 1.
            quickAction.AddActionItem(itemPaste);
            quickAction.AddActionItem(itemPasteCard);

            quickAction.ItemClick += async (s, e) =>
            {
                quickAction.Dismiss();
                var cm = activity.GetSystemService("clipboard") as Android.Content.ClipboardManager;

                if (e.Position == 0) // 붙여넣기
                {
                    Paste(cm.Text);
                }
                else // 카드 붙여넣기
                {
                    var sms = cm.Text;
                    string value;
                    var parser = new Common.SmsParser();
                    // Card paste needs non-empty clipboard text, a successful parse and a
                    // non-empty expression built from it; failing any of these leads to the
                    // confirm dialog instead.
                    if (string.IsNullOrEmpty(sms) == false && parser.Parse(sms) && string.IsNullOrEmpty(value = parser.CreateExpression()) == false)
                    {
                        Paste(value, true);
                    }
                    else
                    {
                        // The stored message holds literal backslash-n sequences, which are turned
                        // into real line breaks before display.
                        var confirmed = await Droid.Helpers.UIHelper.ShowConfirm(this.activity, Resourses.AppResources.Failure, Resourses.AppResources.PasteFailureMessage.Replace("\\n", Environment.NewLine));
                        if (confirmed)
                        {
                            // Every digit is replaced with "x" before the text is reported, so no
                            // numbers from the message are sent; a null clipboard text becomes an
                            // empty report.
                            var target = System.Text.RegularExpressions.Regex.Replace(sms ?? string.Empty, @"\d", "x");

                            var report = new SolleZa.Models.SmsBugReport()
                            {
                                DeviceId = Common.Global.Device.Id,
                                Sms = target
                            };

                            await Common.RequestManager.Instance.SendSmsBugReport(report);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Card amounts are added to the existing total. Example: with "12" entered, a card value
        /// of 3000 becomes "12+3000", while after "12+" no extra "+" is inserted.
        /// </summary>
        private void Paste(string expression, bool isCard = false)
        {
            if (isCard == true && !_actionContainer.IsEmpty() && !_actionContainer.IsLastNodeTypeArithmeticOperator())
            {
                _actionContainer.AddOperator("+");
            }

            // The display is refreshed only if the container accepted the pasted expression.
            if (_actionContainer.AddExpression(expression))
            {
                ProcessCalculating();
            }
        }

        /// <summary>
        /// Adapts a gesture detector to a view's touch listener so that double taps on that view
        /// can be raised as a plain .NET event.
        /// </summary>
        public class TouchListener : Android.Views.GestureDetector.SimpleOnGestureListener, View.IOnTouchListener, Android.Runtime.IJavaObject, IDisposable
        {
            public event EventHandler<TouchEventArgs> DoubleTap;
            private View owner;
            private Android.Views.GestureDetector gestureDetector;

            public TouchListener(View view)
            {
                owner = view;
                // The listener passes itself to the detector, which calls OnDoubleTap back on this
                // same object.
                gestureDetector = new Android.Views.GestureDetector(view.Context, this);
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                gestureDetector.OnTouchEvent(e);
                // Returning true for every event gives the detector the full touch sequence it
                // needs to detect a double tap; the view's own touch handling does not receive
                // these events.
                return true;
            }

            public override bool OnDoubleTap(MotionEvent e)
            {
                // The owning view, not the detector, is passed as the sender, and the raw motion
                // event is passed along so handlers can read the tap position.
                DoubleTap?.Invoke(owner, new TouchEventArgs { MotionEvent = e });
                return base.OnDoubleTap(e);
            }

            public class TouchEventArgs : EventArgs
            {
                public MotionEvent MotionEvent { get; set; }
            }
        }

        /// <summary>
        /// Called by each setter only after both the field and its text view have been updated.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
