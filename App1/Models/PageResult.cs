using System.Collections.Generic;

namespace App1.Models
{
    /// <summary>
    /// One page of a list and the count of all its rows.
    /// </summary>
    public class PageResult<T>
    {
        public int total { get; set; }
        public List<T> data { get; set; }
    }
}
