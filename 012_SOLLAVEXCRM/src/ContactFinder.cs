/*
 * Looks up a phone number in Salesforce across three record types (contacts, leads, accounts) and
 * returns one match as a `Contact`. `GetContactInformation` clears three result slots and creates
 * three unsignalled events. It starts one async query per enabled type, tagged with its
 * `ContactTypes` value, then blocks until all three events are set. The two completion handlers
 * route each returned page by that tag to a search method. The search method re-checks the phone
 * fields, stores a match in its slot and signals, or pages on with `queryMoreAsync`. The `ById`
 * methods instead run one synchronous query for a known record id.
 */
using System;
using System.Threading;
using System.Text;


namespace SOLLAVEX.CRM
{
	/// <summary>
	/// Lookup state (`contactNumber`, `exactMatch`, `results`, `waitHandles`) lives on the instance
	/// and is read by callback threads, so one lookup must finish before another starts on the same
	/// instance.
	/// </summary>
	public class ContactFinder : IDisposable
	{
		private SOLLAVEX.CRM.enterprise.SforceService binding;
		/// <summary>
		/// Set by `GetContactInformation` and read by the search methods when comparing numbers.
		/// </summary>
		private bool exactMatch;
		/// <summary>
		/// Maps a record type to its slot in `results` and `waitHandles`: Contact 0, Lead 1,
		/// Account 2. The search methods hard-code the same indices, and any other value throws.
		/// </summary>
		private int getIndex(ContactTypes queryType)
		{
			switch (queryType)
			{
				case ContactTypes.Contact:
					return 0;
				case ContactTypes.Lead:
					return 1;
				case ContactTypes.Account:
					return 2;
				default:
					throw new ApplicationException("Invalid QueryType: " + queryType.ToString());
			}
		}
		/// <summary>
		/// Doubles backslashes before escaping quotes, so the backslash added for a quote is not
		/// doubled again. For example, `O'Brien` becomes `O\'Brien` and `a\b` becomes `a\\b`. Null
		/// or empty input is returned unchanged.
		/// </summary>
		private static string escapeSoql(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			return value.Replace("\\", "\\\\").Replace("'", "\\'");
		}
		/// <summary>
		/// Runs a blocking query, even when called from a completion handler, and returns an empty
		/// string when no Account record comes back. A null id formats as empty text inside the
		/// quotes.
		/// </summary>
		private string getCompanyName(string accountId)
		{
			string companyName = string.Empty;

			SOLLAVEX.CRM.enterprise.QueryResult qr = binding.query(string.Format("select id, Name from Account where id = '{0}'", escapeSoql(accountId)));

			// Only the first record is used, and a record that is not an `Account` yields null
			// here.
			SOLLAVEX.CRM.enterprise.Account account = (qr.records != null && qr.records.Length > 0) ? qr.records[0] as SOLLAVEX.CRM.enterprise.Account : null;

			if (account != null)
			{
				companyName = account.Name;
			}

			return companyName;
		}
		/// <summary>
		/// Joins the non-empty parts with newlines in the fixed order street, city, postal code,
		/// state, country, whatever the parameter order. For example, street "1 Main St", empty
		/// city, postal code "12345" and country "US" give "1 Main St\n12345\nUS". All-empty input
		/// gives "".
		/// </summary>
		private string getContactAddress(string city, string country, string postalCode, string state, string street)
		{
			StringBuilder address = new StringBuilder();
			if (!string.IsNullOrEmpty(street))
			{
				// The length check keeps the first appended part from starting with a newline.
				address.Append(address.Length == 0 ? street : "\n" + street);
			}
			if (!string.IsNullOrEmpty(city))
			{
				address.Append(address.Length == 0 ? city : "\n" + city);
			}
			if (!string.IsNullOrEmpty(postalCode))
			{
				address.Append(address.Length == 0 ? postalCode : "\n" + postalCode);
			}
			if (!string.IsNullOrEmpty(state))
			{
				address.Append(address.Length == 0 ? state : "\n" + state);
			}
			if (!string.IsNullOrEmpty(country))
			{
				address.Append(address.Length == 0 ? country : "\n" + country);
			}
			return address.ToString();
		}
		/// <summary>
		/// Classifies by plain string equality, checked in order, so a number stored in both
		/// `Phone` and `MobilePhone` counts as Work. `OtherPhone` is not checked, so a match there
		/// falls through to Other. A caller-supplied number formatted differently from the stored
		/// field also gives Other.
		/// </summary>
		private PhoneTypes getPhoneType(string telephone, SOLLAVEX.CRM.enterprise.Contact contact)
		{
			if ((telephone == contact.AssistantPhone) || (telephone == contact.Fax) || (telephone == contact.Phone))
			{
				return PhoneTypes.Work;
			}
			if (telephone == contact.MobilePhone)
			{
				return PhoneTypes.Cellular;
			}
			if (telephone == contact.HomePhone)
			{
				return PhoneTypes.Home;
			}
			return PhoneTypes.Other;
		}
		/// <summary>
		/// Leads have no assistant or home field here: `Fax` and `Phone` give Work, `MobilePhone`
		/// gives Cellular, and anything else gives Other.
		/// </summary>
		private PhoneTypes getPhoneType(string telephone, SOLLAVEX.CRM.enterprise.Lead lead)
		{
			if ((telephone == lead.Fax) || (telephone == lead.Phone))
			{
				return PhoneTypes.Work;
			}
			if(telephone == lead.MobilePhone)
			{
				return PhoneTypes.Cellular;
			}

			return PhoneTypes.Other;
		}
		/// <summary>
		/// Handles one page of contact results. The server filter can return broader matches than
		/// wanted (in non-exact mode, any number ending in the same last digits), so each field is
		/// re-checked with `PhoneMatchHelper`. The first matching field of the first matching
		/// record fills slot 0 and signals. Otherwise the event is set only once the last page has
		/// been searched.
		/// </summary>
		private void searchInContacts(SOLLAVEX.CRM.enterprise.QueryResult contactQueryResult)
		{
			if (contactQueryResult != null)
			{
				string maxCompareLength = configurationManager.GetValue("Salesforce Plug-in", "MaxCompareLength", "7");
				// `Convert.ToInt32` throws on non-numeric config text; the calling handler catches
				// that, logs it and sets the slot so the wait still ends.
				int numMaxCompareLength = string.IsNullOrEmpty(maxCompareLength) ? 7 : Convert.ToInt32(maxCompareLength);
				for (int iIndex = 0; contactQueryResult.records != null && iIndex < contactQueryResult.records.Length; iIndex++)
				{
					SOLLAVEX.CRM.enterprise.Contact contact = contactQueryResult.records[iIndex] as SOLLAVEX.CRM.enterprise.Contact;
					if (contact != null)
					{
						// This array order decides which number is reported when several fields of
						// one record match: `AssistantPhone` is tried first.
						string[] phoneNumbers = { contact.AssistantPhone, contact.Fax, contact.HomePhone, contact.MobilePhone, contact.OtherPhone, contact.Phone };
						foreach (String phoneNumber in phoneNumbers)
						{
							if (PhoneMatchHelper.TelephoneMatches(contactNumber, phoneNumber, exactMatch, numMaxCompareLength))
							{
								string firstName = string.IsNullOrEmpty(contact.FirstName) ? string.Empty : contact.FirstName;
								string lastName = string.IsNullOrEmpty(contact.LastName) ? string.Empty : contact.LastName;
								// Each match costs one more blocking query to resolve the account
								// name.
								string company = getCompanyName(contact.AccountId);
								string title = string.IsNullOrEmpty(contact.Title) ? string.Empty : contact.Title;
								string email = string.IsNullOrEmpty(contact.Email) ? string.Empty : contact.Email;
								string address = getContactAddress(contact.MailingCity, contact.MailingCountry, contact.MailingPostalCode, contact.MailingState, contact.MailingStreet);
								results[0] = new Contact(contact.Id, firstName, lastName, company, title, email, address, new Phone(phoneNumber, getPhoneType(phoneNumber, contact)), string.Empty);
								waitHandles[0].Set();
								// Returning here skips paging, so at most one contact is reported
								// per lookup.
								return;
							}
						}
					}
				}
				if (contactQueryResult.done)
				{
					waitHandles[0].Set();
				}
				else
				{
					// The `Contact` tag makes the next page come back through
					// `binding_queryMoreCompleted` to this method; slot 0 stays unsignalled until
					// that page is handled.
					binding.queryMoreAsync(contactQueryResult.queryLocator, ContactTypes.Contact);
				}
			}
			else
			{
				waitHandles[0].Set();
			}
		}
		/// <summary>
		/// Same paging and matching pattern as `searchInContacts`, using slot 1. The company comes
		/// straight from the lead, so no extra query is made.
		/// </summary>
		private void searchInLeads(SOLLAVEX.CRM.enterprise.QueryResult leadQueryResult)
		{
			if (leadQueryResult != null)
			{
				string maxCompareLength = configurationManager.GetValue("Salesforce Plug-in", "MaxCompareLength", "7");
				int numMaxCompareLength = string.IsNullOrEmpty(maxCompareLength) ? 7 : Convert.ToInt32(maxCompareLength);
				for (int iIndex = 0; leadQueryResult.records != null && iIndex < leadQueryResult.records.Length; iIndex++)
				{
					SOLLAVEX.CRM.enterprise.Lead lead = leadQueryResult.records[iIndex] as SOLLAVEX.CRM.enterprise.Lead;
					if (lead != null)
					{
						string[] phoneNumbers = { lead.Fax, lead.MobilePhone, lead.Phone };
						foreach (String phoneNumber in phoneNumbers)
						{
							if (PhoneMatchHelper.TelephoneMatches(contactNumber, phoneNumber, exactMatch, numMaxCompareLength))
							{
								string firstName = string.IsNullOrEmpty(lead.FirstName) ? string.Empty : lead.FirstName;
								string lastName = string.IsNullOrEmpty(lead.LastName) ? string.Empty : lead.LastName;
								string company = string.IsNullOrEmpty(lead.Company) ? string.Empty : lead.Company;
								string title = string.IsNullOrEmpty(lead.Title) ? string.Empty : lead.Title;
								string email = string.IsNullOrEmpty(lead.Email) ? string.Empty : lead.Email;
								string address = getContactAddress(lead.City, lead.Country, lead.PostalCode, lead.State, lead.Street);
								results[1] = new Contact(lead.Id, firstName, lastName, company, title, email, address, new Phone(phoneNumber, getPhoneType(phoneNumber, lead)), string.Empty);
								waitHandles[1].Set();
								return;
							}
						}
					}
				}
				if (leadQueryResult.done)
				{
					waitHandles[1].Set();
				}
				else
				{
					binding.queryMoreAsync(leadQueryResult.queryLocator, ContactTypes.Lead);
				}
			}
			else
			{
				waitHandles[1].Set();
			}
		}
		/// <summary>
		/// Same pattern again, using slot 2. The account name fills both the last-name and company
		/// fields, the website goes into the email field, the billing address is used, and the
		/// phone type is always Work.
		/// </summary>
		private void searchInAccounts(SOLLAVEX.CRM.enterprise.QueryResult accountQueryResult)
		{
			if (accountQueryResult != null)
			{
				string maxCompareLength = configurationManager.GetValue("Salesforce Plug-in", "MaxCompareLength", "7");
				int numMaxCompareLength = string.IsNullOrEmpty(maxCompareLength) ? 7 : Convert.ToInt32(maxCompareLength);
				for (int iIndex = 0; accountQueryResult.records != null && iIndex < accountQueryResult.records.Length; iIndex++)
				{
					SOLLAVEX.CRM.enterprise.Account account = accountQueryResult.records[iIndex] as SOLLAVEX.CRM.enterprise.Account;
					if (account != null)
					{
						string[] phoneNumbers = { account.Fax, account.Phone };
						foreach (String phoneNumber in phoneNumbers)
						{
							if (PhoneMatchHelper.TelephoneMatches(contactNumber, phoneNumber, exactMatch, numMaxCompareLength))
							{
								string firstName = string.Empty;
								string lastName = string.IsNullOrEmpty(account.Name) ? string.Empty : account.Name;
								string company = string.IsNullOrEmpty(account.Name) ? string.Empty : account.Name;
								string title = string.Empty;
								string email = string.IsNullOrEmpty(account.Website) ? string.Empty : account.Website;
								string address = getContactAddress(account.BillingCity, account.BillingCountry, account.BillingPostalCode, account.BillingState, account.BillingStreet);
								results[2] = new Contact(account.Id, firstName, lastName, company, title, email, address, new Phone(phoneNumber, PhoneTypes.Work), string.Empty);
								waitHandles[2].Set();
								return;
							}
						}
					}
				}
				if (accountQueryResult.done)
				{
					waitHandles[2].Set();
				}
				else
				{
					binding.queryMoreAsync(accountQueryResult.queryLocator, ContactTypes.Account);
				}
			}
			else
			{
				waitHandles[2].Set();
			}
		}

