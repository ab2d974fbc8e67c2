/*
 * Builds a static list of 63 sound slots numbered 1 to 63. Each description comes from resources
 * in Resources.Culture.
 */
using System.Collections.Generic;
using System.Linq;
using LASERTAG.Properties;

namespace LASERTAG.Pages
{
    /// <summary>
    /// Звуковые слоты тагера
    /// </summary>
    public class Sounds
    {
        public int order { get; private set; }
        public string description { get; private set; }

        /// <summary>
        /// The number is padded to three digits, so slot 7 reads key soundDescription007; a missing
        /// key leaves a null description.
        /// </summary>
        public static readonly List<Sounds> _sounds = Enumerable.Range(1, 63)
            .Select(i => new Sounds { order = i, description = Resources.ResourceManager.GetString("soundDescription" + i.ToString("000"), Resources.Culture) })
            .ToList();
    }
}
