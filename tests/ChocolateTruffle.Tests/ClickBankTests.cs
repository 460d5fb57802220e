/*
 * Each test sets the reply field to the status and body the fake server should give, calls one
 * ClickBankService method, then checks the newest recorded request's method, path and query, and
 * its Authorization, Page and Accept headers, and what the service parsed from the reply. The
 * server's handler reads reply at request time, so a test can change it between calls and each
 * call gets the answer set just before it. The notification test builds its own cipher text with
 * the same key derivation NotificationService uses. xUnit makes a new instance per test, so each
 * test gets its own server, which Dispose closes.
 */
using System.Security.Cryptography;
using System.Text;
using Welviria.OpenClickBank;

namespace ChocolateTruffle.Tests
{
    public class ClickBankTests : IDisposable
    {
        /// <summary>
        /// Read by the handler lambda on every request, not copied when the server is built; the
        /// default (200, "{}") answers any call a test makes before setting it.
        /// </summary>
        private (int Status, string Body) reply = (200, "{}");
        private readonly FakeServer server;
        private readonly ClickBankService service;

        public ClickBankTests()
        {
            server = new FakeServer(_ => reply);
            // The base URL ends in "rest" with no slash; the asserted paths show the service
            // appending "/1.3/" and the resource path to it.
            service = new ClickBankService(new OpenClickBankConfig { ApiKey = "API-KEY1", BaseUrl = server.Url + "rest" });
        }

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Always the most recent request, so each AssertSent has to come after the call it checks
        /// and before the next one.
        /// </summary>
        private FakeServer.Request Last => server.Requests.Last();

        /// <summary>
        /// Method and path are joined into one string so a mismatch shows both at once; page
        /// defaults to null, and the header collection gives null for an absent header, so a call
        /// without a page must send no Page header.
        /// </summary>
        private void AssertSent(string method, string pathAndQuery, string page = null)
        {
            Assert.Equal(method + " " + pathAndQuery, Last.Method + " " + Last.PathAndQuery);
            Assert.Equal("API-KEY1", Last.Headers["Authorization"]);
            Assert.Equal(page, Last.Headers["Page"]);
        }

        [Fact]
        public async Task Analytics_SubscriptionDetailsAndStatus()
        {
            // rows holds a single object rather than an array, and returnCount is the string "2";
            // the assertion shows a lone object read as a one-element list and the string read as
            // the int 2.
            reply = (200, "{\"subscriptionDetailResult\":{\"rows\":{\"receipt\":\"R1\",\"returnCount\":\"2\"}}}");
            var details = await service.Analytics.GetSubscriptionDetailsByStartDateAsync(RoleAccount.VENDOR, "acct", new DateOnly(2024, 1, 2), new DateOnly(2024, 2, 3), SubscriptionDetailRowOrderBy.START_DATE, SortDirection.DESC);
            AssertSent("GET", "/rest/1.3/analytics/VENDOR/subscription/details/startdate?account=acct&startDate=2024-01-02&endDate=2024-02-03&orderBy=START_DATE&sortDirection=DESC");
            Assert.Equal("application/json", Last.Headers["Accept"]);
            Assert.Equal(("R1", 2), (details.Rows.Single().Receipt, details.Rows.Single().ReturnCount));

            reply = (200, "{\"status\":\"GREEN\",\"lastUpdated\":\"2024-05-01T10:20:30-07:00\"}");
            var status = await service.Analytics.GetStatusAsync();
            Assert.Equal(("GREEN", "2024-05-01T10:20:30-07:00"), (status.Status, status.LastUpdated));
            AssertSent("GET", "/rest/1.3/analytics/status");

            // The US row's data is one object while the DE row's data is an empty array; both
            // shapes have to parse for the two dimension values to come back.
            reply = (200, "{\"analyticsResult\":{\"totalCount\":\"2\",\"rows\":{\"row\":[{\"dimensionValue\":\"US\",\"data\":{\"attribute\":\"SALE_COUNT\",\"value\":\"4\"}},{\"dimensionValue\":\"DE\",\"data\":[]}]}}}");
#pragma warning disable CS0612
            // CS0612 is the warning for a member marked obsolete without a message, switched off
            // only around this call.
            var stats = await service.Analytics.GetStatisticsByRoleAndDimensionAsync(RoleAccount.VENDOR, Dimension.CUSTOMER_COUNTRY, "acct");
#pragma warning restore CS0612
            Assert.Equal(new[] { "US", "DE" }, stats.Data.Rows.Select(r => r.DimensionValue));
            // The attribute string "SALE_COUNT" is read into the DimensionColumn enum, while the
            // value is compared through its string form.
            Assert.Equal((DimensionColumn.SALE_COUNT, "4"), (stats.Data.Rows[0].Data[0].Attribute.Value, stats.Data.Rows[0].Data[0].Value.ToString()));
        }

