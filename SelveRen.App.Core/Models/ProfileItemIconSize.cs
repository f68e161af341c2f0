/*
 * Enumerates two profile item icon sizes: Small and Normal.
 */
namespace SelveRen.App.Core.Models
{
    public enum ProfileItemIconSize
    {
        Small,
        Normal
    }
}
