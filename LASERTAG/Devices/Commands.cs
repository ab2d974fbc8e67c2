/*
 * Builds a fixed table of named device commands and publishes it through one static field. The
 * static constructor creates the list, appends each entry in a set order and stores it in
 * ListOfCommands only after the last Add. Each entry pairs a seven-element 0/1 array, handed to
 * the Command constructor, with a three-byte cmd payload and a name and tooltip taken from the
 * project resources. Outside code reads the table through ListOfCommands and cannot make another
 * instance, because the only instance constructor is private.
 */
using System.Collections.Generic;
using System.Management;

namespace LASERTAG.Devices
{
    /// <summary>
    /// Deriving from List&lt;Command&gt; makes the table itself the list, so indexing, enumeration
    /// and the insertion order below are exactly what callers get. The list stays mutable: Add or
    /// Remove calls made through ListOfCommands change the one shared table.
    /// </summary>
    public class Commands : List<Command>
    {
        /// <summary>
        /// Private, so outside code cannot call new Commands(). Only the static constructor below
        /// creates an instance.
        /// </summary>
        private Commands() { }

        /// <summary>
        /// The field is public and not readonly, so any code may replace it. The runtime runs the
        /// static constructor before the first read, so that first read already sees the filled
        /// table.
        /// </summary>
        public static Commands ListOfCommands;

