using System;
using Microsoft.Identity.Client;
using SelveRen.App.Models;

namespace SelveRen.App.Core.Models
{
    /// <summary>
    /// The signed-in member's tokens and details.
    /// </summary>
    public class Session
    {
        public IUser Account { get; set; }
        public DateTimeOffset ExpiresOn { get; set; }
        public string AccessToken { get; set; }
        public User User { get; set; }
    }
}
