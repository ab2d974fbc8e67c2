using System.Windows.Controls;

namespace LASERTAG.Pages.Statistic
{
    /// <summary>
    /// Статистика игры в виде картинки для публикации: игроки, рейтинги команд, номинации
    /// </summary>
    public partial class FacebookSharingContent : Page
    {
        public FacebookSharingContent(LASERTAG.Devices.Statistic.Game game)
        {
            InitializeComponent();
            // The game itself is the binding source for the picture.
            DataContext = game;
        }
    }
}
