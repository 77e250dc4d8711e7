/*
 * Checks ConfigurationManager and LocalizedResourceManager against a new temporary folder for each
 * test, since xUnit builds a new class instance per test. Two managers opened on the same ini file
 * must see each other's writes. Crypted values must round-trip without appearing as plain text in
 * the file. Resource keys must be found only under their own section. Dispose removes the folder
 * with everything written into it.
 */
using System;
using System.IO;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// The GUID in N format (32 hex digits, no dashes) gives each instance its own folder, so
        /// tests running at the same time never share an ini file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brivolia-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because a test can fail before anything is written; the
            // recursive delete also takes the ini file.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void InstancesOnOneFileSeeEachOthersWrites()
        {
            ConfigurationManager phoneSide = new ConfigurationManager(folder, "BRIVOLIA CRM Integration.ini");
            ConfigurationManager mainProgram = new ConfigurationManager(folder, "BRIVOLIA CRM Integration.ini");

            // This read happens before any write, so the later asserts show that a reader which
            // has already read still picks up newer values.
            Assert.Equal("False", phoneSide.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "False"));
            mainProgram.SetValue("BRIVOLIA CRM Integration", "IsInitialized", "True");
            mainProgram.SetValue("BRIVOLIA CRM Integration", "ChannelUri", "tcp://localhost:4000");
            mainProgram.SetValue("Call Notifier", "ChannelUri", "");
            Assert.Equal("True", phoneSide.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "False"));

            // Flipping the value back to False shows the reader does not keep a value it saw
            // earlier; the default True on the next line would surface if the key were lost.
            mainProgram.SetValue("BRIVOLIA CRM Integration", "IsInitialized", "False");
            Assert.Equal("False", phoneSide.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "True"));
            Assert.Equal("tcp://localhost:4000", phoneSide.GetValue("BRIVOLIA CRM Integration", "ChannelUri", ""));
            // A key stored empty is not replaced by the default.
            Assert.Equal("", phoneSide.GetValue("Call Notifier", "ChannelUri", "missing"));
        }

        [Fact]
        public void CryptedValueComesBackAndIsNotStoredAsPlainText()
        {
            ConfigurationManager configurationManager = new ConfigurationManager(folder, "BRIVOLIA CRM Integration.ini");

            configurationManager.SetCryptedValue("SugarCRM Plug-in", "Password", "s3cret-Pa55");

            Assert.Equal("s3cret-Pa55", new ConfigurationManager(folder, "BRIVOLIA CRM Integration.ini").GetCryptedValue("SugarCRM Plug-in", "Password", ""));
            // The file is read straight from disk, so the check covers what is stored and not only
            // what the manager returns.
            Assert.DoesNotContain("s3cret-Pa55", File.ReadAllText(Path.Combine(folder, "BRIVOLIA CRM Integration.ini")));
            // A section that was never written gives back the default instead of failing on
            // decryption.
            Assert.Equal("", configurationManager.GetCryptedValue("GoogleApps Plug-in", "Password", ""));
        }

        [Fact]
        public void GetStringFindsTheKeyOfItsSection()
        {
            Assert.Equal("Invalid record type: {0}", LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.InvalidEntityType"));
            // The same key under another section gives null, so keys are not shared across
            // sections.
            Assert.Null(LocalizedResourceManager.GetString("Salesforce Plugin", "SugarCrmPlugin.Error.InvalidEntityType"));
        }
    }
}
