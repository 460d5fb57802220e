/*
 * Groups one settable configuration with a read-only client for each API area, so callers reach
 * every endpoint group through one object.
 */
namespace Welviria.OpenClickBank
{
    public interface IClickBankService
    {
        OpenClickBankConfig OpenClickBankConfig { get; set; }

        IAnalyticsClient Analytics { get; }
        IDebugClient Debugs { get; }
        IImagesClient Images { get; }
        /// <summary>
        /// Unlike the other members, this one offers synchronous decryption of notification
        /// payloads rather than asynchronous API calls.
        /// </summary>
        INotificationService Notifications { get; }
        IOrders2Client Orders { get; }
        IProductsClient Products { get; }
        IQuickstatsClient Quickstats { get; }
        IShipping3Client Shipping { get; }
        ITicketsClient Tickets { get; }
    }
  
}
