using System;
using System.Collections.Generic;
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
    public class ServersFixture : IDisposable
    {
        private readonly Process _servers;
        private readonly StringBuilder _log = new StringBuilder();

        public ServersFixture() : this(null)
        {
        }

        protected ServersFixture(string latestClientVersion)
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
            if (latestClientVersion != null)
            {
                start.Environment["LATEST_CLIENT_VERSION"] = latestClientVersion;
            }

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

    /// <summary>
    /// Job tests start phones against the shared servers; a member can be signed in.
    /// </summary>
    public abstract class JobTest : IDisposable
    {
        private readonly List<Phone> _phones = new List<Phone>();

        protected JobTest(ServersFixture servers)
        {
            Servers = servers;
        }

        protected ServersFixture Servers { get; }

        protected Phone Start(string folder = null)
        {
            var phone = new Phone(Servers, folder);
            _phones.Add(phone);
            return phone;
        }

        /// <summary>
        /// Signs in from the start; all members' passwords are Smile123.
        /// </summary>
        protected Phone SignIn(string email)
        {
            var phone = Start();
            phone.Do("tap Login/Register");
            phone.Do($"type Email = {email}");
            phone.Do("type Password = Smile123");
            phone.Do("tap Sign in");
            return phone;
        }

        public void Dispose() => _phones.ForEach(p => p.Dispose());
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

        /// <summary>
        /// A phone with a new folder, or with the folder of an earlier phone, as after a restart.
        /// </summary>
        public Phone(ServersFixture servers, string folder = null)
        {
            Folder = folder ?? Directory.CreateTempSubdirectory("phone").FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(servers.Root, "stubs", "Device", "bin", servers.Configuration, "net10.0", "Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["SSL_CERT_FILE"] = servers.CertPath;
            start.Environment["PHONE_DIR"] = Folder;
            _device = Process.Start(start);
            _device.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null)
                {
                    _lines.CompleteAdding();
                }
                else
                {
                    _lines.Add(e.Data);
                }
            };
            _device.ErrorDataReceived += (s, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data) && !_lines.IsAddingCompleted)
                {
                    _lines.Add("stderr: " + e.Data);
                }
            };
            _device.BeginOutputReadLine();
            _device.BeginErrorReadLine();
            Screen = ReadScreen();
        }

        public string Folder { get; }

        /// <summary>
        /// Everything printed for the last command, ending with the screen, or with the last line
        /// the app printed when it closed.
        /// </summary>
        public string Screen { get; private set; }

        /// <summary>
        /// Everything printed since the phone started.
        /// </summary>
        public string Transcript { get; private set; } = "";

        /// <summary>
        /// Runs a command; one the phone could not carry out fails the test.
        /// </summary>
        public string Do(string command)
        {
            _device.StandardInput.WriteLine(command);
            Screen = ReadScreen();
            Assert.DoesNotContain("\n! ", "\n" + Screen);
            return Screen;
        }

        /// <summary>
        /// Runs a command, then waits for the text if its screen did not show it yet.
        /// </summary>
        public string Do(string command, string until)
        {
            var screen = Do(command);
            return screen.Contains(until) ? screen : screen + Do($"wait {until}");
        }

        public bool HasExited => _device.WaitForExit(5000);

        private string ReadScreen()
        {
            var text = new StringBuilder();
            while (_lines.TryTake(out var line, TimeSpan.FromSeconds(90)))
            {
                if (line == "=== end of screen ===")
                {
                    Transcript += text;
                    return text.ToString();
                }

                text.AppendLine(line);
            }

            if (_lines.IsCompleted)
            {
                Transcript += text;
                return text.ToString();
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