		/// <summary>
		/// Ignores completions while any event is still null, which is the case before the first
		/// lookup has created them. On cancel or error it logs and sets the tagged slot, because an
		/// unset slot would block `WaitAll` forever.
		/// </summary>
		private void binding_queryCompleted(object sender, SOLLAVEX.CRM.enterprise.queryCompletedEventArgs e)
		{
			if (waitHandles[0] != null && waitHandles[1] != null && waitHandles[2] != null)
			{
				ContactTypes queryType = (ContactTypes)e.UserState;
				if ((e.Cancelled) || (e.Error != null))
				{
					if (e.Error != null)
					{
						LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error: " + e.Error);
					}
					// `getIndex` throws for an unknown tag, and nothing here catches that.
					waitHandles[getIndex(queryType)].Set();
				}
				else
				{
					try
					{
						if (queryType == ContactTypes.Contact)
						{
							searchInContacts(e.Result);
						}
						else if (queryType == ContactTypes.Lead)
						{
							searchInLeads(e.Result);
						}
						else
						{
							// Any tag other than Contact or Lead is treated as Account.
							searchInAccounts(e.Result);
						}
					}
					catch (Exception ex)
					{
						LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error: " + ErrorHelper.GetErrorDescription(ex));
						// Covers failures inside the search methods, such as a config parse error
						// or a failed company-name query, so the waiting caller is still released.
						waitHandles[getIndex(queryType)].Set();
					}
				}
			}
		}
		/// <summary>
		/// Handles later pages with the same routing and error handling as
		/// `binding_queryCompleted`; `queryMoreAsync` passes the same tag as user state.
		/// </summary>
		private void binding_queryMoreCompleted(object sender, SOLLAVEX.CRM.enterprise.queryMoreCompletedEventArgs e)
		{
			if (waitHandles[0] != null && waitHandles[1] != null && waitHandles[2] != null)
			{
				ContactTypes queryType = (ContactTypes)e.UserState;
				if ((e.Cancelled) || (e.Error != null))
				{
					if (e.Error != null)
					{
						LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error: " + e.Error);
					}
					waitHandles[getIndex(queryType)].Set();
				}
				else
				{
					try
					{
						if (queryType == ContactTypes.Contact)
						{
							searchInContacts(e.Result);
						}
						else if (queryType == ContactTypes.Lead)
						{
							searchInLeads(e.Result);
						}
						else
						{
							searchInAccounts(e.Result);
						}
					}
					catch (Exception ex)
					{
						LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error: " + ErrorHelper.GetErrorDescription(ex));
						waitHandles[getIndex(queryType)].Set();
					}
				}
			}
		}

