/*
 * Page that writes hostage settings through usbDevice.writeParamsWithoutEndPoint, passing 300 as
 * its second argument. Most values are wrapped in CommandDeviceParam objects whose Command
 * delegate builds a four-byte frame starting with 0x6A. Two-byte values are split into a low entry
 * and a high entry, each sent as its own frame. Every delegate returns null when isWrite is false,
 * so these entries give nothing for a read. Two settings go as plain ParamsInInterface entries
 * with their own handling.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LASERTAG.Devices;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для Hostage.xaml
    /// </summary>
    public partial class Hostage : CustomPage
    {
        public Hostage()
        {
            InitializeComponent();
            DataContext = this;
        }

        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            var paramsForDevice = new List<DeviceParam>()
            {
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageHealth.Address, "", "" ,ParamsInInterface.pHostageHealth.DataL)
					{
						// The health low byte uses a distinct frame: 0x6A, 0xC6, the byte, then
						// the byte XORed with 0xC6. For example, DataL 0x10 gives 0x6A 0xC6 0x10
						// 0xD6.
						Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
                                return new byte[] { 0x6A, 0xC6, x.DataL, (byte)(0xC6 ^ x.DataL) };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    // On write the Answer is an empty byte array, which differs from
							    // the null returned when isWrite is false.
							    return new byte[] { };
					        }

					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageHealth.Address, "", "" ,ParamsInInterface.pHostageHealth.DataH)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
                                // This second health entry was constructed from
                                // pHostageHealth.DataH and sends x.DataL in the last byte, with
                                // 0x7F fixed in the third byte where the other entries put
                                // x.Address.
                                return new byte[] {0x6A, 0xA3, 0x7F, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				ParamsInInterface.pHostageBacklightLevel,
				ParamsInInterface.pHostageFriendlyFire,
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageTimeUnbreakable.Address, "", "" ,ParamsInInterface.pHostageTimeUnbreakable.DataL)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    // The generic frame used by the remaining entries is 0x6A, 0xA3,
							    // the entry's address, then its data byte.
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageTimeUnbreakable.AddressH, "", "" ,ParamsInInterface.pHostageTimeUnbreakable.DataH)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    // This is the high half of the two-byte unbreakable time: the
							    // entry is constructed from AddressH and DataH, so it goes out as
							    // a separate frame from the low half.
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageHitLedTime.Address, "", "" ,ParamsInInterface.pHostageHitLedTime.DataL)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageHitLedTime.AddressH, "", "" ,ParamsInInterface.pHostageHitLedTime.DataH)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageColor.Address, "", "" ,ParamsInInterface.pHostageColor.DataL)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageRehenerationInterval.Address, "", "" ,ParamsInInterface.pHostageRehenerationInterval.DataL)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					},
				new CommandDeviceParam(ParamType.Devices, -1, ParamsInInterface.pHostageAutorespawnInterval.Address, "", "" ,ParamsInInterface.pHostageAutorespawnInterval.DataL)
					{
					    Command = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] {0x6A, 0xA3, x.Address, x.DataL };
					        },
				        Answer = (x,isWrite) => 
					        {
					            if (!isWrite) { return null; }
							    return new byte[] { };
					        }
					}
            };

            // The list holds each split value's low half before its high half, and the list and
            // the value 300 are handed to writeParamsWithoutEndPoint as they stand.
            await usbDevice.writeParamsWithoutEndPoint(paramsForDevice, 300);
        }
    }
}
