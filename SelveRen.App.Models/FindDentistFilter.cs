/*
 * Holds the criteria for a dentist search as a bindable object, and every setter goes through
 * SetProperty so bound views see each change. The criteria cover plan, location, last name,
 * distance, specialist type, office name, NPI, license, office language and an
 * accepting-new-patients flag. Two further flags and two strings control the PCP text and the
 * specialist wording. All backing fields are declared together after the first four properties.
 */
namespace SelveRen.App.Models
{
    public class FindDentistFilter : BindableBase
    {
        public bool IsPCPInfoVisible
        {
            get
            {
                return _isPCPInfoVisible;
            }
            set
            {
                SetProperty(ref _isPCPInfoVisible, value);
            }
        }
        public string GroupId
        {
            get
            {
                return _groupId;
            }
            set
            {
                SetProperty(ref _groupId, value);
            }
        }
        public string PCPInfo
        {
            get
            {
                return _pcpInfo;
            }
            set
            {
                SetProperty(ref _pcpInfo, value);
            }
        }
        public bool IsSpecialistVerbiageVisible
        {
            get
            {
                return _isSpecialistVerbiageVisible;
            }
            set
            {
                SetProperty(ref _isSpecialistVerbiageVisible, value);
            }
        }

        private DentalPlan _plan;
        /// <summary>
        /// A Placemark carries both coordinates and address parts; it stays null until assigned.
        /// </summary>
        private Placemark _locationPlacemark;
        private string _dentistLastName;
        /// <summary>
        /// Distance and SpecialistType hold picker entries, each with a string Value and
        /// DisplayValue.
        /// </summary>
        private PickerPopupItem _distance;
        /// <summary>
        /// Starts true, so a new filter has this criterion switched on until the user clears it.
        /// </summary>
        private bool _acceptingNewPatients = true;
        private PickerPopupItem _specialistType;
        private string _officeName;
        private string _npi;
        private string _license;
        private LanguageItem _officeLanguage;
        /// <summary>
        /// Both display flags start false, so the specialist wording and PCP info stay hidden until
        /// they are set.
        /// </summary>
        private bool _isSpecialistVerbiageVisible = false;
        private bool _isPCPInfoVisible = false;
        private string _groupId;
        private string _pcpInfo;
        public DentalPlan Plan
        {
            get => _plan;
            set => SetProperty(ref _plan, value);
        }

        public Placemark LocationPlacemark
        {
            get => _locationPlacemark;
            set => SetProperty(ref _locationPlacemark, value);
        }

        public string DentistLastName
        {
            get => _dentistLastName;
            set => SetProperty(ref _dentistLastName, value);
        }
        public PickerPopupItem Distance
        {
            get => _distance;
            set => SetProperty(ref _distance, value);
        }
        public bool AcceptingNewPatients
        {
            get => _acceptingNewPatients;
            set => SetProperty(ref _acceptingNewPatients, value);
        }

        public PickerPopupItem SpecialistType
        {
            get => _specialistType;

            set => SetProperty(ref _specialistType, value);
        }

        public string OfficeName
        {
            get => _officeName;
            set => SetProperty(ref _officeName, value);
        }

        public string NPI
        {
            get => _npi;
            set => SetProperty(ref _npi, value);
        }

        public string License
        {
            get => _license;
            set => SetProperty(ref _license, value);
        }

        public LanguageItem OfficeLanguage
        {
            get => _officeLanguage;
            set => SetProperty(ref _officeLanguage, value);
        }
    }
}
