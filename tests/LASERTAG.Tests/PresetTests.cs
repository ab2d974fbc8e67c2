/*
 * Checks that presets saved to a folder are read back in the order of their Order numbers, with
 * their changed names and values. It also checks that a folder that already holds preset files
 * ignores the default names passed in. The folder gets a unique temporary name and is deleted in
 * finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using LASERTAG.Devices;
using Xunit;

namespace LASERTAG.Tests
{
    public class PresetTests
    {
        [Fact]
        public void PresetsWrittenToFilesComeBackInOrderWithTheirValues()
        {
            var folder = Path.Combine(Path.GetTempPath(), "LASERTAG.Tests." + Guid.NewGuid().ToString("N"));
            try
            {
                // An empty folder gives one preset for each name passed in, in argument order.
                var presets = new ListOfPresets(folder, "Assault", "Sniper", "Pistol");
                Assert.Equal(new[] { "Assault", "Sniper", "Pistol" }, presets.Select(p => p.PresetName));

                var sniper = presets[1];
                ((ListDeviceParam)sniper.pDamage).SelectedItem = "75";
                sniper.pFireRate.Value = 60;
                sniper.pHealth.Value = 250;
                sniper.PresetName = "Marksman";
                // After Move the list runs Marksman, Assault, Pistol. Numbering Order 1 to 3 in
                // that sequence before each write is what gives the order the presets are read
                // back in.
                presets.Move(1, 0);
                int order = 1;
                foreach (var preset in presets)
                {
                    preset.Order = order++;
                    preset.WriteToFile();
                }

                var read = new ListOfPresets(folder, "unused");

                Assert.Equal(new[] { "Marksman", "Assault", "Pistol" }, read.Select(p => p.PresetName));
                Assert.Equal(new[] { 1, 2, 3 }, read.Select(p => p.Order));
                Assert.Equal("75", ((ListDeviceParam)read[0].pDamage).SelectedItem);
                Assert.Equal(60, read[0].pFireRate.Value);
                Assert.Equal(250, read[0].pHealth.Value);
                // Presets that were not edited keep their defaults, such as Assault's fire rate of
                // 500.
                Assert.Equal(500, read[1].pFireRate.Value);
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
