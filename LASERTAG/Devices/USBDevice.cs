/*
 * Drives the USB base over a 9600-baud serial port with the 4-byte commands listed below. Every
 * exchange goes through ExecuteCommand, which holds one lock, reopens the port if needed, first
 * drains unsolicited infrared bytes and retries on timeout; the parameter, statistic and service
 * methods are built on it. A timer-driven search finds the port that answers the B1 query, then
 * keeps polling it, updates endPoints, DeviceType, ID and the related properties and raises
 * OnEndPointsChanged.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using LASERTAG.Properties;

namespace LASERTAG.Devices
{
    /// <summary>
    /// USB база на последовательном порту.
    /// Команды базы (4 байта) и ответы:
    ///   6A A3 addr value   ->  A3 addr value                 записать байт addr устройства перед базой
    ///   6A A4 addr E8      ->  A4 addr value                 прочитать байт addr
    ///   6A A5 index E8     ->  A5 index L H                  прочитать счётчик статистики тагера: 0 выстрелы, 1 убит, 2 аптечки,
    ///                                                        3 патроны, 4 урон, 5 время игры (с), 6..133 попадания от игроков 0..127
    ///   6A B1 00 B1        ->  B1 type id gen major minor    кто перед базой (type 0 - никого); ответ значит, что на порту база
    ///   6A B3 00 B3        ->  B3 00 B3                      очистить журнал статистики (танк)
    ///   6A BF 65 DA        ->  нет ответа                    выход устройства из режима конфигурации
    ///   6A C6 x C6^x       ->  нет ответа                    без устройства: здоровье заложника/зомби
    ///   6A FF 55 AA        ->  FE 00 00                      завершение записи (контрольная точка)
    /// Байты, пришедшие без запроса, - ИК команда, принятая базой: уходят в OnDataReceived.
    /// </summary>
    public class USBDevice : CustomDevice
    {
        /// <summary>
        /// Guards port and stream. Monitor locks are reentrant, so ExecuteCommand can call Open,
        /// Close and readUnasked while holding this lock.
        /// </summary>
        private readonly object sync = new object();
        private SerialPort port;
        private Timer searchTimer;
        private bool isCorrectDevice;

        public USBDevice(string Address) : base(Address)
        {
        }

        public override bool IsConnected
        {
            get { return stream != null; }
        }

        public override bool IsCorrectDevice
        {
            get { return isCorrectDevice; }
        }

        public override void Open()
        {
            lock (sync)
            {
                // If the port is already open, there is nothing to do. A failed open is undone by
                // Close, which leaves IsConnected false instead of throwing.
                if (stream != null)
                    return;
                try
                {
                    port = new SerialPort(Address, 9600);
                    port.Open();
                    stream = port.BaseStream;
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        public override void Close()
        {
            lock (sync)
            {
                if (port != null)
                    port.Close();
                port = null;
                stream = null;
            }
        }

        public override bool ExecuteCommand(byte[] command, int answerLength, out byte[] answer, int waitTime = 250, int RepeatCount = 10)
        {
            lock (sync)
            {
                // answer is allocated once, before the retries, so after a failure it may still
                // hold bytes from a partial read.
                answer = new byte[answerLength];
                for (int i = 0; i < RepeatCount; i++)
                {
                    try
                    {
                        Open();
                        // Draining first keeps an infrared command that arrived earlier from being
                        // read as the answer to this request.
                        readUnasked();
                        stream.Write(command, 0, command.Length);
                        stream.ReadTimeout = waitTime;
                        int read = 0;
                        // Serial reads can return fewer bytes than asked, so the loop runs until
                        // answerLength bytes have arrived; with answerLength 0 the method returns
                        // right after the write.
                        while (read < answerLength)
                            read += stream.Read(answer, read, answerLength - read);
                        return true;
                    }
                    catch (TimeoutException)
                    {
                    }
                    catch (Exception)
                    {
                        // A timeout only retries on the open port; any other error closes it, so
                        // the next attempt reopens it. With 10 repeats and 250 ms a silent base
                        // blocks the caller for about 2.5 s.
                        Close();
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Передаёт в OnDataReceived байты, пришедшие без запроса, по одной 3-байтной команде
        /// </summary>
        public void readUnasked()
        {
            lock (sync)
            {
                if (stream == null)
                    return;
                var buffer = new byte[64];
                // The 1 ms timeout makes this a quick check: when nothing is waiting, the
                // TimeoutException is ignored.
                stream.ReadTimeout = 1;
                try
                {
                    int count = stream.Read(buffer, 0, buffer.Length);
                    // The bytes are split into 3-byte commands, so 7 bytes give chunks of 3, 3 and
                    // 1.
                    for (int i = 0; i < count; i += 3)
                        RiseOnDataReceived(buffer.Take(count).Skip(i).Take(3).ToArray());
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        #region Поиск базы и устройства перед ней

        /// <summary>
        /// Ищет базу сейчас и затем раз в секунду
        /// </summary>
        public void StartSearch()
        {
            // The timer is created stopped and is assigned before it starts, so the callback can
            // reschedule it. Each run schedules the next one a second after Search returns, so
            // runs never overlap.
            searchTimer = new Timer(x =>
            {
                Search();
                searchTimer.Change(1000, Timeout.Infinite);
            }, null, Timeout.Infinite, Timeout.Infinite);
            searchTimer.Change(0, Timeout.Infinite);
        }

        /// <summary>
        /// Один шаг поиска: пока база не найдена - перебирает порты, иначе спрашивает, кто перед ней
        /// </summary>
        public void Search()
        {
            // Once the base is known, each poll forwards pending infrared bytes and asks up to 3
            // times who is in front of it.
            if (IsCorrectDevice)
            {
                readUnasked();
                askEndPoint(3);
                return;
            }
            // Tries the last known port first, then every port name the system reports, skipping
            // null (the initial Address) and duplicates; the first port that answers the B1 query
            // with B1 stays as Address.
            foreach (var name in new[] { Address }.Concat(SerialPort.GetPortNames()).Where(n => n != null).Distinct().ToList())
            {
                Close();
                Address = name;
                if (askEndPoint(1))
                    return;
            }
            Close();
        }

        private bool askEndPoint(int repeatCount)
        {
            byte[] answer;
            bool answered = ExecuteCommand(new byte[] { 0x6A, 0xB1, 0x00, 0xB1 }, 6, out answer, 250, repeatCount) && answer[0] == 0xB1;
            // During port scanning, no answer changes nothing. If a base that answered before
            // stops answering, the state below is cleared and the next Search scans the ports
            // again.
            if (!answered && !isCorrectDevice)
                return false;
            isCorrectDevice = answered;

            // Type 0 in answer[1] means nothing is in front of the base. The version is generation
            // + major/100 + minor/10000, so bytes 4, 2 and 5 give 4.0205.
            var endPoint = !answered || answer[1] == 0 ? null : new EndPoint
            {
                DeviceType = (DeviceType)answer[1],
                ID = answer[2],
                generation = (EndPoint.DeviceGeneration)answer[3],
                fwVersionGenAndMajorAndMinor = answer[3] + answer[4] / 100.0 + answer[5] / 10000.0
            };
            endPoints = endPoint == null ? new List<EndPoint>() : new List<EndPoint> { endPoint };
            DeviceIsConnected = endPoint != null;
            DeviceType = endPoint == null ? 0 : endPoint.DeviceType;
            // Names of other types drop the first two characters of the enum name, so dtMedic
            // shows as Medic; Version below keeps only the major byte.
            DeviceInfo = endPoint == null ? null : endPoint.DeviceType == DeviceType.dtTager ? Resources.endPointType_Tager : endPoint.DeviceType.ToString().Substring(2);
            Version = endPoint == null ? null : answer[4].ToString();
            ID = endPoint == null ? (byte?)null : endPoint.ID;
            RiseOnEndPointsChanged();
            return answered;
        }

        #endregion

        #region Шаги: один параметр, одна команда

        private bool writeByte(byte address, byte value)
        {
            byte[] answer;
            // The base echoes A3, the address and the value; any mismatch counts as a failed
            // write.
            return ExecuteCommand(new byte[] { 0x6A, 0xA3, address, value }, 3, out answer)
                && answer[0] == 0xA3 && answer[1] == address && answer[2] == value;
        }

        private bool readByte(byte address, out byte value)
        {
            byte[] answer;
            bool done = ExecuteCommand(new byte[] { 0x6A, 0xA4, address, 0xE8 }, 3, out answer)
                && answer[0] == 0xA4 && answer[1] == address;
            // value is set even when the read fails, so only the return value says whether it is
            // valid.
            value = answer[2];
            return done;
        }

        public override bool writeParam(DeviceParam param)
        {
            // A parameter not allowed for this ID and endpoint is skipped but reported as done, so
            // a batch keeps going.
            if (!param.IsEnabledToWrite(ID, connectedEndPoint))
                return true;
            var command = param as ICommandParam;
            if (command != null)
                return sendCommand(command);
            // The low byte goes to Address, then, for words, the high byte goes to AddressH; Data
            // 300 writes 0x2C and then 0x01. If the low write fails, the high byte is not sent.
            return writeByte(param.Address, param.DataL) && (!param.IsWord || writeByte(param.AddressH, param.DataH));
        }

        public override bool readParam(DeviceParam param)
        {
            byte low, high = 0;
            if (!readByte(param.Address, out low) || (param.IsWord && !readByte(param.AddressH, out high)))
                return false;
            // high stays 0 for byte parameters. Reading 0x2C and 0x01 gives 300, and setting Data
            // passes it through ToData into Value.
            param.Data = (ushort)(low | high << 8);
            return true;
        }

        public override bool sendCommand(ICommandParam param)
        {
            byte[] answer;
            var expected = param.getAnswer();
            // The expected answer sets how many bytes are read, and the reply must match it byte
            // for byte.
            return ExecuteCommand(param.getCommand(), expected.Length, out answer) && answer.SequenceEqual(expected);
        }

        public override bool readStatistic(byte index, out ushort value)
        {
            byte[] answer;
            bool done = ExecuteCommand(new byte[] { 0x6A, 0xA5, index, 0xE8 }, 4, out answer)
                && answer[0] == 0xA5 && answer[1] == index;
            // Counters arrive low byte first, so L 0x10 and H 0x02 give 528.
            value = (ushort)(answer[2] | answer[3] << 8);
            return done;
        }

        public bool sendFinishConfigMode()
        {
            byte[] answer;
            // No answer is expected, so success only means the command was written.
            return ExecuteCommand(new byte[] { 0x6A, 0xBF, 0x65, 0xDA }, 0, out answer);
        }

        public bool clearStatistics()
        {
            byte[] answer;
            return ExecuteCommand(new byte[] { 0x6A, 0xB3, 0x00, 0xB3 }, 3, out answer) && answer[0] == 0xB3;
        }

        #endregion
    }
}
