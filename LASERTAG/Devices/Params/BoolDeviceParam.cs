/*
 * Models an on/off device setting on top of a numeric range parameter, where a checked flag picks
 * one of two optional raw codes. ToDataWrite turns the flag into the word sent to the device.
 * ToData reads a raw word back, sets the flag and decides whether the range value is kept.
 * IsChanged also compares the flag with a saved copy, and ToString prefers an on/off label.
 */
using System;

namespace LASERTAG.Devices {

    public class BoolDeviceParam : RangeDeviceParam {
        private ushort? _trueValue;
        public ushort? TrueValue {
            get { return _trueValue; }
            set { _trueValue = value; NotifyPropertyChanged(nameof(TrueValue)); }
        }

        private ushort? _falseValue;
        public ushort? FalseValue {
            get { return _falseValue; }
            set { _falseValue = value; NotifyPropertyChanged(nameof(FalseValue)); }
        }


        private bool _isChecked;
        public bool _isCheckedBeforeSave;
        public bool IsChecked {
            get { return _isChecked; }
            set { _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(invIsChecked));
                NotifyPropertyChanged(nameof(Description));
                NotifyPropertyChanged(nameof(IsChanged));
            }
        }
        public bool invIsChecked {
            get { return !IsChecked; }
            set { IsChecked = !value; }
        }

        public override bool IsChanged => base.IsChanged || _isCheckedBeforeSave != IsChecked;            
        

        public BoolDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                               ushort DefValue, ushort minValue, ushort maxValue, ushort Increment,
                               ushort? TrueValue, ushort? FalseValue, bool IsChecked,
                               bool isWord = false, bool IsInSets = true) :
                            base(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, IsInSets, isWord) {
            this.TrueValue = TrueValue;
            this.FalseValue = FalseValue;
            this.IsChecked = IsChecked;
            // Starting the saved copy opposite to the flag makes IsChanged report true right after
            // construction, until _isCheckedBeforeSave is set equal to IsChecked.
            this._isCheckedBeforeSave = !IsChecked;

            // When the code for the current state is null, the incoming value x is converted to
            // ushort and sent instead.
            ToDataWrite = (x, isBT) => this.IsChecked ?
                                (this.TrueValue ?? Convert.ToUInt16(x)) :
                                (this.FalseValue ?? Convert.ToUInt16(x));

            // A raw value equal to a defined code only sets the flag, and DefValue is returned in
            // its place.
            ToData = (x, isBT) => {
                if (x == this.TrueValue) {
                    this.IsChecked = true;
                    return this.DefValue;
                }
                if (x == this.FalseValue) {
                    this.IsChecked = false;
                    return this.DefValue;
                }
                // Any other value keeps x, and the flag turns on only when no TrueValue exists;
                // e.g. TrueValue 1, FalseValue null and x 5 give unchecked and 5.
                this.IsChecked = this.TrueValue == null;
                return x;
            };
        }

        public override string ToString() {            
            if (IsChecked && TrueValue != null) return LASERTAG.Properties.Resources.ttSwitchOn;
            if (!IsChecked && FalseValue != null) return LASERTAG.Properties.Resources.ttSwitchOff;
            return base.ToString();
        }
    }
}
