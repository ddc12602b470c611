/*
 * Each test instance makes its own temporary folder and notes which key-pair files already exist.
 * AddCertificate then runs openssl and certmgr in that folder to make a self-signed certificate
 * and put it into the store. Pick writes the certificate's list number to standard input for the
 * console picker, and Dispose removes the certificate and any key-pair files added since the
 * snapshot. Run fails the test whenever a tool exits with a nonzero code, so openssl and certmgr
 * must be on the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MedicalExamJournal.CryptoDll;
using Xunit;

namespace MedicalExamJournal.Tests
{
    /// <summary>
    /// Puts a certificate of the test's own (subject with SN and G) into the current user's Mono
    /// store, with or without its private key, answers the console picker through standard input and
    /// takes the certificate and its key out again afterwards.
    /// </summary>
    public class CryptoHelperTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID name gives every instance its own working folder; Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Any file that appears here during a test is treated as the test's imported key and
        /// removed in Dispose.
        /// </summary>
        private readonly string keyPairs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs");
        private readonly string[] keyPairsBefore;
        private X509Certificate2 certificate;

        public CryptoHelperTests()
        {
            Directory.CreateDirectory(folder);
            // The snapshot limits cleanup to files added during the test. When the folder is
            // absent at the start, every file found later is deleted.
            keyPairsBefore = Directory.Exists(keyPairs) ? Directory.GetFiles(keyPairs) : new string[0];
        }

        private void AddCertificate(bool withPrivateKey)
        {
            // -nodes leaves the key unencrypted so later commands need no passphrase. The GN value
            // holds two words, which the owner-name test expects split into a first name and a
            // patronymic.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 30 -subj \"/SN=Ivanov/GN=Ivan Petrovich/CN=Ivanov Ivan Petrovich\"");
            Run("openssl", "x509 -in cert.pem -outform DER -out cert.cer");
            // Only the public certificate goes into the store, which is why a certificate without
            // its private key can be made.
            Run("certmgr", "-add -c My cert.cer");
            if (withPrivateKey)
            {
                // Mono reads no PFX in OpenSSL 3's default encryption.
                Run("openssl", "pkcs12 -export -in cert.pem -inkey key.pem -out cert.pfx -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                // The -p password must equal the -passout value used to export the PFX.
                Run("certmgr", "-importKey -c -p test My cert.pfx");
            }
            // Loaded from the DER file so its Thumbprint can find the store entry in Pick and
            // Dispose.
            certificate = new X509Certificate2(Path.Combine(folder, "cert.cer"));
        }

        private void Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Standard output is drained and discarded before waiting. Standard error is kept
                // for the failure message.
                process.StandardOutput.ReadToEnd();
                var errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, program + " " + arguments + ": " + errors);
            }
        }

        /// <summary>
        /// The picker's answer: the number under which the store lists the test's certificate.
        /// </summary>
        private void Pick()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            // FindIndex gives -1 when the certificate is absent, so the answer is 0, which the
            // picker rejects as a cancel. An index of 2 gives the answer 3, because the picker
            // numbers from 1.
            var number = store.Certificates.Cast<X509Certificate2>().ToList().FindIndex(x => x.Thumbprint == certificate.Thumbprint) + 1;
            store.Close();
            // This replaces standard input for the whole process, and the picker's ReadLine
            // consumes this single line.
            Console.SetIn(new StringReader(number + Environment.NewLine));
        }

        public void Dispose()
        {
            if (certificate != null)
            {
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(certificate);
                store.Close();
            }
            // Only files missing from the constructor's snapshot are deleted, so key pairs that
            // existed before the test stay.
            if (Directory.Exists(keyPairs))
            {
                foreach (var file in Directory.GetFiles(keyPairs).Except(keyPairsBefore))
                {
                    File.Delete(file);
                }
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PickedCertificateGivesItsThumbprintAndSubject()
        {
            AddCertificate(withPrivateKey: true);
            Pick();

            Assert.True(new CryptoHelper().GetCurrentTokenThumbprint(out var thumbprint, out var message, out var info), message);

            Assert.Equal(certificate.Thumbprint, thumbprint);
            // The info output is expected to be the subject's distinguished name.
            Assert.Equal(certificate.SubjectName.Name, info);
            Assert.Contains("SN=Ivanov", info);
        }

        [Fact]
        public void PickedCertificateGivesTheOwnersName()
        {
            AddCertificate(withPrivateKey: true);
            Pick();

            Assert.True(new CryptoHelper().GetCurrentTokenPersonInfo(out var person, out var message), message);

            Assert.Equal(certificate.Thumbprint, person.Thumbprint);
            Assert.Equal("Ivanov", person.Lastname);
            Assert.Equal("Ivan", person.Firstname);
            Assert.Equal("Petrovich", person.Patronymic);
        }

        [Fact]
        public void EmptyAnswerCancelsThePicker()
        {
            AddCertificate(withPrivateKey: true);
            // An empty line fails int.TryParse in the picker, which then returns an empty
            // collection.
            Console.SetIn(new StringReader(Environment.NewLine));

            Assert.False(new CryptoHelper().GetCurrentTokenPersonInfo(out _, out var message));
            Assert.Equal("Не выбран ни один сертификат.", message);
        }

        [Fact]
        public void CheckingAMissingDocumentThrowsAndCreatesNoFile()
        {
            var path = Path.Combine(folder, "missing.docx");

            // The exception differs between .NET (FileNotFoundException) and Mono (ArgumentException).
            Assert.ThrowsAny<Exception>(() => new CryptoHelper().CheckSign(path));
            // Checking a missing document must not create a file at that path.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void CertificateWithoutItsPrivateKeyIsRefused()
        {
            // The certificate can be picked, but with no key pair imported the helper is expected
            // to refuse it.
            AddCertificate(withPrivateKey: false);
            Pick();

            Assert.False(new CryptoHelper().GetCurrentTokenThumbprint(out _, out var message, out _));
            Assert.Equal("Нет секретного ключа соответствующего искомому сертификату.", message);
        }
    }
}
