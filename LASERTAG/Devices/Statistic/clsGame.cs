/*
 * Holds the statistics of one laser-tag game: the player list, four teams, the per-category award
 * winners, and XML load and save. Players arrive from ReadStat over a device connection or from
 * ReadFromFile. Both paths end in Recalc, which rebuilds each player's outgoing hits from the
 * other players' incoming-hit arrays and then derives totals, damage, accuracy and rating. Each
 * award property pairs a private extreme-value property with a query that breaks ties, and
 * WriteToFile writes every attribute that ReadFromFile reads back.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using LASERTAG.Models;
using LASERTAG.Pages;
namespace LASERTAG.Devices.Statistic
{
    public class Game
    {
        /// <summary>
        /// Backing store for Gamers; this class never reassigns it, so anything holding the
        /// collection keeps seeing later additions.
        /// </summary>
        ObservableCollection<Gamer> _gamers = new ObservableCollection<Gamer>();
        /// <summary>
        /// Creates the four teams with indices 0 to 3, each given this game.
        /// </summary>
        public Game()
        {
            RedTeam = new Team(this, 0);
            BlueTeam = new Team(this, 1);
            YellowTeam = new Team(this, 2);
            GreenTeam = new Team(this, 3);
        }

        public System.Collections.ObjectModel.ObservableCollection<Gamer> Gamers { get { return _gamers; } }

        public string FileName { get; set; }

        /// <summary>
        /// Picks among the players sharing the highest rating; OrderBy ascends, so Last returns the
        /// one with the highest accuracy. With no players, VoinValue's Max throws
        /// InvalidOperationException, and so does every other award property.
        /// </summary>
        public Gamer Voin
        {
            get
            {
                return Gamers.Where(g => g.Rating == VoinValue).OrderBy(g => g.Accuracy).Last();
            }
        }
        /// <summary>
        /// Among players with the largest DamageDone, returns the one with the highest rating.
        /// </summary>
        public Gamer Destroyer
        {
            get
            {
                return Gamers.Where(g => g.DamageDone == DestroyerValue).OrderBy(g => g.Rating).Last();
            }
        }
        public Gamer Sniper
        {
            get
            {
                return Gamers.Where(g => g.Accuracy == SniperValue).OrderBy(g => g.Rating).Last();
            }
        }
        /// <summary>
        /// Unlike the other awards, this uses the minimum: the player hit the fewest times, with
        /// ties going to the highest rating.
        /// </summary>
        public Gamer Neuyaz
        {
            get
            {
                return Gamers.Where(g => g.Hitted == NeuyazValue).OrderBy(g => g.Rating).Last();
            }
        }
        public Gamer Kamikadze
        {
            get
            {
                return Gamers.Where(g => g.Killed == KamikadzeValue).OrderBy(g => g.Rating).Last();
            }
        }

        public Gamer Rambo
        {
            get
            {
                return Gamers.Where(g => g.FireCount == RamboValue).OrderBy(g => g.Rating).Last();
            }
        }

        /// <summary>
        /// Each of these private values rescans all players on every read, and the matching award
        /// property scans them again.
        /// </summary>
        double VoinValue
        {
            get
            {
                return Gamers.Max(g => g.Rating);
            }
        }
        double DestroyerValue
        {
            get
            {
                return Gamers.Max(g => g.DamageDone);
            }
        }
        double SniperValue
        {
            get
            {
                return Gamers.Max(g => g.Accuracy);
            }
        }
        double NeuyazValue
        {
            get
            {
                return Gamers.Min(g => g.Hitted);
            }
        }
        double KamikadzeValue
        {
            get
            {
                return Gamers.Max(g => g.Killed);
            }
        }
        double RamboValue
        {
            get
            {
                return Gamers.Max(g => g.FireCount);
            }
        }
        public Team RedTeam { get; protected set; }
        public Team BlueTeam { get; protected set; }
        public Team YellowTeam { get; protected set; }
        public Team GreenTeam { get; protected set; }

        /// <summary>
        /// Highest rating among the four teams, read fresh from each team on every access.
        /// </summary>
        public double MaxRating
        {
            get
            {
                return Math.Max(Math.Max(RedTeam.Rating, BlueTeam.Rating), Math.Max(YellowTeam.Rating, GreenTeam.Rating));
            }
        }

        /// <summary>
        /// Unknown IDs get a name built from a resource format string and the ID, so callers always
        /// receive a displayable string.
        /// </summary>
        public string GamerNameByID(byte ID)
        {
            var gamer = Gamers.FirstOrDefault(g => g.GamerID == ID);
            if (gamer == null)
            {
                return string.Format(LASERTAG.Properties.Resources.ttStatisticDefGamerName, ID);
            }
            return gamer.Name;
        }

        /// <summary>
        /// Hits[i] on a player holds the hits received from player i. Recalc turns these into hits
        /// dealt by reading every other player's array at this player's ID. It must run after all
        /// players are present, and again whenever hit arrays change.
        /// </summary>
        public void Recalc()
        {
            foreach (var gamer in Gamers)
            {
                // Self-hits are zeroed before summing, so they count neither as hits received nor,
                // in the inner loop below, as hits dealt.
                gamer.Hits[gamer.GamerID] = 0;
                // A fresh array on each call stops repeated Recalc calls from piling up totals;
                // GamerID must stay below 128 to index it.
                gamer.HitsToOther = new int[128];
                foreach (var otherGamer in Gamers)
                {
                    // otherGamer.Hits[gamer.GamerID] is how often otherGamer was hit by this
                    // player. For example, if player 3's Hits[5] is 4, player 5 gets 4 added to
                    // HitsToOther[3].
                    gamer.HitsToOther[otherGamer.GamerID] += otherGamer.Hits[gamer.GamerID];
                }
                gamer.Hitted = gamer.Hits.Sum(h => h);
                gamer.HittedToOther = gamer.HitsToOther.Sum(h => h);
                // Damage per hit times hits dealt; the cast to long makes the multiplication
                // 64-bit.
                gamer.DamageDone = gamer.WiaponDamage * (long)gamer.HittedToOther;
                // Percentage of shots that hit, to one decimal, with 0 when nothing was fired. For
                // example, 30 hits from 120 shots gives 25.0.
                gamer.Accuracy = gamer.FireCount == 0 ? 0 : Math.Round((gamer.HittedToOther * 1.0) / gamer.FireCount * 100, 1);
                // The +1 keeps the divisor nonzero for unhit players. For example, 30 hits dealt,
                // 9 received and 25.0 accuracy give 30/10 × 150/3 = 150.0.
                gamer.Rating = Math.Round(gamer.HittedToOther * 1.0 / (gamer.Hitted + 1) * (100 + gamer.Accuracy * 2) / 3, 1);
            }
        }

        /// <summary>
        /// Reuses the player whose ID matches the connected endpoint, or a new one, so a second
        /// read updates that player in place instead of duplicating it.
        /// </summary>
        public void ReadStat(CustomConnection connection, Action<int, int> progress)
        {
            var gamer = Gamers.FirstOrDefault(g => g.GamerID == connection.connectedEndPoint.ID) ?? new Gamer(this);
            gamer.ReadStatistic(connection, progress);
            // Only the collection change is sent through the application dispatcher. Recalc and
            // the final progress call run on the calling thread.
            if (!Gamers.Contains(gamer))
                Application.Current.Dispatcher.Invoke(() => { Gamers.Add(gamer); });
            Recalc();
            // Reports completion by passing the full count as both current and total.
            progress(Gamer.StatisticReadCount, Gamer.StatisticReadCount);
        }

        /// <summary>
        /// Builds a new game from a file in the layout WriteToFile produces. A missing required
        /// attribute raises NullReferenceException, and a malformed number raises a
        /// FormatException.
        /// </summary>
        public static Game ReadFromFile(string FileName)
        {
            var xDoc = new XmlDocument();
            // With no resolver, the document's DTD and external references are not fetched while
            // loading.
            xDoc.XmlResolver = null;
            xDoc.Load(FileName);
            var game = new Game();
            game.FileName = FileName;
            // Index 1 relies on the XML declaration being the first child, as WriteToFile writes
            // it, so the Game element comes second.
            foreach (XmlNode xNode in xDoc.ChildNodes[1].ChildNodes)
            {
                var gamer = new Gamer(game);
                gamer.Name = xNode.Attributes["Name"].Value;
                // Email is optional; an absent attribute leaves it null.
                gamer.Email = xNode.Attributes["Email"]?.Value;
                gamer.GamerID = byte.Parse(xNode.Attributes["GamerID"].Value);
                gamer.TeamColor = byte.Parse(xNode.Attributes["TeamColor"].Value);
                var dmg = byte.Parse(xNode.Attributes["WiaponDamage"].Value);
                // Stored values 0 to 15 are indexes into a damage-per-hit table, and any other
                // value is taken as the damage itself. For example, "4" becomes 7, and "20" stays
                // 20. WriteToFile applies the reverse mapping.
                switch (dmg)
                {
                    case 0:
                        gamer.WiaponDamage = 1;
                        break;
                    case 1:
                        gamer.WiaponDamage = 2;
                        break;
                    case 2:
                        gamer.WiaponDamage = 4;
                        break;
                    case 3:
                        gamer.WiaponDamage = 5;
                        break;
                    case 4:
                        gamer.WiaponDamage = 7;
                        break;
                    case 5:
                        gamer.WiaponDamage = 10;
                        break;
                    case 6:
                        gamer.WiaponDamage = 15;
                        break;
                    case 7:
                        gamer.WiaponDamage = 17;
                        break;
                    case 8:
                        gamer.WiaponDamage = 20;
                        break;
                    case 9:
                        gamer.WiaponDamage = 25;
                        break;
                    case 10:
                        gamer.WiaponDamage = 30;
                        break;
                    case 11:
                        gamer.WiaponDamage = 35;
                        break;
                    case 12:
                        gamer.WiaponDamage = 40;
                        break;
                    case 13:
                        gamer.WiaponDamage = 50;
                        break;
                    case 14:
                        gamer.WiaponDamage = 75;
                        break;
                    case 15:
                        gamer.WiaponDamage = 100;
                        break;
                    default:
                        gamer.WiaponDamage = dmg;
                        break;
                }
                // TagerType is optional. A missing or unparsable attribute is ignored, and the
                // player keeps whatever TagerType it was created with.
                try
                {
                    gamer.TagerType = byte.Parse(xNode.Attributes["TagerType"].Value);
                }
                catch { }
                gamer.FireCount = ushort.Parse(xNode.Attributes["FireCount"].Value);
                gamer.Killed = ushort.Parse(xNode.Attributes["Killed"].Value);
                gamer.Medicine = ushort.Parse(xNode.Attributes["Medicine"].Value);
                gamer.Ammo = ushort.Parse(xNode.Attributes["Ammo"].Value);
                gamer.Damage = long.Parse(xNode.Attributes["Damage"].Value);
                gamer.GameTime = TimeSpan.Parse(xNode.Attributes["GameTime"].Value);
                // Each Hit child stores the hits received from the player whose ID it names.
                foreach (XmlNode xHit in xNode.ChildNodes)
                {
                    var hitByGamerID = byte.Parse(xHit.Attributes["GamerID"].Value);
                    var hits = int.Parse(xHit.Attributes["Hits"].Value);
                    gamer.Hits[hitByGamerID] = hits;
                }
                game.Gamers.Add(gamer);
            }
            // Runs once after every player is added, because hits dealt depend on the whole player
            // list.
            game.Recalc();
            return game;
        }

        /// <summary>
        /// Writes the declaration first and then a single Game element carrying the venue name from
        /// settings, with one Gamer element per player.
        /// </summary>
        public void WriteToFile(string FileName)
        {
            var xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            var xGame = xDoc.CreateElement("Game");
            xDoc.AppendChild(xGame);
            var xAttr = xDoc.CreateAttribute("VenueName");
            xGame.Attributes.Append(xAttr);
            xAttr.Value = Settings.settings.Subtitle;
            foreach (var gamer in Gamers)
            {
                var xGamer = xDoc.CreateElement("Gamer");
                xGame.AppendChild(xGamer);
                xAttr = xDoc.CreateAttribute("Name");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.Name;
                // Blank or whitespace-only emails are left out rather than written as empty
                // attributes.
                if (!string.IsNullOrWhiteSpace(gamer.Email))
                {
                    xAttr = xDoc.CreateAttribute("Email");
                    xGamer.Attributes.Append(xAttr);
                    xAttr.Value = gamer.Email;
                }
                xAttr = xDoc.CreateAttribute("GamerID");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.GamerID.ToString();
                xAttr = xDoc.CreateAttribute("TeamColor");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.TeamColor.ToString();
                xAttr = xDoc.CreateAttribute("WiaponDamage");
                xGamer.Attributes.Append(xAttr);
                var dmg = gamer.WiaponDamage;
                // Reverse of the table in ReadFromFile: known damage values become indexes 0 to
                // 15, and other values are written unchanged.
                switch (dmg)
                {
                    case 1:
                        xAttr.Value = "0";
                        break;
                    case 2:
                        xAttr.Value = "1";
                        break;
                    case 4:
                        xAttr.Value = "2";
                        break;
                    case 5:
                        xAttr.Value = "3";
                        break;
                    case 7:
                        xAttr.Value = "4";
                        break;
                    case 10:
                        xAttr.Value = "5";
                        break;
                    case 15:
                        xAttr.Value = "6";
                        break;
                    case 17:
                        xAttr.Value = "7";
                        break;
                    case 20:
                        xAttr.Value = "8";
                        break;
                    case 25:
                        xAttr.Value = "9";
                        break;
                    case 30:
                        xAttr.Value = "10";
                        break;
                    case 35:
                        xAttr.Value = "11";
                        break;
                    case 40:
                        xAttr.Value = "12";
                        break;
                    case 50:
                        xAttr.Value = "13";
                        break;
                    case 75:
                        xAttr.Value = "14";
                        break;
                    case 100:
                        xAttr.Value = "15";
                        break;
                    default:
                        xAttr.Value = dmg.ToString();
                        break;
                }
                xAttr = xDoc.CreateAttribute("TagerType");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.TagerType.ToString();
                // TagerTypeName is written for readers of the file only; ReadFromFile ignores it.
                xAttr = xDoc.CreateAttribute("TagerTypeName");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.TagerTypeText;
                xAttr = xDoc.CreateAttribute("FireCount");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.FireCount.ToString();
                xAttr = xDoc.CreateAttribute("Killed");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.Killed.ToString();
                xAttr = xDoc.CreateAttribute("Medicine");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.Medicine.ToString();
                xAttr = xDoc.CreateAttribute("Ammo");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.Ammo.ToString();
                xAttr = xDoc.CreateAttribute("Damage");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.Damage.ToString();
                xAttr = xDoc.CreateAttribute("GameTime");
                xGamer.Attributes.Append(xAttr);
                xAttr.Value = gamer.GameTime.ToString();
                // Writes one Hit element for every slot of the Hits array, zeros included, so the
                // whole array is restored on load.
                for (int i = 0; i < gamer.Hits.Length; i++)
                {
                    var xHit = xDoc.CreateElement("Hit");
                    xGamer.AppendChild(xHit);
                    xAttr = xDoc.CreateAttribute("GamerID");
                    xHit.Attributes.Append(xAttr);
                    xAttr.Value = i.ToString();
                    xAttr = xDoc.CreateAttribute("Hits");
                    xHit.Attributes.Append(xAttr);
                    xAttr.Value = gamer.Hits[i].ToString();
                }
            }
            // Creates the target folder if it is missing. FileName is updated only after Save
            // returns, so a failed save leaves the old name.
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            xDoc.Save(FileName);
            this.FileName = FileName;
        }
    }

    public struct Hit
    {
        public byte ID { get; set; }
        public string Name { get; set; }
        public int HitsCount { get; set; }
    }
}
