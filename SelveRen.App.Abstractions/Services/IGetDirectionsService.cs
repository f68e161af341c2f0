/*
 * Requests directions to a given Location and returns nothing to the caller.
 */
using SelveRen.App.Models;

namespace SelveRen.App.Abstractions.Services
{
    public interface IGetDirectionsService
    {
        void GetDirections(Location position);
    }
}
