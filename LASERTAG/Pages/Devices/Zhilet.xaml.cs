/*
 * Page whose only action sends pZhiletCoeff through usbDevice.writeParamsWithoutEndPoint, called
 * with one argument where Hostage also passes 300.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LASERTAG.Devices;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для Zhilet.xaml
    /// </summary>
    public partial class Zhilet : CustomPage
    {
        public Zhilet()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void Write_Click(object sender, RoutedEventArgs e)
        {
            var paramsForDevice = new List<DeviceParam>()
            {
                ParamsInInterface.pZhiletCoeff,
            };

            // The call is not awaited, so the click handler returns without waiting for the write
            // to finish.
            usbDevice.writeParamsWithoutEndPoint(paramsForDevice);
        }
    }
}
