using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LASERTAG.Helpful;
using LASERTAG.LibDeviceManager;
using LASERTAG.LibDeviceManager.DecodingMode;
using LASERTAG.LibDeviceManager.Optics;
using LASERTAG.Display;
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
