/*
 * Plain record of a long ID, a header and four more string columns; it holds data and has no
 * logic.
 */
namespace PoolTournament2.Classes.Objects
{
    internal class BindingData
    {
        public long ID { get; set; }
        public string Header { get; set; }
        public string Column2 { get; set; }
        public string Column3 { get; set; }
        public string Column4 { get; set; }
        public string Column5 { get; set; }
    }
}
