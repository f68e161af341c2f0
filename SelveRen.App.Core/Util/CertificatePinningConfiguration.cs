/*
 * Lists, per host name, the certificate-authority thumbprints accepted for that host. The two
 * hosts share one thumbprint and differ in the other. Host and list are plain settable properties
 * with no checks.
 */
using System.Collections.Generic;

namespace SelveRen.App.Core.Util
{
    public class CertificatePinningConfiguration
    {
        public static IEnumerable<CertificatePinningConfiguration> Configurations
        {
            // Each read builds a new list of new objects, so changing a returned entry does not
            // affect later reads.
            get => new List<CertificatePinningConfiguration>
            {
                new CertificatePinningConfiguration
                {
                    Host = "memberapi.contoso-health.example",
                    ValidCaThumbprints = new List<string>{ "7CCC2A87E3949F20572B18482980505FA90CAC3B", "A8985D3A65E5E5C4B2D7D66D40C6DD2FB19C5436" }
                },
                new CertificatePinningConfiguration
                {
                    Host = "memberlogin.contoso-health.example",
                    ValidCaThumbprints = new List<string>{ "D4DE20D05E66FC53FE1A50882C78DB2852CAE474", "A8985D3A65E5E5C4B2D7D66D40C6DD2FB19C5436" }
                }
            };
        }

        public string Host { get; set; }

        public IEnumerable<string> ValidCaThumbprints { get; set; }
    }
}
