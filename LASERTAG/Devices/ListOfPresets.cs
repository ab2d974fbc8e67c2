using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LASERTAG.Properties;

namespace LASERTAG.Devices
{
    /// <summary>
    /// Пресеты из папки рядом с программой, по файлу на пресет
    /// </summary>
    public class ListOfPresets : ObservableCollection<gen4DeviceParams>
    {
        private static ListOfPresets _proTemplateInstance;
        private static ListOfPresets _innerPresetsInstance;

        /// <summary>
        /// Пресеты устройства "Pro"; если их нет - 9 пресетов по умолчанию
        /// </summary>
        public static ListOfPresets ProTemplateInstance
        {
            get
            {
                // Created lazily on first access and kept for the application's lifetime.
                return _proTemplateInstance ?? (_proTemplateInstance = new ListOfPresets(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProPresets"),
                    Resources.presetName_01, Resources.presetName_02, Resources.presetName_03,
                    Resources.presetName_04, Resources.presetName_05, Resources.presetName_06,
                    Resources.presetName_07, Resources.presetName_08, Resources.presetName_09));
            }
        }

        /// <summary>
        /// Внутренние пресеты, как найдены
        /// </summary>
        public static ListOfPresets InnerPresetsInstance
        {
            get
            {
                return _innerPresetsInstance ?? (_innerPresetsInstance = new ListOfPresets(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InnerPresets")));
            }
        }

        /// <summary>
        /// Читает пресеты папки по порядку; если папка пуста - создаёт пресеты с именами defaultNames
        /// </summary>
        public ListOfPresets(string folder, params string[] defaultNames)
        {
            // A missing folder is treated like an empty one.
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
            var presets = files.Select(file =>
            {
                var preset = new gen4DeviceParams();
                // An unreadable or malformed file throws out of the constructor.
                preset.ReadFromFile(file);
                return preset;
            });
            // Sorted by Order; presets with equal orders keep the file enumeration order.
            foreach (var preset in presets.OrderBy(p => p.Order))
                Add(preset);

            if (files.Length == 0)
                for (int i = 0; i < defaultNames.Length; i++)
                    Add(new gen4DeviceParams { PresetName = defaultNames[i], Order = i + 1, FileName = Path.Combine(folder, (i + 1) + ".xml") });
        }
    }
}
