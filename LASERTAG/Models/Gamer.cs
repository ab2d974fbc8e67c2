/*
 * Reads one player's tagger settings and game counters through the base connection and holds them
 * as per-player statistics. ReadStatistic first reads four parameters into a fresh
 * gen4DeviceParams, then 134 counters by index, and reports progress after each of the 138 reads.
 * Any failed read throws. The four settings are already stored on the object by the time the
 * counters are read, so a failure during the counter loop leaves new settings beside old counters.
 * ReadStatistic does not fill HitsToOther, Hitted, HittedToOther, DamageDone, Accuracy or Rating.
 */
using System;
using LASERTAG.Devices;
using LASERTAG.Devices.Statistic;
using LASERTAG.Properties;

namespace LASERTAG.Models
{
    /// <summary>
    /// Игрок и его статистика
    /// </summary>
    public class Gamer
    {
        /// <summary>
        /// Урон оружия по индексу урона тагера
        /// </summary>
        private static readonly byte[] damageByIndex = { 1, 2, 4, 5, 7, 10, 15, 17, 20, 25, 30, 35, 40, 50, 75, 100 };

        /// <summary>
        /// 4 parameter reads plus 6 general counters plus 128 hit counters (Hits.Length); it must
        /// change if either of those counts changes.
        /// </summary>
        public const int StatisticReadCount = 138;

        public Gamer(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }

        public string Name { get; set; }
        public string Email { get; set; }
        public byte GamerID { get; set; }
        public byte TeamColor { get; set; }
        public int WiaponDamage { get; set; }
        public byte TagerType { get; set; }

        public string TagerTypeText
        {
            // An index past the end of CustomConnection.TagerSubclass gives the unknown-type
            // resource text instead of throwing.
            get { return TagerType < CustomConnection.TagerSubclass.Length ? CustomConnection.TagerSubclass[TagerType] : Resources.ttTagerTypeUnknownType; }
        }

        public ushort FireCount { get; set; }
        public ushort Killed { get; set; }
        public ushort Medicine { get; set; }
        public ushort Ammo { get; set; }
        public long Damage { get; set; }
        public TimeSpan GameTime { get; set; }

        /// <summary>
        /// Попадания в игрока от игроков по ID
        /// </summary>
        public int[] Hits { get; set; } = new int[128];
        /// <summary>
        /// Попадания игрока в других игроков по ID
        /// </summary>
        public int[] HitsToOther { get; set; } = new int[128];
        public int Hitted { get; set; }
        public int HittedToOther { get; set; }
        public long DamageDone { get; set; }
        public double Accuracy { get; set; }
        public double Rating { get; set; }

        /// <summary>
        /// Читает статистику тагера перед базой: 138 чтений, progress(i, 138) после каждого
        /// </summary>
        public void ReadStatistic(CustomConnection connection, Action<int, int> progress)
        {
            var parameters = new gen4DeviceParams();
            var settings = new[] { parameters.pGamerID, parameters.pTeamColor, parameters.pDamage, parameters.pTagerType };
            int done = 0;
            foreach (var param in settings)
            {
                if (!connection.readParam(param))
                    throw new Exception(Resources.ttConnectionIsLost);
                progress(++done, StatisticReadCount);
            }
            // These assignments run only after all four reads succeeded.
            GamerID = (byte)parameters.pGamerID.Data;
            // A name set earlier is kept; otherwise it is looked up by ID through the owning Game.
            if (string.IsNullOrEmpty(Name))
                Name = Game.GamerNameByID(GamerID);
            TeamColor = (byte)parameters.pTeamColor.Data;
            var damageIndex = parameters.pDamage.Data;
            // The tagger reports an index, not the damage itself: index 3 gives 5. An index of 16
            // or more is past the table and is used as the value, so 20 stays 20.
            WiaponDamage = damageIndex < damageByIndex.Length ? damageByIndex[damageIndex] : damageIndex;
            TagerType = (byte)parameters.pTagerType.Data;

            // 134 counters: indexes 0 to 5 are general, and 6 to 133 are hits received, one per
            // player ID. A byte loop variable is enough because 134 is below 256.
            var counters = new ushort[6 + Hits.Length];
            for (byte i = 0; i < counters.Length; i++)
            {
                if (!connection.readStatistic(i, out counters[i]))
                    throw new Exception(Resources.ttConnectionIsLost);
                progress(++done, StatisticReadCount);
            }
            FireCount = counters[0];
            Killed = counters[1];
            Medicine = counters[2];
            Ammo = counters[3];
            Damage = counters[4];
            // The counter holds seconds, so 600 becomes 10 minutes.
            GameTime = TimeSpan.FromSeconds(counters[5]);
            // Counter 6 + i lands in Hits[i], the hits received from the player whose ID is i.
            for (int i = 0; i < Hits.Length; i++)
                Hits[i] = counters[6 + i];
        }
    }
}
