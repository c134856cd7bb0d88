/*
 * Serializable record of a license's user name, email, key, hardware id, activation key and expiry
 * date, saved to and loaded from the key file.
 */
using System;
namespace YouViewer
{
    [Serializable]
    // класс хранит информацию о имени и ключе лицензии
    sealed class LicenseInfo
    {
        public LicenseInfo() {}

        public string UserName { get; set; }

        public string UserEmail { get; set; }

        public string LicenseKey { get; set; }

        public string HardwareId { get; set; }

        public string ActivationKey { get; set; }

        public DateTime LicenseExpirationDate { get; set; } 
    }
}
