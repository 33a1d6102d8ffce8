/*
 * Holds a player's payment amount together with a used value and a percentage base.
 */
namespace PoolTournament2.Classes.Objects
{
    public class Payment
    {
        public long PlayerID { get; set; }
        public int Amount { get; set; }
        public double Used { get; set; }
        public double PercentBase { get; set; }
    }
}
