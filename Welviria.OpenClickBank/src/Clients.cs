/*
 * One client for each API area, each sending the verb, path, query parameters and Page header
 * that the API reference (shared/clickbank-api.md, section 2) gives, through ClickBankHttp.
 */
using Q = Welviria.OpenClickBank.ClickBankHttp.Query;

namespace Welviria.OpenClickBank
{
    /// <summary>
    /// Analytics paths carry the role as ClickBankHttp.Format writes it: an enum member with an
    /// EnumMember attribute appears under that value, and any other under its name.
    /// </summary>
    public class AnalyticsClient : IAnalyticsClient
    {
        private readonly ClickBankHttp http;

        /// <summary>
        /// Constructors in these clients are internal and take the single ClickBankHttp the service
        /// builds, so every client shares its base URL, keys and HttpClient.
        /// </summary>
        internal AnalyticsClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// GetAsync sends no Page header and returns default when the reply body is empty or
        /// whitespace; a non-2xx status throws ClickBankApiException before any reading.
        /// </summary>
        public Task<AnalyticStatus> GetStatusAsync(CancellationToken cancellationToken = default) =>
            http.GetAsync<AnalyticStatus>(HttpMethod.Get, "analytics/status", new Q(), cancellationToken);

        /// <summary>The detail rows of one report, page 1 (the interface has no page argument).</summary>
        private Task<SubscriptionDetailResult> Details(RoleAccount role, string report, Q query, SubscriptionDetailRowOrderBy? orderBy, SortDirection? sortDirection, CancellationToken cancellationToken) =>
            http.GetAsync<SubscriptionDetailResult>(HttpMethod.Get, $"analytics/{ClickBankHttp.Format(role)}/subscription/details{report}",
                query.Add("orderBy", orderBy).Add("sortDirection", sortDirection), cancellationToken);

        /// <summary>
        /// Each details variant only picks its path suffix and its own filters; Details then
        /// appends orderBy and sortDirection to the same Query, after them, and leaves either out
        /// when null. With account "abc", no ordering and this suffix, the request goes to
        /// analytics/{role}/subscription/details/compthirty?account=abc.
        /// </summary>
        public Task<SubscriptionDetailResult> GetSubscriptionDetailsCompletingIn30DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/compthirty", new Q().Add("account", account), orderBy, sortDirection, cancellationToken);

        public Task<SubscriptionDetailResult> GetSubscriptionDetailsCompletingIn60DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/compsixty", new Q().Add("account", account), orderBy, sortDirection, cancellationToken);

        public Task<SubscriptionDetailResult> GetSubscriptionDetailsCanceledLast30DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/cancelthirty", new Q().Add("account", account), orderBy, sortDirection, cancellationToken);

        public Task<SubscriptionDetailResult> GetSubscriptionDetailsCanceledLast60DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/cancelsixty", new Q().Add("account", account), orderBy, sortDirection, cancellationToken);

