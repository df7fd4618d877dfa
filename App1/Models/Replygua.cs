using System;

namespace App1.Models
{
    /// <summary>
    /// One message on a record; Who is the sender's side, 1 the asker and 0 the diviner.
    /// </summary>
    public class Replygua
    {
        public int id { get; set; }
        public int guid { get; set; }
        public int Who { get; set; }
        public string TheContent { get; set; }
        public DateTime AddDate { get; set; }
    }
}
