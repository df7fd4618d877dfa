using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;

namespace App1
{
    public class SignalRService
    {
        public static HubConnection _hubConnection;
        public async Task StartConnection()
        {
            // Users with role 3 never connect.
            if (Views.HomePage.user.Role == 3)
            {
                return;
            }
            // Each call builds a new connection; the one it replaces is disposed below.
            var old = _hubConnection;
            var connection = _hubConnection = new HubConnectionBuilder()
                 .WithUrl($"{Views.HomePage.url}/chat", opt =>
                 {
                     opt.AccessTokenProvider = () => Task.FromResult(Views.HomePage.tockenStr);

                     opt.HttpMessageHandlerFactory = message => {
                         if (message is HttpClientHandler clientHandler)
                         {
                             // Accepts the server certificate only when there are no SSL policy
                             // errors.
                             clientHandler.ServerCertificateCustomValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                         }
                         return message;
                     };
                 })
                 .WithAutomaticReconnect()
                 .Build();
            // Pings every 5 seconds so a dropped link is noticed quickly.
            _hubConnection.KeepAliveInterval = TimeSpan.FromSeconds(5);

            _hubConnection.On<string, string,string>("ReceiveMessage", App.ReceiveMessage);

            // Closed fires after automatic reconnect gives up, or when a replaced connection is
            // disposed; only the current one builds a fresh connection, after a delay.
            _hubConnection.Closed += async (error) =>
            {
                if (connection == _hubConnection)
                    await Reconnect();
            };
            if (old != null)
                await old.DisposeAsync();
            await _hubConnection.StartAsync();
        }

        public async Task ReStartConnection()
        {
          try
            {
                if (Views.HomePage.user.Role == 3)
                {
                    return;
                }
                if (_hubConnection == null)
                {
                    await StartConnection();
                }
                else
                {

                    // A connection that is not Connected, including one still reconnecting, is
                    // replaced (and the old one disposed) only if login succeeds.
                    if (_hubConnection.State != HubConnectionState.Connected)
                    {
                        if (await App.AutoLogin())
                        {
                            await StartConnection();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SignalR connection failed: " + ex.Message);
            }

        }

        /// <summary>
        /// Restarts the existing connection instead of building a new one; failures are only
        /// logged.
        /// </summary>
        public async Task StartExistingConnection()
        {
            try
            {
                await _hubConnection.StartAsync();
                Console.WriteLine("SignalR connection started");
            }
            catch (Exception ex)
            {
                Console.WriteLine("SignalR connection failed: " + ex.Message);
            }
        }
        private async Task CheckAndReconnect()
        {
            if (_hubConnection.State != HubConnectionState.Connected)
            {
                await Reconnect();
            }
        }
        /// <summary>
        /// Waits 3 seconds before rebuilding so retries do not spin, and tries again while the
        /// start fails.
        /// </summary>
        private async Task Reconnect()
        {
            Console.WriteLine("Reconnecting...");
            await Task.Delay(3000); // Delay trước khi thử lại
            try
            {
                await StartConnection();
            }
            catch (Exception ex)
            {
                Console.WriteLine("SignalR connection failed: " + ex.Message);
                await Reconnect();
            }
        }
    }
}