        /// <summary>
        /// DateOnly values are written in invariant culture as a four-digit year, two-digit month
        /// and two-digit day joined by hyphens, and startDate is always added before endDate.
        /// </summary>
        public Task<SubscriptionDetailResult> GetSubscriptionDetailsByStartDateAsync(RoleAccount role, string account, DateOnly startDate, DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/startdate", new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate), orderBy, sortDirection, cancellationToken);

        public Task<SubscriptionDetailResult> GetSubscriptionDetailsByCancelDateAsync(RoleAccount role, string account, DateOnly startDate, DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/canceldate", new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate), orderBy, sortDirection, cancellationToken);

        public Task<SubscriptionDetailResult> GetSubscriptionDetailsByNextPaymentDateAsync(RoleAccount role, string account, DateOnly startDate, DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/nextpmtdate", new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate), orderBy, sortDirection, cancellationToken);

        /// <summary>
        /// The status enum is sent under its EnumMember value when it has one, otherwise under its
        /// name.
        /// </summary>
        public Task<SubscriptionDetailResult> GetSubscriptionDetailsByStatusDateAsync(RoleAccount role, string account, SubscriptionStatus status, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "/status", new Q().Add("account", account).Add("status", status), orderBy, sortDirection, cancellationToken);

        /// <summary>
        /// The empty suffix targets the plain details path with no trailing slash.
        /// </summary>
        public Task<SubscriptionDetailResult> GetSubscriptionDetailsAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, CancellationToken cancellationToken = default) =>
            Details(role, "", new Q().Add("account", account), orderBy, sortDirection, cancellationToken);

        /// <summary>
        /// Unlike the details calls, trends go through GetPageAsync, so page becomes the Page
        /// header only when set, and the returned Page reads 1 when it is null; a 206 reply sets
        /// HasMore. groupBy and productId are dropped when null.
        /// </summary>
        public Task<ClickBankResponse<SubscriptionTrendsData>> GetSubscriptionTrendsAsync(RoleAccount role, string account, DateOnly startDate, DateOnly endDate, string groupBy = null, int? productId = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<SubscriptionTrendsData>($"analytics/{ClickBankHttp.Format(role)}/subscription/trends",
                new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate).Add("groupBy", groupBy).Add("productId", productId), page, cancellationToken);

        /// <summary>
        /// Both statistics calls build their filters through Statistics. The summary variant
        /// appends summaryType after them, so it is the last query parameter.
        /// </summary>
        [Obsolete]
        public Task<ClickBankResponse<AnalyticsResult>> GetStatisticsByRoleAndDimensionAsync(RoleAccount role, Dimension dimension, string account, DateOnly? startDate = null, DateOnly? endDate = null, Dimension? dimensionFilter = null, IEnumerable<DimensionColumn> select = null, DimensionColumn? orderBy = null, bool? sortAscending = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<AnalyticsResult>($"analytics/{ClickBankHttp.Format(role)}/{ClickBankHttp.Format(dimension)}",
                Statistics(account, startDate, endDate, dimensionFilter, select, orderBy, sortAscending), page, cancellationToken);

        [Obsolete]
        public Task<ClickBankResponse<AnalyticsResult>> GetStatisticsByRoleAndDimensionSummaryAsync(RoleAccount role, Dimension dimension, string account, SummaryType summaryType, DateOnly? startDate = null, DateOnly? endDate = null, Dimension? dimensionFilter = null, IEnumerable<DimensionColumn> select = null, DimensionColumn? orderBy = null, bool? sortAscending = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<AnalyticsResult>($"analytics/{ClickBankHttp.Format(role)}/{ClickBankHttp.Format(dimension)}/summary",
                Statistics(account, startDate, endDate, dimensionFilter, select, orderBy, sortAscending).Add("summaryType", summaryType), page, cancellationToken);

        /// <summary>
        /// select is a sequence, so Query repeats the select key once per column, in the order
        /// given; a null or empty select adds nothing. sortAscending goes out as lower-case true or
        /// false.
        /// </summary>
        private static Q Statistics(string account, DateOnly? startDate, DateOnly? endDate, Dimension? dimensionFilter, IEnumerable<DimensionColumn> select, DimensionColumn? orderBy, bool? sortAscending) =>
            new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate).Add("dimensionFilter", dimensionFilter)
                .Add("select", select).Add("orderBy", orderBy).Add("sortAscending", sortAscending);
    }

    public class DebugClient : IDebugClient
    {
        private readonly ClickBankHttp http;

        internal DebugClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// Asks for text/plain and returns the body as received, without JSON reading, so an empty
        /// reply comes back as an empty string rather than null.
        /// </summary>
        public async Task<string> GetDebugAsync(CancellationToken cancellationToken = default) =>
            (await http.SendAsync(HttpMethod.Get, "debug", new Q(), null, cancellationToken, "text/plain").ConfigureAwait(false)).Body;
    }

    public class ImagesClient : IImagesClient
    {
        private readonly ClickBankHttp http;

        internal ImagesClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// approvedOnly set to false is still sent as false; only null leaves it out.
        /// </summary>
        public Task<ClickBankResponse<ImageListResult>> GetImagesAsync(string site = null, ImageType? type = null, bool? approvedOnly = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<ImageListResult>("images/list", new Q().Add("site", site).Add("type", type).Add("approvedOnly", approvedOnly), page, cancellationToken);
    }

    public class Orders2Client : IOrders2Client
    {
        private readonly ClickBankHttp http;

        internal Orders2Client(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// The receipt is escaped as a single path segment, so a slash inside it is sent as %2F
        /// instead of splitting the path; a null receipt makes Uri.EscapeDataString throw before
        /// any request is sent. SendAsync attaches an empty body because the verb is POST. The
        /// returned Task exposes neither status nor body: it completes, or it throws
        /// ClickBankApiException on a non-2xx reply.
        /// </summary>
        private Task Post(string receipt, string action, Q query, CancellationToken cancellationToken) =>
            http.SendAsync(HttpMethod.Post, $"orders2/{Uri.EscapeDataString(receipt)}/{action}", query, null, cancellationToken);

        /// <summary>
        /// Parameters go on the wire in the order added here, not in the method's parameter order.
        /// Each null field is left out, so a call can change only part of the address.
        /// </summary>
        public Task ChangeAddressOrderAsync(string receipt, string address1 = null, string city = null, string countryCode = null, string firstName = null, string lastName = null, string address2 = null, string county = null, string province = null, string postalCode = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "changeAddress", new Q().Add("address1", address1).Add("address2", address2).Add("city", city).Add("county", county).Add("province", province)
                .Add("postalCode", postalCode).Add("countryCode", countryCode).Add("firstName", firstName).Add("lastName", lastName), cancellationToken);

        public Task ChangeDateOrderAsync(string receipt, DateOnly? changeDate = null, string sku = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "changeDate", new Q().Add("changeDate", changeDate).Add("sku", sku), cancellationToken);

        /// <summary>
        /// carryAffiliate and applyProratedRefund are sent as true or false only when they have a
        /// value.
        /// </summary>
        public Task ChangeProductOrderAsync(string receipt, string oldSku = null, string newSku = null, bool? carryAffiliate = null, bool? applyProratedRefund = null, DateOnly? nextRebillDate = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "changeProduct", new Q().Add("oldSku", oldSku).Add("newSku", newSku).Add("carryAffiliate", carryAffiliate)
                .Add("applyProratedRefund", applyProratedRefund).Add("nextRebillDate", nextRebillDate), cancellationToken);

        /// <summary>
        /// numPeriods is written with the invariant culture and is left out when null.
        /// </summary>
        public Task ExtendOrderAsync(string receipt, int? numPeriods = null, string sku = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "extend", new Q().Add("numPeriods", numPeriods).Add("sku", sku), cancellationToken);

        public Task PauseOrderAsync(string receipt, DateOnly? restartDate = null, string sku = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "pause", new Q().Add("restartDate", restartDate).Add("sku", sku), cancellationToken);

        public Task ReinstateOrderAsync(string receipt, string sku = null, CancellationToken cancellationToken = default) =>
            Post(receipt, "reinstate", new Q().Add("sku", sku), cancellationToken);

        /// <summary>
        /// Read strips a single-key wrapper object around the data when OrderList has no property
        /// of that key's name, so a wrapped reply and a bare one both read.
        /// </summary>
        public Task<OrderList> GetOrderAsync(string receipt, string sku = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<OrderList>(HttpMethod.Get, $"orders2/{Uri.EscapeDataString(receipt)}", new Q().Add("sku", sku), cancellationToken);

        /// <summary>HEAD: a 2xx status means the order is active; anything else throws.</summary>
        public Task GetOrderStatusAsync(string receipt, string sku = null, CancellationToken cancellationToken = default) =>
            http.SendAsync(HttpMethod.Head, $"orders2/{Uri.EscapeDataString(receipt)}", new Q().Add("sku", sku), null, cancellationToken);

        public Task<OrderList> GetOrderUpsellsAsync(string receipt, CancellationToken cancellationToken = default) =>
            http.GetAsync<OrderList>(HttpMethod.Get, $"orders2/{Uri.EscapeDataString(receipt)}/upsells", new Q(), cancellationToken);

        /// <summary>
        /// Uses the same Filter as GetOrdersAsync, so count and list apply identical filters. With
        /// no field name, CountAsync takes the first value that parses as a number, checking the
        /// root first, and truncates it to int: a body of 42 gives 42, and {"count":"7.9"} gives 7.
        /// If nothing parses, it throws ClickBankApiException.
        /// </summary>
        public Task<int> GetOrderCountAsync(DateOnly? startDate = null, DateOnly? endDate = null, TransactionType? type = null, string vendor = null, string affiliate = null, string lastName = null, string item = null, string email = null, string tid = null, string postalCode = null, RoleAccount? role = null, CancellationToken cancellationToken = default) =>
            http.CountAsync("orders2/count", Filter(startDate, endDate, type, vendor, affiliate, lastName, item, email, tid, postalCode, role), cancellationToken);

        /// <summary>
        /// The arguments are passed to Filter in Filter's own order, postalCode before role,
        /// whatever order this method lists them in. amount is appended last and written with the
        /// invariant culture, so 12.5 goes out with a dot.
        /// </summary>
        public Task<ClickBankResponse<OrderList>> GetOrdersAsync(DateOnly? startDate = null, DateOnly? endDate = null, TransactionType? type = null, string vendor = null, string affiliate = null, string lastName = null, string item = null, string email = null, string tid = null, RoleAccount? role = null, string postalCode = null, double? amount = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<OrderList>("orders2/list", Filter(startDate, endDate, type, vendor, affiliate, lastName, item, email, tid, postalCode, role).Add("amount", amount), page, cancellationToken);

        /// <summary>
        /// Query keeps insertion order, so this order is the order the filters appear in the URL;
        /// each null filter is dropped.
        /// </summary>
        private static Q Filter(DateOnly? startDate, DateOnly? endDate, TransactionType? type, string vendor, string affiliate, string lastName, string item, string email, string tid, string postalCode, RoleAccount? role) =>
            new Q().Add("startDate", startDate).Add("endDate", endDate).Add("type", type).Add("vendor", vendor).Add("affiliate", affiliate).Add("lastName", lastName)
                .Add("item", item).Add("email", email).Add("tid", tid).Add("postalCode", postalCode).Add("role", role);
    }

    public class ProductsClient : IProductsClient
    {
        private readonly ClickBankHttp http;

        internal ProductsClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// The sku is escaped as one path segment; site is optional and is left out when null.
        /// </summary>
        public Task<Product> GetProductAsync(string sku, string site = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<Product>(HttpMethod.Get, $"products/{Uri.EscapeDataString(sku)}", new Q().Add("site", site), cancellationToken);

        /// <summary>
        /// Every argument besides sku is an optional query parameter, and only the non-null ones
        /// are sent, so a call changes just the fields it is given. SendAsync attaches an empty
        /// body to the PUT, and the reply body is discarded.
        /// </summary>
        public Task UpdateProductAsync(string sku, string site = null, Currency? currency = null, double? price = null, Language? language = null, string title = null, bool? digital = null, bool? physical = null, bool? digitalRecurring = null, bool? physicalRecurring = null, ProductCategory? categories = null, bool? skipConfirmationPage = null, string thankYouPage = null, string mobileThankYouPage = null, double? rebillPrice = null, double? rebillCommission = null, int? trialPeriod = null, RecurringFrequency? frequency = null, int? duration = null, string shippingProfile = null, string purchaseCommission = null, string description = null, int? image = null, string pitchPage = null, string mobilePitchPage = null, int? saleRefundDaysLimit = null, int? rebillRefundDaysLimit = null, string deliveryMethod = null, string deliverySpeed = null, bool? preRebillNotificationOverride = null, int? preRebillNotificationLeadTime = null, CancellationToken cancellationToken = default) =>
            http.SendAsync(HttpMethod.Put, $"products/{Uri.EscapeDataString(sku)}", new Q().Add("site", site).Add("currency", currency).Add("price", price).Add("language", language)
                .Add("title", title).Add("digital", digital).Add("physical", physical).Add("digitalRecurring", digitalRecurring).Add("physicalRecurring", physicalRecurring)
                .Add("categories", categories).Add("skipConfirmationPage", skipConfirmationPage).Add("thankYouPage", thankYouPage).Add("mobileThankYouPage", mobileThankYouPage)
                .Add("rebillPrice", rebillPrice).Add("rebillCommission", rebillCommission).Add("trialPeriod", trialPeriod).Add("frequency", frequency).Add("duration", duration)
                .Add("shippingProfile", shippingProfile).Add("purchaseCommission", purchaseCommission).Add("description", description).Add("image", image)
                .Add("pitchPage", pitchPage).Add("mobilePitchPage", mobilePitchPage).Add("saleRefundDaysLimit", saleRefundDaysLimit).Add("rebillRefundDaysLimit", rebillRefundDaysLimit)
                .Add("deliveryMethod", deliveryMethod).Add("deliverySpeed", deliverySpeed).Add("preRebillNotificationOverride", preRebillNotificationOverride)
                .Add("preRebillNotificationLeadTime", preRebillNotificationLeadTime), null, cancellationToken);

        /// <summary>
        /// DELETE carries no body; a non-2xx reply throws, otherwise the Task simply completes.
        /// </summary>
        public Task DeleteProductAsync(string sku, string site = null, CancellationToken cancellationToken = default) =>
            http.SendAsync(HttpMethod.Delete, $"products/{Uri.EscapeDataString(sku)}", new Q().Add("site", site), null, cancellationToken);

        /// <summary>
        /// Paging is left to the caller. The example program asks for pages 1, 2 and onward while
        /// HasMore is true, that is, while each reply's status is 206.
        /// </summary>
        public Task<ClickBankResponse<ProductList>> GetProductsAsync(string site = null, ProductType? type = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<ProductList>("products/list", new Q().Add("site", site).Add("type", type), page, cancellationToken);
    }

    public class QuickstatsClient : IQuickstatsClient
    {
        private readonly ClickBankHttp http;

        internal QuickstatsClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// The count endpoint answers with the account's quickstats rather than a number; the
        /// sale figure is returned.
        /// </summary>
        public Task<int> GetQuickstatCountAsync(DateOnly? startDate = null, DateOnly? endDate = null, string account = null, CancellationToken cancellationToken = default) =>
            http.CountAsync("quickstats/count", new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate), cancellationToken, "sale");

        /// <summary>
        /// No query parameters, so Query writes nothing and the URL ends at quickstats/accounts
        /// with no question mark.
        /// </summary>
        public Task<AccountList> GetQuickstatAccountsAsync(CancellationToken cancellationToken = default) =>
            http.GetAsync<AccountList>(HttpMethod.Get, "quickstats/accounts", new Q(), cancellationToken);

        /// <summary>
        /// Paged like the other list calls, and page still becomes the Page header when given, but
        /// only Data is handed back; the status code, and with it HasMore, stay inside this method.
        /// </summary>
        public async Task<AccountList> GetQuickstatsAsync(DateOnly? startDate = null, DateOnly? endDate = null, string account = null, int? page = null, CancellationToken cancellationToken = default) =>
            (await http.GetPageAsync<AccountList>("quickstats/list", new Q().Add("account", account).Add("startDate", startDate).Add("endDate", endDate), page, cancellationToken).ConfigureAwait(false)).Data;
    }

    public class Shipping3Client : IShipping3Client
    {
        private readonly ClickBankHttp http;

        internal Shipping3Client(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// Count and list both build their query here, so they apply the same status, days, date
        /// range and receipt filters, in that order.
        /// </summary>
        private static Q Filter(ShippingStatus? status, int? days, DateOnly? startDate, DateOnly? endDate, string receipt) =>
            new Q().Add("status", status).Add("days", days).Add("startDate", startDate).Add("endDate", endDate).Add("receipt", receipt);

        /// <summary>
        /// With no field name, CountAsync returns the first number it finds in the reply and throws
        /// ClickBankApiException if none parses.
        /// </summary>
        public Task<int> GetShippingCountAsync(ShippingStatus? status = null, int? days = null, DateOnly? startDate = null, DateOnly? endDate = null, string receipt = null, CancellationToken cancellationToken = default) =>
            http.CountAsync("shipping3/count", Filter(status, days, startDate, endDate, receipt), cancellationToken);

        public Task<ClickBankResponse<ShippingList>> GetShippingsAsync(ShippingStatus? status = null, int? days = null, DateOnly? startDate = null, DateOnly? endDate = null, string receipt = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<ShippingList>("shipping3/list", Filter(status, days, startDate, endDate, receipt), page, cancellationToken);

        /// <summary>Ship notices are documented only under shipping2.</summary>
        public Task<ShippingNoticeData> CreateShipNoticeAsync(string receipt, DateOnly? date = null, string carrier = null, string tracking = null, string comments = null, string item = null, bool? fillOrder = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<ShippingNoticeData>(HttpMethod.Post, $"shipping2/shipnotice/{Uri.EscapeDataString(receipt)}",
                new Q().Add("date", date).Add("carrier", carrier).Add("tracking", tracking).Add("comments", comments).Add("item", item).Add("fillOrder", fillOrder), cancellationToken);

        /// <summary>
        /// Reads from the same shipping2 shipnotice path that CreateShipNoticeAsync posts to; an
        /// empty reply gives default.
        /// </summary>
        public Task<ShippingNoticeList> GetShipNoticeAsync(string receipt, CancellationToken cancellationToken = default) =>
            http.GetAsync<ShippingNoticeList>(HttpMethod.Get, $"shipping2/shipnotice/{Uri.EscapeDataString(receipt)}", new Q(), cancellationToken);
    }

    public class TicketsClient : ITicketsClient
    {
        private readonly ClickBankHttp http;

        internal TicketsClient(ClickBankHttp http)
        {
            this.http = http;
        }

        /// <summary>
        /// A POST sent through GetAsync, so the reply body is read as TicketData, and an empty body
        /// yields default. type, reason and refundType go out under their EnumMember values when
        /// those exist, and refundAmount is written with the invariant culture.
        /// </summary>
        public Task<TicketData> CreateTicketAsync(string receipt, TicketTypeRequest? type = null, TicketReasonRequest? reason = null, string sku = null, string comment = null, RefundType? refundType = null, double? refundAmount = null, bool? retainSubscription = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<TicketData>(HttpMethod.Post, $"tickets/{Uri.EscapeDataString(receipt)}", new Q().Add("type", type).Add("reason", reason).Add("sku", sku)
                .Add("comment", comment).Add("refundType", refundType).Add("refundAmount", refundAmount).Add("retainSubscription", retainSubscription), cancellationToken);

        /// <summary>
        /// The numeric id is placed straight into the path without escaping.
        /// </summary>
        public Task<TicketData> GetTicketAsync(int id, CancellationToken cancellationToken = default) =>
            http.GetAsync<TicketData>(HttpMethod.Get, $"tickets/{id}", new Q(), cancellationToken);

        /// <summary>
        /// A PUT whose changes travel only as query parameters; action, comment and type are each
        /// left out when null, and the reply is read through the same lenient Read as the other
        /// calls.
        /// </summary>
        public Task<ShippingNoticeList> UpdateTicketAsync(int id, TicketAction? action = null, string comment = null, TicketTypeRequest? type = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<ShippingNoticeList>(HttpMethod.Put, $"tickets/{id}", new Q().Add("action", action).Add("comment", comment).Add("type", type), cancellationToken);

        /// <summary>
        /// status is a plain string here and is sent exactly as given, unlike the enum type.
        /// </summary>
        public Task<int> GetTicketCountAsync(TicketTypeRequest? type = null, string status = null, string receipt = null, CancellationToken cancellationToken = default) =>
            http.CountAsync("tickets/count", new Q().Add("type", type).Add("status", status).Add("receipt", receipt), cancellationToken);

        /// <summary>
        /// Each of the six date bounds is sent only when set, so any subset of them narrows the
        /// list, and they are appended in create, update, close order.
        /// </summary>
        public Task<ClickBankResponse<TicketList>> GetTicketsAsync(TicketTypeRequest? type = null, string status = null, string receipt = null, DateOnly? createDateFrom = null, DateOnly? createDateTo = null, DateOnly? updateDateFrom = null, DateOnly? updateDateTo = null, DateOnly? closeDateFrom = null, DateOnly? closeDateTo = null, int? page = null, CancellationToken cancellationToken = default) =>
            http.GetPageAsync<TicketList>("tickets/list", new Q().Add("type", type).Add("status", status).Add("receipt", receipt).Add("createDateFrom", createDateFrom).Add("createDateTo", createDateTo)
                .Add("updateDateFrom", updateDateFrom).Add("updateDateTo", updateDateTo).Add("closeDateFrom", closeDateFrom).Add("closeDateTo", closeDateTo), page, cancellationToken);

        /// <summary>
        /// A GET under its own refundAmounts segment ahead of the receipt; the receipt is still
        /// escaped as one segment.
        /// </summary>
        public Task<PartialRefundData> GetTicketRefundAmountsAsync(string receipt, RefundType? refundType = null, double? refundAmount = null, string sku = null, CancellationToken cancellationToken = default) =>
            http.GetAsync<PartialRefundData>(HttpMethod.Get, $"tickets/refundAmounts/{Uri.EscapeDataString(receipt)}", new Q().Add("refundType", refundType).Add("refundAmount", refundAmount).Add("sku", sku), cancellationToken);

        /// <summary>
        /// A POST with no query parameters; SendAsync still attaches an empty body, and the reply
        /// is read through Read.
        /// </summary>
        public Task<ShippingNoticeList> ReturnedTicketAsync(int id, CancellationToken cancellationToken = default) =>
            http.GetAsync<ShippingNoticeList>(HttpMethod.Post, $"tickets/{id}/returned", new Q(), cancellationToken);
    }
}
