using System.Collections.Generic;
using System.Linq;

namespace LASERTAG.Devices
{
    /// <summary>
    /// ИК команда: 3 байта и устройства, в списках которых она есть
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Порядок совпадает с порядком флагов в конструкторе
        /// </summary>
        public enum CommandType
        {
            RemoteControl,
            Medic,
            CommandPostCaptRespawn,
            SmartFakAmmo,
            SmartFakHealth,
            SmartFakEnergy,
            CommandPostFAK
        }

        public Command(byte[] flags)
        {
            // Flag index i becomes CommandType i when its byte is 1; any other byte value is
            // ignored. Example: {1,0,1} gives RemoteControl and CommandPostCaptRespawn.
            commandTypes = Enumerable.Range(0, flags.Length).Where(i => flags[i] == 1).Select(i => (CommandType)i).ToList();
        }

        public byte[] cmd { get; set; }
        public string Name { get; set; }
        public string ToolTip { get; set; }
        public List<CommandType> commandTypes { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
