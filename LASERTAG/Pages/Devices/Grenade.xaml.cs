/*
 * Page for rifle-grenade settings: Write sends and Read fetches the same four ParamsInInterface
 * parameters through connection, listed in the same order in both handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LASERTAG.Devices;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для Grenade.xaml
    /// </summary>
    public partial class Grenade : CustomPage
    {
        public Grenade()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// The base check is not consulted here; at least one endpoint on connection is the only
        /// condition for enabling actions.
        /// </summary>
        public override bool OnIsActionEnabled()
        {
            return connection.endPoints.Count > 0;
        }

        /// <summary>
        /// A new list is built on each click, but the parameter objects in it are the shared
        /// ParamsInInterface instances, the same ones Read_Click uses.
        /// </summary>
        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            var dPs = new List<DeviceParam>()
            {
                ParamsInInterface.pRifleGrenades,
                ParamsInInterface.pReloadRGraned,
                ParamsInInterface.pDamageRGrenade,
                ParamsInInterface.pKickTimeRGraned,
            };

            await connection.writeParamsToEndPoint(dPs);
        }

        private async void Read_Click(object sender, RoutedEventArgs e)
        {
            var dPs = new List<DeviceParam>()
            {
                ParamsInInterface.pRifleGrenades,
                ParamsInInterface.pReloadRGraned,
                ParamsInInterface.pDamageRGrenade,
                ParamsInInterface.pKickTimeRGraned,
            };

            await connection.readParamsFromEndPoint(dPs);
        }
    }
}