		/// <summary>
		/// Settings are re-read from this file on every lookup and on every page searched.
		/// </summary>
		private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

		/// <summary>
		/// The number being looked up, shared with the callback threads.
		/// </summary>
		private string contactNumber = string.Empty;

		/// <summary>
		/// One slot per record type, indexed as in `getIndex`, and cleared at the start of each
		/// lookup.
		/// </summary>
		private Contact[] results = new Contact[3];
		/// <summary>
		/// Replaced with fresh unsignalled events by each `GetContactInformation` call.
		/// </summary>
		private AutoResetEvent[] waitHandles = new AutoResetEvent[3];

		/// <summary>
		/// Subscribes to the binding's completion events; `Dispose` must run to detach them,
		/// otherwise this instance keeps receiving results for queries issued on the same binding.
		/// </summary>
		public ContactFinder(SOLLAVEX.CRM.enterprise.SforceService binding)
		{
			this.binding = binding;
			this.binding.queryCompleted += new SOLLAVEX.CRM.enterprise.queryCompletedEventHandler(binding_queryCompleted);
			this.binding.queryMoreCompleted += new SOLLAVEX.CRM.enterprise.queryMoreCompletedEventHandler(binding_queryMoreCompleted);
		}

		/// <summary>
		/// Removal works because a new delegate for the same target and method compares equal to
		/// the one that was added.
		/// </summary>
		public void Dispose()
		{
			binding.queryCompleted -= new SOLLAVEX.CRM.enterprise.queryCompletedEventHandler(binding_queryCompleted);
			binding.queryMoreCompleted -= new SOLLAVEX.CRM.enterprise.queryMoreCompletedEventHandler(binding_queryMoreCompleted);
			foreach (AutoResetEvent waitHandle in waitHandles)
			{
				if (waitHandle != null)
				{
					waitHandle.Close();
				}
			}
		}

