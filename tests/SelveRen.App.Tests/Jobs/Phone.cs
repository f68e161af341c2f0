using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    /// <summary>
    /// Starts the servers' program once for the job tests.
    /// </summary>
    public sealed class ServersFixture : IDisposable
    {
        private readonly Process _servers;
        private readonly StringBuilder _log = new StringBuilder();

        public ServersFixture()
        {
            Root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "SelveRen.App.sln")))
            {
                Root = Path.GetDirectoryName(Root.TrimEnd(Path.DirectorySeparatorChar));
            }

            Configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            CertPath = Path.Combine(Directory.CreateTempSubdirectory("servers").FullName, "servers.pem");
            var start = new ProcessStartInfo("dotnet", Path.Combine(Root, "stubs", "Servers", "bin", Configuration, "net10.0", "Servers.dll"))
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Root,
            };
            start.Environment["CERT_PATH"] = CertPath;
            _servers = Process.Start(start);
            var listening = new BlockingCollection<string>();
            _servers.OutputDataReceived += (s, e) =>
            {
                lock (_log)
                {
                    _log.AppendLine(e.Data);
                }

                if (e.Data?.StartsWith("listening") == true)
                {
                    listening.Add(e.Data);
                }
            };
            _servers.ErrorDataReceived += (s, e) =>
            {
                lock (_log)
                {
                    _log.AppendLine(e.Data);
                }
            };
            _servers.BeginOutputReadLine();
            _servers.BeginErrorReadLine();
            Assert.True(listening.TryTake(out _, TimeSpan.FromSeconds(60)), "the servers did not start:\n" + Log);
        }

        public string Root { get; }
        public string Configuration { get; }
        public string CertPath { get; }

        /// <summary>
        /// What the servers printed, e.g. recorded ID card requests.
        /// </summary>
        public string Log
        {
            get
            {
                lock (_log)
                {
                    return _log.ToString();
                }
            }
        }

        public void Dispose()
        {
            _servers.Kill();
            _servers.WaitForExit();
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<ServersFixture>
    {
    }

    /// <summary>
    /// The phone program running the app from its launcher activity, driven by its commands.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private readonly Process _device;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();

        public Phone(ServersFixture servers)
        {
            Folder = Directory.CreateTempSubdirectory("phone").FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(servers.Root, "stubs", "Device", "bin", servers.Configuration, "net10.0", "Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["SSL_CERT_FILE"] = servers.CertPath;
            start.Environment["PHONE_DIR"] = Folder;
            _device = Process.Start(start);
            _device.OutputDataReceived += (s, e) => _lines.Add(e.Data ?? "");
            _device.ErrorDataReceived += (s, e) => _lines.Add("stderr: " + e.Data);
            _device.BeginOutputReadLine();
            _device.BeginErrorReadLine();
            Screen = ReadScreen();
        }

        public string Folder { get; }

        /// <summary>
        /// Everything printed for the last command, ending with the screen.
        /// </summary>
        public string Screen { get; private set; }

        public string Do(string command)
        {
            _device.StandardInput.WriteLine(command);
            return Screen = ReadScreen();
        }

        private string ReadScreen()
        {
            var text = new StringBuilder();
            while (_lines.TryTake(out var line, TimeSpan.FromSeconds(90)))
            {
                if (line == "=== end of screen ===")
                {
                    return text.ToString();
                }

                text.AppendLine(line);
            }

            throw new TimeoutException("the phone printed no screen:\n" + text);
        }

        public void Dispose()
        {
            if (!_device.HasExited)
            {
                _device.Kill();
            }

            _device.WaitForExit();
        }
    }
}
