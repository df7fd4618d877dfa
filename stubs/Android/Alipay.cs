// Stands in for the Alipay SDK's PayTask (a billing stand-in): it answers unpaid unless a test
// has set PayTask.Paid.
using System.Collections.Generic;
using Android.App;

namespace Com.Alipay.Sdk.App
{
    public class PayTask
    {
        public PayTask(Activity activity) { }

        /// <summary>Only tests set this: true makes PayV2 answer paid.</summary>
        public static bool Paid { get; set; }

        /// <summary>Paid: resultStatus 9000 with result echoing the order; else 6001, cancelled by the user.</summary>
        public IDictionary<string, string> PayV2(string orderInfo, bool showPayLoading) =>
            Paid
                ? new Dictionary<string, string> { ["resultStatus"] = "9000", ["memo"] = "", ["result"] = orderInfo }
                : new Dictionary<string, string> { ["resultStatus"] = "6001", ["memo"] = "用户中途取消", ["result"] = "" };
    }
}