        [Fact]
        public async Task Debug_ReadsPlainText()
        {
            reply = (200, "all good");
            // The fake server labels "all good" as application/json, yet the method still returns
            // the raw text, and it asks for text/plain, unlike the JSON calls.
            Assert.Equal("all good", await service.Debugs.GetDebugAsync());
            AssertSent("GET", "/rest/1.3/debug");
            Assert.Equal("text/plain", Last.Headers["Accept"]);
        }

        [Fact]
        public async Task Images_ListAPage_WithMoreToCome()
        {
            // Status 206 is what makes HasMore true here; the page number 2 goes out in the Page
            // header, not in the query string.
            reply = (206, "{\"imageListResult\":{\"imageData\":[{\"id\":\"4\",\"title\":\"Logo\",\"type\":\"BANNER\"}]}}");
            var page = await service.Images.GetImagesAsync("mysite", ImageType.BANNER, true, 2);
            AssertSent("GET", "/rest/1.3/images/list?site=mysite&type=BANNER&approvedOnly=true", "2");
            Assert.True(page.HasMore);
            Assert.Equal((4, ImageType.BANNER), (page.Data.ImageData[0].Id, page.Data.ImageData[0].Type));
        }

        [Fact]
        public async Task Orders_ListCountAndChange()
        {
            reply = (200, "{\"orderData\":{\"receipt\":\"R9\",\"totalOrderAmount\":\"19.95\",\"transactionTime\":\"2024-03-01T08:00:00-05:00\",\"lineItemData\":{\"itemNo\":\"1\"}}}");
            // Optional arguments left out (such as an end date) add nothing to the query; amount
            // 19.5 is written as "19.5" and the page 3 goes to the Page header.
            var orders = await service.Orders.GetOrdersAsync(new DateOnly(2024, 3, 1), type: TransactionType.TEST_SALE, role: RoleAccount.AFFILIATE, amount: 19.5, page: 3);
            AssertSent("GET", "/rest/1.3/orders2/list?startDate=2024-03-01&type=TEST_SALE&role=AFFILIATE&amount=19.5", "3");
            // A 200 reply gives HasMore false; "19.95" is read as a decimal, the single
            // lineItemData object as a list, and the transaction time keeps its -05:00 offset.
            Assert.False(orders.HasMore);
            Assert.Equal((19.95m, "1"), (orders.Data.OrderData[0].TotalOrderAmount, orders.Data.OrderData[0].LineItemData[0].ItemNo));
            Assert.Equal(TimeSpan.FromHours(-5), orders.Data.OrderData[0].TransactionTime.Value.Offset);

            reply = (200, "{\"count\":\"7\"}");
            Assert.Equal(7, await service.Orders.GetOrderCountAsync(vendor: "me"));
            AssertSent("GET", "/rest/1.3/orders2/count?vendor=me");

            // An empty 204 answer has nothing to parse; the space in "R 9" is escaped as %20 in
            // the path, and the address fields go into the query while the body stays empty.
            reply = (204, "");
            await service.Orders.ChangeAddressOrderAsync("R 9", address1: "1 Main St", city: "Boise");
            AssertSent("POST", "/rest/1.3/orders2/R%209/changeAddress?address1=1%20Main%20St&city=Boise");
            Assert.Equal(string.Empty, Last.Body);
            // Sent as HEAD; the reply is still the 204 set above, and the fake server writes no
            // body for HEAD.
            await service.Orders.GetOrderStatusAsync("R9");
            AssertSent("HEAD", "/rest/1.3/orders2/R9");
        }

