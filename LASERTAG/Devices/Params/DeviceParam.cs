/*
 * Models one device setting: where it lives (Address, and Address + 1 for the high byte of a
 * word), its default and current Value, and two replaceable converters between the double Value
 * and the 16-bit raw Data exchanged with a device. Data, DataL and DataH are always computed from
 * Value through these converters, so replacing ToDataWrite or ToData changes what is written and
 * read.
 */
using System;
using System.ComponentModel;

namespace LASERTAG.Devices {
    public enum ParamType { InnerPreset, Settings, Preset, Devices, PeripheralDevices, PeripheralDevicesCommand }

    /// <summary>
    /// Тип устройства перед USB базой (номер типа в ответе базы, 0 - устройства нет)
    /// </summary>
    public enum DeviceType {
        /// <summary>
        /// Numbering starts at 1 and continues in order, so dtPro is 8 and dtControlPoint is 11;
        /// USBDevice casts the type byte of the base's reply straight to this enum.
        /// </summary>
        dtTager = 1, dtCommandPost, dtSmartFAK, dtMedic, dtTank, dtArtefact, dtRemoteControl,
        dtPro, dtBomb, dtUniversalPoint, dtControlPoint
    }

    public interface ICommandParam {
        byte[] getCommand();
        byte[] getAnswer();
    }

    public class DeviceParam : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ParamType paramType { get; set; }
        public int Number { get; protected set; }
        public byte Address { get; set; }
        /// <summary>
        /// Byte arithmetic wraps here, so Address 255 gives AddressH 0.
        /// </summary>
        public byte AddressH => (byte)(Address + 1);
        public string Name { get; protected set; }
        public string Title { get; protected set; }
        public double DefValue { get; protected set; }
        public bool IsInSets { get; protected set; }
        public bool IsWord { get; protected set; }

        private string _edIzm = "";
        public string EdIzm {
            get { return _edIzm; }
            set { _edIzm = value; NotifyPropertyChanged(nameof(EdIzm)); }
        }

        /// <summary>
        /// Значение -> данные устройства (bool - по Bluetooth)
        /// </summary>
        public Func<double, bool, ushort> ToDataWrite { get; set; }
        /// <summary>
        /// Данные устройства -> значение (bool - по Bluetooth)
        /// </summary>
        public Func<ushort, bool, double> ToData { get; set; }
        /// <summary>
        /// Можно ли записывать параметр в устройство с этим ID
        /// </summary>
        public Func<byte?, EndPoint, bool> IsEnabledToWrite { get; set; } = (ID, ep) => true;

        private double _value;
        private double _valueBeforeSave;
        public double Value {
            get { return _value; }
            // An empty property name tells WPF bindings that all properties changed, so Data,
            // Description and IsChanged refresh too.
            set { _value = value; NotifyPropertyChanged(string.Empty); }
        }

        public ushort Data {
            // With the default converter, Value 300 gives Data 300 (0x012C), so DataL is 0x2C and
            // DataH is 0x01. Convert.ToUInt16 rounds half to even (2.5 gives 2) and throws
            // OverflowException outside 0..65535.
            get { return ToDataWrite(Value, false); }
            set { Value = ToData(value, false); }
        }
        public ushort DataToWrite => Data;
        public byte DataL => (byte)(Data & 0xFF);
        public byte DataH => (byte)(Data >> 8);

        /// <summary>
        /// _valueBeforeSave is assigned only in the constructor, so this reports whether Value
        /// differs from the starting default.
        /// </summary>
        public virtual bool IsChanged => _valueBeforeSave != Value;

        /// <summary>
        /// Trim drops the trailing space when EdIzm is empty, as in "Health: 100".
        /// </summary>
        public string Description => string.Format("{0}: {1} {2}", Title, ToString(), EdIzm).Trim();

        public DeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title, double DefValue,
                           bool IsInSets = true, bool IsWord = false) {
            this.paramType = paramType;
            this.Number = Number;
            this.Address = Address;
            this.Name = Name;
            this.Title = Title;
            this.DefValue = DefValue;
            this.IsInSets = IsInSets;
            this.IsWord = IsWord;
            ToDataWrite = (x, isBT) => Convert.ToUInt16(x);
            ToData = (x, isBT) => x;
            _value = DefValue;
            _valueBeforeSave = DefValue;
        }

        public override string ToString() {
            return Value.ToString();
        }
    }
}
