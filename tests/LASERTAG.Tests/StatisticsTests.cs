/*
 * Checks the game statistics model. One test reads a gamer's figures from the tagger in front of
 * the base, and another expects that read to fail when the base goes silent. Others save a game to
 * XML and read it back, and check the hits, accuracy, rating, nominations and team totals that
 * Recalc derives. Reads go through StandInUSBDevice, whose Memory and Statistic arrays play the
 * tagger's parameter memory and statistic counters. The other tests build Game objects directly
 * through the gamer helper.
 */
using System;
using System.IO;
using System.Linq;
using LASERTAG.Devices;
using LASERTAG.Devices.Statistic;
using LASERTAG.Models;
using Xunit;

namespace LASERTAG.Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// Adds a gamer with weapon damage 10 to the game. hitsByGamer is read as pairs of (gamer
        /// id, hits taken from that gamer): 2, 5 sets Hits[2] = 5, and a trailing odd value is
        /// ignored.
        /// </summary>
        private static Gamer gamer(Game game, string name, byte id, byte color, int fireCount, params int[] hitsByGamer)
        {
            var g = new Gamer(game) { Name = name, GamerID = id, TeamColor = color, WiaponDamage = 10, FireCount = (ushort)fireCount };
            for (int i = 0; i + 1 < hitsByGamer.Length; i += 2)
                g.Hits[hitsByGamer[i]] = hitsByGamer[i + 1];
            game.Gamers.Add(g);
            return g;
        }

        [Fact]
        public void ReadStatisticReadsTheTaggerInFrontOfTheBase()
        {
            var usb = new StandInUSBDevice(DeviceType.dtTager, 12);
            var parameters = new gen4DeviceParams();
            // Parameters are read from the tagger's memory at their addresses. Raw damage 6 reads
            // back as a WiaponDamage of 15.
            usb.Base.Memory[parameters.pGamerID.Address] = 12;
            usb.Base.Memory[parameters.pTeamColor.Address] = 2;
            usb.Base.Memory[parameters.pDamage.Address] = 6;
            usb.Base.Memory[parameters.pTagerType.Address] = 3;
            // Slots 0 to 5 hold fire count, killed, medicine, ammo, damage and game time in
            // seconds, so 600 gives 10 minutes. From slot 6 on, the slots hold hits by gamer id,
            // so 6+3 is the hits from gamer 3.
            usb.Base.Statistic[0] = 300;
            usb.Base.Statistic[1] = 4;
            usb.Base.Statistic[2] = 2;
            usb.Base.Statistic[3] = 90;
            usb.Base.Statistic[4] = 1234;
            usb.Base.Statistic[5] = 600;
            usb.Base.Statistic[6 + 3] = 7;
            usb.Base.Statistic[6 + 127] = 1;
            int lastDone = 0, lastCount = 0;

            var read = new Gamer(new Game());
            read.ReadStatistic(usb, (done, count) => { lastDone = done; lastCount = count; });

            Assert.Equal(12, read.GamerID);
            // A gamer with no name gets the default name formatted with the id that was read. A
            // name that is already set is kept, as the Anna read below shows.
            Assert.Equal(string.Format(Properties.Resources.ttStatisticDefGamerName, 12), read.Name);
            Assert.Equal(2, read.TeamColor);
            Assert.Equal(15, read.WiaponDamage);
            Assert.Equal(3, read.TagerType);
            Assert.Equal(CustomConnection.TagerSubclass[3], read.TagerTypeText);
            Assert.Equal(new long[] { 300, 4, 2, 90, 1234 }, new long[] { read.FireCount, read.Killed, read.Medicine, read.Ammo, read.Damage });
            Assert.Equal(TimeSpan.FromMinutes(10), read.GameTime);
            Assert.Equal(7, read.Hits[3]);
            Assert.Equal(1, read.Hits[127]);
            Assert.Equal(138, lastDone);
            Assert.Equal(138, lastCount);

            var named = new Gamer(new Game()) { Name = "Anna" };
            named.ReadStatistic(usb, (done, count) => { });
            Assert.Equal("Anna", named.Name);
        }

        [Fact]
        public void ReadStatisticFailsWhenTheBaseStopsAnswering()
        {
            var usb = new StandInUSBDevice();
            usb.Base.Silent = true;

            var error = Assert.Throws<Exception>(() => new Gamer(new Game()).ReadStatistic(usb, (done, count) => { }));
            Assert.Equal(Properties.Resources.ttConnectionIsLost, error.Message);
        }

        [Fact]
        public void GameSavedToFileOpensWithTheSameFigures()
        {
            var game = new Game();
            var a = gamer(game, "Anna", 1, 0, 100, 2, 5);
            // Only Anna gets an email, so the reread also checks that a missing email stays null.
            a.Email = "anna@example.com";
            a.TagerType = 4;
            a.Killed = 3;
            a.Medicine = 1;
            a.Ammo = 60;
            a.Damage = 50;
            a.GameTime = TimeSpan.FromSeconds(754);
            // Boris took 8 hits from gamer 1 and 2 hits from gamer 3.
            gamer(game, "Boris", 2, 1, 80, 1, 8, 3, 2).WiaponDamage = 75;
            gamer(game, "Vera", 3, 1, 0).WiaponDamage = 16;
            // The GUID subfolder is never created by the test, so WriteToFile has to create it for
            // the write to succeed.
            var file = Path.Combine(Path.GetTempPath(), "LASERTAG.Tests." + Guid.NewGuid().ToString("N"), "game.xml");
            try
            {
                game.WriteToFile(file);
                var read = Game.ReadFromFile(file);

                Assert.Equal(new[] { "Anna", "Boris", "Vera" }, read.Gamers.Select(g => g.Name));
                var ra = read.Gamers[0];
                Assert.Equal("anna@example.com", ra.Email);
                Assert.Null(read.Gamers[1].Email);
                Assert.Equal(new[] { 1, 2, 3 }, read.Gamers.Select(g => (int)g.GamerID));
                Assert.Equal(new[] { 0, 1, 1 }, read.Gamers.Select(g => (int)g.TeamColor));
                Assert.Equal(new[] { 10, 75, 16 }, read.Gamers.Select(g => g.WiaponDamage));
                Assert.Equal(new long[] { 4, 100, 3, 1, 60, 50 }, new long[] { ra.TagerType, ra.FireCount, ra.Killed, ra.Medicine, ra.Ammo, ra.Damage });
                Assert.Equal(TimeSpan.FromSeconds(754), ra.GameTime);
                Assert.Equal(5, ra.Hits[2]);
                Assert.Equal(8, read.Gamers[1].Hits[1]);
                Assert.Equal(2, read.Gamers[1].Hits[3]);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        [Fact]
        public void RecalcGivesHitsAccuracyRatingNominationsAndTeams()
        {
            var game = new Game();
            // Anna (team 0) took 5 hits from Boris. Boris (team 1) took 10 from Anna and 3 under
            // his own id 2. Vera (team 1) never fired and took 2 from Anna.
            var a = gamer(game, "Anna", 1, 0, 100, 2, 5);
            var b = gamer(game, "Boris", 2, 1, 40, 1, 10, 2, 3);
            var c = gamer(game, "Vera", 3, 1, 0, 1, 2);
            c.Killed = 4;

            game.Recalc();

            // Recalc drops the hits a gamer records under his own id, so Boris's 3 are zeroed
            // before any totals are made.
            Assert.Equal(0, b.Hits[2]);
            // HittedToOther adds up the hits other gamers took from this one: Anna's 10 on Boris
            // plus 2 on Vera make 12. Hitted is the hits a gamer took.
            Assert.Equal(new[] { 12, 5, 0 }, new[] { a.HittedToOther, b.HittedToOther, c.HittedToOther });
            Assert.Equal(new[] { 5, 10, 2 }, new[] { a.Hitted, b.Hitted, c.Hitted });
            Assert.Equal(10, a.HitsToOther[2]);
            // DamageDone is the hits given times the weapon damage: 12 × 10 = 120.
            Assert.Equal(120, a.DamageDone);
            // Accuracy is hits given per 100 shots: 12 of 100 gives 12.0 and 5 of 40 gives 12.5. A
            // gamer who never fired gets 0 rather than a division by zero.
            Assert.Equal(new[] { 12.0, 12.5, 0 }, new[] { a.Accuracy, b.Accuracy, c.Accuracy });
            // The expected ratings fit hits given ÷ (hits taken + 1) × (100 + 2 × accuracy) ÷ 3,
            // rounded to one decimal. For Anna that is 12/6 × 124/3 ≈ 82.7.
            Assert.Equal(Math.Round(12.0 / 6 * (100 + 24) / 3, 1), a.Rating);
            Assert.Equal(Math.Round(5.0 / 11 * (100 + 25) / 3, 1), b.Rating);

            // Each nomination points at one of the gamers. Vera, with no shots, takes both Neuyaz
            // and Kamikadze.
            Assert.Same(a, game.Voin);
            Assert.Same(a, game.Destroyer);
            Assert.Same(b, game.Sniper);
            Assert.Same(c, game.Neuyaz);
            Assert.Same(c, game.Kamikadze);
            Assert.Same(a, game.Rambo);
            // A team's rating is the sum of its members' ratings by TeamColor. The green team has
            // no members and rates 0, and MaxRating is the best team total.
            Assert.Equal(a.Rating, game.RedTeam.Rating);
            Assert.Equal(b.Rating + c.Rating, game.BlueTeam.Rating);
            Assert.Equal(0, game.GreenTeam.Rating);
            Assert.Equal(Math.Max(a.Rating, b.Rating + c.Rating), game.MaxRating);
        }

        [Fact]
        public void GamerNameByIdFallsBackToTheDefaultName()
        {
            var game = new Game();
            gamer(game, "Anna", 1, 0, 0);

            // GamerNameByID gives the name of the gamer with that id, or else the default name
            // formatted with the id.
            Assert.Equal("Anna", game.GamerNameByID(1));
            Assert.Equal(string.Format(Properties.Resources.ttStatisticDefGamerName, 9), game.GamerNameByID(9));
        }
    }
}
