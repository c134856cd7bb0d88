/*
 * Runs the start's licence steps against the real application folders and the shared key file.
 * LoadKeyFile writes an object with BinaryFormatter to AppConstants.CommonKeyFilePath, runs
 * LicenseGuard.LoadLicense and then removes the file. Results are read back from the single
 * ActivationViewModel.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The start's licence steps that touch no WPF type. They share the one view model, so they
    /// stay in one class and run one after another.
    /// </summary>
    public class LicenseGuardTests
    {
        [Serializable]
        sealed class KeyFileOfAnotherType
        {
            /// <summary>
            /// The value only gives the object some content. The test expects none of it to reach
            /// the view model.
            /// </summary>
            public string UserName = "Bob";
        }

        static void LoadKeyFile(object content)
        {
            Directory.CreateDirectory(AppConstants.CommonPath);
            // FileMode.Create overwrites any key file already at that path, and the finally below
            // then deletes it.
            using (var stream = new FileStream(AppConstants.CommonKeyFilePath, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, content);
            }
            try
            {
                LicenseGuard.LoadLicense();
            }
            finally
            {
                // Deleting the file in finally means a throwing load still leaves no key file for
                // the next test.
                File.Delete(AppConstants.CommonKeyFilePath);
            }
        }

        [Fact]
        public void EnsureAppDirectoriesCreatesTheAppFolders()
        {
            LicenseGuard.EnsureAppDirectories();

            Assert.True(Directory.Exists(AppConstants.UserPath));
            Assert.True(Directory.Exists(AppConstants.LocalUserPath));
            Assert.True(Directory.Exists(AppConstants.CommonPath));
            Assert.True(Directory.Exists(AppConstants.FfmpegPath));
        }

        [Fact]
        public void LoadLicenseCopiesTheKeyFileAndLeavesTheLicenceNotActivated()
        {
            LoadKeyFile(new YouViewer.LicenseInfo
            {
                UserName = "Ann",
                UserEmail = "ann@example.com",
                LicenseKey = "ann@example.com",
                HardwareId = "hardware",
                ActivationKey = "activation",
                LicenseExpirationDate = new DateTime(2030, 1, 2)
            });

            var state = ActivationViewModel.GetInstance();
            Assert.Equal("Ann", state.UserName);
            Assert.Equal("ann@example.com", state.Email);
            Assert.Equal("ann@example.com", state.LicenseKey);
            Assert.Equal("hardware", state.HardwareId);
            Assert.Equal("activation", state.ActivationKey);
            Assert.Equal(new DateTime(2030, 1, 2), state.LicenseExpirationDate);
            Assert.False(state.IsActivated);
        }

        [Fact]
        public void LoadLicenseReadsNothingFromAKeyFileOfAnotherType()
        {
            var state = ActivationViewModel.GetInstance();
            // Cleared first because an earlier test can leave "Ann" in the shared instance.
            // Without this, the null check would depend on test order.
            state.UserName = null;

            LoadKeyFile(new KeyFileOfAnotherType());

            Assert.Null(state.UserName);
            Assert.False(state.IsActivated);
        }
    }
}
