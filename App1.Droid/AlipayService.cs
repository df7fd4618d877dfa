using System.Threading.Tasks;
using App1.Droid;
using Com.Alipay.Sdk.App;
using Xamarin.Forms;
using Task=System.Threading.Tasks.Task;

[assembly: Dependency(typeof(AlipayService))]

namespace App1.Droid
{
    /// <summary>
    /// Dependency service that runs an Alipay payment from shared code; the outcome arrives through
    /// the "Payed" message, not through the returned value.
    /// </summary>
    public class AlipayService:IAlipayService
    {
        public async Task<bool> PayAsync(string body)
        {
            var activity = Xamarin.Forms.Forms.Context as Android.App.Activity;
            // PayV2 blocks until the payment flow ends, so it runs off the calling thread, which
            // is free while it waits.
            await Task.Run(() =>
            {
                            PayTask alipay = new PayTask(activity);
                            System.Collections.Generic.IDictionary<string, string> result = alipay.PayV2(body, true);//ZfbPay(填写的订单字符串)
                            MessagingCenter.Send<object, System.Collections.Generic.IDictionary<string, string>>(new object(), "Payed", result);
                    
            });

            // Always true, whatever the payment result was.
            return true;
           
        }
    }
}
