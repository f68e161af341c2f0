// Part of the servers' stand-in: the self-signed certificate of https://localhost, written as PEM so
// that the phone can trust it (SSL_CERT_FILE).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Servers
{
    public static class Certificates
    {
        public static X509Certificate2 CreateSelfSigned(string pemPath)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            File.WriteAllText(pemPath, certificate.ExportCertificatePem() + "\n");
            return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
        }
    }
}
