/*
 * Three integer counters filled from the server's JSON; the class holds no logic.
 */
namespace App1.Models
{
    public class StatisticalEntity
    {
        public int YaoGuaCount { get; set; }
        public int AskGuaCount { get; set; }
        public int IsReadCount { get; set; }
    }
}
