/*
 * Holds one preset: a list of DeviceParam objects that a subclass fills in Init through the Add
 * helpers, plus a name, an order and a file path. The preset is saved to and loaded from a small
 * XML file that stores each parameter's Value under its Name, so Name is what ties a file entry to
 * a list item. DevicesParams exposes only the parameters of type Devices or PeripheralDevices.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace LASERTAG.Devices
{
    /// <summary>
    /// Набор параметров устройства (пресет)
    /// </summary>
    public abstract class CustomDeviceParams : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by the helpers and the file methods; its order is the order in which parameters
        /// are written to the file.
        /// </summary>
        protected List<DeviceParam> _params;

        public CustomDeviceParams()
        {
            _params = new List<DeviceParam>();
            // Init is called from the base constructor, so it runs before the subclass constructor
            // body; it can use _params, but not anything that body sets up.
            Init();
        }

        protected abstract void Init();

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Параметры устройств (не тагера)
        /// </summary>
        public List<DeviceParam> DevicesParams
        {
            // Builds a new filtered list on every get, so adding to it does not change _params,
            // but it holds the same DeviceParam instances.
            get { return _params.Where(p => p.paramType == ParamType.Devices || p.paramType == ParamType.PeripheralDevices).ToList(); }
        }

        private string _presetName = "";
        public string PresetName
        {
            get { return _presetName; }
            // Every set raises PropertyChanged, even when the value is unchanged.
            set { _presetName = value; NotifyPropertyChanged("PresetName"); }
        }

        private int _order;
        public int Order
        {
            get { return _order; }
            set { _order = value; NotifyPropertyChanged("Order"); }
        }

        /// <summary>
        /// Файл пресета
        /// </summary>
        public string FileName { get; set; }

        #region Добавление параметров

        protected void AddBoolParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                                    ushort DefValue, ushort minValue, ushort maxValue, ushort Increment,
                                    ushort? TrueValue, ushort? FalseValue, bool IsChecked, bool isWord)
        {
            _params.Add(new BoolDeviceParam(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, TrueValue, FalseValue, IsChecked, isWord));
        }

        protected void AddBoolCommandParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                                           ushort DefValue, ushort minValue, ushort maxValue, ushort Increment,
                                           ushort? TrueValue, ushort? FalseValue, bool IsChecked, bool isWord)
        {
            _params.Add(new BoolCommandDeviceParam(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, TrueValue, FalseValue, IsChecked, isWord));
        }

        protected void AddListParamByte(ParamType paramType, int Number, byte Address, string Name, string Title,
                                        ushort DefValue, Dictionary<string, ushort> values)
        {
            _params.Add(new ListDeviceParam(paramType, Number, Address, Name, Title, DefValue, values));
        }

        /// <summary>
        /// The Byte and Word helpers differ only in the two trailing true arguments passed to the
        /// parameter constructor.
        /// </summary>
        protected void AddListParamWord(ParamType paramType, int Number, byte Address, string Name, string Title,
                                        ushort DefValue, Dictionary<string, ushort> values)
        {
            _params.Add(new ListDeviceParam(paramType, Number, Address, Name, Title, DefValue, values, true, true));
        }

        protected void AddListCommandParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                                           ushort DefValue, Dictionary<string, ushort> values)
        {
            _params.Add(new ListCommandDeviceParam(paramType, Number, Address, Name, Title, DefValue, values));
        }

        protected void AddRangeParamByte(ParamType paramType, int Number, byte Address, string Name, string Title,
                                         double DefValue, double minValue, double maxValue, double Increment)
        {
            _params.Add(new RangeDeviceParam(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment));
        }

        protected void AddRangeParamWord(ParamType paramType, int Number, byte Address, string Name, string Title,
                                         double DefValue, double minValue, double maxValue, double Increment)
        {
            _params.Add(new RangeDeviceParam(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, true, true));
        }

        protected void AddRangeParamDouble(ParamType paramType, int Number, byte Address, string Name, string Title,
                                           double DefValue, double minValue, double maxValue, double Increment, bool isWord)
        {
            // Unlike the Word helper, this one takes the word flag from the caller.
            _params.Add(new RangeDeviceParam(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, true, isWord));
        }

        #endregion

        #region Файл пресета

        /// <summary>
        /// Пишет пресет в его файл: имя, порядок и значения параметров
        /// </summary>
        public void WriteToFile()
        {
            var xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            var xPreset = xDoc.CreateElement("Preset");
            xDoc.AppendChild(xPreset);
            xPreset.SetAttribute("Name", PresetName);
            // Order and values are written with the invariant culture, so a file saved under a
            // comma-decimal locale reads back the same.
            xPreset.SetAttribute("Order", Order.ToString(CultureInfo.InvariantCulture));
            foreach (var p in _params)
            {
                var xParam = xDoc.CreateElement("Param");
                xPreset.AppendChild(xParam);
                xParam.SetAttribute("Name", p.Name);
                // The "R" round-trip format keeps enough digits for double.Parse to return the
                // same double, so 1/3 keeps all its digits.
                xParam.SetAttribute("Value", p.Value.ToString("R", CultureInfo.InvariantCulture));
            }
            // Creates the folder if it is missing, so a new preset can be saved straight away;
            // FileName must be set before this call.
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            xDoc.Save(FileName);
        }

        /// <summary>
        /// Читает пресет из файла
        /// </summary>
        public void ReadFromFile(string FileName)
        {
            var xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xDoc.XmlResolver = null;
            xDoc.Load(FileName);
            this.FileName = FileName;
            var xPreset = xDoc.DocumentElement;
            PresetName = xPreset.GetAttribute("Name");
            // A missing Order attribute reads as an empty string, and int.Parse then throws
            // FormatException after PresetName is already set.
            Order = int.Parse(xPreset.GetAttribute("Order"), CultureInfo.InvariantCulture);
            foreach (XmlElement xParam in xPreset.GetElementsByTagName("Param"))
            {
                // Matching is by Name: file entries with unknown names are skipped, parameters
                // absent from the file keep their current values, and if two parameters share a
                // name only the first one is set.
                var p = _params.FirstOrDefault(x => x.Name == xParam.GetAttribute("Name"));
                if (p != null)
                    p.Value = double.Parse(xParam.GetAttribute("Value"), CultureInfo.InvariantCulture);
            }
        }

        #endregion
    }
}
