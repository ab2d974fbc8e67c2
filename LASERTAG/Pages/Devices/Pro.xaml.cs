/*
 * Edits and uploads presets for a Pro device. The presets come from one shared template collection
 * shown in a DataGrid, and rows can be reordered by dragging, which renumbers each preset's Order.
 * On Write each preset is flattened into a 22-address block of parameters: twelve name characters
 * encoded through a character table, then nine settings at fixed offsets. When the page hides,
 * every preset is saved to its file on a background task.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using LASERTAG.Pages;
using System.Threading.Tasks;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using LASERTAG.Devices;
using LASERTAG.Converters;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using BaseExtentionLibrary;

namespace LASERTAG.Pages.Devices
{
    public partial class Pro : CustomPage
    {
        /// <summary>
        /// Lookup for name characters that have a device-specific byte code; characters missing
        /// here go through the fallback in Write_Click.
        /// </summary>
        private Dictionary<char, byte> convertDictionary = new Dictionary<char, byte>
        {
            { 'А', 0x41 }, { 'Б', 0xA0 }, { 'В', 0x42 }, { 'Г', 0xA1 }, { 'Д', 0xE0 }, { 'Е', 0x45 }, { 'Ё', 0xA2 },
            { 'Ж', 0xA3 }, { 'З', 0xA4 }, { 'И', 0xA5 }, { 'Й', 0xA6 }, { 'К', 0x4B }, { 'Л', 0xA7 }, { 'М', 0x4D },
            { 'Н', 0x48 }, { 'О', 0x4F }, { 'П', 0xA8 }, { 'Р', 0x50 }, { 'С', 0x43 }, { 'Т', 0x54 }, { 'У', 0xA9 },
            { 'Ф', 0xAA }, { 'Х', 0x58 }, { 'Ц', 0xE1 }, { 'Ч', 0xAB }, { 'Ш', 0xAC }, { 'Щ', 0xE2 }, { 'Ъ', 0xAD },
            { 'Ы', 0xAE }, { 'Ь', 0x62 }, { 'Э', 0xAF }, { 'Ю', 0xB0 }, { 'Я', 0xB1 }, { 'а', 0x61 }, { 'б', 0xB2 },
            { 'в', 0xB3 }, { 'г', 0xB4 }, { 'д', 0xE3 }, { 'е', 0x65 }, { 'ё', 0xB5 }, { 'ж', 0xB6 }, { 'з', 0xB7 },
            { 'и', 0xB8 }, { 'й', 0xB9 }, { 'к', 0xBA }, { 'л', 0xBB }, { 'м', 0xBC }, { 'н', 0xBD }, { 'о', 0x6F },
            { 'п', 0xBE }, { 'р', 0x70 }, { 'с', 0x63 }, { 'т', 0xBF }, { 'у', 0x79 }, { 'ф', 0xE4 }, { 'х', 0x78 },
            { 'ц', 0xE5 }, { 'ч', 0xC0 }, { 'ш', 0xC1 }, { 'щ', 0xE6 }, { 'ъ', 0xC2 }, { 'ы', 0xC3 }, { 'ь', 0xC4 },
            { 'э', 0xC5 }, { 'ю', 0xC6 }, { 'я', 0xC7 }
        };

        /// <summary>
        /// Every Pro page binds to this one shared instance, so edits and reorders here are not
        /// local to a page.
        /// </summary>
        public ListOfPresets Presets
        {
            get { return LASERTAG.Devices.ListOfPresets.ProTemplateInstance; }
        }

        private object _targetItem;
        /// <summary>
        /// The row being dragged; it is set only while DoDragDrop runs and is read by
        /// myDataGrid_Drop.
        /// </summary>
        private object _draggedData;

        public Pro()
        {
            // This static switch is turned on before InitializeComponent so the converter is
            // already enabled when the XAML bindings are created.
            LASERTAG.Converters.ConvertBoolToVisibility.isConverterEnabled = true;
            InitializeComponent();
            this.DataContext = this;
        }

        public override bool OnIsActionEnabled()
        {
            // Write is allowed only for a connected Pro device that exposes at least one endpoint.
            return base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == DeviceType.dtPro;
        }

        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            List<DeviceParam> parameters = new List<DeviceParam>();

            //Обработка "Пресетов"
            RangeDeviceParam ddp;
            // Base address of the current preset's block. For the second preset it is 22: the name
            // sits at 22..33, damage at 34 and firing mode at 43.
            Byte addr = 0;
            foreach (gen4DeviceParams v in Presets)
            {
                //"Значение каждого символа", .. 12 = Имя одного пресета..
                for (int i = 0; i < 12; i++)
                {
                    // Names are padded with spaces or cut to exactly 12 characters; for example, a
                    // six-letter name yields six codes followed by six spaces.
                    char charInPresetName = (i < v.PresetName.Length) ? v.PresetName[i] : ' ';
                    // A table hit uses the table code. Otherwise a character code up to 255 is
                    // sent as is (Latin 'Z' becomes 0x5A), and anything else becomes a space.
                    byte charInPresetNameCode = convertDictionary.ContainsKey(charInPresetName) ? convertDictionary[charInPresetName] : (charInPresetName <= 255 ? Convert.ToByte(charInPresetName) : (byte)' ');
                    ddp = new RangeDeviceParam(ParamType.PeripheralDevices, -1, (byte)(i + addr), "", "", charInPresetNameCode);
                    parameters.Add(ddp);
                }
                //"Повреждения"
                v.pDamage.paramType = ParamType.PeripheralDevices;
                // Each setting is retyped as a peripheral parameter and given an absolute address
                // inside the block; these assignments change the preset objects themselves.
                v.pDamage.Address = (byte)(12 + addr);
                parameters.Add(v.pDamage);
                //"Частота выстрелов"
                v.pFireRate.paramType = ParamType.PeripheralDevices;
                v.pFireRate.Address = (byte)(13 + addr);
                parameters.Add(v.pFireRate);
                //"Время перезарядки"
                v.pReloadTime.paramType = ParamType.PeripheralDevices;
                v.pReloadTime.Address = (byte)(15 + addr);
                parameters.Add(v.pReloadTime);
                //"Здоровье"
                v.pHealth.paramType = ParamType.PeripheralDevices;
                v.pHealth.Address = (byte)(16 + addr);
                parameters.Add(v.pHealth);
                //"Время неуязвимости"
                v.pTimeUnbreakable.paramType = ParamType.PeripheralDevices;
                v.pTimeUnbreakable.Address = (byte)(17 + addr);
                parameters.Add(v.pTimeUnbreakable);
                //"Время контузии"
                v.pTimeShock.paramType = ParamType.PeripheralDevices;
                v.pTimeShock.Address = (byte)(18 + addr);
                parameters.Add(v.pTimeShock);
                //"Количество патронов"
                v.pCatridges.paramType = ParamType.PeripheralDevices;
                v.pCatridges.Address = (byte)(19 + addr);
                parameters.Add(v.pCatridges);
                //"Количество обойм"
                v.pClips.paramType = ParamType.PeripheralDevices;
                v.pClips.Address = (byte)(20 + addr);
                parameters.Add(v.pClips);
                //"Режим стрельбы"
                v.pFiringMode.paramType = ParamType.PeripheralDevices;
                v.pFiringMode.Address = (byte)(21 + addr);
                parameters.Add(v.pFiringMode);
                // A block uses offsets up to 21, so the next preset starts 22 addresses later;
                // addr is a byte, so the sum wraps modulo 256.
                addr += 22;
            }

            // No callback is passed for Pro writes.
            await usbDevice.writeParamsToEndPoint(parameters, null);
        }

        /// <summary>
        /// Событие для DataGrid-а с возможностью включения перетаскиваний строк.
        /// </summary>
        private void myDataGrid_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A drag starts only while the left button is held, and not over a NumericUpDown or
            // TextBox, so editing values inside a row still works.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (FindVisualParent<MahApps.Metro.Controls.NumericUpDown>(e.OriginalSource as UIElement) != null)
                {
                    return;
                }
                else if (FindVisualParent<System.Windows.Controls.TextBox>(e.OriginalSource as UIElement) != null)
                {
                    return;
                }
                // The dragged row is the grid's current selection, not necessarily the row under
                // the pointer.
                var dgRowItem = dgPresets.SelectedItem;
                if (dgRowItem != null)
                {
                    _draggedData = dgRowItem;
                    // A fresh Guid is the drag payload. Both drop handlers accept only data equal
                    // to it, so only the drag started here is accepted.
                    _draggedDataChecker = Guid.NewGuid();
                    DragDrop.DoDragDrop(dgPresets, _draggedDataChecker, DragDropEffects.Move);
                    // DoDragDrop blocks until the drag ends, so the drop handler has already run
                    // when these fields are cleared.
                    _draggedData = null;
                    _draggedDataChecker = Guid.Empty;
                }
            }
        }

        private Guid _draggedDataChecker = Guid.Empty;
        /// <summary>
        /// Обработчик для DataGrid-а, чтобы контролировать возможность перетаскивания.
        /// </summary>
        private void DataGrid_CheckDropTarget(object sender, DragEventArgs e)
        {
            e.Effects = System.Windows.DragDropEffects.None;
            // The default is no drop. Move is shown only when the payload is a Guid whose string
            // form matches the Guid of the drag in progress.
            if (e.Data.GetDataPresent(Guid.Empty.GetType()))
            {
                var _tempHash = e.Data.GetData(Guid.Empty.GetType());
                e.Effects = (_draggedDataChecker.ToString().Equals(_tempHash.ToString())) ? DragDropEffects.Move : DragDropEffects.None;
            }
        }

        /// <summary>
        /// Событие для DataGrid-а, которые обрабатывает только перемещение объекта в список.
        /// </summary>
        private void myDataGrid_Drop(object sender, DragEventArgs e)
        {
            e.Effects = System.Windows.DragDropEffects.None;
            // The event is marked handled whether or not the move happens, so the drop is not
            // processed further up.
            e.Handled = true;
            if (e.Data.GetDataPresent(Guid.Empty.GetType()))
            {
                var _tempHash = e.Data.GetData(Guid.Empty.GetType());
                // The target is the row under the pointer; a drop outside any row, or with a
                // different Guid, changes nothing.
                var dgRow = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);
                if (dgRow != null && _draggedDataChecker.ToString().Equals(_tempHash.ToString()))
                {
                    gen4DeviceParams draggedItem = (gen4DeviceParams)_draggedData;
                    gen4DeviceParams target = (gen4DeviceParams)(dgRow.DataContext);
                    int draggedItemIndex = Presets.IndexOf(draggedItem);
                    int targetIndex = Presets.IndexOf(target);
                    Presets.Move(draggedItemIndex, targetIndex);
                    // Order is renumbered 1, 2, 3 and so on, following the collection's new
                    // sequence after the move.
                    int f = 1; foreach (var v in Presets) v.Order = f++;
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree, starting with the element itself, and returns the first
        /// element of type T. It returns null when the start is null, at the root, or when a parent
        /// is not a UIElement.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                    return correctlyTyped;

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        public override async Task<bool> OnHide()
        {
            // The base hide runs first; then all presets are written to files off the UI thread,
            // and the method returns true once every write finishes.
            await base.OnHide();
            return await Task.Factory.StartNew(() => {
                foreach (var ph in Presets) ph.WriteToFile();
                return true;
            });
        }
    }
}
