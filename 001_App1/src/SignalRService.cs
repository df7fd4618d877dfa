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
            // Each call builds a new connection and overwrites the static field, so handlers on
            // the old one are not removed.
            _hubConnection = new HubConnectionBuilder()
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

            // Closed fires only after automatic reconnect gives up, then a fresh connection is
            // built after a delay.
            _hubConnection.Closed += async (error) =>
            {
                await Reconnect();
            };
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
                    // replaced only if login succeeds.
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
            }

        }

        /// <summary>
        /// Restarts the existing connection instead of building a new one; failures are only
        /// logged.
        /// </summary>
        public async Task startConnection()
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
        /// Waits 3 seconds before rebuilding so retries do not spin.
        /// </summary>
        private async Task Reconnect()
        {
            Console.WriteLine("Reconnecting...");
            await Task.Delay(3000); // Delay trước khi thử lại
            await StartConnection();
        }
    }
}
