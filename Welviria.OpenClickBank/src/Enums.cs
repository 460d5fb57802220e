/*
 * The enums the interfaces name, with the wire values of the API reference (shared/clickbank-api.md).
 * Each member's EnumMember value is what goes into a query string and what a reply carries.
 */
using System.Runtime.Serialization;

namespace Welviria.OpenClickBank
{
    /// <summary>
    /// Gives each API field that has a closed set of values its own C# enum, and puts the exact
    /// wire spelling on each member through EnumMember, so a serializer that honours that attribute
    /// writes and reads that text rather than the member name. Most members are spelled like their
    /// wire text, but ShippingStatus, TicketReasonRequest and TicketAction are not and depend on
    /// the attribute. The same wire text appears in more than one type, such as AFFILIATE in
    /// RoleAccount and Dimension or SALE in TransactionType and SummaryType, so the enum type tells
    /// which field a value belongs to. No member sets a number, so each takes its position from
    /// zero, and inserting or reordering members shifts the numbers of those after it.
    /// </summary>
    public enum RoleAccount
    {
        [EnumMember(Value = "VENDOR")] VENDOR,
        [EnumMember(Value = "AFFILIATE")] AFFILIATE,
    }

    /// <summary>
    /// Order and Notification keep Currency as a plain string, so replies are not limited to these
    /// five codes.
    /// </summary>
    public enum Currency
    {
        [EnumMember(Value = "USD")] USD,
        [EnumMember(Value = "EUR")] EUR,
        [EnumMember(Value = "GBP")] GBP,
        [EnumMember(Value = "AUD")] AUD,
        [EnumMember(Value = "CAD")] CAD,
    }

    /// <summary>
    /// ImageData.Type is typed with this enum, so these eight values are read from replies as well
    /// as sent.
    /// </summary>
    public enum ImageType
    {
        [EnumMember(Value = "PRODUCT")] PRODUCT,
        [EnumMember(Value = "BANNER")] BANNER,
        [EnumMember(Value = "BANNER_CLASSIC")] BANNER_CLASSIC,
        [EnumMember(Value = "BANNER_NEW")] BANNER_NEW,
        [EnumMember(Value = "BANNER_BG")] BANNER_BG,
        [EnumMember(Value = "CUSTOM_BANNER")] CUSTOM_BANNER,
        [EnumMember(Value = "CUSTOM_BANNER_BG")] CUSTOM_BANNER_BG,
        [EnumMember(Value = "CUSTOM_ORDERFORM")] CUSTOM_ORDERFORM,
    }

    /// <summary>
    /// The wire text is lower case under Pascal-case members, so writing the member name instead of
    /// the EnumMember value would send Shipped where the wire value is shipped.
    /// </summary>
    public enum ShippingStatus
    {
        [EnumMember(Value = "shipped")] Shipped,
        [EnumMember(Value = "notshipped")] NotShipped,
        [EnumMember(Value = "all")] All,
    }

    /// <summary>
    /// The TEST_ members twin SALE, BILL, RFND and FEE, and CGBK has no test twin. Order and
    /// Notification hold the transaction type as a string, so codes outside this list still read.
    /// </summary>
    public enum TransactionType
    {
        [EnumMember(Value = "SALE")] SALE,
        [EnumMember(Value = "BILL")] BILL,
        [EnumMember(Value = "RFND")] RFND,
        [EnumMember(Value = "CGBK")] CGBK,
        [EnumMember(Value = "FEE")] FEE,
        [EnumMember(Value = "TEST_SALE")] TEST_SALE,
        [EnumMember(Value = "TEST_BILL")] TEST_BILL,
        [EnumMember(Value = "TEST_RFND")] TEST_RFND,
        [EnumMember(Value = "TEST_FEE")] TEST_FEE,
    }

    public enum RefundType
    {
        [EnumMember(Value = "FIXED")] FIXED,
        [EnumMember(Value = "PERCENT")] PERCENT,
    }

    /// <summary>
    /// Nothing ties a type to the matching group of TicketReasonRequest, so a REFUND type can be
    /// sent with a cancel reason.
    /// </summary>
    public enum TicketTypeRequest
    {
        [EnumMember(Value = "REFUND")] REFUND,
        [EnumMember(Value = "CANCEL")] CANCEL,
    }

