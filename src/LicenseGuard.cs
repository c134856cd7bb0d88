/*
 * Drives licensing: it shows the activation dialog and enforces or reminds based on the shared
 * activation state. It also persists license details to a key file with binary serialization and
 * validates them with a LicensingClient. LoadLicense reads the file and copies its fields into the
 * activation view model. It sets IsActivated only when ValidateLicense succeeds. SaveLicense
 * writes the same record type back. Almost every I/O and validation failure is swallowed, so
 * callers see defaults or false rather than exceptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Net;
using System.Web.UI;
using System.Web.Security;
using System.Web.Configuration;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SoftActivate.Licensing;
using System.Security.Cryptography;

namespace App
{
    static internal class LicenseGuard
    {
        /// <summary>
        /// Locks serializing and deserializing of the key file, so a save and a load in this
        /// process do not interleave.
        /// </summary>
        static readonly object licObject = new object();
        
        static internal DateTime LastCheckDate = DateTime.Now;
        static internal DateTime ExpirationDate = DateTime.Now;
        /// <summary>
        /// Starts at 0; the trial reminder shows TrialDays minus this, for example 30 - 12 = 18
        /// days left.
        /// </summary>
        static internal int ElapsedDays;
        static internal int TrialDays = AppConstants.daysFree;
        /// <summary>
        /// Captured once when the class initializes; the dialog checks below read this reference.
        /// </summary>
        static internal ActivationViewModel LicenseState = ActivationViewModel.GetInstance();

        /// <summary>
        /// The validation template built from the constant table, the public key constant and the
        /// product id as a string; ValidateLicense reaches it through SoftTemplate.
        /// </summary>
        private static LicenseTemplate _softtemplate = new LicenseTemplate(
           ConstantTable.GetValue(72),
           ConstantTable.GetValue(76),
           AppConstants.pk,
           null,
           ConstantTable.GetValue(80),
           ConstantTable.GetValue(84),
           AppConstants.productID.ToString());

        static internal LicenseTemplate SoftTemplate
        {
            get { return _softtemplate; }
            set { _softtemplate = value; }
        }

        /// <summary>
        /// Shows the activation dialog modally, then checks the result. A null state, an empty key
        /// or a false IsActivated shows a warning with the version and calls AppShutdown.Exit.
        /// </summary>
        static internal void EnforceLicense()
        {
            ActivationWindow cp = new ActivationWindow();
            cp.ShowDialog();
            
            if (LicenseState == null || (string.IsNullOrEmpty(LicenseState.LicenseKey) || 
                !LicenseState.IsActivated))
            {
                var result = MessageBox.Show(string.Concat(StringTable.Get(1), AppConstants.Version), StringTable.Get(187), MessageBoxButton.OK, MessageBoxImage.Warning);
                AppShutdown.Exit();
            }
        }

        /// <summary>
        /// Runs the same check as EnforceLicense but only warns with the remaining trial days and
        /// lets the program continue.
        /// </summary>
        static internal void ShowTrialReminder()
        {
            ActivationWindow cp = new ActivationWindow();
            var ck = cp.ShowDialog();
            if (LicenseState == null || (string.IsNullOrEmpty(LicenseState.LicenseKey) || 
                !LicenseState.IsActivated))
            {
                var result = MessageBox.Show(string.Concat(StringTable.Get(218), (object)(TrialDays - ElapsedDays), StringTable.Get(356)), StringTable.Get(377), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            cp.Close();
        }

        static internal void SetActivated()
        {
            LicenseState.IsActivated = true;
        }

        /// <summary>
        /// Null or whitespace input is skipped; the argument is returned unchanged, so a call can
        /// be used inline.
        /// </summary>
        static internal string EnsureDirectory(string fileordir)
        {
            if (!string.IsNullOrWhiteSpace(fileordir))
            {
                Directory.CreateDirectory(fileordir);
            }
            return fileordir;
        }
        /// <summary>
        /// Each directory gets its own try block, so a failure on one path does not stop the later
        /// ones from being created.
        /// </summary>
        static internal void EnsureAppDirectories()
        {
            try
            {
                EnsureDirectory(AppConstants.UserPath);
            }
            catch (Exception)
            {
            }
            try
            {
                EnsureDirectory(AppConstants.LocalUserPath);
            }
            catch (Exception)
            {
            }
            try
            {
                EnsureDirectory(AppConstants.CommonPath);
            }
            catch (Exception)
            {
            }
            try
            {
                EnsureDirectory(AppConstants.FfmpegPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Any exception, including one from a null info, yields false. Validation uses local
        /// system time.
        /// </summary>
        static internal bool ValidateLicense(YouViewer.LicenseInfo info)
        {
            bool b = false;
            try
            {
                var client = new LicensingClient(SoftTemplate, info.LicenseKey, null, info.HardwareId, info.ActivationKey);
                client.TimeValidationMethod = TIME_VALIDATION_METHOD.LOCAL_SYSTEM_TIME;
                b = client.IsLicenseValid();
            }
            catch (Exception)
            {
            }

            return b;
            }

        /// <summary>
        /// A missing key file returns at once and leaves the activation state untouched.
        /// </summary>
        static internal void LoadLicense()
        {
            if (!File.Exists(AppConstants.CommonKeyFilePath))
            {
                return;
            }
            try
            {
                var formatter = new BinaryFormatter();
                // The binder allows only LicenseInfo; any other type in the stream throws
                // SerializationException, which the catch below absorbs.
                formatter.Binder = new LicenseInfoBinder();
                using (var stream = new FileStream(AppConstants.CommonKeyFilePath, FileMode.Open, FileAccess.Read))
                {
                    lock (licObject)
                    {
                        YouViewer.LicenseInfo info = (YouViewer.LicenseInfo)formatter.Deserialize(stream);
                        if (info != null)
                        {
                            // Fields are copied before validation, so an invalid license still
                            // fills the view model. IsActivated is only ever set true here, never
                            // cleared.
                            var commoninfo = ActivationViewModel.GetInstance();
                            commoninfo.UserName = info.UserName;
                            commoninfo.Email = info.UserEmail;
                            commoninfo.LicenseKey = info.LicenseKey;
                            commoninfo.HardwareId = info.HardwareId;
                            commoninfo.ActivationKey = info.ActivationKey;
                            commoninfo.LicenseExpirationDate = info.LicenseExpirationDate;

                            if (ValidateLicense(info))
                            {
                                commoninfo.IsActivated = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any existing key file. A null info shows a warning instead of
        /// writing.
        /// </summary>
        static internal void SaveLicense(YouViewer.LicenseInfo info)
        {
            try
            {
                if (info != null)
                {
                    var directory = EnsureDirectory(AppConstants.CommonPath);
                    var formatter = new BinaryFormatter();
                    using (var stream = new FileStream(AppConstants.CommonKeyFilePath, FileMode.Create))
                    {
                        lock (licObject)
                        {
                            formatter.Serialize(stream, info);
                        }
                        stream.Flush();
                    }
                }
                else
                {
                    var result = MessageBox.Show(string.Concat(StringTable.Get(414), AppConstants.Version), StringTable.Get(487), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only builds the request object and never sends it. True means WebRequest.Create accepted
        /// the URL, not that the resource is reachable.
        /// </summary>
        static internal bool CheckFileAccess(string url)
        {
            try
            {
                WebRequest.Create(url);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Matches on the type's full name alone; the assembly name is ignored.
        /// </summary>
        sealed class LicenseInfoBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(YouViewer.LicenseInfo).FullName)
                {
                    return typeof(YouViewer.LicenseInfo);
                }
                throw new SerializationException(typeName);
            }
        }
    }
}