		/// <summary>
		/// Every record type either gets a query whose handlers eventually set its event, or has
		/// its event set right away when disabled, so `WaitAll` can return. The call blocks with no
		/// timeout. A contact match wins over a lead, and a lead over an account.
		/// </summary>
		public Contact GetContactInformation(string contactNumber, bool exactMatch)
		{
			this.contactNumber = contactNumber;
			this.exactMatch = exactMatch;
			for (int iIndex = 0; iIndex < 3; iIndex++)
			{
				results[iIndex] = null;
				// Clearing old results stops a match from an earlier lookup being returned by this
				// one.
				waitHandles[iIndex] = new AutoResetEvent(false);
			}
			if (exactMatch)
			{
				// Only the exact text "True" enables a lookup, so "true" or "1" disables it.
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupContacts", "True") == "True")
				{
					// In exact mode the server compares each phone field for equality with the
					// full escaped number.
					binding.queryAsync(string.Format("select Id, FirstName, LastName, Title, Email, MailingCity, MailingCountry, MailingPostalCode, MailingState, MailingStreet, AssistantPhone, Fax, HomePhone, MobilePhone, OtherPhone, Phone, AccountId from Contact where AssistantPhone = '{0}' or Fax = '{0}' or HomePhone = '{0}' or MobilePhone = '{0}' or OtherPhone = '{0}' or Phone = '{0}'", escapeSoql(contactNumber)), ContactTypes.Contact);
				}
				else
				{
					waitHandles[0].Set();
				}
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupLeads", "True") == "True")
				{
					// `IsConverted = false` leaves out leads that have already been converted.
					binding.queryAsync(string.Format("select Id, FirstName, LastName, Company, Title, Email, City, Country, PostalCode, State, Street, Fax, MobilePhone, Phone from Lead where IsConverted = false and (Fax = '{0}' or MobilePhone = '{0}' or Phone = '{0}')", escapeSoql(contactNumber)), ContactTypes.Lead);
				}
				else
				{
					waitHandles[1].Set();
				}
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupAccounts", "True") == "True")
				{
					binding.queryAsync(string.Format("select Id, Name, WebSite, BillingCity, BillingCountry, BillingPostalCode, BillingState, BillingStreet, Fax, Phone from Account where (Fax = '{0}' or Phone = '{0}')", escapeSoql(contactNumber)), ContactTypes.Account);
				}
				else
				{
					waitHandles[2].Set();
				}
			}
			else
			{
				// `LikeCriteriaLength` defaults to 4. For example, "5551234567" (length 10) gives
				// "4567" and a `like '%4567'` filter, while a number no longer than the limit is
				// used whole.
				int likeCriteriaLength = Convert.ToInt32(configurationManager.GetValue("Salesforce Plug-in", "LikeCriteriaLength", "4"));
				string likeCriteriaNumber = (contactNumber.Length > likeCriteriaLength) ? contactNumber.Substring(contactNumber.Length - likeCriteriaLength) : contactNumber;
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupContacts", "True") == "True")
				{
					// Besides the suffix match, each field is also compared for equality with
					// "skype:" followed by the full number.
					binding.queryAsync(string.Format("select Id, FirstName, LastName, Title, Email, MailingCity, MailingCountry, MailingPostalCode, MailingState, MailingStreet, AssistantPhone, Fax, HomePhone, MobilePhone, OtherPhone, Phone, AccountId from Contact where AssistantPhone like '%{0}' or Fax like '%{0}' or HomePhone like '%{0}' or MobilePhone like '%{0}' or OtherPhone like '%{0}' or Phone like '%{0}' or AssistantPhone = 'skype:{1}' or Fax = 'skype:{1}' or HomePhone = 'skype:{1}' or MobilePhone = 'skype:{1}' or OtherPhone = 'skype:{1}' or Phone = 'skype:{1}'", escapeSoql(likeCriteriaNumber), escapeSoql(contactNumber)), ContactTypes.Contact);
				}
				else
				{
					waitHandles[0].Set();
				}
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupLeads", "True") == "True")
				{
					binding.queryAsync(string.Format("select Id, FirstName, LastName, Company, Title, Email, City, Country, PostalCode, State, Street, Fax, MobilePhone, Phone from Lead where IsConverted = false and (Fax like '%{0}' or MobilePhone like '%{0}' or Phone like '%{0}' or Fax = 'skype:{1}' or MobilePhone = 'skype:{1}' or Phone = 'skype:{1}')", escapeSoql(likeCriteriaNumber), escapeSoql(contactNumber)), ContactTypes.Lead);
				}
				else
				{
					waitHandles[1].Set();
				}
				if (configurationManager.GetValue("Salesforce Plug-in", "LookupAccounts", "True") == "True")
				{
					binding.queryAsync(string.Format("select Id, Name, WebSite, BillingCity, BillingCountry, BillingPostalCode, BillingState, BillingStreet, Fax, Phone from Account where (Fax like '%{0}' or Phone like '%{0}' or Fax = 'skype:{1}' or Phone = 'skype:{1}')", escapeSoql(likeCriteriaNumber), escapeSoql(contactNumber)), ContactTypes.Account);
				}
				else
				{
					waitHandles[2].Set();
				}
			}
			// Blocks this thread until each of the three events is set by a handler, a search
			// method or the disabled branches above.
			WaitHandle.WaitAll(waitHandles);

			// Slots are checked in priority order, and null means no type matched.
			if (results[0] != null)
			{
				return results[0];
			}
			if (results[1] != null)
			{
				return results[1];
			}
			if (results[2] != null)
			{
				return results[2];
			}

			return null;
		}

