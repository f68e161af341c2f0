/*
 * Runs dentist searches as a guest through the phone. Each search picks a plan, enters a location
 * and waits for results, which are shown with distances in miles. The tests cover the nearest
 * results and one dentist's details, filters set before the search and in the filter popup, empty
 * and unknown locations, and filling the location from the phone's postal code.
 */
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    [Collection("phone")]
    public class FindDentistTests : JobTest
    {
        public FindDentistTests(ServersFixture servers) : base(servers)
        {
        }

        private static Phone SearchNear(Phone phone, string location)
        {
            phone.Do("tap Find a Dentist");
            phone.Do("tap Dental Plan");
            phone.Do("tap Dental Select PPO");
            phone.Do($"type Address = {location}");
            phone.Do("tap Search");
            // Results show their distance in miles, so waiting for "Miles" waits until the list
            // has loaded.
            phone.Do("wait Miles");
            return phone;
        }

        [Fact]
        public void GuestFindsNearestDentistsAndOpensOneToCallAndGetDirections()
        {
            var phone = SearchNear(Start(), "60601");

            // The first listing must show the office and a distance of 0.7 miles, and neither
            // "Brown" nor "Evanston" may appear anywhere on the results screen.
            Assert.Matches(@"Maria Alvarez\n- Loop Dental Care[^\n]*\n[^\n]*\n- 0\.7 Miles", phone.Screen);
            Assert.DoesNotContain("Brown", phone.Screen);
            Assert.DoesNotContain("Evanston", phone.Screen);

            phone.Do("tap Maria Alvarez");
            phone.Do("wait Accessibility");
            Assert.Contains("Loop Dental Care, 100 W Madison St, Chicago, IL", phone.Screen);
            Assert.Contains("Dentist languages: English, Spanish", phone.Screen);
            Assert.Contains("Accepting new patients", phone.Screen);
            // The details screen renders the map pin with its label and the office's coordinates,
            // and Directions must use the same coordinates.
            Assert.Contains("[map pin Loop Dental Care at 41.882,-87.6315]", phone.Screen);

            Assert.Contains("Monday", phone.Do("tap See all opening hours"));
            // Going back from the opening hours returns to the details screen, where Call and
            // Directions are.
            phone.Do("back");
            Assert.Contains("opened: dialer tel:3125550101", phone.Do("tap Call"));
            Assert.Contains("opened: android.intent.action.VIEW google.navigation:q=41.882,-87.6315", phone.Do("tap Directions"));
        }

        [Fact]
        public void FiltersNarrowTheSearchAndTheFilterPopupSearchesAgain()
        {
            var phone = Start();
            phone.Do("tap Find a Dentist");
            phone.Do("tap Dental Plan");
            phone.Do("tap Dental Select PPO");
            // Typing part of a place lists autocomplete suggestions, and tapping one fills the
            // address field with it.
            Assert.Contains("\nEvanston, IL 60201, USA\n", phone.Do("type Address = Evans"));
            Assert.Contains("<Address, city or zip code: Evanston, IL 60201, USA>", phone.Do("tap Evanston, IL 60201, USA"));
            phone.Do("tap Distance");
            // The search is set to a 25-mile distance and Polish as the office language, and the
            // results must then include Nowak and leave out Alvarez.
            phone.Do("tap 25 miles");
            phone.Do("tap Office Language");
            phone.Do("type Language Name = Polish");
            phone.Do("tap Polish");
            phone.Do("tap Search");
            phone.Do("wait Miles");

            Assert.Contains("Tomasz Nowak", phone.Screen);
            Assert.DoesNotContain("Alvarez", phone.Screen);

            phone.Do("tap Filter");
            // The filter popup searches again on its own. Clearing the language and entering a
            // last-name prefix must bring Alvarez back and drop Nowak.
            phone.Do("tap Clear language");
            phone.Do("type Dentist last name = Alv");
            phone.Do("tap Search");
            phone.Do("wait Alvarez");
            Assert.DoesNotContain("Nowak", phone.Screen);
            Assert.DoesNotContain("No Results", phone.Screen);

            phone.Do("tap Filter");
            phone.Do("type Dentist last name = Xyz");
            phone.Do("tap Search");
            Assert.Contains("Try changing your search criteria.", phone.Do("wait No Results"));
        }

        [Fact]
        public void AnEmptyOrUnknownLocationGivesItsErrorAndNoSearch()
        {
            var phone = Start();
            phone.Do("tap Find a Dentist");
            phone.Do("tap Dental Plan");
            phone.Do("tap Dental Select PPO");
            // Searching with no address shows the required-location error and stays on Find a
            // Dentist.
            phone.Do("tap Search");

            Assert.Contains("Location is required", phone.Screen);
            Assert.Contains("[Find a Dentist]", phone.Screen);

            // An unknown place gets no suggestions, so the address field is followed directly by
            // the Use my location button.
            Assert.Matches(@"<Address, city or zip code: Atlantis>\n\[Use my location\]", phone.Do("type Address = Atlantis"));
            phone.Do("tap Search", "Address is not valid");
            Assert.Contains("[Find a Dentist]", phone.Screen);
        }

        [Fact]
        public void UseMyLocationFillsThePhonesPostalCode()
        {
            var phone = Start();
            phone.Do("tap Find a Dentist");

            // The location stubs report the postal code from the phone's settings, and Use my
            // location puts it into the address field.
            Assert.Contains("<Address, city or zip code: 60601>", phone.Do("tap Use my location"));
        }
    }
}
