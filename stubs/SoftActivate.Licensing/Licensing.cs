// Stand-in for the SoftActivate.Licensing SDK, the client of a licence server that cannot be had
// here. It ALWAYS REFUSES: no key, date or setting makes it accept a licence. It holds only the
// members that App.cs and LicenseGuard.cs call.
using System;

namespace SoftActivate.Licensing
{
    public enum TIME_VALIDATION_METHOD
    {
        TOP_FILES_MODIFIED,
        LOCAL_SYSTEM_TIME
    }

    public enum LICENSE_STATUS
    {
        INVALID,
        INVALID_ACTIVATION_KEY,
        EXPIRED
    }

    public delegate void LicensingExceptionEventHandler(Exception exception);

    public delegate void LicensingCompleteEventHandler();

    /// <summary>
    /// Verifies a key with the licence server. There is no server behind this stand-in, so every
    /// verification ends with an invalid licence.
    /// </summary>
    public class Licensing
    {
        public Licensing(string licensingKey, byte[] publicKey, string licenseKey, string hardwareId, int productId)
        {
        }

        public event LicensingExceptionEventHandler LicensingException;

        public event LicensingCompleteEventHandler LicensingComplete;

        public TIME_VALIDATION_METHOD TimeValidationMethod { get; set; }

        public bool IsLicenseValid
        {
            get { return false; }
        }

        public string ActivationId { get; private set; }

        public string LicenseType { get; private set; }

        public DateTime ExpirationDate { get; private set; }

        public LICENSE_STATUS LicenseStatus { get; private set; }

        /// <summary>
        /// Refuses the key and reports it through LicensingComplete. LicensingException is never
        /// raised, as no request is sent.
        /// </summary>
        public void VerifyLicense()
        {
            LicenseStatus = LICENSE_STATUS.INVALID;
            if (LicensingComplete != null)
            {
                LicensingComplete();
            }
        }
    }

    /// <summary>
    /// Describes the shape of the product's keys. The stand-in keeps nothing of it.
    /// </summary>
    public class LicenseTemplate
    {
        public LicenseTemplate(int groups, int charactersPerGroup, string publicKey, string privateKey, int signatureSize, int dataSize, string productId)
        {
        }
    }

    /// <summary>
    /// Checks a stored licence offline. The stand-in finds every licence invalid.
    /// </summary>
    public class LicensingClient
    {
        public LicensingClient(LicenseTemplate template, string licenseKey, string licensingKey, string hardwareId, string activationKey)
        {
        }

        public TIME_VALIDATION_METHOD TimeValidationMethod { get; set; }

        public bool IsLicenseValid()
        {
            return false;
        }
    }
}
