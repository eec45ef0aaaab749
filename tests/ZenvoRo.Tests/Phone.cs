using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ZenvoRo.Backend;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenvoRo.Tests
{
    /// <summary>A fresh device with the app installed, its network pointed at an in-process backend.</summary>
    public sealed class Phone : IAsyncDisposable
    {
        public BackendServer Backend { get; private set; }
        public Device.Device Device { get; private set; }

        public static async Task<Phone> Start(bool online = true, bool generic = false)
        {
            Environment.SetEnvironmentVariable("ZENVORO_BUILD", generic ? "generic" : "classic");
            var phone = new Phone { generic = generic };
            phone.Backend = await BackendServer.StartAsync();
            var data = Path.Combine(Path.GetTempPath(), "zenvoro-device-" + Guid.NewGuid().ToString("N"));
            phone.Device = new Device.Device(data, online ? phone.Backend.Url : null);
            return phone;
        }

        public string Run(string command) => Device.Run(command);

        bool generic;

        /// <summary>Answers the permission prompt and signs in on the build's sign-in screen, then runs the commands after it.</summary>
        public string SignIn(string email = "ana@zenvoro.example", string password = "Secret123", params string[] then) => generic
            ? Do(["deny", "type edtemailaddress " + email, "type edtpassword " + password, "tap button_Login", .. then])
            : Do(["allow", "type txt_username " + email, "type txt_password " + password, "tap buttonlogin", .. then]);

        /// <summary>Runs the commands in order, waiting for the app after each, and returns the screen.</summary>
        public string Do(params string[] commands)
        {
            foreach (var c in commands)
            {
                var result = Device.Run(c);
                Assert.False(result.StartsWith("error:") || result.StartsWith("unknown"), c + " -> " + result);
                Assert.Equal("idle", Device.Run("wait"));
            }
            return Device.Run("screen");
        }

        public async ValueTask DisposeAsync()
        {
            Device?.Dispose();
            if (Backend != null) await Backend.DisposeAsync();
        }
    }
}
