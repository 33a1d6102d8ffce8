/*
 * A WPF user control that shows one match as two player names with clubs and scores on a coloured
 * background. All of its public properties are write-only, and each setter writes straight into a
 * label or rectangle, so callers can set them in any order. The control keeps no state apart from
 * what its elements show.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PoolTournament2.Controls
{
    /// <summary>
    /// Логика взаимодействия для MatchDisplayDko.xaml
    /// </summary>
    public partial class MatchDisplayDko : UserControl
    {
        public MatchDisplayDko()
        {
            InitializeComponent();

            // The labels are blanked here so that an unset field shows nothing, not any
            // design-time text from the markup.
            lblPlayerOne.Content = "";
            lblPlayerOneClub.Content = "";

            lblPlayerTwo.Content = "";
            lblPlayerTwoClub.Content = "";

            lblPlayerOneResult.Content = "";
            lblPlayerTwoResult.Content = "";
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
            // A null score shows as an empty label, not as "0".
            set { lblPlayerOneResult.Content = value.HasValue ? value.ToString() : ""; }
        }

        public int? PlayerTwoResult
        {
            set { lblPlayerTwoResult.Content = value.HasValue ? value.ToString() : ""; }
        }

        public Brush DisplayColor
        {
            set
            {
                // Brush has no equality operator, so this compares references. Only the shared
                // Brushes.Blue, Green, Red and Gray objects pass this test, and a new brush of the
                // same colour does not. Any other value is ignored and leaves the current fill as
                // it is.
                if (value != Brushes.Blue && value != Brushes.Green && value != Brushes.Red && value != Brushes.Gray)
                    return;

                Brush brush = null; 

                if (value == Brushes.Blue)
                    brush = new SolidColorBrush(Color.FromArgb(110, 68, 128, 255));

                if (value == Brushes.Green)
                    brush = new SolidColorBrush(Color.FromArgb(110, 68, 169, 68));

                if (value == Brushes.Red)
                    brush = new SolidColorBrush(Color.FromArgb(170, 217, 114, 80));

                if (value == Brushes.Gray)
                    brush = new SolidColorBrush(Color.FromArgb(80, 68, 68, 68));
            
                // One brush object fills all three rectangles, so they always show the same
                // translucent tint.
                rtgBackground.Fill = brush;
                rtgLeft.Fill = brush;
                rtgRight.Fill = brush;
            }
        }
    }
}
