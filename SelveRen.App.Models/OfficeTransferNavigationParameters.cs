/*
 * Bundles the assigned providers and the effective group rule so they can be passed together as
 * one navigation parameter.
 */
using System.Collections.Generic;

namespace SelveRen.App.Models
{
    public class OfficeTransferNavigationParameters
    {
        public IEnumerable<AssignedProvider> AssignedProviders { get; set; }
        public string EffectiveGroupRule { get; set; }
    }
}
