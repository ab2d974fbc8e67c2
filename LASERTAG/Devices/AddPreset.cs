/*
 * Device-parameter type that returns the shared ListOfPresets.InnerPresetsInstance through
 * listInnerPresets and overrides Init with an empty body that does not call the base Init.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Management;

namespace LASERTAG.Devices
{
    public class AddPreset : CustomDeviceParams
    {
        public ListOfPresets listInnerPresets
        {
            get
            {
                return ListOfPresets.InnerPresetsInstance;
            }
        }

        protected override void Init()
        {
        }
    };
}