    /// <summary>Reason codes are shaped ticket.type.refund.N and ticket.type.cancel.N.</summary>
    public enum TicketReasonRequest
    {
        /// <summary>
        /// Example: Cancel2 goes on the wire as ticket.type.cancel.2. No member name in this enum
        /// matches its wire text.
        /// </summary>
        [EnumMember(Value = "ticket.type.refund.1")] Refund1,
        [EnumMember(Value = "ticket.type.refund.2")] Refund2,
        [EnumMember(Value = "ticket.type.refund.3")] Refund3,
        [EnumMember(Value = "ticket.type.cancel.1")] Cancel1,
        [EnumMember(Value = "ticket.type.cancel.2")] Cancel2,
        [EnumMember(Value = "ticket.type.cancel.3")] Cancel3,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum TicketAction
    {
        [EnumMember(Value = "close")] Close,
        [EnumMember(Value = "reopen")] Reopen,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum SortDirection
    {
        [EnumMember(Value = "ASC")] ASC,
        [EnumMember(Value = "DESC")] DESC,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum SubscriptionStatus
    {
        [EnumMember(Value = "ACTIVE")] ACTIVE,
        [EnumMember(Value = "CANCELED")] CANCELED,
        [EnumMember(Value = "COMPLETED")] COMPLETED,
        [EnumMember(Value = "PAUSED")] PAUSED,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum SubscriptionDetailRowOrderBy
    {
        /// <summary>
        /// Each member names a field of SubscriptionDetailRow, for example NEXT_PAYMENT_DATE for
        /// NextPaymentDate. PaymentsCompleted, ReturnAmount and ReturnCount have no member.
        /// </summary>
        [EnumMember(Value = "RECEIPT")] RECEIPT,
        [EnumMember(Value = "PRODUCT_SKU")] PRODUCT_SKU,
        [EnumMember(Value = "STATUS")] STATUS,
        [EnumMember(Value = "START_DATE")] START_DATE,
        [EnumMember(Value = "NEXT_PAYMENT_DATE")] NEXT_PAYMENT_DATE,
        [EnumMember(Value = "CANCEL_DATE")] CANCEL_DATE,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum Dimension
    {
        [EnumMember(Value = "CUSTOMER_COUNTRY")] CUSTOMER_COUNTRY,
        [EnumMember(Value = "VTID")] VTID,
        [EnumMember(Value = "AFFILIATE")] AFFILIATE,
        [EnumMember(Value = "VENDOR")] VENDOR,
        [EnumMember(Value = "TRACKING_ID")] TRACKING_ID,
    }

    /// <summary>Values guessed by the reference, not documented.</summary>
    public enum DimensionColumn
    {
        /// <summary>
        /// Sale, refund and chargeback each have a count and an amount, while HOP_COUNT and
        /// NET_SALE_AMOUNT stand alone. AnalyticsValue.Attribute uses this type, so these values
        /// are read back from replies too.
        /// </summary>
        [EnumMember(Value = "HOP_COUNT")] HOP_COUNT,
        [EnumMember(Value = "SALE_COUNT")] SALE_COUNT,
        [EnumMember(Value = "SALE_AMOUNT")] SALE_AMOUNT,
        [EnumMember(Value = "REFUND_COUNT")] REFUND_COUNT,
        [EnumMember(Value = "REFUND_AMOUNT")] REFUND_AMOUNT,
        [EnumMember(Value = "CHARGEBACK_COUNT")] CHARGEBACK_COUNT,
        [EnumMember(Value = "CHARGEBACK_AMOUNT")] CHARGEBACK_AMOUNT,
        [EnumMember(Value = "NET_SALE_AMOUNT")] NET_SALE_AMOUNT,
    }

    /// <summary>Not documented in what was readable; the names follow DimensionColumn's metrics.</summary>
    public enum SummaryType
    {
        /// <summary>
        /// Its three members match the sale, refund and chargeback groups of DimensionColumn and
        /// the Sale, Refund and Chargeback fields of AccountQuickstats.
        /// </summary>
        [EnumMember(Value = "SALE")] SALE,
        [EnumMember(Value = "REFUND")] REFUND,
        [EnumMember(Value = "CHARGEBACK")] CHARGEBACK,
    }

    /// <summary>Not documented in what was readable.</summary>
    public enum ProductCategory
    {
        [EnumMember(Value = "EBOOK")] EBOOK,
        [EnumMember(Value = "SOFTWARE")] SOFTWARE,
        [EnumMember(Value = "PHYSICAL")] PHYSICAL,
    }

    public enum RecurringFrequency
    {
        [EnumMember(Value = "WEEKLY")] WEEKLY,
        [EnumMember(Value = "BI_WEEKLY")] BI_WEEKLY,
        [EnumMember(Value = "MONTHLY")] MONTHLY,
        [EnumMember(Value = "QUARTERLY")] QUARTERLY,
    }
}
