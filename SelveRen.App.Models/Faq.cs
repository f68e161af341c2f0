/*
 * Holds one frequently asked question and its answer as text.
 */
namespace SelveRen.App.Models
{
    public class Faq
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
