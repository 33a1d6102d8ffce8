/*
 * A WPF user control for one team's row in standings. It shows team name, place, wins, losses,
 * points, and frames won and lost. Each property stores its string directly in a label and reads
 * it back with ToString, without any calculation.
 */
using System.Windows;
using System.Windows.Controls;

namespace PoolTournament2.Controls
{
    /// <summary>
    /// Логика взаимодействия для ResultFederalDisplayTournament.xaml
    /// </summary>
    public partial class ResultFederalDisplayTournament : UserControl
    {
        public ResultFederalDisplayTournament()
        {
            InitializeComponent();  
        }

        public string TeamName
        {
            // The team name is shown in the label named lblPlayer.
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

        public string Points
        {
            get { return lblPoints.Content.ToString(); }
            set { lblPoints.Content = value; }
        }


        public string WinFrames
        {
            // The frame counts arrive as ready-made strings, and this control does not compute
            // them. Like every getter here, a null label content makes it throw.
            get { return lblWinFrames.Content.ToString(); }
            set { lblWinFrames.Content = value; }
        }

        public string LooseFrames
        {
            get { return lblLooseFrames.Content.ToString(); }
            set { lblLooseFrames.Content = value; }
        }
    }
}
