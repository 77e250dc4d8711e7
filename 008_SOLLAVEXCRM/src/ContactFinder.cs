/*
 * Finds a contact in the signed-in account's Google Contacts feed by phone number and converts it
 * to the application's Contact type. Both public lookups create a ContactsRequest from the
 * injected RequestSettings and pass it to the paging findContact. That method requests 1000
 * entries per page and hands each page to the feed-level findContact until some phone number
 * passes match. In exact mode match compares the stored value as it is. Otherwise it accepts a
 * Skype form, or a suffix match on the stored value's digits, with the suffix length taken from
 * the MaxCompareLength ini setting. The converted result also carries the contact's photo as
 * Base64 JPEG text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace SOLLAVEX.CRM
{
    internal class ContactFinder
    {
        ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        /// <summary>
        /// Supplied by the session and holding its credentials and timeout; each public lookup
        /// builds a fresh ContactsRequest from it.
        /// </summary>
        RequestSettings settings;

        public ContactFinder(RequestSettings settings)
        {
            this.settings = settings;
        }

        public Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            Google.Contacts.Contact gmailContact;

            Google.GData.Extensions.PhoneNumber gmailPhoneNumber;

            Google.Contacts.ContactsRequest cr = new Google.Contacts.ContactsRequest(settings);

            findContact(cr, contactNumber, exactMatch, out gmailContact, out gmailPhoneNumber);

            // findContact sets both outs together, so a non-null contact comes with the phone
            // number that matched.
            if (gmailContact != null && gmailPhoneNumber != null)
            {
                Google.GData.Extensions.Name gmailName = gmailContact.Name;
                // Only the first organization, email and postal address are copied, and a missing
                // one becomes an empty string. The phone is the matched number, which need not be
                // the contact's first.
                Google.GData.Extensions.Organization gmailOrganization = (gmailContact.Organizations.Count == 0 ? null : gmailContact.Organizations[0]);
                Google.GData.Extensions.EMail gmailEmail = (gmailContact.Emails.Count == 0 ? null : gmailContact.Emails[0]);
                Google.GData.Extensions.StructuredPostalAddress gmailPostalAddress = (gmailContact.PostalAddresses.Count == 0 ? null : gmailContact.PostalAddresses[0]);

                // The photo takes a second request. getEncodedPicture returns "" when that request
                // fails, so the contact is still returned.
                return new Contact(
                            gmailContact.Id,
                            gmailName.GivenName,
                            gmailName.FamilyName,
                            gmailOrganization == null ? String.Empty : gmailOrganization.Name,
                            gmailOrganization == null ? String.Empty : gmailOrganization.Title,
                            gmailEmail == null ? String.Empty : gmailEmail.Address,
                            gmailPostalAddress == null ? String.Empty : gmailPostalAddress.FormattedAddress,
                            new Phone(gmailPhoneNumber.Value, getPhoneType(gmailPhoneNumber.Rel)),
                            getEncodedPicture(cr, gmailContact)
                            );
            }
            else
            {
                // null means no phone number on any page of the feed matched.
                return null;
            }
        }

        /// <summary>
        /// Returns the library object itself, so the caller can change its fields and send it back
        /// with ContactsRequest.Update, as StoreCallInformation does.
        /// </summary>
        public Google.Contacts.Contact GetGoogleContact(string contactNumber, bool exactMatch)
        {
            Google.Contacts.Contact gmailContact;

            Google.GData.Extensions.PhoneNumber gmailPhoneNumber;
            
            Google.Contacts.ContactsRequest cr = new Google.Contacts.ContactsRequest(settings);
            
            findContact(cr, contactNumber, exactMatch, out gmailContact, out gmailPhoneNumber);

            return gmailContact;
        }

        #region Helper Methods

        /// <summary>
        /// Keeps digits and the dial characters +, # and *; for example "+1 (555) 123-4567" becomes
        /// "+15551234567".
        /// </summary>
        private string stripNonDigits(string input)
        {
            StringBuilder sb = new StringBuilder();
            
            foreach (char c in input)
            {
                if (char.IsDigit(c) ||
                    c == '+' ||
                    c == '#' ||
                    c == '*')
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        private bool telephoneMatches(string contactNumber, string telephone)
        {
            string tccd = configurationManager.GetValue("GoogleApps Plug-in", "MaxCompareLength", "7");

            // An empty setting falls back to 7; a non-numeric one makes Convert.ToInt32 throw.
            int compareLength = string.IsNullOrEmpty(tccd) ? 7 : Convert.ToInt32(tccd);

            // Raising small values to 5 keeps a suffix comparison from using fewer than five
            // characters.
            if (compareLength < 5)
            {
                compareLength = 5;
            }

            if (!string.IsNullOrEmpty(telephone))
            {
                // With compareLength 7, a caller number of seven characters or fewer must equal
                // the stripped telephone exactly, so "12345" matches only "12345". A longer number
                // matches when it ends with the telephone's last seven characters. For example,
                // "5551234567" ends with "1234567", the tail of "+15551234567". contactNumber
                // itself is not stripped.
                if (contactNumber.Length <= compareLength)
                {
                    return contactNumber == telephone;
                }
                else
                {
                    return contactNumber.EndsWith(telephone.Length > compareLength ? telephone.Substring(telephone.Length - compareLength) : telephone);
                }
            }

            return false;
        }

        private bool match(string contactNumber, string telephone, bool exactMatch)
        {
            // An empty search number matches any phone, so the first phone of the first contact in
            // the feed is returned.
            if (string.IsNullOrEmpty(contactNumber))
            {
                return true;
            }
            else if (string.IsNullOrEmpty(telephone))
            {
                return false;
            }
            else if (!exactMatch)
            {
                // Inexact mode accepts a stored value equal to "skype:" plus the number in any
                // letter case; otherwise it compares the digit-stripped stored value by suffix.
                return
                    telephone.Equals("skype:" + contactNumber, StringComparison.InvariantCultureIgnoreCase)
                    || 
                    telephoneMatches(contactNumber, stripNonDigits(telephone));
            }
            else
            {
                // Exact mode needs the stored value character for character, formatting included.
                return contactNumber == telephone;
            }
        }

        /// <summary>
        /// Maps the GData rel URI by its fragment. Fax numbers follow their home or work kind, a
        /// pager counts as Office, and null or any unrecognised rel is Other.
        /// </summary>
        private PhoneTypes getPhoneType(string rel)
        {
            if (rel != null)
            {
                if (rel.EndsWith("#home"))
                {
                    return PhoneTypes.Home;
                }

                if (rel.EndsWith("#work"))
                {
                    return PhoneTypes.Office;
                }

                if (rel.EndsWith("#mobile"))
                {
                    return PhoneTypes.Mobile;
                }

                if (rel.EndsWith("#home_fax"))
                {
                    return PhoneTypes.Home;
                }

                if (rel.EndsWith("#work_fax"))
                {
                    return PhoneTypes.Office;
                }

                if (rel.EndsWith("#pager"))
                {
                    return PhoneTypes.Office;
                }
            }

            return PhoneTypes.Other;
        }

        private string getEncodedPicture(Google.Contacts.ContactsRequest cr, Google.Contacts.Contact contact)
        {
            try
            {
                using (System.IO.Stream s = cr.Service.Query(contact.PhotoUri))
                {
                    if (s == null)
                    {
                        return "";
                    }

                    // Decoding any image format and saving it as JPEG gives callers a single
                    // format. The stream is rewound so the byte copy starts at offset 0.
                    using (System.Drawing.Image i = System.Drawing.Image.FromStream(s))
                    {
                        MemoryStream ms = new MemoryStream();

                        i.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                        ms.Seek(0, System.IO.SeekOrigin.Begin);

                        byte[] bb = new byte[ms.Length];

                        ms.Read(bb, 0, bb.Length);

                        ms.Close();

                        return Convert.ToBase64String(bb);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a contact without a photo or a network error, yields ""
                // instead of failing the whole lookup.
                return "";
            }
        }

        /// <summary>
        /// Returns the first match in feed order, and within a contact its first matching phone.
        /// Both outs are null when the page has no match.
        /// </summary>
        private void findContact(Google.Contacts.ContactsRequest cr, Google.GData.Client.Feed<Google.Contacts.Contact> f, string contactNumber, bool exactMatch, out Google.Contacts.Contact contact, out Google.GData.Extensions.PhoneNumber phoneNumber)
        {
            foreach (Google.Contacts.Contact c in f.Entries)
            {
                foreach (Google.GData.Extensions.PhoneNumber p in c.Phonenumbers)
                {
                    if (match(contactNumber, p.Value, exactMatch))
                    {
                        contact = c;

                        phoneNumber = p;

                        return;
                    }
                }
            }

            contact = null;

            phoneNumber = null;
        }

        private void findContact(Google.Contacts.ContactsRequest cr, string contactNumber, bool exactMatch, out Google.Contacts.Contact contact, out Google.GData.Extensions.PhoneNumber phoneNumber)
        {
            contact = null;

            phoneNumber = null;

            // "default" addresses the contacts of the account the credentials belong to.
            ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));

            query.NumberToRetrieve = 1000;

            Google.GData.Client.Feed<Google.Contacts.Contact> f = cr.Get<Google.Contacts.Contact>(query);

            // Stops at the first page that contains a match, otherwise asks for the Next page of
            // the current feed. The loop also ends once f is null.
            while (f != null && contact == null && phoneNumber == null)
            {
                findContact(cr, f, contactNumber, exactMatch, out contact, out phoneNumber);

                if (contact == null && phoneNumber == null)
                {
                    f = cr.Get<Google.Contacts.Contact>(f, FeedRequestType.Next);
                }
            }
        }

        #endregion
    }
}
