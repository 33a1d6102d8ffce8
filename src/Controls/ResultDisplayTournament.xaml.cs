/*
 * A WPF user control for one player's row in tournament standings. It shows name, place, wins,
 * losses, ratio, points and matches. Each property stores its string directly in a label and reads
 * it back with ToString, with no parsing or formatting.
 */
using System.Windows;
using System.Windows.Controls;

namespace PoolTournament2.Controls
{
    /// <summary>
    /// Логика взаимодействия для ResultDisplayTournament.xaml
    /// </summary>
    public partial class ResultDisplayTournament : UserControl
    {
        public ResultDisplayTournament()
        {
            InitializeComponent();  
        }

        public string PlayerName
        {
            // Each getter calls ToString on the label content. A label whose content is null, for
            // example after a null was assigned, makes the getter throw.
            get { return lblPlayer.Content.ToString(); }
            set { lblPlayer.Content = value; }
        }

        public string Place
        {
            get { return lblPlace.Content.ToString(); }
            set { lblPlace.Content = value; }
        }

        public string Wins
        {
            get { return lblWins.Content.ToString(); }
            set { lblWins.Content = value; }
        }

        public string Loses
        {
            get { return lblLoses.Content.ToString(); }
            set { lblLoses.Content = value; }
        }

        /// <summary>
        /// The ratio is shown exactly as the caller formats it, and this control computes nothing.
        /// </summary>
        public string Ratio
        {
            get { return lblRatio.Content.ToString(); }
            set { lblRatio.Content = value; }
        }

        public string Points
        {
            get { return lblPoints.Content.ToString(); }
            set { lblPoints.Content = value; }
        }

        public string Matches
        {
            get { return lblMatches.Content.ToString(); }
            set { lblMatches.Content = value; }
        }
    }
}
