/*
 * Maps a find-dentist filter into provider search parameters. The network comes from the group
 * when the user is authenticated and from the chosen plan otherwise. Specialty and distance are
 * set only when their text parses as an integer. Location is sent as a ZIP code when one exists,
 * and otherwise as city, state and route.
 */
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using System;
using System.Linq;

namespace SelveRen.App.Core.Extensions
{
    public static class FindDentistFilterExtension
    {
        public static ProviderSearchParams ToProviderSearchParams(this FindDentistFilter findDentistFilter, bool isUserAuthenticated)
        {
            if (findDentistFilter is null)
            {
                return null;
            }

            var providerSearchParams = new ProviderSearchParams()
            {
                LastName = findDentistFilter.DentistLastName,
                OfficeName = findDentistFilter.OfficeName,
                ProviderNPI = findDentistFilter.NPI,
                PrimaryLicenseNumber = findDentistFilter.License,
                OfficeLanguage = findDentistFilter.OfficeLanguage?.Id,
                IsPCP = "Y",
            };

            if (isUserAuthenticated)
            {
                providerSearchParams.InNetwork = "Y";
                providerSearchParams.GroupId = findDentistFilter.GroupId;
            }
            else
            {
                providerSearchParams.NetworkId = findDentistFilter.Plan?.Id;
            }

            // A missing or non-numeric specialty value leaves ProviderSpecialtyId unset.
            if (int.TryParse(findDentistFilter.SpecialistType?.Value, out int providerSpecialtyId))
            {
                providerSearchParams.ProviderSpecialtyId = providerSpecialtyId;
            }

            // Distance and LocationPlacemark themselves must be non-null here; only their inner
            // values are checked.
            if (!string.IsNullOrEmpty(findDentistFilter.Distance.DisplayValue))
            {
                // Keeps the text before the first space, so a display value of "25 miles" gives
                // 25.
                var distance = findDentistFilter.Distance.DisplayValue.Split(' ').FirstOrDefault();
                if (int.TryParse(distance, out int distanceValue))
                {
                    providerSearchParams.Distance = distanceValue;
                }
            }

            var placeMark = findDentistFilter.LocationPlacemark;

            // When a postal code is present, city, state and route are not sent at all.
            if (!string.IsNullOrEmpty(placeMark.PostalCode))
            {
                providerSearchParams.OfficeZip = placeMark.PostalCode;
            }
            else
            {
                providerSearchParams.OfficeCity = placeMark.City;
                providerSearchParams.OfficeState = placeMark.StateCode;

                if (!string.IsNullOrEmpty(placeMark.Route))
                {
                    providerSearchParams.OfficeAddress1 = placeMark.Route;
                }
            }

            if (findDentistFilter.AcceptingNewPatients)
            {
                // When new patients are not required, PanelStatusCode stays unset.
                providerSearchParams.PanelStatusCode = "OPN";
            }

            // Uses the device's local date, written as a four-digit year, month and day joined by
            // hyphens.
            providerSearchParams.ContractEffectiveAsOf = DateTime.Now.ToString("yyyy-MM-dd");
            return providerSearchParams;
        }
    }
}
