/*
 * Sends custom field definitions for Contact, Lead and Account to the Salesforce metadata service
 * as three asynchronous create requests, then follows each request to completion in event
 * handlers. CreateCustomFields builds the descriptors and hands each batch to createCustomFields,
 * which passes the descriptor array as the user state of createAsync. The create handler polls
 * checkStatus until each result leaves InProgress, and for a DUPLICATE_DEVELOPER_NAME error sends
 * the same definition again through updateAsync, whose handler polls in turn. Both handlers write
 * failures to Salesforce.log in the application data folder and do not throw, so the caller of
 * CreateCustomFields only sees errors raised before the requests are queued.
 */
using System;
using System.Text;
using System.Threading;
using SOLLAVEX.CRM.metadata;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Keeps no per-batch state of its own; each batch's descriptors travel with the request as
    /// user state and come back in the completion event.
    /// </summary>
    public class FieldCreator
    {
        /// <summary>
        /// Supplied by the caller and used both to send requests and to poll them; the constructor
        /// attaches this object's handlers to its completion events.
        /// </summary>
        private MetadataService metadataBinding;

        /// <summary>
        /// Copies each descriptor's CustomField into a Metadata array in the same order, so
        /// position i of the returned async results refers to descriptor i in the completion
        /// handler.
        /// </summary>
        private void createCustomFields(CustomFieldDescriptor[] customFieldDescriptors)
        {
            int index = 0;
            Metadata[] customFields = new Metadata[customFieldDescriptors.Length];
            foreach (CustomFieldDescriptor customFieldDescriptor in customFieldDescriptors)
            {
                customFields[index] = customFieldDescriptor.CustomField;
                index++;
            }

            // Returns without waiting; the descriptor array is passed as user state so the handler
            // can rebuild an update request for any field that already exists.
            metadataBinding.createAsync(customFields, customFieldDescriptors);
        }

        /// <summary>
        /// Extracts the request ids in result order; the handlers read the statuses returned for
        /// this list by the same positions.
        /// </summary>
        private string[] getIdArray(AsyncResult[] asyncResultArray)
        {
            string[] result = new string[asyncResultArray.Length];
            for (int index = 0; index < asyncResultArray.Length; index++)
            {
                result[index] = asyncResultArray[index].id;
            }
            return result;
        }

        private void metadataBinding_createCompleted(object sender, createCompletedEventArgs e)
        {
            try
            {
                // The as cast yields null if the user state is not a descriptor array; it is only
                // read on the duplicate-name path, where a null would be caught by the outer catch
                // and logged.
                CustomFieldDescriptor[] customFieldDescriptors = e.UserState as CustomFieldDescriptor[];
                // One status call covers every request in the batch; it is repeated below whenever
                // the field at the current index is still in progress.
                AsyncResult[] asyncResult = metadataBinding.checkStatus(getIdArray(e.Result));
                for (int index = 0; index < e.Result.Length; index++)
                {
                    // Fields are settled strictly in order: field 0 is polled until it leaves
                    // InProgress before field 1 is looked at, and each refresh re-queries every
                    // id, so later fields are often already finished when their turn comes.
                    while (asyncResult[index].state == AsyncRequestState.InProgress)
                    {
                        // secondsToWait comes from the service status; a value of 2 sleeps 2000 ms
                        // on the thread running this handler before the next poll.
                        System.Threading.Thread.Sleep(asyncResult[index].secondsToWait * 1000);
                        asyncResult = metadataBinding.checkStatus(getIdArray(e.Result));
                    }

                    if (asyncResult[index].state == AsyncRequestState.Error)
                    {
                        // A duplicate developer name means a field with this full name already
                        // exists, so the same definition is sent as an update keyed by that full
                        // name, in the Object.Field__c form set by the descriptor.
                        if (asyncResult[index].statusCode == StatusCode.DUPLICATE_DEVELOPER_NAME)
                        {
                            UpdateMetadata updateMetadata = new UpdateMetadata();
                            updateMetadata.currentName = customFieldDescriptors[index].CustomField.fullName;
                            updateMetadata.metadata = customFieldDescriptors[index].CustomField;

                            // Each duplicate gets its own one-element update request, and its
                            // outcome is handled in metadataBinding_updateCompleted rather than
                            // here.
                            metadataBinding.updateAsync(new UpdateMetadata[] { updateMetadata }, customFieldDescriptors[index]);
                        }
                        else
                        {
                            // Logged like any other failure below, and the fields later in the same
                            // batch are still examined.
                            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error creating Salesforce custom fields: " + string.Format("Custom field creation failed - StatusCode = {0} - Message = {1}", asyncResult[index].statusCode, asyncResult[index].message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reading e.Result rethrows the error of a failed create call, and a SOAP fault
                // from checkStatus also lands here; either way the message is logged and the
                // remaining fields of this batch are not examined.
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error creating Salesforce custom fields: " + ErrorHelper.GetErrorDescription(ex));
            }
        }

        /// <summary>
        /// Completes one update request started by the create handler: it polls the single result
        /// until it leaves InProgress and turns an Error state into an exception, which the catch
        /// below then logs.
        /// </summary>
        private void metadataBinding_updateCompleted(object sender, updateCompletedEventArgs e)
        {
            try
            {
                object userState = e.UserState;
                // Every update call sends exactly one UpdateMetadata, so the first result is the
                // only one.
                AsyncResult asyncResult = e.Result[0];

                while (asyncResult.state == AsyncRequestState.InProgress)
                {
                    System.Threading.Thread.Sleep(asyncResult.secondsToWait * 1000);
                    // Polls by that single id and replaces the local status so the loop condition
                    // sees the refreshed state.
                    asyncResult = metadataBinding.checkStatus(new string[] { asyncResult.id })[0];
                }

                if (asyncResult.state == AsyncRequestState.Error)
                {
                    // Raised only to reach the shared catch; the failure is logged with its status
                    // code and message and never leaves the handler.
                    throw new ApplicationException(string.Format("Custom field could not be updated - StatusCode = {0} - Message = {1}", asyncResult.statusCode, asyncResult.message));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error updating Salesforce custom fields: " + ErrorHelper.GetErrorDescription(ex));
            }
        }
        
        /// <summary>
        /// The handlers must be attached before CreateCustomFields runs so that the completion
        /// events of its createAsync calls reach them.
        /// </summary>
        public FieldCreator(MetadataService metadataBinding)
        {
            this.metadataBinding = metadataBinding;
            this.metadataBinding.createCompleted += new SOLLAVEX.CRM.metadata.createCompletedEventHandler(metadataBinding_createCompleted);
            this.metadataBinding.updateCompleted += new SOLLAVEX.CRM.metadata.updateCompletedEventHandler(metadataBinding_updateCompleted);
        }

        /// <summary>
        /// Builds eleven field definitions, six for Contact, three for Lead and two for Account,
        /// and sends them as three separate requests, one per object. The port is written into each
        /// formula, so running this again with another port sends new definitions that end up as
        /// updates of the existing fields.
        /// </summary>
        public void CreateCustomFields(int port)
        {
            // Each descriptor pairs a new field name with the phone field whose value its link
            // passes on, for example the fax link reads the Fax field.
            CustomFieldDescriptor[] customFieldDescriptors1 = new CustomFieldDescriptor[6];
            customFieldDescriptors1[0] = new CustomFieldDescriptor("Contact"
                                                                 , "Call_via_BRIVOLIA_AssistantPhone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallAssistantPhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallAssistantPhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallAssistantPhoneLabel")
                                                                 , port
                                                                 , "AssistantPhone"
                                                                 , ContactTypes.Contact);
            customFieldDescriptors1[1] = new CustomFieldDescriptor("Contact"
                                                                 , "Call_via_BRIVOLIA_Fax"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallFaxDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallFaxHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallFaxLabel")
                                                                 , port
                                                                 , "Fax"
                                                                 , ContactTypes.Contact);
            customFieldDescriptors1[2] = new CustomFieldDescriptor("Contact"
                                                                 , "Call_via_BRIVOLIA_HomePhone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallHomePhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallHomePhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallHomePhoneLabel")
                                                                 , port
                                                                 , "HomePhone"
                                                                 , ContactTypes.Contact);
            customFieldDescriptors1[3] = new CustomFieldDescriptor("Contact"
                                                                 , "Call_via_BRIVOLIA_MobilePhone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallMobilePhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallMobilePhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallMobilePhoneLabel")
                                                                 , port
                                                                 , "MobilePhone"
                                                                 , ContactTypes.Contact);
            customFieldDescriptors1[4] = new CustomFieldDescriptor("Contact"
                                                                 , "Call_via_BRIVOLIA_OtherPhone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallOtherPhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallOtherPhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallOtherPhoneLabel")
                                                                 , port
                                                                 , "OtherPhone"
                                                                 , ContactTypes.Contact);
            customFieldDescriptors1[5] = new CustomFieldDescriptor("Contact"
                                 , "Call_via_BRIVOLIA_Phone"
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallPhoneDescription")
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallPhoneHelpText")
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.CallPhoneLabel")
                                 , port
                                 , "Phone"
                                 , ContactTypes.Contact);
            // Queued before the next batch is built; this method never waits for any batch to
            // finish.
            createCustomFields(customFieldDescriptors1);

            // Lead gets links only for Fax, MobilePhone and Phone, the same phone fields the
            // session reads from leads when matching a number.
            CustomFieldDescriptor[] customFieldDescriptors2 = new CustomFieldDescriptor[3];
            customFieldDescriptors2[0] = new CustomFieldDescriptor("Lead"
                                 , "Call_via_BRIVOLIA_Fax"
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallFaxDescription")
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallFaxHelpText")
                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallFaxLabel")
                                 , port
                                 , "Fax"
                                 , ContactTypes.Lead);
            customFieldDescriptors2[1] = new CustomFieldDescriptor("Lead"
                                                                 , "Call_via_BRIVOLIA_MobilePhone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallMobilePhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallMobilePhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallMobilePhoneLabel")
                                                                 , port
                                                                 , "MobilePhone"
                                                                 , ContactTypes.Lead);
            customFieldDescriptors2[2] = new CustomFieldDescriptor("Lead"
                                                                 , "Call_via_BRIVOLIA_Phone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallPhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallPhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.CallPhoneLabel")
                                                                 , port
                                                                 , "Phone"
                                                                 , ContactTypes.Lead);
            createCustomFields(customFieldDescriptors2);

            // Account has Fax and Phone links only, and these links carry AccountId as the id
            // parameter.
            CustomFieldDescriptor[] customFieldDescriptors3 = new CustomFieldDescriptor[2];
            customFieldDescriptors3[0] = new CustomFieldDescriptor("Account"
                                                                 , "Call_via_BRIVOLIA_Fax"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallFaxDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallFaxHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallFaxLabel")
                                                                 , port
                                                                 , "Fax"
                                                                 , ContactTypes.Account);
            customFieldDescriptors3[1] = new CustomFieldDescriptor("Account"
                                                                 , "Call_via_BRIVOLIA_Phone"
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallPhoneDescription")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallPhoneHelpText")
                                                                 , LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.CallPhoneLabel")
                                                                 , port
                                                                 , "Phone"
                                                                 , ContactTypes.Account);
            // Returns as soon as the third request is queued; results and errors arrive later
            // through the handlers and the log.
            createCustomFields(customFieldDescriptors3);
        }
    }
}
