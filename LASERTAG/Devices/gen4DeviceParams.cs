/*
 * Builds the catalogue of configurable entries for a device by registering named entries through
 * inherited Add helpers, then exposes each entry through a property that finds it by name. Init
 * registers the entries in a fixed order. Right after some registrations it reads the matching
 * property again to attach value converters, command builders or write guards, so an entry must
 * exist before its property is first read. Every property looks in one of two inherited
 * collections, _params or DevicesParams, with LINQ First, so an unregistered or misspelled name
 * throws InvalidOperationException when the property is read. The write guards read the Settings
 * page flags, and for some entries the endpoint's generation and firmware number, each time they
 * are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using System.Drawing;
using Pen = System.Drawing.Pen;
using LASERTAG.Pages;
using Properties = LASERTAG.Properties;

namespace LASERTAG.Devices
{
    /// <summary>
    /// Overrides Init to fill the inherited collections; every other member is a read-only property
    /// that looks up one entry by its registered name.
    /// </summary>
    public class gen4DeviceParams : CustomDeviceParams
    {
        /// <summary>
        /// Adds no work of its own; the entries are created in Init, not in this constructor.
        /// </summary>
        public gen4DeviceParams()
        {
            
        }

        /// <summary>
        /// Registers every entry and then configures some of them. Each assignment of ToDataWrite,
        /// ToData, Command, Answer, IsEnabledToWrite or EdIzm goes through a property that calls
        /// First, so it must stay after the Add call for the same name. Moved above that call, it
        /// would throw InvalidOperationException and abort the rest of Init. The Zombie block at
        /// the end follows the same rule.
        /// </summary>
        protected override void Init()
        {
            //////////Вкладка "Устройство"//////////
            ////////////////////////////////////////
            #region Вкладка "Устройство"

            #region Секция "Выбор пресета настроек"

            #region получить структуру внутреннего пресета

            //init innerpreset params
            AddBoolParam(ParamType.InnerPreset, 0x81, 0, "InnerPreset_NeadSave", "", 1, 0, 1, 1, 1, 0, true, false);

            //Sound params
            var dicSound = new Dictionary<string, ushort>();
            // Adds one choice per sound, labelled by its description and valued by its order.
            // Dictionary.Add throws ArgumentException when two sounds share a description, and
            // that would stop Init before any later entry is registered.
            foreach (var it in Pages.Sounds._sounds)
            {
                // The explicit cast narrows order to the ushort that list values use.
                dicSound.Add(it.description, (ushort)it.order);
            }
            // The default 1 is a stored value, not a position, so it picks whichever sound has
            // order 1.
            AddListParamByte(ParamType.InnerPreset, 0x80, 0, "InnerPreset_Sound", "", 1, dicSound);

            #endregion

            #endregion

            #region Секция "Настройка устройства"

            // Builds choices from the indices of CustomConnection.TagerSubclass, read when Init
            // runs.
            var dicTagerType = new Dictionary<string, ushort>();
            // Index i serves as both label and value. A TagerSubclass of length 3 yields "0", "1"
            // and "2" with values 0, 1 and 2, and an empty array yields no choices at all.
            for (ushort i = 0; i < CustomConnection.TagerSubclass.Length; i++)
            {
                // Labels are unique because each index is added once, so Add cannot throw here.
                dicTagerType.Add(i.ToString(), i);
            }
            // The default 1 appears among the choices only when TagerSubclass has at least two
            // elements.
            AddListParamByte(ParamType.Settings, 0x21, 0xF0, "TagerType", "Тип тагера", 1, dicTagerType);

            // Values count down from 3 to 0 in the listed order, so the default 3 picks the first
            // entry, the all-events resource string.
            AddListParamByte(ParamType.Settings, 0x15, 0xED, "VibroType", "Режи вибрации", 3, new Dictionary<string, ushort>()
            {
                { Properties.Resources.ttVibroTypeAllEvents                , 3 },
                { Properties.Resources.ttVibroTypeTactileFeedback          , 2 },
                { Properties.Resources.ttVibroTypeSimulatingImpact         , 1 },
                { Properties.Resources.ttVibroTypeDisabled                 , 0 }
            });
            // A byte range from 0 to 125 in steps of 1, with default 1. Its write guard below also
            // refuses a write when the guard's ID argument is 50.
            AddRangeParamByte(ParamType.Settings, 0x01, 0xC0, "GamerID", "ID игрока", 1, 0, 125, 1);
            // Values 0 to 3 follow the listed order, so the default 0 picks the red resource
            // label.
            AddListParamByte(ParamType.Settings, 0x02, 0xC2, "TeamColor", "Цвет команды", 0, new Dictionary<string, ushort>()
            {
                { Properties.Resources.ttTeamColorRed, 0 },
                { Properties.Resources.ttTeamColorBlue, 1 },
                { Properties.Resources.ttTeamColorYellow, 2 },
                { Properties.Resources.ttTeamColorGreen, 3 }
            });
            // Registered under Settings. Whether it is written depends on IsDoWriteFriendlyFire,
            // checked by the guard assigned near the end of Init.
            AddBoolParam(ParamType.Settings, 0x08, 0xC4, "FriendlyFire", "Режим \"дружественного\" огня", 0, 0, 255, 1, 255, 0, false, false);



            #endregion

            #region Секция "Пресет параметров"

            #region Ряд

            // A word entry rather than a byte, because the maximum 999 does not fit in 8 bits. The
            // default is 4 and the unit is set in the units block.
            AddRangeParamWord(ParamType.Preset, 0x03, 0xC6, "Health", "Количество единиц здоровья", 4, 1, 999, 1);
            // The first numeric argument is -1 here, as for several later entries. The values
            // start at 1, so the default 1 picks the auto-fire label and no choice stores 0.
            AddListParamByte(ParamType.Preset, -1, 0xC8, "FiringMode", "Режим стрельбы", 1, new Dictionary<string, ushort>()
            {
                { Properties.Resources.ttFiringModeAuto, 1 },
                { Properties.Resources.ttFiringModeBurst, 2 },
                { Properties.Resources.ttFiringModeSingle, 3 }
            });
            // The default is 3 and the range is 1 to 255, the whole nonzero byte range.
            AddRangeParamByte(ParamType.Preset, 0x07, 0xCA, "SemultFire", "Количество выстрелов в очереди", 3, 1, 255, 1);

            #endregion

            #region Ряд

            // The range is 10 to 990 in steps of 10, so the default 500 lies on the step grid. Its
            // unit is set later to the shot resource string.
            AddRangeParamWord(ParamType.Preset, 0x09, 0xCC, "FireRate", "Скорострельность, выстр/мин", 500, 10, 990, 10);
            // A word entry, because up to 9999 is allowed.
            AddRangeParamWord(ParamType.Preset, 0x06, 0xCE, "Catridges", "Количество патронов в обойме", 30, 1, 9999, 1);
            // A byte entry that allows 0, unlike most count entries here, which start at 1.
            AddRangeParamByte(ParamType.Preset, 0x05, 0xD0, "Clips", "Количество обойм", 30, 0, 255, 1);

            #endregion

            #region Ряд

            // Labels are damage figures and stored values are their positions 0 to 15, so choosing
            // "25" stores 9 and the default 0 means "1". The same sixteen labels reappear for the
            // grenade and tank entries with other encodings.
            AddListParamByte(ParamType.Preset, 0x0A, 0xD2, "Damage", "Наносимый оружием урон", 0, new Dictionary<string, ushort>()
            {
                { "1", 0 }, 
                { "2", 1 },  
                { "4", 2 },  
                { "5", 3 }, 
                { "7", 4 },  
                { "10", 5 },  
                { "15", 6 },  
                { "17", 7 }, 
                { "20", 8 },  
                { "25", 9 }, 
                { "30", 10 }, 
                { "35", 11 }, 
                { "40", 12 }, 
                { "50", 13 }, 
                { "75", 14 },
                { "100", 15 }
            });
            // The range is 1 to 255 with default 3; the unit is set to seconds later.
            AddRangeParamByte(ParamType.Preset, 0x0B, 0xD4, "ReloadTime", "Время перезарядки обоймы", 3, 1, 255, 1);

            #endregion

            #region Ряд

            // A double entry from 0.1 to 65.0 in steps of 0.1. Its stored form comes from the two
            // converters assigned next.
            AddRangeParamDouble(ParamType.Preset, 0x0F, 0xD6, "TimeShock", "Время шока при ранении, сек", 1.0, 0.1, 65.0, 0.1, true);
            // With isBT the seconds are stored in thousandths, otherwise in tenths: 1.0 becomes
            // 1000 or 10, and 65.0 becomes 65000 or 650. Both fit a UInt16. A value above 65.535
            // on the isBT path would make Convert.ToUInt16 throw OverflowException.
            // Convert.ToUInt16 rounds to the nearest integer, so a product such as 2.9999999 still
            // stores 3.
            pTimeShock.ToDataWrite = (x, isBT) => Convert.ToUInt16(isBT ? x * 1000 : x * 10);
            // The reverse of the line above: a raw 1000 with isBT, or a raw 10 without, reads back
            // as 1.0 seconds. It divides as a double, so a raw 15 without isBT gives 1.5.
            pTimeShock.ToData = (x, isBT) => Convert.ToDouble(x) / (isBT ? 1000 : 10);
            // A word entry from 0 to 3600 with default 0.
            AddRangeParamWord(ParamType.Preset, 0x0E, 0xD8, "TimeToStart", "Время до начала игры, сек", 0, 0, 3600, 1);

            #endregion

            #region Ряд

            // The first numeric argument is -1. The range is 1 to 60 with default 12, and the unit
            // is set to seconds later.
            AddRangeParamByte(ParamType.Preset, -1, 0xDA, "TimeAfterDead", "Свечение после \"смерти\"", 12, 1, 60, 1);
            // Same scheme as TimeShock but limited to 0.1 to 3.0. With isBT that stores 100 to
            // 3000, without it 1 to 30.
            AddRangeParamDouble(ParamType.Preset, 0x10, 0xDC, "TimeUnbreakable", "Неуязвимость поле ранения, сек", 1.0, 0.1, 3.0, 0.1, true);
            // Multiplies by 1000 with isBT and by 10 without; 0.5 stores 500 or 5.
            pTimeUnbreakable.ToDataWrite = (x, isBT) => Convert.ToUInt16(isBT ? x * 1000 : x * 10);
            // Divides by the same factor chosen by isBT, so a write followed by a read returns the
            // value rounded to that resolution.
            pTimeUnbreakable.ToData = (x, isBT) => Convert.ToDouble(x) / (isBT ? 1000 : 10);

            #endregion

            #region Ряд

            // Percent from 1 to 100 with default 100. The unit string is set to a special value in
            // the units block.
            AddRangeParamByte(ParamType.Preset, 0x14, 0xDE, "Power", "Мощность выстрела, %", 100, 1, 100, 1);

            #endregion

            #endregion

            #region Секция "Настройки"

            #region Ряд

            // Only two choices; the default 0 picks the "56 kHz" label. Writing it depends on
            // IsDoWriteFrequency.
            AddListParamByte(ParamType.Settings, -1, 0xE0, "Frequency", "Частота фотоприемника", 0, new Dictionary<string, ushort>()
            {
                { "56 kHz", 0 },
                { "40 kHz", 1 }
            });
            // The range is 6.0 to 13.0 in steps of 0.1. It is stored through the linear map
            // assigned next, not as plain tenths.
            AddRangeParamDouble(ParamType.Settings, 0x11, 0xE2, "Voltage", "Напряжение разряда аккумулятора", 7.0, 6.0, 13.0, 0.1, true);
            // The raw value is 435 plus 82 per volt above 6. So 6.0 maps to 435, the default 7.0
            // to 517, and 13.0 to 1009. Results between integers round, so 6.1 (443.2) stores 443.
            pVoltage.ToDataWrite = (x, isBT) => Convert.ToUInt16((x - 6) * 82 + 435);
            // The reverse map: a raw 517 gives (517 − 435) / 82 + 6 = 7.0. Rounding on write means
            // 6.1 reads back as about 6.098, not exactly 6.1.
            pVoltage.ToData = (x, isBT) => Convert.ToDouble(x - 435) / 82 + 6;

            #endregion

            #region Ряд

            // Registered under Preset, with default 80 and a range of 10 to 255. Its unit is
            // cleared to an empty string in the units block.
            AddBoolParam(ParamType.Preset, 0x12, 0xE5, "Peregrev", "Перегрев ствола", 80, 10, 255, 1, null, 255, false, false);
            // The range is 30 to 240 in steps of 10, so the default 60 is on the grid. The unit is
            // set to minutes later.
            AddBoolParam(ParamType.Preset, 0x13, 0xE6, "TimeIdle", "Сигнал простоя оружия, мин", 60, 30, 240, 10, null, 0, true, false);

            #endregion

            #region Ряд

            // Gated by IsDoWriteHomeUse below. Its default 1 is at the top of the 0 to 1 range.
            AddBoolParam(ParamType.Settings, 0x0D, 0xE7, "HomeUse", "Включение оружия без активации с пульта/апетчки", 1, 0, 1, 1, 0, 1, false, false);
            // Gated by IsDoWriteAutoReload below. Its default 0 is at the bottom of the 0 to 1
            // range.
            AddBoolParam(ParamType.Settings, 0x0C, 0xE8, "AutoReload", "Автоматическая перезарядка", 0, 0, 1, 1, 1, 0, false, false);

            #endregion

            #region Ряд

            // From here on the section registers entries under ParamType.Devices, and their
            // getters search DevicesParams.
            AddRangeParamByte(ParamType.Devices, 0x16, 0xE9, "RifleGrenades", "Количество подствольных гранат", 5, 0, 100, 1);
            // The range is 0 to 120 with default 10; 0 is allowed.
            AddRangeParamByte(ParamType.Devices, 0x17, 0xEA, "ReloadRGraned", "Время перезарядки гранаты, сек", 10, 0, 120, 1);

            #endregion

            #region Ряд

            // Same labels as Damage, but each stored value is the position times 4 (0x00, 0x04, …
            // 0x3C). The default 0x34 is position 13, the label "50".
            AddListParamByte(ParamType.Devices, 0x18, 0xEB, "DamageRGrenade", "Урон от взрыва подствольной гранаты", 0x34, new Dictionary<string, ushort>()
            {
                { "1", 0x00 }, 
                { "2", 0x04 },  
                { "4", 0x08 },  
                { "5", 0x0C }, 
                { "7", 0x10 },  
                { "10", 0x14 },  
                { "15", 0x18 },  
                { "17", 0x1C }, 
                { "20", 0x20 },  
                { "25", 0x24 }, 
                { "30", 0x28 }, 
                { "35", 0x2C }, 
                { "40", 0x30 }, 
                { "50", 0x34 }, 
                { "75", 0x38 }, 
                { "100", 0x3C } 
            });
            // A byte from 0 to 60 with default 3. Its second numeric argument, 0xEC, is also
            // passed for HostageHealth, ZhiletCoeff and ZombieHealth.
            AddRangeParamByte(ParamType.Devices, 0x19, 0xEC, "KickTimeRGraned", "Время \"отдачи\" после выстрела, сек", 3, 0, 60, 1); 

            #endregion

            // Covers the whole word range 1 to 65535 with default 5.
            AddRangeParamWord(ParamType.Devices, -1, 0xEC, "HostageHealth", "Комплект \"Заложник\": Количество единиц здоровья", 5, 1, 65535, 1);
            // A command-style list whose values run from 0 to 15. Value 0 carries the switch-off
            // resource label and 1 to 15 carry their own numbers.
            AddListCommandParam(ParamType.Devices, -1, 0x0E, "HostageBacklightLevel", "Комплект \"Заложник\": Уровень фонового свечения", 0, 
                new Dictionary<string, ushort>()
                {
                    { Properties.Resources.ttSwitchOff, 0 },
                    { "1", 1 },
                    { "2", 2 },
                    { "3", 3 },
                    { "4", 4 },
                    { "5", 5 },
                    { "6", 6 },
                    { "7", 7 },
                    { "8", 8 },
                    { "9", 9 },
                    { "10", 10 },
                    { "11", 11 },
                    { "12", 12 },
                    { "13", 13 },
                    { "14", 14 },
                    { "15", 15 }
                });
            // A write produces a 4-byte frame: three fixed bytes, then the selected value's low
            // byte from x.DataL. A read produces null. The third byte equals the 0x0E passed at
            // registration.
            pHostageBacklightLevel.Command = (x,isWrite) =>
                {
                    // Only DataL is sent, so only the low byte of the value is carried. That
                    // covers the listed values 0 to 15.
                    return isWrite ? new byte[4]{0x6A, 0xA3, 0x0E, x.DataL} : null;
                };
            // Returns an empty array on write and null on read, matching the null command on read.
            pHostageBacklightLevel.Answer = (x, isWrite) =>
                {
                    return isWrite ? new byte[0] : null;
                };

            // Same command pattern as the backlight entry, with 0x0F in both the registration and
            // the third command byte.
            AddBoolCommandParam(ParamType.Devices, 0x08, 0x0F, "HostageFriendlyFire", "Комплект \"Заложник\": Режим \"дружественного\" огня", 0, 0, 1, 1, 1, 0, false, false);
            // A write builds the 4-byte frame ending in DataL, here 0 or 1 given the 0 to 1 range.
            // A read builds nothing.
            pHostageFriendlyFire.Command = (x, isWrite) =>
            {
                return isWrite ? new byte[4] { 0x6A, 0xA3, 0x0F, x.DataL } : null;
            };
            // An empty array on write and null on read, like the other command entries.
            pHostageFriendlyFire.Answer = (x, isWrite) =>
            {
                return isWrite ? new byte[0] : null;
            };

            // The range includes 0.0, unlike TimeShock, and allows up to 65.0.
            AddRangeParamDouble(ParamType.Devices, -1, 0x5E, "HostageTimeUnbreakable", "Время шока при ранении, сек", 1.0, 0.0, 65.0, 0.1, true);
            // Both branches multiply by 1000, so isBT makes no difference: 1.0 stores 1000 and
            // 65.0 stores 65000, still inside UInt16.
            pHostageTimeUnbreakable.ToDataWrite = (x, isBT) => Convert.ToUInt16(isBT ? x * 1000 : x * 1000);
            // Divides by 1000 whatever isBT is; a raw 2500 reads back as 2.5.
            pHostageTimeUnbreakable.ToData = (x, isBT) => Convert.ToDouble(x) / (isBT ? 1000 : 1000);

            // The range is 0.2 to 10.0, which stores as 200 to 10000.
            AddRangeParamDouble(ParamType.Devices, -1, 0x6E, "HostageHitLedTime", "Время свечения при ранении, сек", 1.0, 0.2, 10.0, 0.1, true);
            // Scales by 1000 on both branches; the default 1.0 stores 1000.
            pHostageHitLedTime.ToDataWrite = (x, isBT) => Convert.ToUInt16(isBT ? x * 1000 : x * 1000);
            // The exact reverse of the line above: a raw 200 reads back as 0.2.
            pHostageHitLedTime.ToData = (x, isBT) => Convert.ToDouble(x) / (isBT ? 1000 : 1000);

            // Five choices. The neutral resource label has value 4, after the four team colours
            // numbered 0 to 3 as in TeamColor.
            AddListParamByte(ParamType.Devices, -1, 0x4E, "HostageColor", "", 0, new Dictionary<string, ushort>()
            {
                { Properties.Resources.teamColor_Red, 0 },
                { Properties.Resources.teamColor_Blue, 1 },
                { Properties.Resources.teamColor_Yellow, 2 },
                { Properties.Resources.teamColor_Green, 3 },
                { Properties.Resources.teamColor_Neutral, 4 }
            });
            // A byte-sized boolean-style entry from 1 to 255 with default 10 and an empty label.
            AddBoolParam(ParamType.Devices, -1, 0x4F, "HostageRehenerationInterval", "", 10, 1, 255, 1, null, 0, false, false);
            // Has the same arguments as the entry above except for its name and the second numeric
            // argument.
            AddBoolParam(ParamType.Devices, -1, 0x8E, "HostageAutorespawnInterval", "", 10, 1, 255, 1, null, 0, false, false);

            #endregion

            #region Секция "Пульт"

            // Labels are the coefficients and values are their positions 0 to 4, so the default 2
            // picks "0.6".
            AddListCommandParam(ParamType.Devices, -1, 0xEC, "ZhiletCoeff", "Бронежилет/Шлем: коэффициент ослабления выстрела", 2, 
                new Dictionary<string, ushort>()
                {
                    { "0.2", 0 },
                    { "0.4", 1 },
                    { "0.6", 2 },
                    { "0.8", 3 },
                    { "1", 4 }
                });
            // A write produces a 4-byte frame whose third byte is 0x40 and whose last byte is
            // x.DataL. A read produces null. Unlike the Hostage commands, this third byte differs
            // from the 0xEC passed at registration.
            pZhiletCoeff.Command = (x, isWrite) =>
                {
                    return isWrite ? new byte[4]{0x6A, 0xA3, 0x40, x.DataL} : null;
                };
            // An empty array on write and null on read.
            pZhiletCoeff.Answer = (x, isWrite) =>
                {
                    return isWrite ? new byte[0] : null;
                };

            #endregion

            #region Игровые устройства
            // A percent-like byte from 1 to 100 with default 1. It starts the PeripheralDevices
            // entries, each of which has -1 as its first numeric argument.
            AddRangeParamByte(ParamType.PeripheralDevices, -1, 0xA5, "Capt_RadiationPower", "Сила выброса", 1, 1, 100, 1);
            // The range is 10 to 254, which stops one short of 255. The same limit appears in the
            // other restore-time entries.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0xA6, "Capt_RadiationInterval", "Время между выбросами", 10, 10, 254, 1, null, 255, true, false);

            // A word entry, because up to 10000 hits are allowed.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0xA7, "Capt_HitsForCapture", "Количество выстрелов для захвата", 1, 1, 10000, 1);

            // Labels are in minutes and values in seconds (label × 60): "2" stores 120 and "120"
            // stores 7200. The default 120 therefore picks "2", not "120".
            AddListParamWord(ParamType.PeripheralDevices, -1, 0xA9, "Capt_RoundTime", "Время раунда", 120, new Dictionary<string, ushort>()
            { 
                { "2", 120 },    
                { "5", 300 }, 
                { "10", 600 }, 
                { "15", 900 }, 
                { "30", 1800 }, 
                { "60", 3600 }, 
                { "120", 7200 }
            });


            // The range is 1 to 254 with default 1.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0xAB, "Capt_RestoreTime", "Время самовостановления", 1, 1, 254, 1, null, 255, true, false);
            // Labels combine a number with a unit resource string, and values are in seconds: "1"
            // with the minute unit stores 60, and "5" with the plural hour unit stores 18000. The
            // first choice stores 65535, the largest word. The default 30 picks the 30-second
            // entry.
            AddListParamWord(ParamType.PeripheralDevices, -1, 0xA2, "Capt_RespawnInterval", "Интервал выполнения команды", 30, new Dictionary<string, ushort>()
            {
                { "Отключено", 65535 },
                { "10 " + Properties.Resources.ttEdIzmSec , 10 },
                { "20 " + Properties.Resources.ttEdIzmSec , 20 },
                { "30 " + Properties.Resources.ttEdIzmSec , 30 }, 
                { "1 " + Properties.Resources.ttEdIzmMin , 60 }, 
                { "2 " + Properties.Resources.ttEdIzmMin , 120 }, 
                { "5 " + Properties.Resources.ttEdIzmMin , 300 }, 
                { "10 " + Properties.Resources.ttEdIzmMin , 600 }, 
                { "15 " + Properties.Resources.ttEdIzmMin , 900 }, 
                { "25 " + Properties.Resources.ttEdIzmMin , 1500 }, 
                { "30 " + Properties.Resources.ttEdIzmMin , 1800 }, 
                { "1 " + Properties.Resources.ttEdIzmHour , 3600 }, 
                { "2 " + Properties.Resources.ttEdIzmHourR , 7200 }, 
                { "5 " + Properties.Resources.ttEdIzmHourR , 18000 }, 
                { "10 " + Properties.Resources.ttEdIzmHourR , 36000 },  
            });
            // A word entry from 1 to 10000 with default 1.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0xAC, "_2x2_RespawnCount", "Количество боезапаса", 1, 1, 10000, 1);
            // Same range and default as the ammunition entry above.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0xAE, "_2x2_HitsForDestroy", "Количество выстрелов для уничтожения", 1, 1, 10000, 1);
            // Same arguments as Capt_RestoreTime apart from its name and second numeric argument.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0xB0, "_2x2_RestoreTime", "Время самовостановления", 1, 1, 254, 1, null, 255, true, false);
            // Same arguments again, stored with the second numeric argument 0xA4.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0xA4, "Respawn_RestoreTime", "Время регенерации", 1, 1, 254, 1, null, 255, true, false);

            // The range is 1 to 65000 in steps of 10, with default 100.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0x05, "Tank_Health", "Здоровье танка", 100, 1, 65000, 10);
            // Its default 0 is the low end of the 0 to 1 range.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x07, "Tank_FullPOH", "Запуск с пульта", 0, 0, 1, 1, 0, 1, true, false);
            // Same damage labels stored by position, plus a resource-labelled entry with value
            // 0xFF. The default 0xFF picks that extra entry, which lies outside 0 to 15.
            AddListParamByte(ParamType.PeripheralDevices, -1, 0x08, "Tank_KillLevel", "Индекс уровня пробивания", 0xFF, new Dictionary<string, ushort>()
            {
                { "1", 0 }, 
                { "2", 1 }, 
                { "4", 2 },  
                { "5", 3 }, 
                { "7", 4 },  
                { "10", 5 },  
                { "15", 6 },  
                { "17", 7 }, 
                { "20", 8 },  
                { "25", 9 }, 
                { "30", 10 }, 
                { "35", 11 }, 
                { "40", 12 }, 
                { "50", 13 }, 
                { "75", 14 },
                { "100", 15 },
                { Properties.Resources.ttTankIgnore, 0xFF }
            });
            // Same labels and positions as Damage without the 0xFF entry; the default 9 picks
            // "25".
            AddListParamByte(ParamType.PeripheralDevices, -1, 0x09, "Tank_HitLevel", "Сила смертельного выстрела", 9, new Dictionary<string, ushort>()
            {
                { "1", 0 }, 
                { "2", 1 }, 
                { "4", 2 },  
                { "5", 3 }, 
                { "7", 4 },  
                { "10", 5 },  
                { "15", 6 },  
                { "17", 7 }, 
                { "20", 8 },  
                { "25", 9 }, 
                { "30", 10 }, 
                { "35", 11 }, 
                { "40", 12 }, 
                { "50", 13 }, 
                { "75", 14 },
                { "100", 15 }
            });

            // The range is 1 to 254 with default 100.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x15, "Medic_AmmoCount", "Боезапас аптечки", 100, 1, 254, 1, null, 255, true, false);
            // The second numeric argument 0x1a is also passed for SmartFAK_Destroyed below.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x1a, "Medic_Destroyed", "Выстрелов для уничтожения", 2, 1, 250, 1, null, 255, true, false);
            // A word entry from 0 to 240; 0 is allowed.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0x16, "Medic_KeyDelay", "Время до сробатывания", 5, 0, 240, 1);

            // The range is 1 to 250 with default 10.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x19, "SmartFAK_AmmoCount", "Боезапас аптечки", 10, 1, 250, 1, null, 255, true, false);
            // The range is 0 to 240 with default 1.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x2a, "SmartFAK_KeyDelay", "Время удержания кнопки нажатой", 1, 0, 240, 1, null, 0, true, false);
            // Same second numeric argument, 0x1a, as Medic_Destroyed, but with default 3 instead
            // of 2.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x1a, "SmartFAK_Destroyed", "Количество попаданий, необходимое для уничтожения одного комплекта", 3, 1, 250, 1, null, 255, true, false);
            // Three modes valued 0 to 2 in the listed order; the default 0 picks the first label.
            AddListParamByte(ParamType.PeripheralDevices, -1, 0x18, "SmartFAK_GameMode", "Режим работы аптечки", 0, new Dictionary<string, ushort>()
            {
                { Properties.Resources.ttSmartFAKMedic, 0 },
                { Properties.Resources.ttSmartFAKAmmo, 1 },
                { Properties.Resources.ttSmartFAKEnergy, 2 }
            });
            // Values are seconds and labels are built by joining numbers with unit resource
            // strings. The 1-hour-30-minute label joins two units and stores 5400. The default
            // 1800 picks "30" minutes, and the unlimited choice stores 65535.
            AddListParamWord(ParamType.PeripheralDevices, -1, 0x28, "SmartFAK_RoundTime", "Время раунда", 1800, new Dictionary<string, ushort>()
            {
                { "1 " + Properties.Resources.ttEdIzmMin, 60 },    
                { "5 " + Properties.Resources.ttEdIzmMin, 300 }, 
                { "10 " + Properties.Resources.ttEdIzmMin, 600 }, 
                { "15 " + Properties.Resources.ttEdIzmMin, 900 }, 
                { "30 " + Properties.Resources.ttEdIzmMin, 1800 }, 
                { "45 " + Properties.Resources.ttEdIzmMin, 2700 }, 
                { "1 " + Properties.Resources.ttEdIzmHour, 3600 }, 
                { "1 " + Properties.Resources.ttEdIzmHour + " 30 " + Properties.Resources.ttEdIzmMin, 5400 }, 
                { "2 " + Properties.Resources.ttEdIzmHourR, 7200 }, 
                { "3 " + Properties.Resources.ttEdIzmHourR, 10800 }, 
                { "4 " + Properties.Resources.ttEdIzmHourR, 14400 }, 
                { Properties.Resources.ttUnlimited, 65535 }
            });
            // A word entry from 1 to 1800 with default 10.
            AddRangeParamWord(ParamType.PeripheralDevices, -1, 0x38, "SmartFAK_EnergyTime", "Период автоматического срабатывания в режиме \"Энергия\"", 10, 1, 1800, 1);
            // A byte entry from 1 to 60 with default 1.
            AddRangeParamByte(ParamType.PeripheralDevices, -1, 0x2B, "SmartFAK_EmissionDuration", "Продолжительность излучения", 1, 1, 60, 1);
            // Two choices, 0 and 1, with resource labels and an empty caption.
            AddListParamByte(ParamType.PeripheralDevices, -1, 0x3a, "SmartFAK_AutoSend", "", 0, new Dictionary<string, ushort>()
            {
                { Properties.Resources.SmartFAK_SendByPressButton, 0 },
                { Properties.Resources.SmartFAK_SendAuto, 1 }
            });
            #endregion

            #region Секция "Параметры gen8"

            //Время раунда для командной игры
            AddBoolParam(ParamType.Settings, 0x1A, 0x00, "Gen8_RoundTime", "", 5, 5, 240, 1, null, 0, false, false);

            //Отключить экран
            AddBoolParam(ParamType.Settings, 0x1C, 0x00, "Gen8_ScreenDisable", "", 0, 0, 1, 1, 1, 0, false, false);

            //Нарастание здоровья
            AddBoolParam(ParamType.Settings, 0x1D, 0x00, "Gen8_RehenerationInterval", "", 10, 1, 255, 1, null, 0, false, false);

            //Возрождение после выхода из игры
            AddBoolParam(ParamType.Settings, 0x1E, 0x00, "Gen8_AutoRespawnTime", "", 10, 0, 60000, 1, null, 0, false, true);

            //Порог HP кровотечения
            AddBoolParam(ParamType.Settings, 0x1F, 0x00, "Gen8_BleedingHitLevel", "", 75, 0, 100, 1, null, 100, false, false);

            //Падение HP при кровотечении
            AddBoolParam(ParamType.Settings, 0x20, 0x00, "Gen8_BleedingInterval", "", 10, 5, 255, 1, null, 0, false, false);

            // Labels are percentages and values are percent / 5, so "35%" stores 7. The default 20
            // picks "100%".
            AddListParamByte(ParamType.Settings, 0x22, 0x00, "Gen8_FireSoundVolume", "", 20, new Dictionary<string, ushort>()
            {
                { "0%", 00 },  
                { "5%", 01 },  
                { "10%", 02 },  
                { "15%", 03 },  
                { "20%", 04 },  
                { "25%", 05 },  
                { "30%", 06 },  
                { "35%", 07 },  
                { "40%", 08 }, 
                { "45%", 09 },  
                { "50%", 10 },  
                { "55%", 11 },  
                { "60%", 12 },
                { "65%", 13 },  
                { "70%", 14 },  
                { "75%", 15 },  
                { "80%", 16 },  
                { "85%", 17 },  
                { "90%", 18 },  
                { "95%", 19 },  
                { "100%", 20 }
            });
            // Converts the chosen value to UInt16 by rounding to the nearest integer, with no
            // scaling.
            pGen8_FireSoundVolume.ToDataWrite = (x, isBT) => Convert.ToUInt16(x);
            // Reads the raw value back unchanged, so the stored step number is also the displayed
            // value.
            pGen8_FireSoundVolume.ToData = (x, isBT) => x;


            // Same scale as the fire-sound entry, but the default 13 picks "65%".
            AddListParamByte(ParamType.Settings, 0x23, 0x00, "Gen8_EventSoundVolume", "", 13, new Dictionary<string, ushort>()
            {
                { "0%", 00 },  
                { "5%", 01 },  
                { "10%", 02 },  
                { "15%", 03 },  
                { "20%", 04 },  
                { "25%", 05 },  
                { "30%", 06 },  
                { "35%", 07 },  
                { "40%", 08 },  
                { "45%", 09 },  
                { "50%", 10 },  
                { "55%", 11 },  
                { "60%", 12 },
                { "65%", 13 },  
                { "70%", 14 },  
                { "75%", 15 },  
                { "80%", 16 },  
                { "85%", 17 },  
                { "90%", 18 },  
                { "95%", 19 },  
                { "100%", 20 }
            });
            // The same pass-through write conversion as the fire-sound volume.
            pGen8_EventSoundVolume.ToDataWrite = (x, isBT) => Convert.ToUInt16(x);
            // Returns the raw value as is.
            pGen8_EventSoundVolume.ToData = (x, isBT) => x;

            // Lists value 1 before value 0, so the default 1 is the first choice shown.
            AddListParamByte(ParamType.Settings, 0x24, 0x00, "Gen8_FireModeSwitchType", "", 1, new Dictionary<string, ushort>()
            {
                { Properties.Resources.fireModeSwitchType1, 1 },
                { Properties.Resources.fireModeSwitchType0, 0 }
            });

            // Three choices valued 0 to 2; 0 carries the switch-off resource label and the default
            // is 1.
            AddListParamByte(ParamType.Settings, 0x25, 0x00, "Gen8_TagerIRReceiverDisable", "", 1, new Dictionary<string, ushort>()
            {
                { Properties.Resources.ttSwitchOff , 0 },
                { Properties.Resources.tagerIrReceiverAction_GunFailure, 1},
                { Properties.Resources.tagerIrReceiverAction_PlayerDamage, 2},
            });

            // The second numeric argument is 0xEF, where the other Gen8 entries around it pass
            // 0x00.
            AddListParamByte(ParamType.Settings, 0x26, 0xEF, "Gen8_ReloadType", "", 1, new Dictionary<string, ushort>()
            {
                { Properties.Resources.reloadTypeClear , 0 },
                { Properties.Resources.reloadTypeSave, 1}
            });

            // Sixteen choices valued 0 to 15 with default 0, the switch-off label. This repeats
            // the Hostage backlight list but registers it as an ordinary Settings list.
            AddListParamByte(ParamType.Settings, 0x28, 0x00, "Gen8_2_BacklightLevel", "", 0,
                new Dictionary<string, ushort>()
                {
                    { Properties.Resources.ttSwitchOff, 0 },
                    { "1", 1 },
                    { "2", 2 },
                    { "3", 3 },
                    { "4", 4 },
                    { "5", 5 },
                    { "6", 6 },
                    { "7", 7 },
                    { "8", 8 },
                    { "9", 9 },
                    { "10", 10 },
                    { "11", 11 },
                    { "12", 12 },
                    { "13", 13 },
                    { "14", 14 },
                    { "15", 15 }
                });
            // A word list. Value 0 picks the team-colour resource label, and each other label is
            // paired with a fixed word value stored exactly as listed. Values above 255 are why
            // this is a word list.
            AddListParamWord(ParamType.Settings, 0x29, 0x00, "Gen8_2_HelmetHueOnHited", "", 0, new Dictionary<string, ushort>()
            {
                { Properties.Resources.teamColot_TeamColor , 0 },
                { Properties.Resources.teamColor_Yellow , 2690 },
                { Properties.Resources.teamColor_Orange , 2624 },
                { Properties.Resources.teamColor_Red , 2592 },
                { Properties.Resources.teamColor_Green , 676 },
                { Properties.Resources.teamColor_Lime , 1698 },
                { Properties.Resources.teamColor_Pervenche , 1642 },
                { Properties.Resources.teamColor_Blue , 1162 },
                { Properties.Resources.teamColor_Aqua , 682 }
            });
            // A byte from 0 to 250 with default 3.
            AddRangeParamByte(ParamType.Settings, 0x2A, 0x00, "Gen8_RifleBreakTime", "", 3, 0, 250, 1);
            // A 0-to-1 entry with default 0. Its write guard below adds a firmware condition on
            // top of the generation check.
            AddBoolParam(ParamType.Settings, 0x2B, 0x00, "Gen8_RespawnMode", "Добавлять патроны при команде Возрождение", 0, 0, 1, 1, 1, 0, false, false);


            // Each guard is a lambda, so the Settings flag is read whenever the guard runs, not
            // when Init runs. Changing the flag later changes the result without re-running Init.
            pTeamColor.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteTeamColor;

            // Permits a write only when IsDoWriteID is set and the ID argument is not 50. With the
            // flag on, ID 7 passes and ID 50 does not.
            pGamerID.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteID && ID != 50;
            
            // Depends only on the IsDoWriteHomeUse flag; the ID and endpoint are ignored.
            pHomeUse.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteHomeUse;

            // Depends only on IsDoWriteAutoReload.
            pAutoReload.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteAutoReload;

            // Depends only on IsDoWriteVoltage.
            pVoltage.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteVoltage;

            // Depends only on IsDoWriteFrequency.
            pFrequency.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteFrequency;

            // Depends only on IsDoWriteFriendlyFire.
            pFriendlyFire.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteFriendlyFire;

            // Depends only on IsDoWriteVibroType.
            pVibroType.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteVibroType;

            // Depends only on IsDoWriteTagerType.
            pTagerType.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteTagerType;

            // Each Gen8 guard needs its flag, a non-null endpoint and generation dg_008. The &&
            // short-circuits, so ep.generation is never read when ep is null, and a null endpoint
            // simply blocks the write.
            pGen8_RoundTime.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_RoundTime && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test as the round-time guard, with its own flag.
            pGen8_ScreenDisable.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_ScreenDisable && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test, keyed on IsDoWriteGen8_RehenerationInterval.
            pGen8_RehenerationInterval.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_RehenerationInterval && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test, keyed on IsDoWriteGen8_AutoRespawnTime.
            pGen8_AutoRespawnTime.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_AutoRespawnTime && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the bleeding-threshold flag.
            pGen8_BleedingHitLevel.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_BleedingHitLevel && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the bleeding-interval flag.
            pGen8_BleedingInterval.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_BleedingInterval && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the fire-volume flag.
            pGen8_FireSoundVolume.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_FireSoundVolume && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the event-volume flag.
            pGen8_EventSoundVolume.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_EventSoundVolume && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the fire-mode-switch flag.
            pGen8_FireModeSwitchType.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_FireModeSwitchType && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the IR-receiver flag.
            pGen8_TagerIRReceiverDisable.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_TagerIRReceiverDisable && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the reload-type flag.
            pGen8_ReloadType.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_ReloadType && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the backlight flag.
            pGen8_2_BacklightLevel.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_2_BacklightLevel && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the helmet-hue flag.
            pGen8_2_HelmetHueOnHited.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_2_HelmetHueOnHited && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // The same three-part test with the rifle-break flag.
            pGen8_RifleBreakTime.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_RifleBreakTime && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008;

            // Also needs the firmware number in [8.0168, 9.0) or at least 9.0256. For example,
            // 8.0170 passes, 8.0100 fails, 9.0100 fails and 9.0300 passes. The comparisons are on
            // a double, so the version is matched by numeric order, not by string.
            pGen8_RespawnMode.IsEnabledToWrite = (ID, ep) => Pages.Settings.settings.IsDoWriteGen8_RespawnMode && ep != null && ep.generation == EndPoint.DeviceGeneration.dg_008 && ((ep.fwVersionGenAndMajorAndMinor >= 8.0168 && ep.fwVersionGenAndMajorAndMinor < 9.0) || ep.fwVersionGenAndMajorAndMinor >= 9.0256);

            #endregion

            #region Bomb
            // The Bomb entries are registered under PeripheralDevices with -1 as the first numeric
            // argument, each byte ranging from 1 to 255 with default 1.
            AddRangeParamByte(ParamType.PeripheralDevices, -1, 0x1d, "Bomb_ButtonHoldTimeToActivate", "", 1, 1, 255, 1);
            // Same range and default as the activation hold time.
            AddRangeParamByte(ParamType.PeripheralDevices, -1, 0x1e, "Bomb_ButtonHoldTimeToDeactivate", "", 1, 1, 255, 1);
            // Same range and default as the two hold-time entries above.
            AddRangeParamByte(ParamType.PeripheralDevices, -1, 0x1f, "Bomb_TimeToDetonate", "", 1, 1, 255, 1);
            // A 0-to-1 entry with default 0.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x3e, "Bomb_EnableActivationConfirm", "", 0, 0, 1, 1, 1, 0, false, false);
            // Same arguments as the activation-confirm entry apart from its name and second
            // numeric argument.
            AddBoolParam(ParamType.PeripheralDevices, -1, 0x3f, "Bomb_EnableDeactivationConfirm", "", 0, 0, 1, 1, 1, 0, false, false);
            #endregion

            #region Обновляем единицы измерений параметров
            {
                // Assigns unit strings after all the named entries exist, because each property
                // lookup throws if its entry is missing.
                pHealth.EdIzm = Properties.Resources.ttEdIzmEd;
                pClips.EdIzm = Properties.Resources.ttEdIzmUnit;
                pCatridges.EdIzm = Properties.Resources.ttEdIzmUnit;
                pSemultFire.EdIzm = Properties.Resources.ttEdIzmUnit;
                // FireRate is given the shot unit string rather than a time unit.
                pFireRate.EdIzm = Properties.Resources.ttEdIzmShot;
                pDamage.EdIzm = Properties.Resources.ttEdIzmEd;
                pReloadTime.EdIzm = Properties.Resources.ttEdIzmSec;
                pTimeShock.EdIzm = Properties.Resources.ttEdIzmSec;
                pTimeToStart.EdIzm = Properties.Resources.ttEdIzmSec;
                pTimeAfterDead.EdIzm = Properties.Resources.ttEdIzmSec;
                // Every time-based Preset entry in seconds receives the seconds resource string.
                pTimeUnbreakable.EdIzm = Properties.Resources.ttEdIzmSec;

                // The unit string is a backspace character followed by a percent sign.
                pPower.EdIzm = "\b%";
                // Cleared to an empty string, so this entry shows no unit.
                pPeregrev.EdIzm = "";

                // TimeIdle is in minutes, matching its 30-to-240 range with a step of 10.
                pTimeIdle.EdIzm = Properties.Resources.ttEdIzmMin;
            }
            #endregion

            #region Zombie
            // The Zombie entries pass the same second numeric arguments as their Hostage
            // counterparts: 0xEC, 0x5E, 0x4E, 0x4F and 0x8E.
            AddRangeParamWord(ParamType.Devices, -1, 0xEC, "ZombieHealth", "Комплект \"Зомби\": Количество единиц здоровья", 5, 1, 65535, 1);

            // Range and default match HostageTimeUnbreakable.
            AddRangeParamDouble(ParamType.Devices, -1, 0x5E, "ZombieTimeUnbreakable", "Время шока при ранении, сек", 1.0, 0.0, 65.0, 0.1, true);
            // Multiplies by 1000 on both branches, as for the Hostage entry: 1.0 stores 1000.
            pZombieTimeUnbreakable.ToDataWrite = (x, isBT) => Convert.ToUInt16(isBT ? x * 1000 : x * 1000);
            // Divides by 1000 regardless of isBT.
            pZombieTimeUnbreakable.ToData = (x, isBT) => Convert.ToDouble(x) / (isBT ? 1000 : 1000);

            // Same five colours as HostageColor, but the default 3 picks the green label.
            AddListParamByte(ParamType.Devices, -1, 0x4E, "ZombieColor", "", 3, new Dictionary<string, ushort>()
            {
                { Properties.Resources.teamColor_Red, 0 },
                { Properties.Resources.teamColor_Blue, 1 },
                { Properties.Resources.teamColor_Yellow, 2 },
                { Properties.Resources.teamColor_Green, 3 },
                { Properties.Resources.teamColor_Neutral, 4 }
            });
            // A byte from 1 to 255 with default 10, identical to the Hostage regeneration entry
            // apart from its name.
            AddBoolParam(ParamType.Devices, -1, 0x4F, "ZombieRehenerationInterval", "", 10, 1, 255, 1, null, 0, false, false);
            // Identical to the Hostage autorespawn entry apart from its name.
            AddBoolParam(ParamType.Devices, -1, 0x8E, "ZombieAutorespawnInterval", "", 10, 1, 255, 1, null, 0, false, false);

            #endregion

            #endregion
        }

        /// <summary>
        /// The Zombie getters search DevicesParams and cast with as. If the found entry is of
        /// another type they return null rather than throwing, and a caller that then sets a
        /// converter would get a NullReferenceException.
        /// </summary>
        public RangeDeviceParam pZombieHealth
        {
            get
            {
                // First matches on exact, case-sensitive name equality and returns the earliest
                // entry if two share a name.
                return DevicesParams.First(p => p.Name == "ZombieHealth") as RangeDeviceParam;
            }
        }
        /// <summary>
        /// Init reads this property to attach both converters, so it must resolve to a
        /// RangeDeviceParam at that point.
        /// </summary>
        public RangeDeviceParam pZombieTimeUnbreakable
        {
            get
            {
                // Scans DevicesParams from the start on every read; there is no cached reference.
                return DevicesParams.First(p => p.Name == "ZombieTimeUnbreakable") as RangeDeviceParam;
            }
        }

        /// <summary>
        /// Returned as ListDeviceParam; null if the registered entry is not that type.
        /// </summary>
        public ListDeviceParam pZombieColor
        {
            get
            {
                return DevicesParams.First(p => p.Name == "ZombieColor") as ListDeviceParam;
            }
        }
        /// <summary>
        /// Looks up the Zombie regeneration entry in DevicesParams and casts it to BoolDeviceParam.
        /// </summary>
        public BoolDeviceParam pZombieRehenerationInterval
        {
            get
            {
                return DevicesParams.First(p => p.Name == "ZombieRehenerationInterval") as BoolDeviceParam;
            }
        }
        /// <summary>
        /// Same lookup-and-cast pattern for the Zombie autorespawn entry.
        /// </summary>
        public BoolDeviceParam pZombieAutorespawnInterval
        {
            get
            {
                return DevicesParams.First(p => p.Name == "ZombieAutorespawnInterval") as BoolDeviceParam;
            }
        }


        #region Вкладка "Устройство"

        #region Секция "Выбор пресета настроек"

        /// <summary>
        /// From here the getters return plain DeviceParam with no cast, so they never yield null.
        /// They still throw if the name is absent from _params.
        /// </summary>
        public DeviceParam pTagerType
        {
            get
            {
                // Searches _params, not DevicesParams. The Settings guard in Init depends on this
                // lookup succeeding.
                return _params.First(p => p.Name == "TagerType");
            }
        }
        /// <summary>
        /// Used in Init to assign the vibration write guard.
        /// </summary>
        public DeviceParam pVibroType
        {
            get
            {
                return _params.First(p => p.Name == "VibroType");
            }
        }

        #endregion

        #region Секция "Настройка устройства"

        /// <summary>
        /// Read in Init to attach the guard that also rejects ID 50.
        /// </summary>
        public DeviceParam pGamerID
        {
            get
            {
                return _params.First(p => p.Name == "GamerID");
            }
        }
        /// <summary>
        /// Read in Init to attach the IsDoWriteTeamColor guard.
        /// </summary>
        public DeviceParam pTeamColor
        {
            get
            {
                return _params.First(p => p.Name == "TeamColor");
            }
        }
        /// <summary>
        /// Read in Init to attach the IsDoWriteFriendlyFire guard.
        /// </summary>
        public DeviceParam pFriendlyFire
        {
            get
            {
                return _params.First(p => p.Name == "FriendlyFire");
            }
        }

        #endregion

        #region Секция "Пресет параметров"

        /// <summary>
        /// Read in the units block to set its unit string.
        /// </summary>
        public DeviceParam pHealth
        {
            get
            {
                return _params.First(p => p.Name == "Health");
            }
        }
        /// <summary>
        /// Looks up the clip count by name for the units block and other callers.
        /// </summary>
        public DeviceParam pClips
        {
            get
            {
                return _params.First(p => p.Name == "Clips");
            }
        }
        /// <summary>
        /// Looks up the cartridge count by name; the units block gives it the unit resource string.
        /// </summary>
        public DeviceParam pCatridges
        {
            get
            {
                return _params.First(p => p.Name == "Catridges");
            }
        }
        /// <summary>
        /// Has no unit or converter assigned in Init.
        /// </summary>
        public DeviceParam pFiringMode
        {
            get
            {
                return _params.First(p => p.Name == "FiringMode");
            }
        }
        /// <summary>
        /// Looks up the burst-count entry, which receives the unit resource string.
        /// </summary>
        public DeviceParam pSemultFire
        {
            get
            {
                return _params.First(p => p.Name == "SemultFire");
            }
        }
        /// <summary>
        /// Returns the fire-rate entry, with its 10-to-990 range.
        /// </summary>
        public DeviceParam pFireRate
        {
            get
            {
                return _params.First(p => p.Name == "FireRate");
            }
        }
        /// <summary>
        /// Returns the Damage list whose stored values are positions 0 to 15.
        /// </summary>
        public DeviceParam pDamage
        {
            get
            {
                return _params.First(p => p.Name == "Damage");
            }
        }
        /// <summary>
        /// Returns the reload-time entry, set to seconds in the units block.
        /// </summary>
        public DeviceParam pReloadTime
        {
            get
            {
                return _params.First(p => p.Name == "ReloadTime");
            }
        }
        /// <summary>
        /// Init sets ToDataWrite and ToData through this getter, so the registration must come
        /// first.
        /// </summary>
        public DeviceParam pTimeShock
        {
            get
            {
                return _params.First(p => p.Name == "TimeShock");
            }
        }
        /// <summary>
        /// Returns the start-delay word entry.
        /// </summary>
        public DeviceParam pTimeToStart
        {
            get
            {
                return _params.First(p => p.Name == "TimeToStart");
            }
        }
        /// <summary>
        /// Returns the glow-after-death entry registered with -1 as its first numeric argument.
        /// </summary>
        public DeviceParam pTimeAfterDead
        {
            get
            {
                return _params.First(p => p.Name == "TimeAfterDead");
            }
        }
        /// <summary>
        /// Init attaches the thousandths-or-tenths converters through this getter.
        /// </summary>
        public DeviceParam pTimeUnbreakable
        {
            get
            {
                return _params.First(p => p.Name == "TimeUnbreakable");
            }
        }
        /// <summary>
        /// Returns the Power entry whose unit is set to a backspace character followed by a percent
        /// sign.
        /// </summary>
        public DeviceParam pPower
        {
            get
            {
                return _params.First(p => p.Name == "Power");
            }
        }

        #endregion

        #region Секция "Настройки устройства"

        /// <summary>
        /// Init attaches the IsDoWriteFrequency guard through this getter.
        /// </summary>
        public DeviceParam pFrequency
        {
            get
            {
                return _params.First(p => p.Name == "Frequency");
            }
        }
        /// <summary>
        /// Init attaches the linear voltage converters and the IsDoWriteVoltage guard through this
        /// getter.
        /// </summary>
        public DeviceParam pVoltage
        {
            get
            {
                return _params.First(p => p.Name == "Voltage");
            }
        }
        /// <summary>
        /// Returns the Preset entry whose unit Init clears to an empty string.
        /// </summary>
        public DeviceParam pPeregrev
        {
            get
            {
                return _params.First(p => p.Name == "Peregrev");
            }
        }
        /// <summary>
        /// Returns the idle-signal entry shown in minutes.
        /// </summary>
        public DeviceParam pTimeIdle
        {
            get
            {
                return _params.First(p => p.Name == "TimeIdle");
            }
        }

        /// <summary>
        /// Init attaches the IsDoWriteHomeUse guard through this getter.
        /// </summary>
        public DeviceParam pHomeUse
        {
            get
            {
                return _params.First(p => p.Name == "HomeUse");
            }
        }
        /// <summary>
        /// Init attaches the IsDoWriteAutoReload guard through this getter.
        /// </summary>
        public DeviceParam pAutoReload
        {
            get
            {
                return _params.First(p => p.Name == "AutoReload");
            }
        }

        /// <summary>
        /// These getters switch to DevicesParams, matching the entries registered under
        /// ParamType.Devices.
        /// </summary>
        public DeviceParam pRifleGrenades
        {
            get
            {
                // Throws InvalidOperationException if the name is not registered in DevicesParams.
                return DevicesParams.First(p => p.Name == "RifleGrenades");
            }
        }
        public DeviceParam pReloadRGraned
        {
            get
            {
                // Looks up the grenade reload-time entry.
                return DevicesParams.First(p => p.Name == "ReloadRGraned");
            }
        }
        public DeviceParam pDamageRGrenade
        {
            get
            {
                // Returns the list whose values are positions times 4.
                return DevicesParams.First(p => p.Name == "DamageRGrenade");
            }
        }
        public DeviceParam pKickTimeRGraned
        {
            get
            {
                // Returns the recoil-time entry, registered with 0xEC as its second numeric
                // argument.
                return DevicesParams.First(p => p.Name == "KickTimeRGraned");
            }
        }

        /// <summary>
        /// The Hostage getters cast to concrete types so that Init can reach the converters and the
        /// Command and Answer delegates.
        /// </summary>
        public RangeDeviceParam pHostageHealth
        {
            get
            {
                return DevicesParams.First(p => p.Name == "HostageHealth") as RangeDeviceParam;
            }
        }
        /// <summary>
        /// Must resolve to a ListCommandDeviceParam, because Init assigns Command and Answer
        /// through it right after registration.
        /// </summary>
        public ListCommandDeviceParam pHostageBacklightLevel
        {
            get
            {
                // An as cast, so a type mismatch yields null instead of an exception.
                return DevicesParams.First(p => p.Name == "HostageBacklightLevel") as ListCommandDeviceParam;
            }
        }
        /// <summary>
        /// Init assigns the 4-byte command builder through this getter.
        /// </summary>
        public BoolCommandDeviceParam pHostageFriendlyFire
        {
            get
            {
                // Looks up the entry in DevicesParams and casts it to BoolCommandDeviceParam.
                return DevicesParams.First(p => p.Name == "HostageFriendlyFire") as BoolCommandDeviceParam;
            }
        }
        /// <summary>
        /// Init attaches the ×1000 converters through this getter.
        /// </summary>
        public RangeDeviceParam pHostageTimeUnbreakable
        {
            get
            {
                // Casts to RangeDeviceParam; a null result would make the converter assignment in
                // Init fail.
                return DevicesParams.First(p => p.Name == "HostageTimeUnbreakable") as RangeDeviceParam;
            }
        }
        /// <summary>
        /// Init sets both converters through this getter.
        /// </summary>
        public RangeDeviceParam pHostageHitLedTime
        {
            get
            {
                // Looks up the hit-LED-time entry in DevicesParams.
                return DevicesParams.First(p => p.Name == "HostageHitLedTime") as RangeDeviceParam;
            }
        }

        /// <summary>
        /// Returns the five-colour list, which includes a neutral colour at value 4.
        /// </summary>
        public ListDeviceParam pHostageColor
        {
            get
            {
                // Cast to ListDeviceParam; null on a type mismatch.
                return DevicesParams.First(p => p.Name == "HostageColor") as ListDeviceParam;
            }
        }
        /// <summary>
        /// Looks up the Hostage regeneration entry and casts it to BoolDeviceParam.
        /// </summary>
        public BoolDeviceParam pHostageRehenerationInterval
        {
            get
            {
                // Uses the same lookup pattern as the Zombie regeneration getter, but with its own
                // name.
                return DevicesParams.First(p => p.Name == "HostageRehenerationInterval") as BoolDeviceParam;
            }
        }

        /// <summary>
        /// Returns the Hostage autorespawn entry.
        /// </summary>
        public BoolDeviceParam pHostageAutorespawnInterval
        {
            get
            {
                // Scans DevicesParams again on each read.
                return DevicesParams.First(p => p.Name == "HostageAutorespawnInterval") as BoolDeviceParam;
            }
        }

        #endregion

        #region Секция "Пульт"

        /// <summary>
        /// Init assigns Command and Answer through this getter, so the cast must succeed.
        /// </summary>
        public ListCommandDeviceParam pZhiletCoeff
        {
            get
            {
                // Casts the found entry to ListCommandDeviceParam.
                return DevicesParams.First(p => p.Name == "ZhiletCoeff") as ListCommandDeviceParam;
            }
        }

        #endregion

        #region Игровые устройства

        /// <summary>
        /// The PeripheralDevices getters from here search DevicesParams and return uncast
        /// DeviceParam values.
        /// </summary>
        public DeviceParam pCapt_RespawnInterval
        {
            get
            {
                // Returns the interval list whose first choice stores 65535.
                return DevicesParams.First(p => p.Name == "Capt_RespawnInterval");
            }
        }

        /// <summary>
        /// Looks up the release-strength entry.
        /// </summary>
        public DeviceParam pCapt_RadiationPower
        {
            get
            {
                // Returns the 1-to-100 byte entry.
                return DevicesParams.First(p => p.Name == "Capt_RadiationPower");
            }
        }
        /// <summary>
        /// Returns the interval entry limited to 10 to 254.
        /// </summary>
        public DeviceParam pCapt_RadiationInterval
        {
            get
            {
                // Looks up the entry by exact name in DevicesParams.
                return DevicesParams.First(p => p.Name == "Capt_RadiationInterval");
            }
        }

        /// <summary>
        /// Returns the word entry allowing up to 10000 hits.
        /// </summary>
        public DeviceParam pCapt_HitsForCapture
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Capt_HitsForCapture");
            }
        }

        /// <summary>
        /// Returns the list whose labels are minutes and whose values are seconds.
        /// </summary>
        public DeviceParam pCapt_RoundTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Capt_RoundTime");
            }
        }
        /// <summary>
        /// Returns the restore-time entry, limited to 1 to 254.
        /// </summary>
        public DeviceParam pCapt_RestoreTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Capt_RestoreTime");
            }
        }

        /// <summary>
        /// Property names drop the leading underscore but look up "_2x2_..." with it; the string
        /// must match the registration exactly.
        /// </summary>
        public DeviceParam p2x2_RespawnCount
        {
            get
            {
                return DevicesParams.First(p => p.Name == "_2x2_RespawnCount");
            }
        }
        /// <summary>
        /// Looks up "_2x2_HitsForDestroy", underscore included.
        /// </summary>
        public DeviceParam p2x2_HitsForDestroy
        {
            get
            {
                return DevicesParams.First(p => p.Name == "_2x2_HitsForDestroy");
            }
        }
        /// <summary>
        /// Looks up "_2x2_RestoreTime", underscore included.
        /// </summary>
        public DeviceParam p2x2_RestoreTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "_2x2_RestoreTime");
            }
        }

        /// <summary>
        /// Returns the respawn regeneration entry.
        /// </summary>
        public DeviceParam pRespawn_RestoreTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Respawn_RestoreTime");
            }
        }

        /// <summary>
        /// Returns the tank health word entry, stepped in tens.
        /// </summary>
        public DeviceParam pTank_Health
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Tank_Health");
            }
        }
        /// <summary>
        /// Returns the tank launch entry.
        /// </summary>
        public DeviceParam pTank_FullPOH
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Tank_FullPOH");
            }
        }
        /// <summary>
        /// Returns the list whose default 0xFF lies outside the 0-to-15 positions.
        /// </summary>
        public DeviceParam pTank_KillLevel
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Tank_KillLevel");
            }
        }
        /// <summary>
        /// Returns the lethal-shot list, with default position 9.
        /// </summary>
        public DeviceParam pTank_HitLevel
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Tank_HitLevel");
            }
        }

        /// <summary>
        /// Looks up the Medic ammunition entry.
        /// </summary>
        public DeviceParam pMedic_AmmoCount
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Medic_AmmoCount");
            }
        }
        /// <summary>
        /// Returns the Medic entry that shares its second numeric argument with SmartFAK_Destroyed.
        /// </summary>
        public DeviceParam pMedic_Destroyed
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Medic_Destroyed");
            }
        }

        /// <summary>
        /// Returns the Medic key-delay word entry.
        /// </summary>
        public DeviceParam pMedic_KeyDelay
        {
            get
            {
                return DevicesParams.First(p => p.Name == "Medic_KeyDelay");
            }
        }



        /// <summary>
        /// The SmartFAK getters follow the same DevicesParams lookup.
        /// </summary>
        public DeviceParam pSmartFAK_AmmoCount
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_AmmoCount");
            }
        }
        /// <summary>
        /// Returns the button-hold-time entry.
        /// </summary>
        public DeviceParam pSmartFAK_KeyDelay
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_KeyDelay");
            }
        }

        /// <summary>
        /// Looks up the entry registered with 0x1a as its second numeric argument.
        /// </summary>
        public DeviceParam pSmartFAK_Destroyed
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_Destroyed");
            }
        }
        /// <summary>
        /// Returns the three-mode list.
        /// </summary>
        public DeviceParam pSmartFAK_GameMode
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_GameMode");
            }
        }
        /// <summary>
        /// Returns the round-time list in seconds, including the 65535 unlimited choice.
        /// </summary>
        public DeviceParam pSmartFAK_RoundTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_RoundTime");
            }
        }
        /// <summary>
        /// Returns the energy-mode period word entry.
        /// </summary>
        public DeviceParam pSmartFAK_EnergyTime
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_EnergyTime");
            }
        }
        /// <summary>
        /// Returns the emission-duration byte entry.
        /// </summary>
        public DeviceParam pSmartFAK_EmissionDuration
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_EmissionDuration");
            }
        }
        /// <summary>
        /// Returns the two-choice send-mode list.
        /// </summary>
        public DeviceParam pSmartFAK_AutoSend
        {
            get
            {
                return DevicesParams.First(p => p.Name == "SmartFAK_AutoSend");
            }
        }

        #endregion

        #region Секция "Параметры gen8"

        /// <summary>
        /// These two InnerPreset entries are looked up in _params.
        /// </summary>
        public DeviceParam pInnerPreset_Sound
        {
            get
            {
                // Returns the sound list built from Pages.Sounds._sounds at Init time.
                return _params.First(p => p.Name == "InnerPreset_Sound");
            }
        }
        public DeviceParam pInnerPreset_NeadSave
        {
            get
            {
                // Returns the InnerPreset entry registered first in Init.
                return _params.First(p => p.Name == "InnerPreset_NeadSave");
            }
        }

        /// <summary>
        /// The Gen8 getters search _params. Init reads each of them once to attach the
        /// generation-checked write guards.
        /// </summary>
        public DeviceParam pGen8_RoundTime
        {
            get
            {
                // Throws if the Gen8 registration has not run yet, which is why the guard block
                // follows it.
                return _params.First(p => p.Name == "Gen8_RoundTime");
            }
        }
        public DeviceParam pGen8_ScreenDisable
        {
            get
            {
                // Returns the screen-disable entry.
                return _params.First(p => p.Name == "Gen8_ScreenDisable");
            }
        }
        public DeviceParam pGen8_RehenerationInterval
        {
            get
            {
                // Returns the Gen8 regeneration entry.
                return _params.First(p => p.Name == "Gen8_RehenerationInterval");
            }
        }
        public DeviceParam pGen8_AutoRespawnTime
        {
            get
            {
                // Returns the entry allowing 0 to 60000.
                return _params.First(p => p.Name == "Gen8_AutoRespawnTime");
            }
        }
        public DeviceParam pGen8_BleedingHitLevel
        {
            get
            {
                // Returns the bleeding-threshold entry.
                return _params.First(p => p.Name == "Gen8_BleedingHitLevel");
            }
        }
        public DeviceParam pGen8_BleedingInterval
        {
            get
            {
                // Returns the bleeding-interval entry.
                return _params.First(p => p.Name == "Gen8_BleedingInterval");
            }
        }
        public DeviceParam pGen8_FireSoundVolume
        {
            get
            {
                // Init sets the pass-through converters and the guard through this getter.
                return _params.First(p => p.Name == "Gen8_FireSoundVolume");
            }
        }
        public DeviceParam pGen8_EventSoundVolume
        {
            get
            {
                // Init sets the pass-through converters and the guard through this getter as well.
                return _params.First(p => p.Name == "Gen8_EventSoundVolume");
            }
        }
        public DeviceParam pGen8_FireModeSwitchType
        {
            get
            {
                // Returns the fire-mode-switch list.
                return _params.First(p => p.Name == "Gen8_FireModeSwitchType");
            }
        }
        public DeviceParam pGen8_TagerIRReceiverDisable
        {
            get
            {
                // Returns the IR-receiver list.
                return _params.First(p => p.Name == "Gen8_TagerIRReceiverDisable");
            }
        }
        public DeviceParam pGen8_ReloadType
        {
            get
            {
                // Returns the reload-type list.
                return _params.First(p => p.Name == "Gen8_ReloadType");
            }
        }
        public DeviceParam pGen8_2_BacklightLevel
        {
            get
            {
                // Returns the sixteen-level backlight list.
                return _params.First(p => p.Name == "Gen8_2_BacklightLevel");
            }
        }
        public DeviceParam pGen8_2_HelmetHueOnHited
        {
            get
            {
                // Returns the helmet-hue word list.
                return _params.First(p => p.Name == "Gen8_2_HelmetHueOnHited");
            }
        }
        public DeviceParam pGen8_RifleBreakTime
        {
            get
            {
                // Returns the rifle-break byte entry.
                return _params.First(p => p.Name == "Gen8_RifleBreakTime");
            }
        }
        public DeviceParam pGen8_RespawnMode
        {
            get
            {
                // Init attaches the guard with the extra firmware-range test through this getter.
                return _params.First(p => p.Name == "Gen8_RespawnMode");
            }
        }
        #endregion

        #region Bomb
        /// <summary>
        /// The Bomb getters search _params, although the Bomb entries are registered under
        /// PeripheralDevices.
        /// </summary>
        public DeviceParam pBomb_ButtonHoldTimeToActivate
        {
            get
            {
                // Returns the first entry in _params named "Bomb_ButtonHoldTimeToActivate".
                return _params.First(p => p.Name == "Bomb_ButtonHoldTimeToActivate");
            }
        }
        public DeviceParam pBomb_ButtonHoldTimeToDeactivate
        {
            get
            {
                // Same lookup for the deactivation hold time.
                return _params.First(p => p.Name == "Bomb_ButtonHoldTimeToDeactivate");
            }
        }
        public DeviceParam pBomb_TimeToDetonate
        {
            get
            {
                // Same lookup for the detonation time.
                return _params.First(p => p.Name == "Bomb_TimeToDetonate");
            }
        }
        public DeviceParam pBomb_EnableActivationConfirm
        {
            get
            {
                // Same lookup for the activation-confirm entry.
                return _params.First(p => p.Name == "Bomb_EnableActivationConfirm");
            }
        }
        public DeviceParam pBomb_EnableDeactivationConfirm
        {
            get
            {
                // Same lookup for the deactivation-confirm entry; it throws
                // InvalidOperationException if _params has no entry by that name.
                return _params.First(p => p.Name == "Bomb_EnableDeactivationConfirm");
            }
        }
        #endregion

        #endregion
    }
}
