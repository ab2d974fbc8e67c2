// Stand-in for MahApps.Metro (not served): only the members LASERTAG calls.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

[assembly: System.Windows.Markup.XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A plain WPF window; the real one adds Metro chrome.</summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>A text box for numbers; the app only binds its Text.</summary>
    public class NumericUpDown : TextBox
    {
    }

    /// <summary>Shows one item at a time and flips between them.</summary>
    public class FlipView : Selector
    {
        public static readonly DependencyProperty IsBannerEnabledProperty =
            DependencyProperty.Register(nameof(IsBannerEnabled), typeof(bool), typeof(FlipView), new PropertyMetadata(true));

        public FlipView()
        {
            Background = Brushes.Transparent;
            Template = CreateTemplate();
            Loaded += (sender, e) => SelectFirstIfNone();
        }

        /// <summary>Kept for XAML compatibility; no banner is drawn.</summary>
        public bool IsBannerEnabled
        {
            get { return (bool)GetValue(IsBannerEnabledProperty); }
            set { SetValue(IsBannerEnabledProperty, value); }
        }

        public void GoForward()
        {
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
            }
        }

        public void GoBack()
        {
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            SelectFirstIfNone();
        }

        private void SelectFirstIfNone()
        {
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The template shows only the selected item, without the navigation buttons, banner or
        /// transitions of MahApps' FlipView, so items change only through GoForward, GoBack or
        /// SelectedIndex.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetBinding(Border.BackgroundProperty, new Binding(nameof(Background)) { RelativeSource = RelativeSource.TemplatedParent });

            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(SelectedItem)) { RelativeSource = RelativeSource.TemplatedParent });
            border.AppendChild(presenter);

            return new ControlTemplate(typeof(FlipView)) { VisualTree = border };
        }
    }
}
