using System.Linq;
using LASERTAG.Devices.Statistic;

namespace LASERTAG.Models
{
    /// <summary>
    /// Команда одного цвета
    /// </summary>
    public class Team
    {
        public Team(Game game, int color)
        {
            Game = game;
            Color = color;
        }

        public Game Game { get; private set; }
        public int Color { get; private set; }

        /// <summary>
        /// Рейтинг команды - сумма рейтингов её игроков
        /// </summary>
        public double Rating
        {
            // Recomputed on every read. Players are matched by TeamColor, and a color with no
            // players gives 0.
            get { return Game.Gamers.Where(g => g.TeamColor == Color).Sum(g => g.Rating); }
        }
    }
}
