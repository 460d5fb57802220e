/*
 * Names of the stored settings. APIKeysView saves and reads each key under its member name, and the
 * services read the same names back through Repository.GetSettingValue.
 */
namespace ChocalateTruffleDAL
{
    public enum APIKeysEnum
    {
        OpenAIAPIKey,
        PixbayAPIKey,
        UndetectablAPIKey,
        GoogleSearchAPIKey,
        GoogleProgrSearchEngineID,
        AmazonAffiliateID,
        AmazonAdvertisingAPIAccessKey,
        AmazonAdvertisingAPISecretKey,
        LicenseKey,
        LicenseText,
        LicensedUserEmail
    }
}
