/*
 * Plain settings object for one search filter: its name, id and value, whether it is active, and
 * the isVAFilter flag, both flags defaulting to false.
 */
namespace Gem2Go
{
    class SucheFilterSetting
    {
        public string FilterName { get; set; }
        public int FilterId { get; set; }
        public bool FilterAktiv { get; set; } = false;
        public string FilterValue { get; set; }
        public bool isVAFilter { get; set; } = false;

        public SucheFilterSetting()
        {
        }
    }
}
