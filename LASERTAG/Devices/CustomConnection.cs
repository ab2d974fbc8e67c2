/*
 * Defines the shared side of a device link: subclasses supply single-parameter read, write and
 * command steps, and this class runs lists of them as batches on a thread-pool task, with progress
 * and a final success or error message shown through MainWindow. It also keeps the endpoints in
 * front of the base, treats the first one as the connected device, and raises OnEndPointsChanged
 * when a subclass calls RiseOnEndPointsChanged. The batch methods need MainWindow._main to be set,
 * because the dialog and the messages are shown on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LASERTAG.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace LASERTAG.Devices
{
    /// <summary>
    /// Связь с устройствами: запись и чтение параметров
    /// </summary>
    public abstract class CustomConnection : INotifyPropertyChanged
    {
        public enum ActionType { ReadSettings, WriteSettings }

        /// <summary>
        /// Типы тагеров
        /// </summary>
        public static string[] TagerSubclass
        {
            get
            {
                // Builds a new nine-element array from resource strings on every get, so changing
                // the returned array does not affect later calls.
                return new[] { Resources.ttTagerType1, Resources.ttTagerType2, Resources.ttTagerType3,
                               Resources.ttTagerType4, Resources.ttTagerType5, Resources.ttTagerType6,
                               Resources.ttTagerType7, Resources.ttTagerType8, Resources.ttTagerType9 };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual byte? ID { get; protected set; }

        /// <summary>
        /// Устройства перед базой
        /// </summary>
        public List<EndPoint> endPoints { get; protected set; } = new List<EndPoint>();

        /// <summary>
        /// Null when endPoints is empty, that is, when no device is in front of the base.
        /// </summary>
        public EndPoint connectedEndPoint
        {
            get { return endPoints.FirstOrDefault(); }
        }

        public delegate void EndPointsChangedEventHandler(CustomConnection sender);
        public event EndPointsChangedEventHandler OnEndPointsChanged;

        protected void RiseOnEndPointsChanged()
        {
            OnEndPointsChanged?.Invoke(this);
        }

        #region Шаги: один параметр, одна команда

        /// <summary>
        /// Записывает параметр в устройство перед базой (пропускает, если IsEnabledToWrite запрещает)
        /// </summary>
        public abstract bool writeParam(DeviceParam param);

        /// <summary>
        /// Читает параметр из устройства перед базой
        /// </summary>
        public abstract bool readParam(DeviceParam param);

        /// <summary>
        /// Отправляет команду параметра и ждёт ответ его длины
        /// </summary>
        public abstract bool sendCommand(ICommandParam param);

        /// <summary>
        /// Читает счётчик статистики тагера перед базой
        /// </summary>
        public abstract bool readStatistic(byte index, out ushort value);

        #endregion

        /// <summary>
        /// The optional action runs once, after the last parameter succeeds, and receives the
        /// dialog controller and the parameter count twice.
        /// </summary>
        public Task writeParamsToEndPoint(List<DeviceParam> parameters, Action<ProgressDialogController, int, int> action = null)
        {
            return writeParamsToEndPointAsync(parameters, ActionType.WriteSettings, action,
                Resources.ttProgressWriteSettingsTitle, Resources.ttProgressWriteSettingsBody, Resources.ttProgressWriteSuccessfull);
        }

        public Task readParamsFromEndPoint(List<DeviceParam> parameters)
        {
            return writeParamsToEndPointAsync(parameters, ActionType.ReadSettings, null,
                Resources.ttProgressReadSettingsTitle, Resources.ttProgressReadSettingsBody, Resources.ttProgressReadSuccessfull);
        }

        /// <summary>
        /// Пишет или читает параметры по одному с прогрессом, затем один раз вызывает action
        /// </summary>
        public async Task writeParamsToEndPointAsync(List<DeviceParam> parameters, ActionType actionType,
                                                     Action<ProgressDialogController, int, int> action,
                                                     string title, string message, string successMessage)
        {
            // The dialog cannot be cancelled (last argument false), and it is opened before the
            // worker starts because the worker reports progress on it.
            var controller = await DialogManager.ShowProgressAsync(MainWindow._main, title, message, false);
            Exception error = null;
            // Runs on the thread pool so blocking device steps do not freeze the window. Any
            // exception, including one from action, is captured instead of thrown, so the dialog
            // is always closed before the result message.
            await Task.Run(() =>
            {
                try
                {
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        var done = actionType == ActionType.ReadSettings ? readParam(parameters[i]) : writeParam(parameters[i]);
                        // The first failed step stops the batch: parameters already processed stay
                        // written or read, and later ones are not touched.
                        if (!done)
                            throw new Exception(Resources.ttConnectionIsLost);
                        // Progress is the fraction done, so 4 parameters give 0.25, 0.5, 0.75 and
                        // 1.0. With an empty list the loop is skipped and only action runs.
                        controller.SetProgress((i + 1.0) / parameters.Count);
                    }
                    action?.Invoke(controller, parameters.Count, parameters.Count);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            await controller.CloseAsync();

            if (error == null)
                await MainWindow.ShowMessage(successMessage, "", true, true);
            else
                await MainWindow.ShowMessage(Resources.ttProgressError, error.Message, true, false);
        }

        /// <summary>
        /// Отправляет команды параметров без устройства перед базой, с паузой delay мс
        /// </summary>
        public async Task writeParamsWithoutEndPoint(List<DeviceParam> parameters, int delay = 0)
        {
            // No progress dialog is shown here. Each parameter is cast to ICommandParam, so an
            // element that does not implement it ends the batch with an InvalidCastException, and
            // its message is shown as the error.
            Exception error = null;
            await Task.Run(() =>
            {
                try
                {
                    foreach (var param in parameters)
                    {
                        if (!sendCommand((ICommandParam)param))
                            throw new Exception(Resources.ttNoResponseFromUSBBase);
                        // The pause follows every command, including the last, so the call takes
                        // at least Count × delay ms; with delay 0 it only yields.
                        Thread.Sleep(delay);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });

            if (error == null)
                await MainWindow.ShowMessage(Resources.ttProgressWriteSuccessfull, "", true, true);
            else
                await MainWindow.ShowMessage(Resources.ttProgressError, error.Message, true, false);
        }
    }
}
