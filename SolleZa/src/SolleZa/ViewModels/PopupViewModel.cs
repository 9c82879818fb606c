/*
 * Holds four settings values, person-count mode with its count and zero-skip mode with its count,
 * as bindable properties for a popup. Each setter stores the value and raises PropertyChanged only
 * when it differs from the current value. Nothing here reads from or writes to Settings.
 */
using System.ComponentModel;

namespace SolleZa.ViewModels
{
    public class PopupViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Person-count mode flag, paired with personCount below.
        /// </summary>
        private bool useNmode;
        private int personCount;

        /// <summary>
        /// Zero-skip flag, paired with zeroSkipCount below.
        /// </summary>
        private bool useZeroSkip;
        private int zeroSkipCount;

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        public bool UseNmode
        {
            get { return useNmode; }
            set
            {
                if (useNmode != value)
                {
                    useNmode = value;
                    OnPropertyChanged("UseNmode");
                }
            }
        }

        public int PersonCount
        {
            get { return personCount; }
            set
            {
                if (personCount != value)
                {
                    personCount = value;
                    OnPropertyChanged("PersonCount");
                }
            }
        }

        public bool UseZeroSkip
        {
            get { return useZeroSkip; }
            set
            {
                if (useZeroSkip != value)
                {
                    useZeroSkip = value;
                    OnPropertyChanged("UseZeroSkip");
                }
            }
        }

        public int ZeroSkipCount
        {
            get { return zeroSkipCount; }
            set
            {
                if (zeroSkipCount != value)
                {
                    zeroSkipCount = value;
                    OnPropertyChanged("ZeroSkipCount");
                }
            }
        }

        /// <summary>
        /// The null-conditional call lets setters run safely before any view has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
