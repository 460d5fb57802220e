/*
 * The entry point: one client of each API area, all sending through one ClickBankHttp built from
 * the configuration. Replacing the configuration builds the clients anew.
 */
namespace Welviria.OpenClickBank
{
    public class ClickBankService : IClickBankService
    {
        /// <summary>
        /// The HttpClient is kept across configuration changes, so every set of clients built by
        /// the setter sends through the same instance; when the caller passes none, the service
        /// creates one of its own.
        /// </summary>
        private readonly HttpClient httpClient;
        private OpenClickBankConfig config;

        public ClickBankService(OpenClickBankConfig config, HttpClient httpClient = null)
        {
            this.httpClient = httpClient ?? new HttpClient();
            // Assigning through the property rather than the field is what builds the clients, so
            // they exist before the constructor returns; a null configuration throws
            // ArgumentNullException here.
            OpenClickBankConfig = config;
        }

        public OpenClickBankConfig OpenClickBankConfig
        {
            get => config;
            set
            {
                config = value ?? throw new ArgumentNullException(nameof(value));
                // All eight clients get this one ClickBankHttp; a client reference taken before
                // the configuration is replaced keeps the old one.
                var http = new ClickBankHttp(config, httpClient);
                Analytics = new AnalyticsClient(http);
                Debugs = new DebugClient(http);
                Images = new ImagesClient(http);
                Orders = new Orders2Client(http);
                Products = new ProductsClient(http);
                Quickstats = new QuickstatsClient(http);
                Shipping = new Shipping3Client(http);
                Tickets = new TicketsClient(http);
            }
        }

        public IAnalyticsClient Analytics { get; private set; }
        public IDebugClient Debugs { get; private set; }
        public IImagesClient Images { get; private set; }
        /// <summary>
        /// Created once and not rebuilt by the setter, since it takes no ClickBankHttp.
        /// </summary>
        public INotificationService Notifications { get; } = new NotificationService();
        public IOrders2Client Orders { get; private set; }
        public IProductsClient Products { get; private set; }
        public IQuickstatsClient Quickstats { get; private set; }
        public IShipping3Client Shipping { get; private set; }
        public ITicketsClient Tickets { get; private set; }
    }
}
