/*
 * Adds request and response byte builders to three parameter kinds: a range, an on/off and a list
 * parameter each gain public Command and Answer delegates. getCommand and getAnswer invoke these
 * with the parameter itself and a true flag. Whoever creates a parameter must assign both
 * delegates before these calls, otherwise invoking the null delegate throws
 * NullReferenceException.
 */
namespace LASERTAG.Devices {
    public class CommandDeviceParam : RangeDeviceParam, ICommandParam {
        /// <summary>
        /// The delegate receives the parameter itself, so the bytes can be built from its current
        /// value and settings.
        /// </summary>
        public System.Func<CommandDeviceParam, bool, byte[]> Command;
        public System.Func<CommandDeviceParam, bool, byte[]> Answer;

        /// <summary>
        /// Unlike the other two, this one takes double limits and defaults to a 0 to 255 range with
        /// step 1.
        /// </summary>
        public CommandDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                                  double DefValue, double minValue = 0, double maxValue = 255, double Increment = 1) :
                                                    base(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment) {

        }

        public byte[] getCommand() => Command(this, true);
        public byte[] getAnswer() => Answer(this, true);
    }

    public class BoolCommandDeviceParam : BoolDeviceParam, ICommandParam {
        public System.Func<BoolCommandDeviceParam, bool, byte[]> Command;
        public System.Func<BoolCommandDeviceParam, bool, byte[]> Answer;
        /// <summary>
        /// All arguments pass straight through to BoolDeviceParam, so TrueValue and FalseValue
        /// behave the same here.
        /// </summary>
        public BoolCommandDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                   ushort DefValue, ushort minValue, ushort maxValue, ushort Increment, ushort? TrueValue, ushort? FalseValue, bool IsChecked,
                   bool isWord = false, bool IsInSets = true) :
                        base(paramType, Number, Address, Name, Title, DefValue, minValue, maxValue, Increment, TrueValue, FalseValue, IsChecked, isWord, IsInSets) {

        }


        public byte[] getCommand() => Command(this, true);
        public byte[] getAnswer() => Answer(this, true);
    }

    public class ListCommandDeviceParam : ListDeviceParam, ICommandParam {
        public System.Func<ListCommandDeviceParam, bool, byte[]> Command;
        public System.Func<ListCommandDeviceParam, bool, byte[]> Answer;

        public ListCommandDeviceParam(ParamType paramType, int Number, byte Address, string Name, string Title,
                                      ushort DefValue, System.Collections.Generic.Dictionary<string, ushort> values,
                                      bool IsInSets = true, bool IsWord = false) :
                                                    base(paramType, Number, Address, Name, Title, DefValue, values, IsInSets, IsWord) {
            Values = values;
        }

        public byte[] getCommand() => Command(this, true);
        public byte[] getAnswer() => Answer(this, true);
    }
}
