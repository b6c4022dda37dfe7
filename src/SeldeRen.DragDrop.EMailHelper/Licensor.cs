/*
 * Reads and checks this add-on's licence and trial state, kept in the local machine registry. The
 * licence is one '#'-separated string of seven fields. It is stored under an unencrypted vendor
 * key, in a value named from the add-on prefix and a serial number. InsertLicenceFile validates a
 * licence file and writes that string. Each public property getter then re-reads the registry and
 * returns one field, while the setters only fill private fields that no getter reads. The trial
 * install date and the closed flag live under a second key whose name is the encrypted company
 * name. CheckOrgAddonLicense asks the database server for the host add-on licence.
 */
using System;
using System.Linq;
using System.Windows;
using SeldeRen.DragDrop.Encryption;
using orgAnice.Interop.DbServer;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class Licensor
    {
        private const string CompanyName = "SeldeRen";
        
        // This constant should prevent the reading of a generated encryption license file!
        private const string GUID = "EBC5BDA6-4585-44BF-8AEB-149D73F7C8F3";
            
        /// <summary>
        /// Trial length in days, added to the install date by IsTrialExpired.
        /// </summary>
        private static short _trialPeriodLength = 15;

        #region Properties
        /// <summary>
        /// Written only by the matching property setters; the getters read the registry instead, so
        /// a set value is not returned by a later get.
        /// </summary>
        private static string _companyNameValue;
        private static string _licenceSerialNo;
        private static string _licensedUserCount;
        private static string _validUntilDate;
        private static string _hashCode;
        private static string _OSDDUClosed;

        /// <summary>
        /// encrypted
        /// </summary>
        private static string _companyNameEncrypted = TripleDES.EncryptAsString(CompanyName);
        /// <summary>
        /// encrypted for Object CompanyName in registry
        /// </summary>
        private static string _subKeyCompanyName = TripleDES.EncryptAsString("OSDDU_CompanyName");
        /// <summary>
        /// encrypted for Object InstallationDate in registry
        /// </summary>
        private static string _subKeyInstallDate = TripleDES.EncryptAsString("OSDDU_InstallDate");
        /// <summary>
        /// encrypted for Object LicensedUserCount in registry
        /// </summary>
        private static string _subKeyLicencedUserCount = TripleDES.EncryptAsString("OSDDU_LicensedUserCount");
        /// <summary>
        /// encrypted for Object LicenceSerialNo in registry
        /// </summary>
        private static string _subKeyLicenceSerialNo = TripleDES.EncryptAsString("OSDDU_LicenceSerialNo");
        /// <summary>
        /// encrypted for Object ValidUntilDate in registry
        /// </summary>
        private static string _subKeyValidUntilDate = TripleDES.EncryptAsString("OSDDU_ValidUntilDate");
        /// <summary>
        /// encrypted for Object Version in registry
        /// </summary>
        private static string _subKeyVersion = TripleDES.EncryptAsString("OSDDU_Version");
        /// <summary>
        /// encrypted for Object HashCode in registry
        /// </summary>
        private static string _subKeyHashCode = TripleDES.EncryptAsString("OSDDU_HashCode");
        private const string CConcurrentUsersPropName = "coDDU_g_ConcurrentUsers";
        private static string _subKeyOSDDUClosed = TripleDES.EncryptAsString("OSDDUClosed");
        /// <summary>
        /// Object APPClosed in registry
        /// </summary>
        private static string _subKeyAppClosed = "APPClosed";
        /// <summary>
        /// The first name is the server licence item checked in CheckOrgAddonLicense; the second
        /// prefixes the registry value names that hold licence strings.
        /// </summary>
        private static string _orgAddonName = "OSDD";
        private static string _coAddonName = "coDDU";
        private static string _addonValue;
        private static string _organiceSerialNumber;

        /// <summary>
        /// Field 0 of the stored licence string, re-read from the registry on every access.
        /// </summary>
        public static string LicenceSerialNo
        {
            get { return GetLicenseItem(0); }
            set { _licenceSerialNo = value; }
        }

        /// <summary>
        /// Returns null when no licence string is stored or when it has too few fields. For
        /// example, with "A#B#C", itemNo 1 gives "B", while itemNo 3 finds only 3 fields and gives
        /// null.
        /// </summary>
        private static string GetLicenseItem(int itemNo)
        {
            string sReturn = String.Empty;
            string licenseDetailValue = GetLicenseRegistryValue();
            if (String.IsNullOrEmpty(licenseDetailValue))
            {
                return null;
            }
            string fileDelimiter = @"#";
            string[] detailValues = licenseDetailValue.Split(fileDelimiter.ToCharArray());
            if (detailValues.Count() > itemNo)
            {
                return detailValues[itemNo];
            }
            return null;
        }

        public static string AddonValue
        {
            get { return GetLicenseItem(1); }
            set { _addonValue = value; }
        }

        public static string CompanyNameValue
        {
            get { return GetLicenseItem(2); }
            set { _companyNameValue = value; }
        }

        public static string LicensedUserCount
        {
            get { return GetLicenseItem(3); }
            set { _licensedUserCount = value; }
        }

        /// <summary>
        /// Format: "DAY.MONTH.YEAR"
        /// </summary>
        public static string ValidUntilDate
        {
            get { return GetLicenseItem(4); }
            set { _validUntilDate = value; }
        }

        /// <summary>
        /// Field 5 also names the registry value that InsertLicenceFile writes the licence under.
        /// </summary>
        public static string OrganiceSerialNumber
        {
            get { return GetLicenseItem(5); }
            set { _organiceSerialNumber = value; }
        }

        /// <summary>
        /// Field 6 is the checksum that InsertLicenceFile compared when the file was imported.
        /// </summary>
        public static string HashCode
        {
            get { return GetLicenseItem(6); }
            set { _hashCode = value; }
        }

        /// <summary>
        /// Uses the encrypted company key with a plain value name. The getter returns the raw
        /// stored text, and the setter writes the value without encrypting it and does nothing when
        /// the key does not exist.
        /// </summary>
        public static string AppClosed
        {
            get
            {
                return GetEncryptedRegistryValues(_subKeyAppClosed);
            }
            set
            {
                // Opened read-only only to test that the key exists, then reopened writable for
                // the write.
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted.ToString(), false) != null)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted.ToString(), true);
                    key.SetValue(_subKeyAppClosed, value);
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Returns the stored string as it is, without decrypting it. A missing value gives an
        /// empty string, except for the two date names, which default to "1.1.1900".
        /// </summary>
        private static string GetEncryptedRegistryValues(string pName)
        {
            string sReturn = string.Empty;
            Microsoft.Win32.RegistryKey rKey = null;
            rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted.ToString(), false);
            if (string.Equals(pName, TripleDES.EncryptAsString(_subKeyInstallDate)) | string.Equals(pName, TripleDES.EncryptAsString("ValidUntilDate")))
            {
                sReturn = rKey.GetValue(pName, "1.1.1900").ToString();
            }
            else
            {
                sReturn = rKey.GetValue(pName, string.Empty).ToString();
            }
            return sReturn;
        }

        /// <summary>
        /// Looks up the add-on prefix plus "_" plus the serial number of the server's first
        /// licence. If that value is missing, it falls back to prefix plus "_0". A missing vendor
        /// key gives an empty string, which GetLicenseItem turns into null.
        /// </summary>
        private static string GetLicenseRegistryValue()
        {
            string name = _coAddonName + "_" + Server.ODB.Licenses[0].SerialNumber.ToString();
            string result = string.Empty;
            Microsoft.Win32.RegistryKey rKey = null;
            rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\SeldeRen", false);
            if (rKey == null)
            {
                return string.Empty;
            }
            result = rKey.GetValue(name, "not found").ToString();
            // The sentinel default lets a missing value be told apart from one stored as empty, so
            // only a missing value triggers the "_0" fallback.
            if (result == "not found")
            {
                name = _coAddonName + "_0";
                result = rKey.GetValue(name, string.Empty).ToString();
            }
            return result;
        }

        /// <summary>
        /// Encrypts the value before writing it, and writes only if the encrypted company key
        /// already exists; it never creates the key.
        /// </summary>
        private static void WriteEncryptedRegistry(string subKeyName, string subKeyValue)
        {
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted.ToString(), false) != null)
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted.ToString(), true);
                key.SetValue(subKeyName, TripleDES.EncryptAsString(subKeyValue));
                key.Close();
            }
        }

        /// <summary>
        /// Stores the value in plain text, and only under an existing vendor key, which is not
        /// created here.
        /// </summary>
        private static void WriteRegistry(string subKeyName, string subKeyValue)
        {
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\SeldeRen", false) != null)
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\SeldeRen", true);
                key.SetValue(subKeyName, subKeyValue);
                key.Close();
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// An install date D at midnight gives an end of D plus 15 days at midnight. The trial
        /// therefore counts as expired from the start of the sixteenth day onward. With no stored
        /// date, the 1900 default is long past, so the result is expired.
        /// </summary>
        public static bool IsTrialExpired()
        {
            bool bResult = true;

            DateTime installationDate = GetInstallationDate();

            DateTime tEnd = installationDate.AddDays(_trialPeriodLength);
            // Compares two DateTime objects and returns a value indicating whether one DateTime is earlier than, the same as, or later than the other.
            // Negative value: the first instance is earlier in time than the second instance.
            if (DateTime.Compare(DateTime.Now, tEnd) <= 0)
            {
                bResult = false;
            }
            else
            {
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// The host add-on licence wins when it exists: a successful Login gives true, and a failed
        /// Login gives false without checking for a test licence. A failed Login sets no exception.
        /// Only errors outside it, such as server access failures, are passed out through
        /// exception.
        /// </summary>
        public static bool CheckOrgAddonLicense(out Exception exception)
        {
            exception = null;
            try
            {
                // test for OSDD-Addon
                if (Server.ODB.Licenses.IsItem(_orgAddonName))
                {
                    License orgLicense = Server.ODB.Licenses[_orgAddonName];
                    try
                    {
                        orgLicense.Login();
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                // test for testlicense
                if (Server.ODB.LicenseType == OrgDbLicenseEnum.ORGDB_LICENSE_TEST)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        private static DateTime GetMinDate()
        {
            return new DateTime(1899, 12, 31);
        }

        /// <summary>
        /// Throws if the encrypted company key is missing, because OpenSubKey then returns null.
        /// </summary>
        public static DateTime GetInstallationDate()
        {
            string strInstallDate = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\" + _companyNameEncrypted, false).GetValue(_subKeyInstallDate, "1.1.1900").ToString();
            string installationDate = null;
            // The default is stored in plain text, so it is parsed without decrypting; any other
            // stored value is decrypted first.
            if (string.Equals(strInstallDate, "1.1.1900"))
            {
                installationDate = strInstallDate;
            }
            else
            {
                installationDate = TripleDES.Decrypt(strInstallDate);
            }
            // Parsed as day.month.year, so "1.1.1900" becomes 1 January 1900. Fewer than three
            // parts, or non-numeric parts, throw.
            string[] strDateValues = installationDate.Split('.');
            return new DateTime(Convert.ToInt32(strDateValues[2]), Convert.ToInt32(strDateValues[1]), Convert.ToInt32(strDateValues[0]));
        }

        /// <summary>
        /// Returns false with a user message for a missing or damaged file. It returns false with
        /// the exception for read or registry errors, and true once the full file text has been
        /// stored.
        /// </summary>
        public static bool InsertLicenceFile(string pFileName, out string message, out Exception exception)
        {
            message = string.Empty;
            exception = null;
            try
            {
                System.IO.FileInfo lizenzfile = new System.IO.FileInfo(pFileName);
                if (!lizenzfile.Exists)
                {
                    // User-facing messages are in German.
                    message = "Lizenzdatei wurde nicht gefunden.";
                    return false;
                }
                string strCompleteString;
                string[] detailValue;
                using (System.IO.StreamReader sReader = lizenzfile.OpenText())
                {
                    string delimiter = @"#";
                    strCompleteString = sReader.ReadToEnd();
                    detailValue = strCompleteString.Split(delimiter.ToCharArray());
                }
                // A trailing "#" adds an eighth field and fails here. A trailing newline is kept
                // in field 6, so the checksum comparison fails instead.
                if (detailValue.Count() != 7)
                {
                    message = "Die Lizenzdatei ist beschädigt.";
                    return false;
                }
                else
                {
                    // The checksum is the .NET string hash of fields 0 to 5 joined with the GUID
                    // constant, written as decimal text, and it must match field 6 exactly.
                    string checkHash = (detailValue[0] + detailValue[1] + detailValue[2] + detailValue[3] + detailValue[4] + detailValue[5] + GUID).GetHashCode().ToString();
                    if (!String.Equals(detailValue[6], checkHash))
                    {
                        message = "Die Lizenzdatei ist beschädigt.";
                        return false;
                    }
                    // Stores the whole file text under prefix plus "_" plus field 5.
                    // GetLicenseRegistryValue finds it only when field 5 equals the first server
                    // licence's serial number or is "0".
                    WriteRegistry(_coAddonName + "_" + detailValue[5], strCompleteString);
                    return true;
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// The text depends only on CheckOrgAddonLicense; isTrial is always set to false here, and
        /// the exception returned by the check is ignored.
        /// </summary>
        public static string LicenseInfo(out bool isTrial)
        {
            isTrial = false;
            string sReturn = string.Empty;
            Exception eCheckLicense;
            if (CheckOrgAddonLicense(out eCheckLicense))
            {
                return "orgAnice AddOn-Lizenz";
            }
            else
            {
                return "Die Lizenz ist abgelaufen.";
            }
        }
        #endregion Methods
    }
}