        [Fact]
        public async Task Products_ListUpdateDelete()
        {
            reply = (200, "{\"products\":{\"product\":{\"sku\":\"1\",\"title\":\"Guide\",\"price\":\"9.99\"}}}");
            var products = await service.Products.GetProductsAsync("mysite", ProductType.RECURRING, 1);
            AssertSent("GET", "/rest/1.3/products/list?site=mysite&type=RECURRING", "1");
            Assert.Equal(("Guide", 9.99m), (products.Data.Product[0].Title, products.Data.Product[0].Price));

            // Update and delete return nothing the test reads, so a 200 with an empty body must be
            // accepted.
            reply = (200, "");
            await service.Products.UpdateProductAsync("1", "mysite", Currency.EUR, 9.5, Language.DE, "Guide", digital: true);
            // Query order follows the service, not the argument list: currency, price and language
            // come before the title, and true is written in lower case.
            AssertSent("PUT", "/rest/1.3/products/1?site=mysite&currency=EUR&price=9.5&language=DE&title=Guide&digital=true");
            await service.Products.DeleteProductAsync("1", "mysite");
            AssertSent("DELETE", "/rest/1.3/products/1?site=mysite");
        }

        [Fact]
        public async Task Quickstats_CountIsTheSaleFigure()
        {
            reply = (200, "{\"accountData\":{\"quickStatDate\":null,\"refund\":\"3\",\"sale\":\"12\"}}");
            // The count comes from "sale", giving 12 rather than the refund figure 3, and a null
            // quickStatDate must not stop the parse; account precedes startDate in the query even
            // though startDate is passed first.
            Assert.Equal(12, await service.Quickstats.GetQuickstatCountAsync(new DateOnly(2024, 5, 6), account: "acct"));
            AssertSent("GET", "/rest/1.3/quickstats/count?account=acct&startDate=2024-05-06");
        }

        [Fact]
        public async Task Shipping_ListAndShipNotice()
        {
            reply = (206, "{\"orderShipData\":[{\"receipt\":\"R1\",\"phone\":\"555\"},{\"receipt\":\"R2\"}]}");
            var list = await service.Shipping.GetShippingsAsync(ShippingStatus.NotShipped, days: 10, page: 1);
            // NotShipped is written as "notshipped"; listing uses shipping3 while the ship notice
            // below posts to shipping2.
            AssertSent("GET", "/rest/1.3/shipping3/list?status=notshipped&days=10", "1");
            // The second entry has no phone but still counts, giving 2 entries, and 206 again
            // means more pages.
            Assert.Equal(("555", 2, true), (list.Data.OrderShipData[0].Phone, list.Data.OrderShipData.Count, list.HasMore));

            reply = (200, "{\"shippingNoticeData\":{\"receipt\":\"R1\",\"carrier\":\"UPS\"}}");
            var notice = await service.Shipping.CreateShipNoticeAsync("R1", new DateOnly(2024, 6, 7), "UPS", "Z1", fillOrder: true);
            AssertSent("POST", "/rest/1.3/shipping2/shipnotice/R1?date=2024-06-07&carrier=UPS&tracking=Z1&fillOrder=true");
            Assert.Equal("UPS", notice.Carrier);
        }

