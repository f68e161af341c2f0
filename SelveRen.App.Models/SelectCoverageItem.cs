/*
 * Represents one selectable coverage row: IsSelected raises change notifications through
 * SetProperty, while the member, plan, group and subscriber fields are plain strings.
 */
namespace SelveRen.App.Models
{
    public class SelectCoverageItem : BindableBase
    {
        private bool _isSelected = false;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public string MemberNumber { get; set; }
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string MemberCoverageId { get; set; }
        public string SubscriberFullName { get; set; }
        public string Relationship { get; set; }
        /// <summary>
        /// Dates are strings here, unlike the DateTime fields on Coverage, so they hold already
        /// formatted text.
        /// </summary>
        public string EffectiveDate { get; set; }
        public string ExpirationDate { get; set; }
    }
}
