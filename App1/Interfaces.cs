using System.Threading.Tasks;
using Xamarin.Essentials;

namespace App1
{
    /// <summary>
    /// Download progress: the bytes so far and the whole length.
    /// </summary>
    public delegate void CountNumberHandler(int s, int count);

    /// <summary>
    /// The installed version and the in-app update, done by the platform head.
    /// </summary>
    public interface IVersionManager
    {
        long VersionCode { get; }
        event CountNumberHandler CountNumberEvent;
        Task Update(string apkurl);
    }

    public interface IReadWritePermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
    }

    /// <summary>
    /// Pays an order; the result comes back as the "Payed" message.
    /// </summary>
    public interface IAlipayService
    {
        Task<bool> PayAsync(string body);
    }

    public interface ISignalRService
    {
        void StartConnection();
    }
}
