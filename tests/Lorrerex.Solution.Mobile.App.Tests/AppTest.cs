using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Stubs;
using Stubs.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// A job's test: the server stand-in with a fresh store on a free port, and the app started on
    /// the phone stand-in with a fresh data folder, driven with the host's commands from Splash.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        private readonly WebApplication _server;

        protected AppTest()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = ServerHost.Create(new[] { "--urls", $"http://127.0.0.1:{port}" });
            _server.Start();
            ApiUrl = $"http://127.0.0.1:{port}/api";
            DataFolder = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
            Phone = new PhoneHost(DataFolder);
            Screen = Phone.Start();
        }

        protected string ApiUrl { get; }
        protected string DataFolder { get; }
        protected PhoneHost Phone { get; private set; }
        /// <summary>
        /// The screen after the last command.
        /// </summary>
        protected string Screen { get; private set; }
        protected Store Store => _server.Services.GetRequiredService<Store>();

        protected string Do(string command)
        {
            return Screen = Phone.Run(command);
        }

        /// <summary>
        /// Runs the commands in order and gives the screen after the last.
        /// </summary>
        protected string Do(params string[] commands)
        {
            foreach (string command in commands) Do(command);
            return Screen;
        }

        /// <summary>
        /// From a first start: the server's URL on Splash, then company, user and password on
        /// SignIn, as a user types them.
        /// </summary>
        protected string SignIn(string empNo, string password)
        {
            if (Screen.Contains("page: Splash")) Do($"type txtServer {ApiUrl}", "tap btnSave");
            return Do("type txtCompany LRX", $"type txtEmpNo {empNo}", $"type txtPassword {password}", "tap Login");
        }

        /// <summary>
        /// The one-time code the server keeps for the employee's last session, standing in for
        /// the text message.
        /// </summary>
        protected string Otp(string empNo)
        {
            return Store.Sessions.Values.Last(s => s.Emp.EmpNo == empNo && s.Otp != null).Otp;
        }

        /// <summary>
        /// Types a six-digit code into TwoFA's boxes, one digit a box.
        /// </summary>
        protected void TypeCode(string code)
        {
            for (int i = 0; i < 6; i++) Do($"type txt{i + 1} {code[i]}");
        }

        /// <summary>
        /// Bob, the supervisor, signs in through TwoFA with his code.
        /// </summary>
        protected string SignInBob()
        {
            SignIn("E002", "bob123");
            TypeCode(Otp("E002"));
            return Do("tap btnLogin");
        }

        /// <summary>
        /// Picks the module on Modules, opens the side menu and taps the menu row.
        /// </summary>
        protected string OpenMenu(string module, int menuRow)
        {
            int moduleRow = Store.Modules.FindIndex(m => m.Key == module);
            return Do($"row flvModule {moduleRow}", "menu open", $"row lvMenu {menuRow}");
        }

        /// <summary>
        /// The server gone, as when the phone loses its network.
        /// </summary>
        protected void StopServer()
        {
            _server.StopAsync().Wait();
        }

        /// <summary>
        /// The app started again on the same data folder, as after the phone closed it.
        /// </summary>
        protected string Restart()
        {
            Phone.Dispose();
            Phone = new PhoneHost(DataFolder);
            return Screen = Phone.Start();
        }

        public void Dispose()
        {
            Phone.Dispose();
            _server.StopAsync().Wait();
            Directory.Delete(DataFolder, true);
        }
    }
}
