// Stand-in for the LASERTAG USB base (a device): a Stream that plays the base with one device in front of it,
// answering the base's wire as the table in USBDevice.cs lists it. The program never uses it; tests attach it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UsbBase
{
    public class UsbBaseStandIn : Stream
    {
        private readonly Queue<byte> output = new Queue<byte>();
        private readonly List<byte> input = new List<byte>();

        /// <summary>Type of the device in front (0: nobody), its ID, generation and firmware major and minor.</summary>
        public byte DeviceType, ID, Generation, Major, Minor;
        /// <summary>The device's memory; a tank keeps its log at 0x10..0xEE (0xFF: no record).</summary>
        public byte[] Memory = new byte[256];
        /// <summary>A tagger's statistics counters, read by index.</summary>
        public ushort[] Statistic = new ushort[134];
        /// <summary>Every 4-byte command the base received.</summary>
        public List<byte[]> Received = new List<byte[]>();
        /// <summary>The base takes commands but answers none.</summary>
        public bool Silent;
        /// <summary>The port is gone: reading and writing throw, as a vanished serial port's do.</summary>
        public bool Unplugged;

        /// <summary>The base received an IR command: its bytes arrive unasked.</summary>
        public void ReceiveInfrared(params byte[] data)
        {
            lock (output)
                foreach (var b in data)
                    output.Enqueue(b);
        }

        private void answer(params byte[] data)
        {
            ReceiveInfrared(data);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (Unplugged)
                throw new IOException("The port does not exist.");
            input.AddRange(buffer.Skip(offset).Take(count));
            while (input.Count >= 4)
            {
                var c = input.Take(4).ToArray();
                input.RemoveRange(0, 4);
                Received.Add(c);
                if (c[0] != 0x6A || Silent)
                    continue;
                switch (c[1])
                {
                    case 0xA3:
                        Memory[c[2]] = c[3];
                        answer(0xA3, c[2], c[3]);
                        break;
                    case 0xA4:
                        answer(0xA4, c[2], Memory[c[2]]);
                        break;
                    case 0xA5:
                        answer(0xA5, c[2], (byte)Statistic[c[2]], (byte)(Statistic[c[2]] >> 8));
                        break;
                    case 0xB1:
                        answer(0xB1, DeviceType, ID, Generation, Major, Minor);
                        break;
                    case 0xB3:
                        for (int i = 0x10; i <= 0xEE; i++)
                            Memory[i] = 0xFF;
                        answer(0xB3, 0x00, 0xB3);
                        break;
                    case 0xFF:
                        answer(0xFE, 0x00, 0x00);
                        break;
                }
            }
        }

        /// <summary>Gives what the base sent; with nothing to give the read times out, as a serial port's does.</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (Unplugged)
                throw new IOException("The port does not exist.");
            lock (output)
            {
                if (output.Count == 0)
                    throw new TimeoutException();
                int n = 0;
                while (n < count && output.Count > 0)
                    buffer[offset + n++] = output.Dequeue();
                return n;
            }
        }

        public override int ReadTimeout { get; set; }
        public override bool CanTimeout => true;
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        /// <summary>Commands are answered as they are written, so nothing waits here.</summary>
        public override void Flush()
        {
            input.TrimExcess();
        }
    }
}
