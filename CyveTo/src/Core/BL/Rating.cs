using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    public class Rating : ApiEntity
    {
        public User Owner { get; set; }
        public Capture FishCatch { get; set; }
        /// <summary>
        /// One to five stars.
        /// </summary>
        public double Score { get; set; }
    }
}
