/*
 * Base for the program's pages. It exposes the one USB base held by MainWindow, a parameter set
 * shared by every page, and whether device actions are allowed. Device events are subscribed only
 * while the page is loaded. They are passed through the page's Dispatcher before reaching the
 * virtual hooks that subclasses override.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LASERTAG.Devices;

namespace LASERTAG.Pages
{
    /// <summary>
    /// Основа страниц: USB база, общие параметры, доступность действий
    /// </summary>
    public class CustomPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every page reads and edits the same parameter values.
        /// </summary>
        private static readonly gen4DeviceParams _paramsInInterface = new gen4DeviceParams();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Чтобы "Resources.<строка>" в коде страниц означало строки программы, а не FrameworkElement.Resources
        /// </summary>
        public static new LASERTAG.Properties.Resources Resources { get; } = new LASERTAG.Properties.Resources();

        public CustomPage()
        {
            // Subscribing on Loaded and removing the handlers on Unloaded means a hidden page gets
            // no device events.
            Loaded += (s, e) =>
            {
                connection.OnEndPointsChanged += endPointsChanged;
                usbDevice.OnDataReceived += dataReceived;
            };
            Unloaded += (s, e) =>
            {
                connection.OnEndPointsChanged -= endPointsChanged;
                usbDevice.OnDataReceived -= dataReceived;
            };
        }

        /// <summary>
        /// Both properties return the same MainWindow.usbDevice object, typed once as USBDevice and
        /// once as CustomConnection.
        /// </summary>
        public USBDevice usbDevice
        {
            get { return MainWindow.usbDevice; }
        }

        public CustomConnection connection
        {
            get { return MainWindow.usbDevice; }
        }

        public gen4DeviceParams ParamsInInterface
        {
            get { return _paramsInInterface; }
        }

        /// <summary>
        /// Recomputed on each read; bindings see a new value only after
        /// NotifyPropertyChanged("IsActionEnabled").
        /// </summary>
        public bool IsActionEnabled
        {
            get { return OnIsActionEnabled(); }
        }

        /// <summary>
        /// Можно ли писать/читать: по умолчанию - база подключена
        /// </summary>
        public virtual bool OnIsActionEnabled()
        {
            return usbDevice.IsCorrectDevice;
        }

        private void endPointsChanged(CustomConnection sender)
        {
            // BeginInvoke queues the hook on the page's dispatcher thread and returns at once, so
            // overrides may touch controls.
            Dispatcher.BeginInvoke(new System.Action(() => onEndPointsChanged(sender)));
        }

        private void dataReceived(byte[] data)
        {
            Dispatcher.BeginInvoke(new System.Action(() => OnDataReceived(data)));
        }

        /// <summary>
        /// Overrides should call the base method, or IsActionEnabled bindings stop refreshing when
        /// the connection changes.
        /// </summary>
        protected virtual void onEndPointsChanged(CustomConnection sender)
        {
            NotifyPropertyChanged("IsActionEnabled");
        }

        /// <summary>
        /// Данные, принятые базой без запроса, пока страница показана
        /// </summary>
        public virtual void OnDataReceived(byte[] data)
        {
        }

        /// <summary>
        /// Страница скрывается
        /// </summary>
        public virtual Task<bool> OnHide()
        {
            // True lets the page be hidden; an override can return false.
            return Task.FromResult(true);
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
