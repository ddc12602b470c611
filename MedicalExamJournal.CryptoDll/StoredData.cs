/*
 * Holds a certificate thumbprint and a person's surname, first name and patronymic, and fills the
 * three name fields by parsing a certificate subject string. Each getter returns an empty string
 * for null, empty or whitespace-only values, so readers never get null.
 */
using System;
using System.Linq;

namespace MedicalExamJournal.CryptoDll
{
    public class StoredData
    {
        private string thumbprint;
        private string lastname;
        private string firstname;
        private string patronymic;

        public string Thumbprint 
        {
            get
            {
                if (string.IsNullOrWhiteSpace(thumbprint)) return string.Empty;
                else return thumbprint;
            }
            set
            {
                thumbprint = value;
            }

        } 
        public string Lastname
        {
            get
            {
                if (string.IsNullOrWhiteSpace(lastname)) return string.Empty;
                else return lastname;
            }
            set
            {
                lastname = value;
            }
        }
        public string Firstname
        {
            get
            {
                if (string.IsNullOrWhiteSpace(firstname)) return string.Empty;
                else return firstname;
            }
            set
            {
                firstname = value;
            }
        }
        public string Patronymic
        {
            get
            {
                if (string.IsNullOrWhiteSpace(patronymic)) return string.Empty;
                else return patronymic;
            }
            set
            {
                patronymic = value;
            }
        }


        /// <summary>
        /// Splits on commas, then each piece on '=', and reads only tags SN and G after trimming
        /// and uppercasing, so 'sn' also matches. Pieces without '=' and other tags are skipped.
        /// For 'CN=X, SN=S, G=F P' the result is Lastname 'S', Firstname 'F', Patronymic 'P' and
        /// true. Fields already set keep their values when the string lacks a tag.
        /// </summary>
        public bool ParseStoredString(string credentialString)
        {
            string[] arrayOfTags = credentialString.Split(',');

            foreach(string tags in arrayOfTags)
            {
                string[] arrayOfTagParts = tags.Split('=');
                if (arrayOfTagParts.Count() >=2)
                { 
                    string tag = arrayOfTagParts[0].Trim().ToUpper();
                    // Only the text between the first and second '=' is taken as the value.
                    string value = arrayOfTagParts[1].Trim();
                    if (tag == "G")
                    {
                        string[] arrayOfNameParts = value.Split(' ');
                        if (arrayOfNameParts.Count() == 2)
                        {
                            Firstname = arrayOfNameParts[0].Trim();
                            Patronymic = arrayOfNameParts[1].Trim();
                        }
                        else if(arrayOfNameParts.Count() > 0)
                        {
                            // With three or more words, for example "A B C", Firstname is "A" and
                            // the rest, "B C", becomes Patronymic. With one word, Patronymic is
                            // empty.
                            Firstname = arrayOfNameParts[0].Trim();
                            Patronymic = string.Empty;
                            for (int i = 1; i < arrayOfNameParts.Count(); i++)
                            {
                                Patronymic += arrayOfNameParts[i] + " ";
                            }
                            // Trim removes the space appended after the last word.
                            Patronymic = Patronymic.Trim();
                        }
                    }
                    else if (tag == "SN")
                        Lastname = value.Trim();
                }
            }

            // True requires both Lastname and Firstname to be non-blank; Patronymic may stay
            // empty.
            if (string.IsNullOrWhiteSpace(Lastname)) return false;
            if (string.IsNullOrWhiteSpace(Firstname)) return false;

            return true;
        }
    }
}
