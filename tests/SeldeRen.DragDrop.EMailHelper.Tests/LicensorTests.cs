/*
 * Exercises the static Licensor in three areas: licence files that are refused, the licence text
 * derived from the database's licence type, and the trial period kept in the registry. The
 * registry test writes under HKEY_LOCAL_MACHINE, so it needs write rights to that hive, and it
 * deletes its key again in finally.
 */
using System;
using Microsoft.Win32;
using orgAnice.Interop.DbServer;
using SeldeRen.DragDrop.Encryption;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// The licence check, from behind it: the stand-in grants no licence.
    /// </summary>
    public class LicensorTests
    {
        [Fact]
        public void InvalidLicenceFilesAreRefused()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // The three refusals are a path that does not exist, a file with too few
                // #-separated parts, and a seven-part file that is still rejected as damaged.
                Assert.False(Licensor.InsertLicenceFile(db.WriteFile("fehlt.lic", "x") + ".fehlt", out string missing, out _));
                Assert.False(Licensor.InsertLicenceFile(db.WriteFile("kurz.lic", "1#OSDD#Firma"), out string tooShort, out _));
                Assert.False(Licensor.InsertLicenceFile(db.WriteFile("hash.lic", "1#OSDD#Firma#5#31.12.2099#100001#12345"), out string wrongHash, out _));

                Assert.Equal("Lizenzdatei wurde nicht gefunden.", missing);
                Assert.Equal("Die Lizenzdatei ist beschädigt.", tooShort);
                Assert.Equal("Die Lizenzdatei ist beschädigt.", wrongHash);
            }
        }

        [Fact]
        public void LicenseInfoNeedsTheAddOnOrTestLicence()
        {
            using (TestDatabase db = new TestDatabase())
            {
                Assert.Equal("Die Lizenz ist abgelaufen.", Licensor.LicenseInfo(out _));

                db.Database.LicenseType = OrgDbLicenseEnum.ORGDB_LICENSE_TEST;

                Assert.Equal("orgAnice AddOn-Lizenz", Licensor.LicenseInfo(out _));
            }
        }

        [Fact]
        public void TrialExpiresAfterFifteenDays()
        {
            // Key name, value name and stored date are all TripleDES-encrypted strings, written
            // the way Licensor reads them.
            string keyName = "Software\\" + TripleDES.EncryptAsString("SeldeRen");
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                {
                    string valueName = TripleDES.EncryptAsString("OSDDU_InstallDate");
                    // The date is written as day.month.year without leading zeros, and today's
                    // date counts as not expired.
                    key.SetValue(valueName, TripleDES.EncryptAsString(DateTime.Today.ToString("d.M.yyyy")));
                    Assert.False(Licensor.IsTrialExpired());

                    // Sixteen days before today is treated as expired.
                    key.SetValue(valueName, TripleDES.EncryptAsString(DateTime.Today.AddDays(-16).ToString("d.M.yyyy")));
                    Assert.True(Licensor.IsTrialExpired());
                }
            }
            finally
            {
                // The false argument means no exception if the key is already gone, so cleanup
                // cannot mask an assertion failure.
                Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            }
        }
    }
}