		/// <summary>
		/// Runs synchronously with no events, so it does not depend on the lookup state. The id
		/// passed in becomes the result's id because the query does not select `Id`, and a missing
		/// record returns null.
		/// </summary>
		public Contact GetContactInformationByLeadId(string telephone, string leadId)
		{
			Contact contact = null;
			SOLLAVEX.CRM.enterprise.QueryResult qr = binding.query(string.Format("select FirstName, LastName, Company, Title, Email, City, Country, PostalCode, State, Street, Fax, MobilePhone, Phone from Lead where Id = '{0}'", escapeSoql(leadId)));
			if (qr.records != null && qr.records.Length > 0)
			{
				SOLLAVEX.CRM.enterprise.Lead lead = qr.records[0] as SOLLAVEX.CRM.enterprise.Lead;
				string firstName = string.IsNullOrEmpty(lead.FirstName) ? string.Empty : lead.FirstName;
				string lastName = string.IsNullOrEmpty(lead.LastName) ? string.Empty : lead.LastName;
				string company = string.IsNullOrEmpty(lead.Company) ? string.Empty : lead.Company;
				string title = string.IsNullOrEmpty(lead.Title) ? string.Empty : lead.Title;
				string email = string.IsNullOrEmpty(lead.Email) ? string.Empty : lead.Email;
				string address = getContactAddress(lead.City, lead.Country, lead.PostalCode, lead.State, lead.Street);
				// The phone type depends on `telephone` being stored exactly as given in one of
				// the lead's fields.
				contact = new Contact(leadId, firstName, lastName, company, title, email, address, new Phone(telephone, getPhoneType(telephone, lead)), string.Empty);
			}
			return contact;
		}
		/// <summary>
		/// Same shape as the lead version, with one extra blocking query to turn `AccountId` into
		/// the company name.
		/// </summary>
		public Contact GetContactInformationByContactId(string telephone, string contactId)
		{
			Contact contact = null;
			SOLLAVEX.CRM.enterprise.QueryResult qr = binding.query(string.Format("select FirstName, LastName, Title, Email, MailingCity, MailingCountry, MailingPostalCode, MailingState, MailingStreet, AssistantPhone, Fax, HomePhone, MobilePhone, OtherPhone, Phone, AccountId from Contact where Id = '{0}'", escapeSoql(contactId)));
			if (qr.records != null && qr.records.Length > 0)
			{
				SOLLAVEX.CRM.enterprise.Contact binContact = qr.records[0] as SOLLAVEX.CRM.enterprise.Contact;
				string firstName = string.IsNullOrEmpty(binContact.FirstName) ? string.Empty : binContact.FirstName;
				string lastName = string.IsNullOrEmpty(binContact.LastName) ? string.Empty : binContact.LastName;
				string company = getCompanyName(binContact.AccountId);
				string title = string.IsNullOrEmpty(binContact.Title) ? string.Empty : binContact.Title;
				string email = string.IsNullOrEmpty(binContact.Email) ? string.Empty : binContact.Email;
				string address = getContactAddress(binContact.MailingCity, binContact.MailingCountry, binContact.MailingPostalCode, binContact.MailingState, binContact.MailingStreet);
				contact = new Contact(contactId, firstName, lastName, company, title, email, address, new Phone(telephone, getPhoneType(telephone, binContact)), string.Empty);
			}
			return contact;
		}

