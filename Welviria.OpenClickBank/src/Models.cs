/*
 * The reply types the interfaces name, with the main fields of the API reference. Property names
 * match the JSON names without regard to case; a wrapper key the reference gives is a property of
 * its own, and a list that arrives as a single object is read as a list of one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welviria.OpenClickBank
{
    /// <summary>
    /// Plain property bags that Newtonsoft.Json fills from API replies and from a decrypted
    /// notification. None of them has logic, so the shape of each class is the whole contract.
    /// Replies wrapped in an object map to a class that holds the list, such as
    /// OrderList.OrderData, while ShippingNoticeList and TicketList derive from List and are read
    /// from a bare JSON array. Every List and Dictionary property starts empty, so a missing key
    /// leaves it empty rather than null. Apart from ImageData.Id, every non-string scalar is
    /// nullable, so an absent field reads as null and stays distinct from zero or false, and parts
    /// with an open shape are kept as JToken.
    /// </summary>
    public class OrderList
    {
        public List<Order> OrderData { get; set; } = new();
    }

    /// <summary>
    /// Order carries flat customer fields such as Email, FirstName and Country alongside a raw
    /// Customer token. Each is filled from its own key, and nothing here copies one into the other.
    /// </summary>
    public class Order
    {
        public DateTimeOffset? TransactionTime { get; set; }
        public string Receipt { get; set; }
        public string TransactionType { get; set; }
        public string PaymentMethod { get; set; }
        public string Vendor { get; set; }
        public string Affiliate { get; set; }
        public string Role { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Amounts are decimal, so a value such as 19.99 keeps its cents exactly instead of picking
        /// up binary floating-point rounding.
        /// </summary>
        public decimal? TotalOrderAmount { get; set; }
        public decimal? TotalTaxAmount { get; set; }
        public decimal? TotalShippingAmount { get; set; }
        public string TrackingId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public JToken Customer { get; set; }
        /// <summary>
        /// VendorVariables stays a raw token here, while Notification reads the same name into a
        /// string dictionary.
        /// </summary>
        public JToken VendorVariables { get; set; }
        public List<OrderLineItem> LineItemData { get; set; } = new();
    }

    /// <summary>
    /// CustomerAmount and AccountAmount come from separate keys. Nothing here derives one from the
    /// other or multiplies either by Quantity.
    /// </summary>
    public class OrderLineItem
    {
        public string ItemNo { get; set; }
        public string ProductTitle { get; set; }
        public bool? Recurring { get; set; }
        public bool? Shippable { get; set; }
        public int? Quantity { get; set; }
        public decimal? CustomerAmount { get; set; }
        public decimal? AccountAmount { get; set; }
        public string LineItemType { get; set; }
    }

    /// <summary>
    /// Only the property name OrderShipData has to match the reply key. The element class name
    /// OrderShipData2 plays no part in reading.
    /// </summary>
    public class ShippingList
    {
        public List<OrderShipData2> OrderShipData { get; set; } = new();
    }

    public class OrderShipData2
    {
        public string Receipt { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Items is left as a raw token, so the caller must read the structure of the listed items.
        /// </summary>
        public JToken Items { get; set; }
    }

    public class ShippingNoticeData
    {
        public string Receipt { get; set; }
        public string Item { get; set; }
        /// <summary>
        /// Date is plain text and is not parsed, so no date format is checked on the way in or out.
        /// </summary>
        public string Date { get; set; }
        public string Carrier { get; set; }
        public string Tracking { get; set; }
        public string Comments { get; set; }
    }

    public class ShippingNoticeList : List<ShippingNoticeData>
    {
    }

    /// <summary>
    /// Digital, Physical and their recurring twins are four independent flags. Nothing here keeps
    /// them consistent or maps them to ProductCategory.
    /// </summary>
    public class Product
    {
        public string Sku { get; set; }
        public string Site { get; set; }
        public string Title { get; set; }
        public string Currency { get; set; }
        public string Language { get; set; }
        public decimal? Price { get; set; }
        public string Description { get; set; }
        public bool? Digital { get; set; }
        public bool? Physical { get; set; }
        public bool? DigitalRecurring { get; set; }
        public bool? PhysicalRecurring { get; set; }
        public string ThankYouPage { get; set; }
        public string PitchPage { get; set; }
    }

    public class ProductList
    {
        /// <summary>
        /// The list property is named Product in the singular to match the reply key, and renaming
        /// it to Products would stop it being filled.
        /// </summary>
        public List<Product> Product { get; set; } = new();
    }

    public class ImageListResult
    {
        public List<ImageData> ImageData { get; set; } = new();
    }

    public class ImageData
    {
        /// <summary>
        /// Id is the only non-nullable number in these models, so an image without an id reads as
        /// 0, not null.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
        public ImageType? Type { get; set; }
    }

    public class AccountList
    {
        public List<string> Accounts { get; set; } = new();
        /// <summary>
        /// Accounts and AccountData are filled from separate keys, and only AccountNickName links a
        /// quickstats row to an account.
        /// </summary>
        public List<AccountQuickstats> AccountData { get; set; } = new();
    }

    public class AccountQuickstats
    {
        public string AccountNickName { get; set; }
        public string QuickStatDate { get; set; }
        public decimal? Sale { get; set; }
        public decimal? Refund { get; set; }
        public decimal? Chargeback { get; set; }
    }

    public class TicketData
    {
        public int? TicketId { get; set; }
        public string Receipt { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Reason { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// RefundType is text here even though a RefundType enum exists, so a reply value outside
        /// FIXED and PERCENT still reads.
        /// </summary>
        public string RefundType { get; set; }
        public decimal? RefundAmount { get; set; }
        public int? HoursTillAutoClose { get; set; }
    }

    public class TicketList : List<TicketData>
    {
    }

    public class PartialRefundData
    {
        public string Receipt { get; set; }
        public string RefundType { get; set; }
        public decimal? RefundSubtotal { get; set; }
        public decimal? RefundTax { get; set; }
        public decimal? RefundShipping { get; set; }
        /// <summary>
        /// RefundTotal is read as sent rather than summed from subtotal, tax and shipping, so
        /// nothing holds it equal to their sum.
        /// </summary>
        public decimal? RefundTotal { get; set; }
    }

    public class AnalyticStatus
    {
        /// <summary>GREEN, YELLOW or RED.</summary>
        public string Status { get; set; }
        public string LastUpdated { get; set; }
    }

    public class AnalyticsResult
    {
        public List<AnalyticsRow> Rows { get; set; } = new();
        /// <summary>
        /// TotalCount comes from its own key and is not computed from Rows.Count.
        /// </summary>
        public int? TotalCount { get; set; }
    }

    public class AnalyticsRow
    {
        public string DimensionValue { get; set; }
        /// <summary>
        /// Each row pairs one DimensionValue with attribute and value pairs. For example, a row
        /// could hold HOP_COUNT 120 and SALE_AMOUNT 45.50 for one dimension value.
        /// </summary>
        public List<AnalyticsValue> Data { get; set; } = new();
    }

    public class AnalyticsValue
    {
        public DimensionColumn? Attribute { get; set; }
        /// <summary>
        /// Value stays a raw token, so counts and money amounts share one property. Convert it with
        /// ToObject&lt;decimal&gt;() or a similar call after checking Attribute.
        /// </summary>
        public JToken Value { get; set; }
    }

    public class SubscriptionDetailResult
    {
        public List<SubscriptionDetailRow> Rows { get; set; } = new();
        public int? TotalCount { get; set; }
    }

    public class SubscriptionDetailRow
    {
        public string Receipt { get; set; }
        public string ProductSku { get; set; }
        public string Status { get; set; }
        public string StartDate { get; set; }
        public string NextPaymentDate { get; set; }
        public string CancelDate { get; set; }
        public int? PaymentsCompleted { get; set; }
        public decimal? ReturnAmount { get; set; }
        public int? ReturnCount { get; set; }
    }

    public class SubscriptionTrendsData
    {
        /// <summary>
        /// Rows holds raw tokens, so each trend row's fields are left for the caller to read.
        /// </summary>
        public List<JToken> Rows { get; set; } = new();
    }

    /// <summary>The decrypted Instant Notification (version 6 and later).</summary>
    public class Notification
    {
        public DateTimeOffset? TransactionTime { get; set; }
        public string Receipt { get; set; }
        public string TransactionType { get; set; }
        public string Vendor { get; set; }
        public string Affiliate { get; set; }
        /// <summary>
        /// Role is the only enum-typed field in Notification, while Order keeps its Role as a
        /// string.
        /// </summary>
        public NotificationRole? Role { get; set; }
        public decimal? TotalAccountAmount { get; set; }
        public decimal? TotalOrderAmount { get; set; }
        public decimal? TotalTaxAmount { get; set; }
        public decimal? TotalShippingAmount { get; set; }
        public string PaymentMethod { get; set; }
        public string Currency { get; set; }
        public string OrderLanguage { get; set; }
        /// <summary>
        /// TrackingCodes is a list, where Order has a single TrackingId string.
        /// </summary>
        public List<string> TrackingCodes { get; set; } = new();
        public decimal? Version { get; set; }
        public int? AttemptCount { get; set; }
        /// <summary>
        /// VendorVariables maps each variable name to a string value, unlike Order's raw token.
        /// </summary>
        public Dictionary<string, string> VendorVariables { get; set; } = new();
        public List<NotificationLineItem> LineItems { get; set; } = new();
        /// <summary>
        /// Customer is a typed object, unlike Order.Customer, and has no initializer, so it stays
        /// null when the key is absent.
        /// </summary>
        public NotificationCustomer Customer { get; set; }
        /// <summary>
        /// Upsell and Hopfeed stay raw tokens with no fixed shape here.
        /// </summary>
        public JToken Upsell { get; set; }
        public JToken Hopfeed { get; set; }
    }

    public class NotificationLineItem
    {
        public string ItemNo { get; set; }
        public string ProductTitle { get; set; }
        public bool? Shippable { get; set; }
        public bool? Recurring { get; set; }
        public decimal? AccountAmount { get; set; }
        public int? Quantity { get; set; }
        public string DownloadUrl { get; set; }
        public string LineItemType { get; set; }
    }

    public class NotificationCustomer
    {
        /// <summary>
        /// Shipping and Billing are separate objects and either can be null, so check each one
        /// before reading a name or email.
        /// </summary>
        public NotificationContact Shipping { get; set; }
        public NotificationContact Billing { get; set; }
    }

    public class NotificationContact
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Address stays a raw token, so the caller must read its keys.
        /// </summary>
        public JToken Address { get; set; }
    }
}
