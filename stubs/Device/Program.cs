// The device program: starts the app and reads commands, one a line, from a person or a script.
// DEVICE_NET points the device's network at this machine (unset = offline); DEVICE_DATA is its
// data folder (default ./device-data).
using System;

namespace ZenvoRo.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("DEVICE_DATA") ?? "device-data";
            var net = Environment.GetEnvironmentVariable("DEVICE_NET");
            if (string.IsNullOrEmpty(net)) net = null;
            var screen = Console.Out; // the app's own console output goes to the device log
            using var device = new Device(data, net);
            screen.WriteLine("device on: network " + (net ?? "off") + ", data " + device.DataDir + ". Commands: screen, tap, type, key, item, back, wait, allow, deny, link, start, web, push, notification, token, log, restart, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                screen.WriteLine(device.Run(line));
                if (line.Trim() == "quit") break;
            }
            return 0;
        }
    }
}
