// Stand-in for the UsbHid library and the curve tracer board: no package serves the library.
// The board is a text file of 64-byte reports, one a line in hex (a shorter line is padded
// with zeros), named by the environment variable USBHID_STANDIN. Commands go to standard output.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UsbHid.USB.Classes.Messaging;

namespace UsbHid
{
    public delegate void DataReceivedDelegate(byte[] data);

    public class UsbHidDevice
    {
        public event EventHandler OnConnected;
        public event DataReceivedDelegate DataReceived;
        public bool IsDeviceConnected { get; private set; }
        private readonly string path = Environment.GetEnvironmentVariable("USBHID_STANDIN");
        private Thread reader;

        public UsbHidDevice(int vid, int pid)
        {
        }

        public bool Connect()
        {
            if (path == null || !File.Exists(path)) return false;
            IsDeviceConnected = true;
            OnConnected?.Invoke(this, EventArgs.Empty);
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
            return true;
        }

        public void Disconnect()
        {
            IsDeviceConnected = false;
            if (reader != null && reader != Thread.CurrentThread) reader.Join();
        }

        public void SendMessage(CommandMessage message)
        {
            if (IsDeviceConnected)
                Console.WriteLine("sent " + string.Join(" ", new[] { message.Command }.Concat(message.Parameters)));
        }

        // Sends the file's reports in order, again and again, reading the file anew each round.
        // A missing file is an unplugged board.
        private void Read()
        {
            while (IsDeviceConnected)
            {
                if (!File.Exists(path)) { IsDeviceConnected = false; return; }
                foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != ""))
                {
                    if (!IsDeviceConnected) return;
                    byte[] report = new byte[64];
                    for (int i = 0; i < line.Length / 2; i++)
                        report[i] = Convert.ToByte(line.Substring(i * 2, 2), 16);
                    DataReceived?.Invoke(report);
                    if (report[0] == 255) Thread.Sleep(100);
                }
            }
        }
    }
}
