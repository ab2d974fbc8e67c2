/*
 * Lets the user choose, for an artefact device, which entry from a fixed table of actions goes
 * into each of three slots (not found, captured, interact), along with an Interval value, and
 * writes these choices to the device over USB. The page sets itself as its own DataContext, so the
 * XAML binds to the action table, the three slot properties and Interval. Each action is a pair of
 * bytes, High and Low. Write_Click turns Interval and the three selected pairs into seven
 * addressed parameters that share one command builder and one answer builder, then passes them to
 * the USB device in one awaited call. The write is enabled only when the connected device has
 * endpoints and reports the artefact type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Windows.Documents;

using LASERTAG.Devices;
using LASERTAG.Pages;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Interaction logic for Artefact.xaml
    /// </summary>
    public partial class Artefact : CustomPage
    {

        /// <summary>
        /// Fixed table of 38 actions. Order matters because the constructor picks its defaults by
        /// index, so inserting or reordering entries changes which actions are preselected. Several
        /// entries share a High byte and differ only in Low; for example, High 128 pairs with Low
        /// 1, 10, 25, 50 and 100.
        /// </summary>
        List<ArtefactAction> _artefactActions = new List<ArtefactAction>() {
            new ArtefactAction() {
                // Names and descriptions are read from the project resources when the page is
                // constructed and copied into each struct, so each entry keeps the strings it got
                // at that moment.
                Name = Properties.Resources.ttArtefactAction1,
                High = 0,
                Low = 0,
                Description = Properties.Resources.ttArtefactActionDescription1
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction2,
                High = 128,
                Low = 1,
                Description = Properties.Resources.ttArtefactActionDescription2
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction3,
                High = 128,
                Low = 10,
                Description = Properties.Resources.ttArtefactActionDescription3
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction4,
                High = 128,
                Low = 25,
                Description = Properties.Resources.ttArtefactActionDescription4
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction5,
                High = 128,
                Low = 50,
                Description = Properties.Resources.ttArtefactActionDescription5
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction6,
                High = 128,
                Low = 100,
                Description = Properties.Resources.ttArtefactActionDescription6
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction7,
                High = 131,
                Low = 13,
                Description = Properties.Resources.ttArtefactActionDescription7
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction8,
                High = 129,
                Low = 10,
                Description = Properties.Resources.ttArtefactActionDescription8
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction9,
                High = 138,
                Low = 1,
                Description = Properties.Resources.ttArtefactActionDescription9
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction10,
                High = 131,
                Low = 6,
                Description = Properties.Resources.ttArtefactActionDescription10
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction11,
                High = 131,
                Low = 4,
                Description = Properties.Resources.ttArtefactActionDescription11
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction12,
                High = 131,
                Low = 23,
                Description = Properties.Resources.ttArtefactActionDescription12
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction13,
                High = 131,
                Low = 22,
                Description = Properties.Resources.ttArtefactActionDescription13
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction14,
                High = 131,
                Low = 0,
                Description = Properties.Resources.ttArtefactActionDescription14
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction15,
                High = 161,
                Low = 2,
                Description = Properties.Resources.ttArtefactActionDescription15
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction16,
                High = 161,
                Low = 25,
                Description = Properties.Resources.ttArtefactActionDescription16
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction17,
                High = 161,
                Low = 50,
                Description = Properties.Resources.ttArtefactActionDescription17
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction18,
                High = 160,
                Low = 2,
                Description = Properties.Resources.ttArtefactActionDescription18
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction19,
                High = 160,
                Low = 25,
                Description = Properties.Resources.ttArtefactActionDescription19
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction20,
                High = 160,
                Low = 50,
                Description = Properties.Resources.ttArtefactActionDescription20
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction21,
                High = 184,
                Low = 255,
                Description = Properties.Resources.ttArtefactActionDescription21
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction22,
                High = 187,
                Low = 255,
                Description = Properties.Resources.ttArtefactActionDescription22
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction23,
                High = 176,
                Low = 1,
                Description = Properties.Resources.ttArtefactActionDescription23
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction24,
                High = 176,
                Low = 10,
                Description = Properties.Resources.ttArtefactActionDescription24
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction25,
                High = 176,
                Low = 25,
                Description = Properties.Resources.ttArtefactActionDescription25
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction26,
                High = 176,
                Low = 50,
                Description = Properties.Resources.ttArtefactActionDescription26
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction27,
                High = 180,
                Low = 255,
                Description = Properties.Resources.ttArtefactActionDescription27
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction28,
                High = 183,
                Low = 255,
                Description = Properties.Resources.ttArtefactActionDescription28
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction29,
                High = 131,
                Low = 33,
                Description = Properties.Resources.ttArtefactActionDescription29
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction30,
                High = 131,
                Low = 34,
                Description = Properties.Resources.ttArtefactActionDescription30
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction31,
                High = 180,
                Low = 0,
                Description = Properties.Resources.ttArtefactActionDescription31
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction32,
                High = 180,
                Low = 1,
                Description = Properties.Resources.ttArtefactActionDescription32
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction33,
                High = 180,
                Low = 2,
                Description = Properties.Resources.ttArtefactActionDescription33
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction34,
                High = 180,
                Low = 3,
                Description = Properties.Resources.ttArtefactActionDescription34
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction35,
                High = 183,
                Low = 0,
                Description = Properties.Resources.ttArtefactActionDescription35
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction36,
                High = 183,
                Low = 1,
                Description = Properties.Resources.ttArtefactActionDescription36
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction37,
                High = 183,
                Low = 2,
                Description = Properties.Resources.ttArtefactActionDescription37
                },
            new ArtefactAction() {
                Name = Properties.Resources.ttArtefactAction38,
                High = 183,
                Low = 3,
                Description = Properties.Resources.ttArtefactActionDescription38
                },
            
        };

        /// <summary>
        /// Action for the not-found slot; on write its High byte goes to address 0x10 and its Low
        /// byte to 0x11.
        /// </summary>
        public ArtefactAction ArtefactNotFound { get; set; }

        /// <summary>
        /// Action for the captured slot; on write its High byte goes to address 0x20 and its Low
        /// byte to 0x21.
        /// </summary>
        public ArtefactAction ArtefactCaptured { get; set; }

        /// <summary>
        /// Action for the interact slot; on write its High byte goes to address 0x30 and its Low
        /// byte to 0x31.
        /// </summary>
        public ArtefactAction ArtefactInteract { get; set; }

        /// <summary>
        /// Written first, to address 0x00, ahead of the three action slots.
        /// </summary>
        public int Interval{get;set;}

        /// <summary>
        /// Sets the default selections and Interval before binding, so the first binding pass shows
        /// these defaults.
        /// </summary>
        public Artefact()
        {
            // Loads the XAML before any property is assigned, so the named controls exist when the
            // bindings are attached below.
            InitializeComponent();

            // Defaults are table entries 1, 3 and 0. Because ArtefactAction is a struct, each slot
            // holds its own copy, and changing a slot never alters the table entry it came from.
            ArtefactNotFound = ArtefactActions[1];
            ArtefactCaptured = ArtefactActions[3];
            ArtefactInteract = ArtefactActions[0];
            // Default Interval of 30, sent as the first parameter unless the user changes it.
            Interval = 30;

            // Set last, because these are plain auto-properties with no change notification; if
            // the DataContext were set earlier, the bindings would read the values before the
            // defaults above were assigned.
            DataContext = this;
        }

        /// <summary>
        /// Adds two device checks to the base rule. The &amp;&amp; chain stops at the first false,
        /// so the endpoint count and device type are examined only once the base check passes.
        /// </summary>
        public override bool OnIsActionEnabled()
        {
            return base.OnIsActionEnabled() &&
                usbDevice.endPoints.Count > 0 &&
                usbDevice.DeviceType == DeviceType.dtArtefact;
        }

        /// <summary>
        /// Async event handler: the await hands control back to the UI while the write runs, and
        /// the parameter list is rebuilt on every click from the property values at that moment.
        /// </summary>
        async private void Write_Click(object sender, RoutedEventArgs e)
        {
            // Builds the outgoing frame for one parameter: 0x6A, 0xA3, then the parameter's
            // Address and DataL. For the captured slot's Low byte at 0x21, the frame is 0x6A,
            // 0xA3, 0x21, followed by that parameter's DataL.
            Func<CommandDeviceParam, bool, byte[]> DataCommand = delegate(CommandDeviceParam x, bool isWrite)
            {
                // A read request gets null, so this builder produces frames only for writes.
                if (!isWrite) { return null; }
                return new byte[] { 0x6A, 0xA3, x.Address, x.DataL };
            };

            // Builds the reply expected after a write: the same bytes as the command minus the
            // leading 0x6A, that is, 0xA3, Address, DataL.
            Func<CommandDeviceParam, bool, byte[]> DataAnswer = delegate(CommandDeviceParam x, bool isWrite)
            {
                // As with the command builder, a read has no expected reply here.
                if (!isWrite) { return null; }
                // Three bytes, against four in the command, because the reply omits the 0x6A
                // prefix.
                return new byte[] { 0xA3, x.Address, x.DataL};
            };

            // Seven parameters in fixed order: Interval at 0x00, then for each slot its High byte
            // at the address ending in 0 and its Low byte at the one ending in 1 (0x10/0x11,
            // 0x20/0x21, 0x30/0x31). Each value is passed three times to the constructor, and
            // every parameter shares the same two delegates.
            var writeParams = new List<DeviceParam> { 
                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x00, "", "", Interval, Interval, Interval) {
                        // The delegates are attached through the object initializer after
                        // construction, so every parameter in this list has both set before the
                        // write starts.
                        Command = DataCommand, Answer = DataAnswer},

                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x10, "", "", ArtefactNotFound.High, ArtefactNotFound.High, ArtefactNotFound.High) {
                        Command = DataCommand, Answer = DataAnswer},
                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x11, "", "", ArtefactNotFound.Low, ArtefactNotFound.Low, ArtefactNotFound.Low) {
                        Command = DataCommand, Answer = DataAnswer},

                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x20, "", "", ArtefactCaptured.High, ArtefactCaptured.High, ArtefactCaptured.High) {
                        Command = DataCommand, Answer = DataAnswer},
                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x21, "", "", ArtefactCaptured.Low, ArtefactCaptured.Low, ArtefactCaptured.Low) {
                        Command = DataCommand, Answer = DataAnswer},

                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x30, "", "", ArtefactInteract.High, ArtefactInteract.High, ArtefactInteract.High) {
                        Command = DataCommand, Answer = DataAnswer},
                new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0x31, "", "", ArtefactInteract.Low, ArtefactInteract.Low, ArtefactInteract.Low) {
                        Command = DataCommand, Answer = DataAnswer}
        };

            // All seven parameters go out through one awaited call on the shared USB device; the
            // handler finishes only after that call completes.
            await usbDevice.writeParamsToEndPoint(writeParams);
        }

        /// <summary>
        /// Bound by the XAML as the list of choices. It returns the same list instance on every
        /// call, so code that adds to or edits it changes the page's table.
        /// </summary>
        public List<ArtefactAction> ArtefactActions
        {
            get { return _artefactActions; }
        }
    }

    /// <summary>
    /// Value type: assigning one to a slot property copies all four members, and two actions with
    /// equal fields compare as equal under the default struct equality.
    /// </summary>
    public struct ArtefactAction
    {
        public string Name { get; set; }

        /// <summary>
        /// Low byte of the action, 0 to 255; several table entries use 255.
        /// </summary>
        public byte Low { get; set; }

        /// <summary>
        /// High byte of the action; written to the slot's first address, ahead of Low.
        /// </summary>
        public byte High { get; set; }

        /// <summary>
        /// Longer localized text shown alongside the action; it is never sent to the device.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Returns only Name, so any control that shows an action as plain text, without a
        /// template, displays its localized name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