        [Fact]
        public async Task Tickets_CreateAndList()
        {
            reply = (200, "{\"ticketData\":{\"ticketid\":\"31\",\"status\":\"OPEN\"}}");
            var ticket = await service.Tickets.CreateTicketAsync("R1", TicketTypeRequest.REFUND, TicketReasonRequest.Refund2, refundType: RefundType.PERCENT, refundAmount: 20);
            // Refund2 is sent as "ticket.type.refund.2", and the ticketid string "31" is read as
            // the number 31.
            AssertSent("POST", "/rest/1.3/tickets/R1?type=REFUND&reason=ticket.type.refund.2&refundType=PERCENT&refundAmount=20");
            Assert.Equal((31, "OPEN"), (ticket.TicketId.Value, ticket.Status));

            reply = (200, "{\"ticketData\":{\"ticketid\":\"31\"}}");
            var tickets = await service.Tickets.GetTicketsAsync(status: "OPEN", createDateFrom: new DateOnly(2024, 1, 1), page: 2);
            AssertSent("GET", "/rest/1.3/tickets/list?status=OPEN&createDateFrom=2024-01-01", "2");
            // The list result's Data is the ticket list itself; a lone ticketData object comes
            // back as a one-item list.
            Assert.Equal(31, Assert.Single(tickets.Data).TicketId);
        }

        [Fact]
        public async Task FailedStatus_RaisesClickBankApiException_AndADeveloperKeyJoinsTheAuthorization()
        {
            // Replacing the config after construction changes the very next request; with a
            // developer key set, Authorization becomes developer key, a colon, then API key, as in
            // "DEV-9:API-KEY1".
            service.OpenClickBankConfig = new OpenClickBankConfig { ApiKey = "API-KEY1", DeveloperKey = "DEV-9", BaseUrl = server.Url + "rest" };
            reply = (403, "Forbidden: missing role");

            var ex = await Assert.ThrowsAsync<ClickBankApiException>(() => service.Orders.GetOrderAsync("R1"));

            // The non-JSON body of the 403 is kept word for word in Response, next to the status
            // code.
            Assert.Equal((403, "Forbidden: missing role"), (ex.StatusCode, ex.Response));
            Assert.Equal("DEV-9:API-KEY1", Last.Headers["Authorization"]);
        }

        /// <summary>
        /// Mirrors NotificationService's key: the first 32 characters of the lowercase hex SHA-1
        /// taken as 32 ASCII bytes, an AES-256 key. EncryptCbc pads with PKCS7, so a 100-byte text
        /// gets 12 bytes of 0x0C (a full 16-byte text gets sixteen 0x10); the service decrypts with
        /// no padding mode and its trim of 0x00 to 0x1A takes these off.
        /// </summary>
        private static (string Cipher, string Iv) Encrypt(string json, string secretKey)
        {
            string hex = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(secretKey))).ToLowerInvariant();
            using var aes = Aes.Create();
            aes.Key = Encoding.ASCII.GetBytes(hex.Substring(0, 32));
            // AES blocks are 16 bytes, so the IV must be 16 bytes; 16 ASCII characters give
            // exactly that.
            byte[] iv = Encoding.ASCII.GetBytes("45D3C886F31895D4");
            return (Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(json), iv)), Convert.ToBase64String(iv));
        }

        [Fact]
        public void Notification_DecryptsAsDocumented_AndAWrongKeyFails()
        {
            // The text mixes a numeric version, a single lineItems object and an unknown newField,
            // so the parse must read a lone object as a list and skip fields it does not know.
            var (cipher, iv) = Encrypt("{\"receipt\":\"CWOGBZLN\",\"role\":\"VENDOR\",\"totalOrderAmount\":\"47.00\",\"version\":6.0,\"lineItems\":{\"itemNo\":\"1\",\"shippable\":\"false\"},\"newField\":1}", "MYSECRETKEY");

            var notification = service.Notifications.DecryptNotification(cipher, "MYSECRETKEY", iv);

            Assert.Equal(("CWOGBZLN", NotificationRole.VENDOR, 47.00m, "1"), (notification.Receipt, notification.Role.Value, notification.TotalOrderAmount.Value, notification.LineItems[0].ItemNo));
            Assert.StartsWith("{\"receipt\"", service.Notifications.DecryptNotificationJson(cipher, "MYSECRETKEY", iv));
            // With no padding check a wrong key still decrypts to some bytes, so here the failure
            // comes from the JSON check after decryption, which also raises ClickBankApiException.
            Assert.Throws<ClickBankApiException>(() => service.Notifications.DecryptNotification(cipher, "WRONGKEY", iv));
        }
    }
}
