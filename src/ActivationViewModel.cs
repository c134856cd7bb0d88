/*
 * Holds one shared set of registration fields in a single instance made by the static initializer.
 * Instance and GetInstance() both return that object, and the private constructor keeps any other
 * from being made.
 */
using System;

namespace App
{
    /// <summary>
    /// The registration state that the activation window and LicenseGuard share. There is one
    /// instance, reached as Instance or GetInstance().
    /// </summary>
    public sealed class ActivationViewModel : ObservableBase
    {
        static readonly ActivationViewModel instance = new ActivationViewModel();

        string userName;
        string email;
        string licenseKey;

        ActivationViewModel()
        {
        }

        public static ActivationViewModel Instance
        {
            get { return instance; }
        }

        public static ActivationViewModel GetInstance()
        {
            return instance;
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; RaisePropertyChanged("UserName"); }
        }

        public string Email
        {
            get { return email; }
            set { email = value; RaisePropertyChanged("Email"); }
        }

        public string LicenseKey
        {
            get { return licenseKey; }
            set { licenseKey = value; RaisePropertyChanged("LicenseKey"); }
        }

        /// <summary>
        /// Only UserName, Email and LicenseKey raise RaisePropertyChanged. This and the other
        /// auto-properties raise nothing, so a view bound to them does not refresh when they are
        /// set.
        /// </summary>
        public bool IsActivated { get; set; }

        public string HardwareId { get; set; }

        public string ActivationKey { get; set; }

        public string LicenseType { get; set; }

        public DateTime LicenseExpirationDate { get; set; }

        public SoftActivate.Licensing.Licensing Licensing { get; set; }
    }
}
