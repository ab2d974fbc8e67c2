/*
 * Serves as a menu of device buttons in which each click handler builds a fresh page for its
 * device and passes it through ToggleNewPage to MainWindow.ToggleFlyout. A mouse-wheel handler
 * lets the user page through a FlipView by scrolling. The page holds no state of its own between
 * clicks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LASERTAG.Pages;
using LASERTAG.Pages.Devices;
using MahApps.Metro.Controls;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для DevicesMenu.xaml
    /// </summary>
    public partial class DevicesMenu : CustomPage
    {
        public DevicesMenu()
        {
            InitializeComponent();
            // Setting the page as its own DataContext lets the XAML bindings resolve against this
            // page's members.
            this.DataContext = this;
        }

        /// <summary>
        /// Every shown button handler routes through here with a newly constructed page, so nothing
        /// from an earlier opening is reused.
        /// </summary>
        private void ToggleNewPage(CustomPage page)
        {
            MainWindow.ToggleFlyout(page);
        }

        private void btnGrenade_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Grenade());
        }

        private void btnHostage_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Hostage());
        }

        private void btnZhilet_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Zhilet());
        }

        private void btnCommandPost_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new CommandPost());
        }

        private void btnTank_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Tank());
        }

        private void btnRemoteControl_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new RemoteControl());
        }

        private void btnArtefact_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Artefact());
        }

        private void btnMedic_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Medic());
        }

        private void btnPro_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Pro());
        }

        private void btnSmartFAK_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new SmartFAK());
        }

        private void btnBomb_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Bomb());
        }

        private void btnUniversalPoint_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new UniversalPoint());
        }

        private void btnControlPoint_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new ControlPoint());
        }

        private void FlipView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            FlipView flip = sender as FlipView;
            // Scrolling down gives a negative Delta (a notch is usually -120), which moves
            // forward; scrolling up, or a Delta of zero, moves back.
            if (e.Delta < 0)
                flip.GoForward();
            else
                flip.GoBack();
        }

        /// <summary>
        /// This handler follows the same pattern as the other device buttons, creating a new Zombie
        /// page on each click.
        /// </summary>
        private void btnZombie_Click(object sender, RoutedEventArgs e)
        {
            ToggleNewPage(new Zombie());
        }
    }
}
