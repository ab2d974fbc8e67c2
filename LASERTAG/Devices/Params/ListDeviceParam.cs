/*
 * Represents a setting chosen from named options, each name mapped to a raw ushort. SelectedItem
 * returns the first name whose code equals Data and throws if none match. Setting it stores that
 * name's code and throws KeyNotFoundException for an unknown name. ToString shows the same name.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace LASERTAG.Devices {   
    public class ListDeviceParam : DeviceParam {
        public Dictionary<string, ushort> Values { get; protected set; }

        public IEnumerable Keys => Values.Keys;

        public string SelectedItem {
            get => Values.First(x => x.Value == Data).Key;
            set { Data = Values[value];
                NotifyPropertyChanged(nameof(SelectedItem)); }
        }

        public ListDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                               ushort DefValue, Dictionary<string, ushort> values, bool IsInSets = true, bool IsWord = false) :
                                base(paramType, Number, Address, Name, Title, DefValue, IsInSets, IsWord) {
            Values = values;
        }

        public override string ToString() {
            return SelectedItem;
        }
    }
}
