/*
 * Holds the program's options in one static instance: the club subtitle written to game files, and
 * one flag per tagger parameter saying whether a write includes it. Every flag starts true, so all
 * parameters are written until a flag is cleared.
 */
namespace LASERTAG.Pages
{
    /// <summary>
    /// Настройки программы: какие параметры тагера записывать
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Read-only static instance; code reaches the options through Settings.settings rather
        /// than creating new ones.
        /// </summary>
        public static Settings settings { get; } = new Settings();

        /// <summary>
        /// Название клуба (пишется в файл игры)
        /// </summary>
        public string Subtitle { get; set; } = "";

        /// <summary>
        /// Each IsDoWrite flag gates one parameter; Gen8 and Gen8_2 flags name generation-specific
        /// parameters.
        /// </summary>
        public bool IsDoWriteTeamColor { get; set; } = true;
        public bool IsDoWriteID { get; set; } = true;
        public bool IsDoWriteHomeUse { get; set; } = true;
        public bool IsDoWriteAutoReload { get; set; } = true;
        public bool IsDoWriteVoltage { get; set; } = true;
        public bool IsDoWriteFrequency { get; set; } = true;
        public bool IsDoWriteFriendlyFire { get; set; } = true;
        public bool IsDoWriteVibroType { get; set; } = true;
        public bool IsDoWriteTagerType { get; set; } = true;
        public bool IsDoWriteGen8_RoundTime { get; set; } = true;
        public bool IsDoWriteGen8_ScreenDisable { get; set; } = true;
        public bool IsDoWriteGen8_RehenerationInterval { get; set; } = true;
        public bool IsDoWriteGen8_AutoRespawnTime { get; set; } = true;
        public bool IsDoWriteGen8_BleedingHitLevel { get; set; } = true;
        public bool IsDoWriteGen8_BleedingInterval { get; set; } = true;
        public bool IsDoWriteGen8_FireSoundVolume { get; set; } = true;
        public bool IsDoWriteGen8_EventSoundVolume { get; set; } = true;
        public bool IsDoWriteGen8_FireModeSwitchType { get; set; } = true;
        public bool IsDoWriteGen8_TagerIRReceiverDisable { get; set; } = true;
        public bool IsDoWriteGen8_ReloadType { get; set; } = true;
        public bool IsDoWriteGen8_2_BacklightLevel { get; set; } = true;
        public bool IsDoWriteGen8_2_HelmetHueOnHited { get; set; } = true;
        public bool IsDoWriteGen8_RifleBreakTime { get; set; } = true;
        public bool IsDoWriteGen8_RespawnMode { get; set; } = true;
    }
}