		/// <summary>
		/// Maps fields the same way as `searchInAccounts`: the name serves as both last name and
		/// company, the website goes into the email field, and the phone type is always Work.
		/// </summary>
		public Contact GetContactInformationByAccountId(string telephone, string accountId)
		{
			Contact contact = null;
			SOLLAVEX.CRM.enterprise.QueryResult qr = binding.query(string.Format("select Name, Website, BillingCity, BillingCountry, BillingPostalCode, BillingState, BillingStreet, Fax, Phone from Account where Id = '{0}'", escapeSoql(accountId)));
			if (qr.records != null && qr.records.Length > 0)
			{
				SOLLAVEX.CRM.enterprise.Account binContact = qr.records[0] as SOLLAVEX.CRM.enterprise.Account;
				string firstName = string.Empty;
				string lastName = string.IsNullOrEmpty(binContact.Name) ? string.Empty : binContact.Name;
				string company = string.IsNullOrEmpty(binContact.Name) ? string.Empty : binContact.Name;
				string title = string.Empty;
				string email = string.IsNullOrEmpty(binContact.Website) ? string.Empty : binContact.Website;
				string address = getContactAddress(binContact.BillingCity, binContact.BillingCountry, binContact.BillingPostalCode, binContact.BillingState, binContact.BillingStreet);
				contact = new Contact(accountId, firstName, lastName, company, title, email, address, new Phone(telephone, PhoneTypes.Work), string.Empty);
			}
			return contact;
		}
	}
}
