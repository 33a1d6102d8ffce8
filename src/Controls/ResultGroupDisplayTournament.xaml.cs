/*
 * A WPF user control for one player's row in group standings. It shows name, place, wins, losses,
 * frames won and lost, and a ratio. Every property writes its string straight to a label and reads
 * it back through ToString.
 */
using System.Windows;
using System.Windows.Controls;

namespace PoolTournament2.Controls
{
    /// <summary>
    /// Логика взаимодействия для ResultGroupDisplayTournament.xaml
    /// </summary>
    public partial class ResultGroupDisplayTournament : UserControl
    {
        public ResultGroupDisplayTournament()
        {
            InitializeComponent();  
        }

        public string PlayerName
        {
            get { return lblPlayer.Content.ToString(); }
            // Each getter calls ToString on the label content, so it throws if the content is
            // null.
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


        public string WinsFrames
        {
            get { return lblWinsFrames.Content.ToString(); }
            set { lblWinsFrames.Content = value; }
        }

        public string LosesFrames
        {
            get { return lblLosesFrames.Content.ToString(); }
            set { lblLosesFrames.Content = value; }
        }

        public string Ratio
        {
            // The ratio is displayed exactly as supplied, and nothing here relates it to the win
            // or frame counts.
            get { return lblRatio.Content.ToString(); }
            set { lblRatio.Content = value; }
        }

    }
}