        /// <summary>
        /// Runs once, on first use of the type, and the runtime makes other threads wait until it
        /// finishes. The resource strings read here are stored in each entry, so later changes to
        /// the resource culture do not update Name or ToolTip.
        /// </summary>
        static Commands()
        {
            var commands = new Commands();
            // For each entry, the seven 0/1 values go to the Command constructor, cmd holds the
            // three bytes, and Name and ToolTip come from resource keys with the same number. That
            // number does not follow list order: 048 sits between 007 and 008.
            commands.Add(new Command(new byte[] { 1, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x80, 0x01, 0xE8 }, Name = Properties.Resources.ttCommand007, ToolTip = Properties.Resources.ttCommandHelp007 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x80, 0x05, 0xE8 }, Name = Properties.Resources.ttCommand048, ToolTip = Properties.Resources.ttCommandHelp048 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x80, 0x0A, 0xE8 }, Name = Properties.Resources.ttCommand008, ToolTip = Properties.Resources.ttCommandHelp008 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x80, 0x32, 0xE8 }, Name = Properties.Resources.ttCommand009, ToolTip = Properties.Resources.ttCommandHelp009 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x80, 0x64, 0xE8 }, Name = Properties.Resources.ttCommand010, ToolTip = Properties.Resources.ttCommandHelp010 });
            // The three rows with first byte 0x81 share one flag array and differ only in the
            // second byte (0x0A, 0x32, 0x64). These are the same second bytes the 0x80 group above
            // ends with.
            commands.Add(new Command(new byte[] { 1, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x81, 0x0A, 0xE8 }, Name = Properties.Resources.ttCommand057, ToolTip = Properties.Resources.ttCommandHelp057 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x81, 0x32, 0xE8 }, Name = Properties.Resources.ttCommand058, ToolTip = Properties.Resources.ttCommandHelp058 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x81, 0x64, 0xE8 }, Name = Properties.Resources.ttCommand059, ToolTip = Properties.Resources.ttCommandHelp059 });
            // The 0x83 rows start here. Unlike the 0x80 and 0x81 groups, their flag arrays change
            // from row to row, so when a row is edited or copied it must keep its own array.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x00, 0xE8 }, Name = Properties.Resources.ttCommand001, ToolTip = Properties.Resources.ttCommandHelp001 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x01, 0xE8 }, Name = Properties.Resources.ttCommand002, ToolTip = Properties.Resources.ttCommandHelp002 });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 0, 1 }) { cmd = new byte[] { 0x83, 0x04, 0xE8 }, Name = Properties.Resources.ttCommand044, ToolTip = Properties.Resources.ttCommandHelp044 });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 1 }) { cmd = new byte[] { 0x83, 0x05, 0xE8 }, Name = Properties.Resources.ttCommand003, ToolTip = Properties.Resources.ttCommandHelp003 });
            commands.Add(new Command(new byte[] { 1, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x06, 0xE8 }, Name = Properties.Resources.ttCommand005, ToolTip = Properties.Resources.ttCommandHelp005 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x09, 0xE8 }, Name = Properties.Resources.ttCommand013, ToolTip = Properties.Resources.ttCommandHelp013 });
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 1, 1 }) { cmd = new byte[] { 0x83, 0x0C, 0xE8 }, Name = Properties.Resources.ttCommand004, ToolTip = Properties.Resources.ttCommandHelp004 });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0x0D, 0xE8 }, Name = Properties.Resources.ttCommand006, ToolTip = Properties.Resources.ttCommandHelp006 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x0E, 0xE8 }, Name = Properties.Resources.ttCommand014, ToolTip = Properties.Resources.ttCommandHelp014 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x14, 0xE8 }, Name = Properties.Resources.ttCommand043, ToolTip = Properties.Resources.ttCommandHelp043 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0x16, 0xE8 }, Name = Properties.Resources.ttCommand019, ToolTip = Properties.Resources.ttCommandHelp019 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0x17, 0xE8 }, Name = Properties.Resources.ttCommand020, ToolTip = Properties.Resources.ttCommandHelp020 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0x20, 0xE8 }, Name = Properties.Resources.ttCommand017, ToolTip = Properties.Resources.ttCommandHelp017 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0x22, 0xE8 }, Name = Properties.Resources.ttCommand018, ToolTip = Properties.Resources.ttCommandHelp018 });
            // Second bytes 0xF8 and 0xF9 end this run. Further rows with first byte 0x83 appear
            // later (0x23 and 0xFA to 0xFD), so this first byte is spread over three places in the
            // list.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0xF8, 0xE8 }, Name = Properties.Resources.ttCommand015, ToolTip = Properties.Resources.ttCommandHelp015 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x83, 0xF9, 0xE8 }, Name = Properties.Resources.ttCommand016, ToolTip = Properties.Resources.ttCommandHelp016 });
            // The 0x8A rows share {0,1,0,1,0,0,0}. Their first flag is 0, unlike every row above.
            commands.Add(new Command(new byte[] { 0, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x8A, 0x01, 0xE8 }, Name = Properties.Resources.ttCommand060, ToolTip = Properties.Resources.ttCommandHelp060 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x8A, 0x02, 0xE8 }, Name = Properties.Resources.ttCommand061, ToolTip = Properties.Resources.ttCommandHelp061 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x8A, 0x05, 0xE8 }, Name = Properties.Resources.ttCommand062, ToolTip = Properties.Resources.ttCommandHelp062 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 1, 0, 0, 0 }) { cmd = new byte[] { 0x8A, 0x0A, 0xE8 }, Name = Properties.Resources.ttCommand063, ToolTip = Properties.Resources.ttCommandHelp063 });
            // The 0x8B rows share {0,1,0,0,1,0,0}, which differs from the 0x8A array only in the
            // fourth and fifth flags.
            commands.Add(new Command(new byte[] { 0, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x8B, 0x00, 0xE8 }, Name = Properties.Resources.ttCommand051, ToolTip = Properties.Resources.ttCommandHelp051 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x8B, 0x02, 0xE8 }, Name = Properties.Resources.ttCommand052, ToolTip = Properties.Resources.ttCommandHelp052 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x8B, 0x06, 0xE8 }, Name = Properties.Resources.ttCommand053, ToolTip = Properties.Resources.ttCommandHelp053 });
            commands.Add(new Command(new byte[] { 0, 1, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0x8B, 0x0E, 0xE8 }, Name = Properties.Resources.ttCommand054, ToolTip = Properties.Resources.ttCommandHelp054 });
            // The 0xA8 rows use second bytes 1 to 8 in steps of one. All share {1,0,0,0,0,0,0}
            // except the 0x07 row, which also sets the fifth flag.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x01, 0xE8 }, Name = Properties.Resources.ttCommand021, ToolTip = Properties.Resources.ttCommandHelp021 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x02, 0xE8 }, Name = Properties.Resources.ttCommand022, ToolTip = Properties.Resources.ttCommandHelp022 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x03, 0xE8 }, Name = Properties.Resources.ttCommand023, ToolTip = Properties.Resources.ttCommandHelp023 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x04, 0xE8 }, Name = Properties.Resources.ttCommand024, ToolTip = Properties.Resources.ttCommandHelp024 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x05, 0xE8 }, Name = Properties.Resources.ttCommand025, ToolTip = Properties.Resources.ttCommandHelp025 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x06, 0xE8 }, Name = Properties.Resources.ttCommand026, ToolTip = Properties.Resources.ttCommandHelp026 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xA8, 0x07, 0xE8 }, Name = Properties.Resources.ttCommand027, ToolTip = Properties.Resources.ttCommandHelp027 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA8, 0x08, 0xE8 }, Name = Properties.Resources.ttCommand028, ToolTip = Properties.Resources.ttCommandHelp028 });
            // The 0xA9 rows count the second byte from 0 to 3, all with the same flag array.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xA9, 0x00, 0xE8 }, Name = Properties.Resources.ttCommand039, ToolTip = Properties.Resources.ttCommandHelp039 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xA9, 0x01, 0xE8 }, Name = Properties.Resources.ttCommand040, ToolTip = Properties.Resources.ttCommandHelp040 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xA9, 0x02, 0xE8 }, Name = Properties.Resources.ttCommand041, ToolTip = Properties.Resources.ttCommandHelp041 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xA9, 0x03, 0xE8 }, Name = Properties.Resources.ttCommand042, ToolTip = Properties.Resources.ttCommandHelp042 });
            // These two 0xC4 rows end in 0xC4 and 0x3B rather than the 0xE8 that ends most rows.
            // The third byte is therefore not constant and must be kept exactly as written.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xC4, 0x00, 0xC4 }, Name = Properties.Resources.ttCommand038, ToolTip = Properties.Resources.ttCommandHelp038 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 1, 0, 0 }) { cmd = new byte[] { 0xC4, 0xFF, 0x3B }, Name = Properties.Resources.ttCommand037, ToolTip = Properties.Resources.ttCommandHelp037 });
            // The 0xA6 rows come after 0xC4 and before a late 0x83 row. The list is in insertion
            // order, not sorted by bytes, so each entry's position depends on where its Add sits
            // here.
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA6, 0x0F, 0xE8 }, Name = Properties.Resources.ttCommand064, ToolTip = Properties.Resources.ttCommandHelp064 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA6, 0x3C, 0xE8 }, Name = Properties.Resources.ttCommand065, ToolTip = Properties.Resources.ttCommandHelp065 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA6, 0x78, 0xE8 }, Name = Properties.Resources.ttCommand066, ToolTip = Properties.Resources.ttCommandHelp066 });
            commands.Add(new Command(new byte[] { 1, 0, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0xA6, 0xB4, 0xE8 }, Name = Properties.Resources.ttCommand067, ToolTip = Properties.Resources.ttCommandHelp067 });
            // This is the only row whose flag array is {0,1,0,0,0,0,0}. Its bytes 0x83 0x23 fit
            // the 0x83 group above, but the entry is appended at this position.
            commands.Add(new Command(new byte[] { 0, 1, 0, 0, 0, 0, 0 }) { cmd = new byte[] { 0x83, 0x23, 0xE8 }, Name = Properties.Resources.ttCommand068, ToolTip = Properties.Resources.ttCommandHelp068 });
            // In the 0xB4 rows the third byte equals 0xB4 plus the second byte. For example,
            // second byte 0x01 gives 0xB5 and second byte 0x03 gives 0xB7.
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 0, 0 }) { cmd = new byte[] { 0xB4, 0x00, 0xB4 }, Name = Properties.Resources.ttCommand069, ToolTip = Properties.Resources.ttCommandHelp069 });
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 0, 0 }) { cmd = new byte[] { 0xB4, 0x01, 0xB5 }, Name = Properties.Resources.ttCommand070, ToolTip = Properties.Resources.ttCommandHelp070 });
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 0, 0 }) { cmd = new byte[] { 0xB4, 0x02, 0xB6 }, Name = Properties.Resources.ttCommand071, ToolTip = Properties.Resources.ttCommandHelp071 });
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 0, 0 }) { cmd = new byte[] { 0xB4, 0x03, 0xB7 }, Name = Properties.Resources.ttCommand072, ToolTip = Properties.Resources.ttCommandHelp072 });
            // This row has the same three bytes as the 0xB4 0x00 row above but a different flag
            // array and name. The cmd bytes alone therefore do not single out one entry in this
            // table.
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xB4, 0x00, 0xB4 }, Name = Properties.Resources.ttCommand073, ToolTip = Properties.Resources.ttCommandHelp073 });

            // The eight 0xA1 rows share {1,1,1,0,1,1,0}. Read as decimal, each second byte matches
            // the number in its resource key: 0x19 is 25 for Artefact_025 and 0x4B is 75 for
            // Artefact_075.
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x01, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_001, ToolTip = Properties.Resources.ttCommandArtefact_001_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x02, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_002, ToolTip = Properties.Resources.ttCommandArtefact_002_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x05, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_005, ToolTip = Properties.Resources.ttCommandArtefact_005_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x0A, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_010, ToolTip = Properties.Resources.ttCommandArtefact_010_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x19, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_025, ToolTip = Properties.Resources.ttCommandArtefact_025_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x32, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_050, ToolTip = Properties.Resources.ttCommandArtefact_050_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x4B, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_075, ToolTip = Properties.Resources.ttCommandArtefact_075_Description });
            commands.Add(new Command(new byte[] { 1, 1, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA1, 0x64, 0xE8 }, Name = Properties.Resources.ttCommandArtefact_100, ToolTip = Properties.Resources.ttCommandArtefact_100_Description });

            // The 0xA0 rows use the same second-byte series as the 0xA1 rows: 1, 2, 5, 10, 25, 50,
            // 75 and 100. Their shared array {0,0,1,0,1,1,0} is the one the last 0xB4 row uses.
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x01, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_001, ToolTip = Properties.Resources.ttCommandRadiation_001_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x02, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_002, ToolTip = Properties.Resources.ttCommandRadiation_002_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x05, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_005, ToolTip = Properties.Resources.ttCommandRadiation_005_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x0A, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_010, ToolTip = Properties.Resources.ttCommandRadiation_010_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x19, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_025, ToolTip = Properties.Resources.ttCommandRadiation_025_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x32, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_050, ToolTip = Properties.Resources.ttCommandRadiation_050_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x4B, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_075, ToolTip = Properties.Resources.ttCommandRadiation_075_Description });
            commands.Add(new Command(new byte[] { 0, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0xA0, 0x64, 0xE8 }, Name = Properties.Resources.ttCommandRadiation_100, ToolTip = Properties.Resources.ttCommandRadiation_100_Description });

            // The last four rows use first byte 0x83 with second bytes 0xFA to 0xFD and share
            // {1,0,1,0,1,1,0}. Each passes the same resource string as both Name and ToolTip, so
            // its tooltip repeats its name.
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0x83, 0xFA, 0xE8 }, Name = Properties.Resources.ttCommandWiFiOff, ToolTip = Properties.Resources.ttCommandWiFiOff});
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0x83, 0xFB, 0xE8 }, Name = Properties.Resources.ttCommandWiFiOn, ToolTip = Properties.Resources.ttCommandWiFiOn});
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0x83, 0xFC, 0xE8 }, Name = Properties.Resources.ttCommandVampirOff, ToolTip =Properties.Resources.ttCommandVampirOff });
            commands.Add(new Command(new byte[] { 1, 0, 1, 0, 1, 1, 0 }) { cmd = new byte[] { 0x83, 0xFD, 0xE8 }, Name = Properties.Resources.ttCommandVampirOn, ToolTip = Properties.Resources.ttCommandVampirOn });


            // Assigned last, once all 76 entries are in place. The field holds a reference to this
            // list, not a copy, so anything added to commands after this line would still show up
            // through ListOfCommands.
            Commands.ListOfCommands = commands;
        }
    }
}
