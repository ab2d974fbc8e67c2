using System;
using System.IO;
using LASERTAG.Properties;

namespace LASERTAG.Devices
{
    public abstract class CustomDevice : CustomConnection
    {
        public delegate void DataReceivedEventHandler(byte[] data);
        public event DataReceivedEventHandler OnDataReceived;

        /// <summary>
        /// Handlers run synchronously on the calling thread, and a raise with no subscribers is a
        /// no-op.
        /// </summary>
        protected void RiseOnDataReceived(byte[] data)
        {
            if (OnDataReceived != null)
                OnDataReceived(data);
        }

        public Stream stream { get; protected set; }
        public string Address { get; protected set; }

        /// <summary>
        /// ИД устройства. Не null, если устройство найдено (выполнена операция поиска устройства)
        /// </summary>
        public override byte? ID
        {
            get { return base.ID; }
            // Info and FoundDeviceInfo have no backing field and are computed from ID, so this
            // setter must announce them as well or bound views would show stale text.
            protected set 
            { 
                base.ID = value; NotifyPropertyChanged("ID");
                NotifyPropertyChanged("Info");
                NotifyPropertyChanged("FoundDeviceInfo");
            }
        }
        private string _Version;
        /// <summary>
        /// Version also feeds Info and FoundDeviceInfo, so it raises change notifications for both.
        /// </summary>
        public string Version { get { return _Version; } protected set { _Version = value; NotifyPropertyChanged("Version"); NotifyPropertyChanged("Info"); NotifyPropertyChanged("FoundDeviceInfo"); } }
        /// <summary>
        /// Info is recomputed from ToString on every read; its change notifications come only from
        /// the ID and Version setters.
        /// </summary>
        public string Info { get { return ToString(); } }

        private bool _viewIsConnected;
        public bool ViewIsConnected { get { return _viewIsConnected; } set { _viewIsConnected = value; NotifyPropertyChanged("ViewIsConnected"); } }

        public abstract bool IsConnected { get; }
        public abstract bool IsCorrectDevice { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract bool ExecuteCommand(byte[] command, int answerLength, out byte[] answer, int waitTime = 250, int RepeatCount = 10);

        private bool _deviceIsConnected;
        /// <summary>
        /// This flag decides FoundDeviceInfo's fallback when ID is null, so that property is
        /// re-announced here.
        /// </summary>
        public bool DeviceIsConnected { get { return _deviceIsConnected; } set { _deviceIsConnected = value; NotifyPropertyChanged("DeviceIsConnected"); NotifyPropertyChanged("FoundDeviceInfo"); } }
        private string _deviceInfo; //если устройство обнаружено, но устройство не является компьютерным оружием
        public string DeviceInfo
        {
            get { return _deviceInfo; }
            set { _deviceInfo = value; NotifyPropertyChanged("DeviceInfo"); NotifyPropertyChanged("FoundDeviceInfo"); }
        }
        private DeviceType _deviceType;
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            // Only DeviceType itself is announced, because no derived text depends on it.
            set { _deviceType = value; NotifyPropertyChanged("DeviceType"); }
        }

        public override string ToString()
        {
            // With ID null this gives the connected text followed by the search text; with ID 5
            // and Version "1.2" it ends in "ID:5 1.2".
            return Resources.ttUSBBaseConnected + " " + (!ID.HasValue ? Resources.ttSearchWeapon : String.Format("ID:{0} {1}", ID, Version));
        }

        public CustomDevice(string Address)
        {
            this.Address = Address;
        }

        public string FoundDeviceInfo
        {
            get
            {
                // ID wins first; otherwise an unconnected device shows the search text, and a
                // connected one shows DeviceInfo, which may be null.
                if (ID.HasValue) return String.Format("ID:{0} {1}", ID, Version);
                else if (!DeviceIsConnected) return Resources.ttSearchWeapon;
                else return DeviceInfo;
            }
        }
    }

    public class RangeDeviceParam : DeviceParam
    {
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double Increment { get; protected set; }
        public RangeDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title, double DefValue, double minValue = 0, double maxValue = 255, double Increment = 1, bool IsInSets = true, bool IsWord = false)
            : base(paramType, Number, Address, Name, Title, DefValue, IsInSets, IsWord)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            this.Increment = Increment;
            // The delegate reads MinValue and MaxValue at call time, so later changes to them
            // apply; isBT is ignored. With the defaults, 300 becomes 255 and -4 becomes 0.
            ToDataWrite = delegate(double  x, bool isBT)
                {
                    double a = x;
                    a = a < MinValue ? MinValue : a;
                    a = a > MaxValue ? MaxValue : a;
                    // Convert.ToUInt16 rounds half to even, so 2.5 gives 2, and it throws
                    // OverflowException if the clamp bounds allow values outside 0 to 65535.
                    return Convert.ToUInt16(a);
                };
        }
    }
}
