/*
 * Drives a calculator keypad: three commands take operand, operator and special keys, edit an
 * expression held in an ActionContainer, then call ProcessCalculating. ProcessCalculating
 * evaluates that expression, publishes the expression text and formatted result through bindable
 * properties, and saves the expression as JSON so InitData can restore it on the next start.
 * Settings supplies the person-count mode and the zero-skip mode. ProcessEqual adds "=" to close
 * the expression, and the next edit clears it first. GetCurrentResultValue gives the raw number
 * with both modes applied.
 */
using SolleZa.Common;
using SolleZa.Interfaces;
using SolleZa.Models;
using System;
using System.Windows.Input;
using System.ComponentModel;

using Xamarin.Forms;

namespace SolleZa.ViewModels
{
    public class KeypadViewModel : INotifyPropertyChanged
    {
        private string calculatedProcess;
        private string calculatedResult;
        private string calculatedResultLetter;
        /// <summary>
        /// Starts at 0, so assigning 0 later raises no change and does not recalculate.
        /// </summary>
        private int selectedPersonIndex;

        public string CalculatedProcess
        {
            get { return calculatedProcess; }
            set
            {
                if (calculatedProcess != value)
                {
                    calculatedProcess = value;
                    OnPropertyChanged("CalculatedProcess");
                }
            }
        }

        public string CalculatedResult
        {
            get { return calculatedResult; }
            set
            {
                if (calculatedResult != value)
                {
                    calculatedResult = value;
                    OnPropertyChanged("CalculatedResult");
                }
            }
        }

        public string CalculatedResultLetter
        {
            get { return calculatedResultLetter; }
            set
            {
                if (calculatedResultLetter != value)
                {
                    calculatedResultLetter = value;
                    OnPropertyChanged("CalculatedResultLetter");
                }
            }
        }

        public int SelectedPersonIndex
        {
            get { return selectedPersonIndex; }
            set
            {
                if (selectedPersonIndex != value)
                {
                    selectedPersonIndex = value;
                    OnPropertyChanged("SelectedPersonIndex");

                    // Any real index change re-evaluates and re-saves the current expression.
                    ProcessCalculating();
                }
            }
        }

        public ICommand AddOperand { get; protected set; }
        public ICommand AddOperator { get; protected set; }
        public ICommand AddOperatorOthers { get; protected set; }

        /// <summary>
        /// Sole owner of the expression being typed; every command and helper below reads or edits
        /// it.
        /// </summary>
        private ActionContainer _actionContainer = new ActionContainer();

        public KeypadViewModel()
        {
            // Runs before the commands are assigned, which is fine because restoring and
            // recalculating do not use them.
            InitData();

            AddOperand = new Command<int>((key) =>
            {
                // If the previous expression was closed with "=", the new key starts a fresh
                // expression instead of extending the finished one.
                CheckCalculatingDone();

                PlayButtonSound();
                _actionContainer.AddOperand(key);

                ProcessCalculating();
            });

            AddOperator = new Command<string>((key) =>
            {
                CheckCalculatingDone();

                _actionContainer.AddOperator(key);

                ProcessCalculating();
            });

            AddOperatorOthers = new Command<string>((key) =>
            {
                switch (key)
                {
                    // Each editing key except "=", settings and share first clears a finished
                    // expression, so deleting after "=" works on an empty container.
                    case "delete":
                        CheckCalculatingDone();

                        DependencyService.Get<IAudioManager>().PlayDeleteButtonSound();
                        _actionContainer.DeleteLastNode();
                        ProcessCalculating();

                        break;
                    case "delete_all":
                        CheckCalculatingDone();

                        DependencyService.Get<IAudioManager>().PlayDeleteButtonSound();
                        Initialize();

                        break;
                    // No CheckCalculatingDone here; ProcessEqual checks for an empty container and
                    // appends "=" itself.
                    case "=":
                        DependencyService.Get<IAudioManager>().PlayEqualButtonSound();
                        ProcessEqual();

                        break;
                    case "positive_or_negative":
                        CheckCalculatingDone();

                        PlayButtonSound();
                        ProcessNegative();

                        break;
                    case "settings":
                        PlayButtonSound();

                        var rootPage = App.CurrentPage as MainPage;
                        if (rootPage == null) return;
                        rootPage.ShowSettingsView();

                        break;
                    case "share":
                        DependencyService.Get<IAudioManager>().PlayShareButtonSound();

                        var rootPage2 = App.CurrentPage as MainPage;
                        if (rootPage2 != null)
                            rootPage2.ShowActionSheet(CalculatedProcess, CalculatedResult);

                        break;
                }
            });
        }

