// Stand-in for the Windows certificate picker, System.Security's X509Certificate2UI, whose
// SelectFromCollection throws NotImplementedException under Mono. It plays the picker on the
// console. MedicalExamJournal.CryptoDll compiles it only where the build is not on Windows, so this
// type takes the place of System.Security's there; on Windows the real dialog stays.
namespace System.Security.Cryptography.X509Certificates
{
    internal static class X509Certificate2UI
    {
        /// <summary>
        /// Prints the title, the message and the certificates numbered from 1, then reads the chosen
        /// number from standard input. An empty line, the end of input or anything that is not a
        /// listed number cancels, as the dialog's Cancel does, and gives an empty collection.
        /// </summary>
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
        {
            Console.WriteLine(title);
            Console.WriteLine(message);
            for (int i = 0; i < certificates.Count; i++)
            {
                Console.WriteLine("{0}. {1} ({2})", i + 1, certificates[i].Subject, certificates[i].Thumbprint);
            }

            var selected = new X509Certificate2Collection();
            int number;
            if (int.TryParse(Console.ReadLine(), out number) && number >= 1 && number <= certificates.Count)
            {
                selected.Add(certificates[number - 1]);
            }
            return selected;
        }
    }
}
