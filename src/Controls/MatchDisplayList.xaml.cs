/*
 * A WPF user control that shows one match row: players, clubs, scores, table and match number,
 * plus an elapsed-time label. DisplayColor sets the tint and decides whether live timing is
 * allowed, because only Green turns it on. The StartDate setter reads that flag and may start a
 * one-second timer whose ticks call UpdateTime. So for a running clock, DisplayColor must be Green
 * before StartDate is set. UpdateTime picks the label text from StatusCode and the two dates. It
 * runs both from property setters on the UI thread and from timer ticks on a pool thread. Loaded
 * and Unloaded pause and resume the clock.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PoolTournament2.Controls
{
    /// <summary>
    /// Логика взаимодействия для MatchDisplayList.xaml
    /// </summary>
    public partial class MatchDisplayList : UserControl
    {
        /// <summary>
        /// Created only by the StartDate setter, and only when _calctime is true. A later StartDate
        /// with a value disposes it, and so does any EndDate with a value.
        /// </summary>
        private Timer _timer = null;

        private DateTime? _startdate = null;
        private DateTime? _enddate = null;

        /// <summary>
        /// True only after DisplayColor was last set to Green. It is read when StartDate creates a
        /// timer.
        /// </summary>
        private bool _calctime = false;

        /// <summary>
        /// Set when unloading stops a running timer, so that loading again can restart it.
        /// </summary>
        private bool _resumeTimer = false;

        public MatchDisplayList()
        {
            InitializeComponent();

            lblPlayerOne.Content = "";
            lblPlayerOneClub.Content = "";

            lblPlayerTwo.Content = "";
            lblPlayerTwoClub.Content = "";

            lblPlayerOneResult.Content = "";
            lblPlayerTwoResult.Content = "";

            lblMatchNumber.Content = "";
            lblTable.Content = "";

            // Stopping the timer while the control is out of the visual tree avoids ticks for an
            // unseen label. The flag records that a resume is needed.
            Unloaded += (s, e) =>
            {
                if (_timer != null && _timer.Enabled)
                {
                    _timer.Stop();
                    _resumeTimer = true;
                }
            };

            // The clock is resumed by assigning StartDate again, which builds a fresh timer. This
            // happens only if no end date has been set, and a timer appears only if _calctime is
            // still true.
            Loaded += (s, e) =>
            {
                if (_resumeTimer)
                {
                    _resumeTimer = false;
                    if (!_enddate.HasValue)
                        StartDate = _startdate;
                }
            };
        }

        public string PlayerOne
        {
            set { lblPlayerOne.Content = value; }
        }

        public string PlayerTwo
        {
            set { lblPlayerTwo.Content = value; }
        }

        public string PlayerOneClub
        {
            set { lblPlayerOneClub.Content = value; }
        }

        public string PlayerTwoClub
        {
            set { lblPlayerTwoClub.Content = value; }
        }

        public int? PlayerOneResult
        {
            set { lblPlayerOneResult.Content = value.HasValue ? value.ToString() : ""; }
        }

        public int? PlayerTwoResult
        {
            set { lblPlayerTwoResult.Content = value.HasValue ? value.ToString() : "" ; }
        }

        public int? TableNumber
        {
            set { lblTable.Content = value.HasValue ? value.ToString() : ""; }
        }

        public int? MatchNumber
        {
            get 
            {
                try
                {
                    // An empty label makes Convert throw, so the result becomes null. A non-string
                    // Content gives null through "as", and Convert turns that into 0.
                    return Convert.ToInt32(lblMatchNumber.Content as string);
                }
                catch
                {
                    return null;
                }
            }
            set { lblMatchNumber.Content = value.HasValue ? value.ToString() : ""; }
        }

        /// <summary>
        /// Setting this does not refresh the label. The new code takes effect on the next
        /// UpdateTime call, from a tick or another setter.
        /// </summary>
        public string StatusCode { get; set; }

        public DateTime? StartDate
        {
            get { return _startdate; }
            set 
            { 
                _startdate = value;
                // A null start date keeps any existing timer. Its ticks then clear the label,
                // because no branch below matches without a start date.
                if (value.HasValue)
                {
                    // Disposing the old timer first stops two timers from ticking and racing to
                    // update the same label.
                    if (_timer != null)
                        _timer.Dispose();

                    if (_calctime)
                    {
                        // One-second ticks match the seconds resolution of the H:MM:SS text.
                        _timer = new Timer(1000);
                        _timer.Elapsed += UpdateTime;
                        _timer.Start();
                    }
                }
                // Refreshes at once so the label is right before the first tick, or when no timer
                // is started at all.
                UpdateTime(null, null);
            }
        }

        public DateTime? EndDate
        {
            get { return _enddate; }
            set 
            { 
                _enddate = value;
                // An end date stops the live clock. The refresh below then shows the fixed
                // duration if the status is "D".
                if (value.HasValue)
                {
                    if (_timer != null)
                        _timer.Dispose();
                }
                UpdateTime(null, null);
            }
        }

        public Brush DisplayColor
        {
            set
            {
                // Same reference test as in the Dko display: only the four shared Brushes objects
                // are accepted, and any other value is ignored.
                if (value != Brushes.Blue && value != Brushes.Green && value != Brushes.Red && value != Brushes.Gray)
                    return;

                Brush brush = null; 

                if (value == Brushes.Blue)
                {
                    _calctime = false;
                    brush = new SolidColorBrush(Color.FromArgb(110, 68, 128, 255));
                }

                if (value == Brushes.Green)
                {
                    // Green is the only colour that allows live timing. It does not start a timer
                    // by itself, so StartDate has to be set afterwards.
                    _calctime = true;
                    brush = new SolidColorBrush(Color.FromArgb(110, 68, 169, 68));
                }

                if (value == Brushes.Red)
                {
                    _calctime = false;
                    brush = new SolidColorBrush(Color.FromArgb(170, 217, 114, 80));
                }

                if (value == Brushes.Gray)
                {
                    _calctime = false;
                    brush = new SolidColorBrush(Color.FromArgb(80, 68, 68, 68));
                }
            
                rtgBackground.Fill = brush;
                rtgLeft.Fill = brush;
                rtgRight.Fill = brush;
            
                UpdateTime(null, null);
            }
        }

        /// <summary>
        /// Timer ticks arrive on a pool thread, so every label write is queued to the control's
        /// dispatcher with BeginInvoke, and this method never touches lblTime directly. Any
        /// exception is swallowed, so a failure only leaves the old text in place.
        /// </summary>
        public void UpdateTime(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (StatusCode == "W")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        lblTime.Content = string.Empty;
                    }));                    
                    return;
                }

                if (_startdate.HasValue && StatusCode == "P")
                {
                    DateTime? dtNow = DateTime.Now;

                    TimeSpan? Diff = dtNow - _startdate.Value;
                    // Hours are not padded or wrapped, and minutes and seconds get two digits.
                    // Example: 1 h 5 min 3 s gives "1:05:03", and 25 h gives "25:00:00".
                    string Time = ((int)Diff.Value.TotalHours).ToString() + ":" +
                                   Diff.Value.Minutes.ToString().PadLeft(2, '0') + ":" +
                                   Diff.Value.Seconds.ToString().PadLeft(2, '0');
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        lblTime.Content = Time;
                    }));
                    return;
                }
              
                if (_startdate.HasValue && _enddate.HasValue && StatusCode == "D")
                {
                    TimeSpan? Diff = (_enddate - _startdate);

                    // The right side is two calls to DateTime.Now, so it is roughly one second. A
                    // finished match shorter than that, for example one with equal start and end,
                    // shows nothing.
                    if ((Diff < (DateTime.Now.AddSeconds(1) - DateTime.Now)))
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            lblTime.Content = String.Empty;
                        }));
                        return;
                    }

                    Diff = (_enddate - _startdate.Value);
                    string Time = ((int)Diff.Value.TotalHours).ToString() + ":" +
                                   Diff.Value.Minutes.ToString().PadLeft(2, '0') + ":" +
                                   Diff.Value.Seconds.ToString().PadLeft(2, '0');
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        lblTime.Content = Time;
                    }));
                    return;
                }
                // Any other status, or a "P" or "D" status without the dates it needs, clears the
                // time.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    lblTime.Content = String.Empty;
                }));

            }
            catch { }

        
        }

    }
}
