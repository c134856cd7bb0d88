/*
 * Registers the product in a MahApps window by checking the user's name, email and key, then
 * verifying the key through the SoftActivate licensing library. OnRegister validates the form,
 * shows a progress indicator and calls InitializeLicensing, which builds a fresh licensing object,
 * attaches the completion and exception handlers, and starts verification. The handlers store the
 * result in the shared view model, save the license on success, and queue follow-up UI work on the
 * window's Dispatcher. Each outcome path hides the progress indicator again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;
using MahApps.Metro.Controls;
using SoftActivate.Licensing;

namespace App {
    /// <summary>
    /// Interaction logic for ActivationWindow.xaml
    /// </summary>
    public sealed partial class ActivationWindow: MetroWindow {
        /// <summary>
        /// A single shared view model instance, so activation state set here is seen by every
        /// window that reads it.
        /// </summary>
        static ActivationViewModel vm = ActivationViewModel.Instance;
        static readonly byte[] LicensingPublicKey = new byte[] { 0x00 };
        public ActivationWindow() {
            InitializeComponent();
            DataContext = vm;
            // When the shared state already says activated, the inputs and button are disabled as
            // the window is built, so a second registration cannot start.
            if (vm.IsActivated) {
                // The form is locked once the user is registered.
                NameBox.IsEnabled = false;
                EmailBox.IsEnabled = false;
                KeyBox.IsEnabled = false;
                RegisterButton.IsEnabled = false;
            }
        }

        void InitializeLicensing() {
            // Resetting the flag first means a failed or throwing attempt leaves the view model
            // unactivated even after an earlier success.
            vm.IsActivated = false;
            vm.Licensing = new SoftActivate.Licensing.Licensing("LICENSING_KEY_PLACEHOLDER", LicensingPublicKey, KeyBox.Text.Trim(), null, AppConstants.productID);
            vm.Licensing.TimeValidationMethod = TIME_VALIDATION_METHOD.TOP_FILES_MODIFIED;
            // Both handlers are attached before VerifyLicense runs, so its outcome reaches them;
            // each call builds a new licensing object and subscribes afresh.
            vm.Licensing.LicensingException += new LicensingExceptionEventHandler(OnLicensingException);
            vm.Licensing.LicensingComplete += new LicensingCompleteEventHandler(OnLicensingComplete);
            vm.Licensing.VerifyLicense();
        }

        void OnLicensingComplete() {
            // On success the same license data goes into the saved LicenseInfo and into the view
            // model, so both hold matching values.
            if (vm.Licensing.IsLicenseValid) {
                YouViewer.LicenseInfo info = new YouViewer.LicenseInfo();
                info.UserName = vm.UserName.Trim();
                info.UserEmail = vm.Email.Trim();
                info.LicenseKey = vm.LicenseKey.Trim();
                info.ActivationKey = vm.Licensing.ActivationId;
                vm.ActivationKey = vm.Licensing.ActivationId;
                vm.LicenseType = vm.Licensing.LicenseType;
                info.LicenseExpirationDate = vm.Licensing.ExpirationDate;
                vm.LicenseExpirationDate = vm.Licensing.ExpirationDate;
                LicenseGuard.SaveLicense(info);
                vm.IsActivated = true;
                // The window update is queued on the Dispatcher rather than run inline, so it runs
                // on the window's UI thread.
                Dispatcher.BeginInvoke(new LicensingCompleteEventHandler(OnActivated), new object[0]);
                return;
            }
            string message;
            DateTime expiry;
            // Each failure status maps to its own message; any status not listed falls through to
            // the generic retry text.
            switch (vm.Licensing.LicenseStatus) {
            case LICENSE_STATUS.INVALID_ACTIVATION_KEY:
                message = "Your license could not be activated.";
                break;
            case LICENSE_STATUS.INVALID:
                message = "Your license key is not valid.";
                break;
            case LICENSE_STATUS.EXPIRED:
                expiry = vm.Licensing.ExpirationDate;
                // Day, month and year are joined with slashes without zero padding, so a
                // single-digit day or month shows as one digit.
                message = "Your license expired on " + expiry.Day + "/" + expiry.Month + "/" + expiry.Year + ".";
                message = message + "\nPlease renew your license.";
                break;
            default:
                message = "License verification failed.";
                message = message + "\nPlease check your license key";
                message = message + " and try again.";
                break;
            }
            MessageBox.Show(message + "\n\nVersion: " + AppConstants.Version, "Beta Message:", MessageBoxButton.OK, MessageBoxImage.Error);
            Dispatcher.BeginInvoke(new LicensingCompleteEventHandler(OnLicensingFailed), new object[0]);
        }

        void OnActivated() {
            ProgressIndicator.Visibility = Visibility.Collapsed;
            NameBox.IsEnabled = false;
            EmailBox.IsEnabled = false;
            KeyBox.IsEnabled = false;
            RegisterButton.IsEnabled = false;
            MessageBox.Show("Thank you for registering.", "Registration", MessageBoxButton.OK, MessageBoxImage.Information);
            Close();
        }

        void OnLicensingFailed() {
            ProgressIndicator.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only clears the activation flag here and queues the error display on the Dispatcher with
        /// the exception as its argument.
        /// </summary>
        void OnLicensingException(Exception exception) {
            vm.IsActivated = false;
            Dispatcher.BeginInvoke(new LicensingExceptionEventHandler(ShowLicensingError), new object[] { exception });
        }

        void ShowLicensingError(Exception b) {
            // One exception message text gets its own version notice; any other message is shown
            // as it is.
            if (b != null && !string.IsNullOrEmpty(b.Message) && b.Message == "SERVER_REQUEST_FAILURE") {
                MessageBox.Show("Sorry you need to be running the latest version. Current version: " + AppConstants.Version, "Beta Message:", MessageBoxButton.OK, MessageBoxImage.Error);
            } else {
                MessageBox.Show(b.Message + "\n\nVersion: " + AppConstants.Version, "Beta Message:", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Hides the indicator that OnRegister showed, as OnActivated and OnLicensingFailed
            // also do.
            ProgressIndicator.Visibility = Visibility.Collapsed;
        }

        private void OnRegister(object sender, RoutedEventArgs e) {
            string key = KeyBox.Text.Trim();
            Match match = Regex.Match(key, "^[a-z][-a-z0-9._]+@([-a-z0-9]+\\.)+[a-z]{2,5}$");
            // All checks must pass before licensing starts; on any failure the click is marked
            // handled and nothing else happens.
            if (!match.Success || string.IsNullOrEmpty(NameBox.Text.Trim()) || string.IsNullOrEmpty(EmailBox.Text.Trim()) || !IsEmail(EmailBox.Text.Trim())) {
                MessageBox.Show("Please enter your Name, Register Key \nand email address", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                e.Handled = true;
                return;
            }
            ProgressIndicator.Visibility = Visibility.Visible;
            InitializeLicensing();
        }
        /// <summary>
        /// Returns true only when MailAddress accepts the text; any exception its constructor
        /// throws yields false.
        /// </summary>
        private static bool IsEmail(string email) {
            try {
                MailAddress m = new MailAddress(email);
                return true;
            } catch {
                return false;
            }
        }
        private void WebLink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
            // Hands the link's absolute URI to the system to open, and marking the event handled
            // stops in-window navigation.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
    public class ObservableBase: INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check covers the case with no subscribers, when the event field is null and
        /// raising it would throw.
        /// </summary>
        protected void RaisePropertyChanged(string info) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
