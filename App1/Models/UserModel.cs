namespace App1.Models
{
    public class UserModel
    {
        public int id { get; set; }
        public string username { get; set; }
        /// <summary>
        /// 1 the diviner, 2 a registered user, 3 the guest.
        /// </summary>
        public int Role { get; set; }
        public int Sex { get; set; }
        public int Age { get; set; }
        public string Nickname { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// The free asks left.
        /// </summary>
        public int Available { get; set; }
    }
}
