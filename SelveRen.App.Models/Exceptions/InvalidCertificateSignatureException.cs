/*
 * Signals that a host's certificate signature matched none of the accepted ones, keeping the host,
 * the seen signature and the accepted list as properties and in a message built before the base
 * constructor runs.
 */
using System;
using System.Collections.Generic;

namespace SelveRen.App.Models.Exceptions
{
    public class InvalidCertificateSignatureException : Exception
    {
        public InvalidCertificateSignatureException(string host, string signature, IEnumerable<string> expectedSignatures) : base(FormatMessage(host, signature, expectedSignatures))
        {
            Host = host;
            Signature = signature;
            ExpectedSignatures = expectedSignatures;
        }

        public string Host { get; }
        public string Signature { get; }
        public IEnumerable<string> ExpectedSignatures { get; }

        private static string FormatMessage(string host, string signature, IEnumerable<string> expectedSignatures)
        {
            // Example: an expected list of "a1" and "b2" renders as [a1, b2], and an empty list
            // renders as [].
            string expectedSignaturesString = "[" + string.Join(", ", expectedSignatures) + "]";
            return $"Wrong signature for host \"{host}\". Certificate signature was \"{signature}\", but expected \"{expectedSignaturesString}\".";
        }
    }
}
