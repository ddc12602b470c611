/*
 * Lets the current user pick a certificate from their personal store in a dialog. With that
 * certificate it can report the thumbprint and subject, fill a StoredData from the subject, or
 * sign an Office Open XML package; it can also check the signatures already in a package. The two
 * lookups and SignDoc each open the CurrentUser My store, show a single-selection picker, close
 * the store and take the chosen certificate. Signing walks relationships from the office-document
 * root to gather parts and relationships, then passes them with an Office-specific signature
 * object to PackageDigitalSignatureManager. CheckSign only reads the package and prints its
 * findings to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.IO.Packaging;
using System.Xml;
using System.Windows;
using System.Security.Cryptography.Xml;

namespace MedicalExamJournal.CryptoDll
{
    public class CryptoHelper
    {
        /// <summary>
        /// Relationship type of the package root's link to the main document part; SignAllParts
        /// starts its walk only from relationships of this type, so parts not reachable from such a
        /// relationship are left out of the signature.
        /// </summary>
        private static readonly string RT_OfficeDocument = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        /// <summary>
        /// Id given to the Office data object in CreateOfficeObject; the reference built in
        /// SignAllParts uses the same text after '#', so both read this one field.
        /// </summary>
        private static readonly string OfficeObjectID = "idOfficeObject";
        /// <summary>
        /// Id of the package signature, also written as the Target of the SignatureProperty inside
        /// the Office object.
        /// </summary>
        private static readonly string SignatureID = "idPackageSignature";
        /// <summary>
        /// URN set as the package signature's hash algorithm and copied into the Office object's
        /// ManifestHashAlgorithm element; both places read this field, so they cannot disagree.
        /// </summary>
        private static readonly string ManifestHashAlgorithm = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411";

        /// <summary>
        /// Returns true only when a certificate was chosen and has a private key and a thumbprint;
        /// then thumbprint holds it and info holds the subject's distinguished name. info is set
        /// before the key check, so it can be filled even when false is returned. Any exception
        /// becomes false with a generic message.
        /// </summary>
        public bool GetCurrentTokenThumbprint(out string thumbprint, out string errorMessage, out string info)
        {
            thumbprint = string.Empty;
            errorMessage = string.Empty;
            info = string.Empty;
            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                // OpenExistingOnly opens the store without creating it; a missing store throws and
                // ends in the catch.
                store.Open(OpenFlags.OpenExistingOnly);

                X509Certificate2Collection certificates = store.Certificates;

            // Отображение диалогового окна для выбора сертификата
                X509Certificate2Collection signingCert = X509Certificate2UI.SelectFromCollection(certificates, "Выбор секретного ключа по сертификату", "Выберите сертификат соответствующий Вашему секретному ключу.", X509SelectionFlag.SingleSelection);
                // The store is closed right after the dialog; the chosen certificate objects are
                // still used after closing.
                store.Close();

            // Выход без выбора через кнопку Cancel            
                if (signingCert.Count == 0)
                {
                    errorMessage = "Не выбран ни один сертификат.";
                    return false; // we didn't find any certificate
                }
                // SingleSelection returns at most one certificate, so index 0 is the user's
                // choice.
                X509Certificate2 cert = signingCert[0];

                //Request the Sign Info
                info = cert.SubjectName.Name;

                //Get the Private Key from the certifcate
                AsymmetricAlgorithm key = cert.PrivateKey;
                // A null private key means the certificate has no key this user can reach, so it
                // cannot sign. Reading PrivateKey can also throw, which the catch turns into
                // false.
                if (key == null)
                {
                    errorMessage = "Нет секретного ключа соответствующего искомому сертификату.";
                    return false;
                }

                //Get the thumbprint
                if (cert.Thumbprint == null)
                {
                    errorMessage = "Не найден отпечаток соответствующий искомому сертификату.";
                    return false;
                }

                // On success errorMessage carries this status text rather than staying empty.
                errorMessage = "Найден секретный ключ, соответствующего искомому сертификату.";
                thumbprint = cert.Thumbprint;
            }
            catch
            {
                errorMessage = "Произошла ошибка при поиске сертификата.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same selection and checks as GetCurrentTokenThumbprint, but the thumbprint goes into
        /// personInfo and the subject name is parsed into it. The result of ParseStoredString is
        /// the return value, so a subject lacking a surname or first name gives false with the
        /// thumbprint already stored.
        /// </summary>
        public bool GetCurrentTokenPersonInfo(out StoredData personInfo, out string errorMessage)
        {
            personInfo = new StoredData();
            errorMessage = string.Empty;
            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                X509Certificate2Collection certificates = store.Certificates;

                // Отображение диалогового окна для выбора сертификата
                X509Certificate2Collection signingCert = X509Certificate2UI.SelectFromCollection(certificates, "Выбор секретного ключа по сертификату", "Выберите сертификат соответствующий Вашему секретному ключу.", X509SelectionFlag.SingleSelection);
                store.Close();

                // Выход без выбора через кнопку Cancel            
                if (signingCert.Count == 0)
                {
                    errorMessage = "Не выбран ни один сертификат.";
                    return false; // we didn't find any certificate
                }
                X509Certificate2 cert = signingCert[0];

                //Get the Private Key from the certifcate
                AsymmetricAlgorithm key = cert.PrivateKey;
                if (key == null)
                {
                    errorMessage = "Нет секретного ключа соответствующего искомому сертификату.";
                    return false;
                }

                //Get the thumbprint
                var thumbprint = cert.Thumbprint;
                if (thumbprint == null)
                {
                    errorMessage = "Не найден отпечаток соответствующий искомому сертификату.";
                    return false;
                }

                errorMessage = "Найден секретный ключ, соответствующего искомому сертификату.";

                personInfo.Thumbprint = cert.Thumbprint;

                //Request the Sign Info
                var credentialString = cert.SubjectName.Name;

                if (credentialString == null)
                {
                    errorMessage = "Не найдена информация о владельце сертификата";
                    return false;
                }

                // The subject is a comma-separated list of tag=value pairs; ParseStoredString
                // reads only the SN and G tags from it.
                return personInfo.ParseStoredString(credentialString);
            }
            catch
            {
                errorMessage = "Произошла ошибка при поиске сертификата.";
                return false;
            }
        }


        /// <summary>
        /// Подпись документа office2010
        /// </summary>
        /// <param name="filename">Имя файла документа который следует подписать</param>
        public bool SignDoc(String filename)
        {
            // Unlike the two lookups above, this method has no catch, so failures opening the
            // store or the file, or signing it, reach the caller.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2Collection certificates = store.Certificates;

            // Отображение диалогового окна для выбора сертификата
            X509Certificate2Collection signingCert = X509Certificate2UI.SelectFromCollection(certificates, "Выбор секретного ключа по сертификату", "Выберите сертификат соответствующий Вашему секретному ключу.", X509SelectionFlag.SingleSelection);
            store.Close();

            // Cancel in the dialog returns false without opening the file.
            if (signingCert.Count == 0)
            {
                return false;
            }
            X509Certificate2 cert = signingCert[0];
            // This overload opens the file for reading and writing so the signature parts can be
            // added; disposing the package at the end of the using block writes them to the file.
            using (Package package = Package.Open(filename))
            {
                SignAllParts(package, cert);
            }

            // Printed only after the package was disposed, so by then the signature has been
            // saved.
            Console.WriteLine("Документ {0} успешно подписан на ключе {1}.", filename, cert.Subject);
            return true;
        }

        /// <summary>
        /// A wizard method that creates a list of all the signable items then
        /// signs all of items
        /// </summary>
        /// <param name="package"></param>
        /// <param name="certificate"></param>
        private static void SignAllParts(Package package, X509Certificate certificate)
        {
            //get a list of all the signable items
            List<Uri> PartstobeSigned = new List<Uri>();
            List<PackageRelationshipSelector> SignableRelationships = new List<PackageRelationshipSelector>();

            // Each office-document relationship of the package root seeds a recursive walk that
            // fills both lists.
            foreach (PackageRelationship relationship in package.GetRelationshipsByType(RT_OfficeDocument))
            {
                CreateListOfSignableItems(relationship, PartstobeSigned, SignableRelationships);
            }

            PackageDigitalSignatureManager dsm = new PackageDigitalSignatureManager(package);
            // InSignaturePart stores the signer's certificate inside the signature part, so
            // CheckSign can read the signer back from the package alone.
            dsm.CertificateOption = CertificateEmbeddingOption.InSignaturePart;
            dsm.HashAlgorithm = ManifestHashAlgorithm;
            try
            {
                // The Office object and the reference to it go into the same Sign call; the
                // reference text '#' plus OfficeObjectID matches the Id set in CreateOfficeObject.
                DataObject officeObject = CreateOfficeObject(SignatureID, dsm.HashAlgorithm);

                Reference officeObjectReference = new Reference("#" + OfficeObjectID);
                dsm.Sign(PartstobeSigned,
                    certificate,
                    SignableRelationships,
                    SignatureID,
                    new DataObject[] { officeObject },
                    new Reference[] { officeObjectReference }
                    );
            }
            catch (CryptographicException e)
            {
                // The exception and its inner exception are written to the console, then rethrown
                // unchanged so the caller of SignDoc still sees the failure.
                Console.WriteLine(e.ToString());
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// This creates a OfficeV1 required signature object tag
        /// </summary>
        /// <param name="signatureID"></param>
        /// <param name="manifestHashAlgorithm"></param>
        /// <returns></returns>
        private static DataObject CreateOfficeObject(string signatureID, string manifestHashAlgorithm)
        {
            XmlDocument xmldoc = new XmlDocument();
            // Builds the SignatureInfoV1 property: Target gets the signature id,
            // ManifestHashAlgorithm the hash URN and SignatureProviderId a fixed identifier
            // string; SetupID stays empty.
            xmldoc.LoadXml(string.Format("<OfficeObject><SignatureProperties xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignatureProperty Id=\"idOfficeV1Details\" Target=\"{0}\"><SignatureInfoV1 xmlns=\"http://schemas.microsoft.com/office/2006/digsig\"><SetupID></SetupID><ManifestHashAlgorithm>{1}</ManifestHashAlgorithm><SignatureProviderId>{2}</SignatureProviderId></SignatureInfoV1></SignatureProperty></SignatureProperties></OfficeObject>",
                    signatureID, manifestHashAlgorithm, "{F5AC7D23-DA04-45F5-ABCB-38CE7A982553}"));

            DataObject dataObject = new DataObject();
            dataObject.LoadXml(xmldoc.DocumentElement);
            // The Id is set after LoadXml, so it cannot be replaced by what the loaded element
            // holds; it is the id the reference in SignAllParts points to.
            dataObject.Id = OfficeObjectID;
            return dataObject;
        }


        /// <summary>
        /// This creates a list of all the items that need to be signed
        /// </summary>
        /// <param name="relationship"></param>
        /// <param name="PartstobeSigned"></param>
        /// <param name="SignableRelationships"></param>
        private static void CreateListOfSignableItems(PackageRelationship relationship,
            List<Uri> PartstobeSigned,
            List<PackageRelationshipSelector> SignableRelationships)
        {
            //Add this relationship to the signable list
            PackageRelationshipSelector relationshipSelector =
                new PackageRelationshipSelector(relationship.SourceUri, PackageRelationshipSelectorType.Id, relationship.Id);

            // Every relationship reached is signed by its id, whether its target lies inside the
            // package or outside it.
            SignableRelationships.Add(relationshipSelector);

            //we should sign the relationship target
            if (relationship.TargetMode == TargetMode.Internal)
            {
                // Only internal targets are parts of this package; an external target adds just
                // its relationship. ResolvePartUri turns the target, relative to the source part,
                // into an absolute part URI, and GetPart throws if no such part exists.
                PackagePart targetPart = relationship.Package.GetPart
                    (PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri));

                // The Contains check visits each part once, which avoids duplicate entries and
                // ends the recursion on cycles: if part A links to B and B back to A, the walk
                // stops when it reaches A again, though the relationship from B to A is still
                // added.
                if (!PartstobeSigned.Contains(targetPart.Uri))
                {
                    PartstobeSigned.Add(targetPart.Uri);

                    // Descending into the part's own relationships pulls in parts reached only
                    // through other parts, such as images or styles linked from the main document.
                    foreach (PackageRelationship childRelationship in targetPart.GetRelationships())
                    {
                        CreateListOfSignableItems(childRelationship, PartstobeSigned, SignableRelationships);
                    }
                }
            }
        }

        /// <summary>
        /// Results go only to the console. Nothing is returned or thrown for a bad signature. The
        /// document is opened read-only and shared for reading; a missing file throws.
        /// </summary>
        public void CheckSign(String filename)
        {
            //Получаем пакет
            using (Package package = System.IO.Packaging.Package.Open(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                //Создаем объект-проверщик
                PackageDigitalSignatureManager sigManager = new PackageDigitalSignatureManager(package);

                //Проверяем подписан ли документ
                if (!sigManager.IsSigned)
                {
                    // An unsigned document prints one line and returns before any signature loop.
                    Console.WriteLine("Документ не подписан.");
                    return;
                }

                //Перебираем все подписи
                int n = 1;
                foreach (PackageDigitalSignature packageSig in sigManager.Signatures)
                {
                    // Every signature is reported in order, numbered from 1 by n.
                    Console.WriteLine("Подпись {0} на сертификате {1}.", n++, packageSig.Signer);
                    //Проверяем что подпись верна
                    VerifyResult result = packageSig.Verify();
                    if (result == VerifyResult.Success)
                        Console.WriteLine("  подпись верна.");
                    else
                        Console.WriteLine("  подпись не верна:{0}", result);

                    //Строим цепочку сертификата
                    X509Chain signerChain = new X509Chain();
                    // Chain building uses the default policy of a new X509Chain; the result is
                    // only printed and does not affect the signature verdict above.
                    if (signerChain.Build(new X509Certificate2(packageSig.Signer)))
                        Console.WriteLine("  сертификат действителен");
                    else
                        Console.WriteLine("  сертификат недействителен");

                }

                // Passing false makes VerifySignatures check all signatures instead of stopping at
                // the first failure; its result only adds a summary line after the per-signature
                // output.
                VerifyResult r = sigManager.VerifySignatures(false);
                if (r != VerifyResult.Success)
                    Console.WriteLine("Одна или несколько подписей неверны");

            }
        }


    }
}
