namespace SelveRen.App.Abstractions.Models
{
    /// <summary>
    /// One accessibility feature of an office; a null AvailableHandicap means unknown.
    /// </summary>
    public class HandicapAccesibilitiesItem
    {
        public string Icon { get; set; }
        public string Description { get; set; }
        public bool? AvailableHandicap { get; set; }
    }
}
