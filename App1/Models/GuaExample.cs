using System;

namespace App1.Models
{
    /// <summary>
    /// One saved chart. Yao holds the six lines, 初爻 first, each the picker's choice: 0 单, 1 拆,
    /// 2 重, 3 交.
    /// </summary>
    public class GuaExample
    {
        public int id { get; set; }
        public string UserName { get; set; }
        public string Zs { get; set; }
        public DateTime AddDate { get; set; }
        public string Yao { get; set; }
        public string Remark { get; set; }
        public int IsAsk { get; set; }
        public int IsRead { get; set; }
        public int UIsRead { get; set; }
        public int AIsRead { get; set; }
        public decimal total_fee { get; set; }
    }
}
