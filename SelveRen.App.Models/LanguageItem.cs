/*
 * Pairs a language name with its id; FindDentistFilter holds one as OfficeLanguage.
 */
namespace SelveRen.App.Models
{
    public class LanguageItem
    {
        public string Name { get; set; }

        public string Id { get; set; }
    }
}
