/*
 * Holds an optional ID, a name and an integer draw value.
 */
namespace PoolTournament2.Classes
{
    public class DrawInfo
    {
        public long? ID { get; set; }
        public string Name { get; set; }
        public int Draw { get; set; }
    }
}