        /// <summary>Load</summary>
        private void InitData()
        {
            // Settings must be loaded before UseNmode and PersonCount are read below.
            Settings.Instance.Load();

            string expression = DependencyService.Get<ISaveAndLoad>().LoadText(Global.Key_SaveCalculationProcess);
            if (!string.IsNullOrEmpty(expression))
            {
                _actionContainer.SetJson(expression);
            }

            if (Settings.Instance.UseNmode)
            {
                int personCount = Settings.Instance.PersonCount;
                // Selects the last index for the person count, for example PersonCount 3 gives
                // index 2, while 0 or 1 gives 0.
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

            // Needed because assigning the same index as the field already holds does not trigger
            // the setter's recalculation.
            ProcessCalculating();
        }

        /// <summary>Initialize</summary>
        private void Initialize()
        {
            _actionContainer.Clear();
            ProcessCalculating();
        }

        private void CheckCalculatingDone()
        {
            if (_actionContainer.IsDone())
            {
                _actionContainer.Clear();
            }
        }
        
        /// <summary>
        /// Returns false when evaluation threw; CalculatedResult and CalculatedResultLetter then
        /// keep their previous values while the expression text still updates.
        /// </summary>
        public bool ProcessCalculating()
        {
            bool result = true;
            var calculatedResult = _actionContainer.Calculate();
            // A blank expression is shown as "0" rather than an empty display.
            CalculatedProcess = string.IsNullOrWhiteSpace(calculatedResult.ExpressionString) ? "0" : calculatedResult.ExpressionString;

            if (!calculatedResult.ThrowedException)
            {
                string text, letter;
                DisplayHelper.GetCalculatedResult(calculatedResult.Value, out text, out letter);
                CalculatedResult = text;
                CalculatedResultLetter = letter;
            }
            else
            {
                result = false;
            }

            // Saved on success and failure alike, so the restored expression always matches what
            // was last typed.
            SaveCalculatingHistory();

            return result;
        }

        public void ProcessEqual()
        {
            // Pressing "=" on an empty expression adds nothing and sends no analytics event.
            if (_actionContainer.IsEmpty()) return;

            var gaHelper = DependencyService.Get<IGA>();

            _actionContainer.AddOperator("=");

            // Only a successful evaluation adds a history label and counts toward the banner; a
            // failure only sends a "Fail" analytics action.
            if (ProcessCalculating())
            {
                var rootPage = App.CurrentPage as MainPage;
                if (rootPage != null)
                    rootPage.AddLabel(CalculatedProcess, CalculatedResult, false);

                if (Settings.Instance.UseNmode && Settings.Instance.UseZeroSkip)
                {
                    gaHelper.SendAction("CalculatedDone", "UseMode", "Both");
                }
                else if (Settings.Instance.UseNmode)
                {
                    gaHelper.SendAction("CalculatedDone", "UseMode", "Nmode");
                }
                else if (Settings.Instance.UseZeroSkip)
                {
                    gaHelper.SendAction("CalculatedDone", "UseMode", "ZeroSkip");
                }
                else
                {
                    gaHelper.SendAction("CalculatedDone", "UseMode", "Nothing");
                }

                BannerManager.Instance.AddCount();
            }
            else
            {
                gaHelper.SendAction("CalculatedDone", "OnClickEqual", "Fail");
            }
        }

        /// <summary>
        /// Acts as a toggle: a trailing sign-change operator is removed, a trailing operand gets
        /// one appended, and any other trailing operator is left unchanged.
        /// </summary>
        private void ProcessNegative()
        {
            var currentLastNode = _actionContainer.LastNode();
            // An empty expression returns without recalculating or saving.
            if (currentLastNode == null) return;

            if (currentLastNode is Operator)
            {
                if ((currentLastNode as Operator).OperatorType == "positive_or_negative")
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
            var currentExpression = _actionContainer.ToJson();
            DependencyService.Get<ISaveAndLoad>().SaveText(Global.Key_SaveCalculationProcess, currentExpression);
        }

        private void PlayButtonSound()
        {
            DependencyService.Get<IAudioManager>().PlayButtonSound();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Fill Calculator Forcefully</summary>
        public void Paste(string expression, bool isCard = false)
        {
            // When pasting a card into a non-empty expression whose last node is not an arithmetic
            // operator, "+" is inserted so the pasted value is added to the existing value instead
            // of running into it.
            if (isCard && !_actionContainer.IsEmpty() && !_actionContainer.IsLastNodeTypeArithmeticOperator())
            {
                _actionContainer.AddOperator("+");
            }

            // The display and saved expression are refreshed only when the container accepts the
            // pasted text.
            if (_actionContainer.AddExpression(expression))
            {
                ProcessCalculating();
            }
        }

        /// <summary>
        /// Evaluates without touching the display or saving, and returns 0 when evaluation throws.
        /// </summary>
        public double GetCurrentResultValue()
        {
            var calculatedResult = _actionContainer.Calculate();
            if (!calculatedResult.ThrowedException)
            {
                double result = calculatedResult.Value;

                if (Settings.Instance.UseZeroSkip && Settings.Instance.ZeroSkipCount > 0)
                {
                    // Zero-skip scales up by a power of ten, for example a value of 12 with
                    // ZeroSkipCount 3 becomes 12000.
                    result *= Math.Pow(10, Settings.Instance.ZeroSkipCount);
                }

                if (Settings.Instance.UseNmode)
                {
                    // Person-count mode then divides that scaled value, so 12000 with PersonCount
                    // 4 gives 3000.
                    result /= Settings.Instance.PersonCount;
                }

                return result;
            }
            else
            {
                return 0;
            }
        }
    }
}
