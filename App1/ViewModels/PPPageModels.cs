/*
 * Empty class with one parameterless constructor and no state or behaviour.
 */
namespace App1.ViewModels
{
    class PPPageModels
    {
        public PPPageModels()
        {
        }
    }
}
