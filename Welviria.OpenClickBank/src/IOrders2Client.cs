namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IOrders2Client
    {
        /// <summary>Update address for orders that have not yet been shipped.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (address information updated)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ChangeAddressOrderAsync(string receipt, string address1 = null, string city = null, string countryCode = null, string firstName = null, string lastName = null, string address2 = null, string county = null, string province = null, string postalCode = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Updates the rebill date or product SKU for a given order.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (order updated)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ChangeDateOrderAsync(string receipt, System.DateOnly? changeDate = null, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Replaces a product with a new product. Note: Upgrade and Downgrade customers orders are not eligible for product changes.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (product updated)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ChangeProductOrderAsync(string receipt, string oldSku = null, string newSku = null, bool? carryAffiliate = null, bool? applyProratedRefund = null, System.DateOnly? nextRebillDate = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Extends an expiring order to a future charge date that is further out than it is currently set to expire.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (order extended)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ExtendOrderAsync(string receipt, int? numPeriods = null, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Get a specific order by product and transaction.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<OrderList> GetOrderAsync(string receipt, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task GetOrderStatusAsync(string receipt, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Displays the count of orders based on query parameters.</summary>
        /// <param name="startDate">Date of earliest results (defaults to 30 days before endDate).</param>
        /// <param name="endDate">Date of latest results (defaults to today).</param>
        /// <param name="type">The type of transaction being requested.</param>
        /// <param name="vendor">The nickname of your ClickBank account.</param>
        /// <param name="affiliate">The nickname of the affiliate ClickBank account.</param>
        /// <param name="lastName">The last name of the customer. When a last name is provided, the search will return transactions containing a match for all of the words provided. This means that whole word matches are preferred, but results may be returned that contain all of the words provided. For example, a query using the last name parameter only containing the value "McKenzie" would match all last names containing the words Mc and Kenzie.</param>
        /// <param name="item">Your item's representative sku number.</param>
        /// <param name="email">The email address of the customer.</param>
        /// <param name="tid">The tracking ID passed for an affiliate when the customer clicked through the 1-click upsell or downsell page.</param>
        /// <param name="postalCode">The postal code for the address of the customer.</param>
        /// <param name="role">The role of your account for the age of the transaction.  VENDOR - account in the Vendor Account field AFFILIATE - account in the Affiliate Account field.</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<int> GetOrderCountAsync(System.DateOnly? startDate = null, System.DateOnly? endDate = null, TransactionType? type = null, string vendor = null, string affiliate = null, string lastName = null, string item = null, string email = null, string tid = null, string postalCode = null, RoleAccount? role = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Displays transactional based on query parameters.</summary>
        /// <param name="startDate">Date of earliest results (defaults to 30 days before endDate).</param>
        /// <param name="endDate">Date of latest results (defaults to today).</param>
        /// <param name="type">The type of transaction being requested.</param>
        /// <param name="vendor">The nickname of your ClickBank account.</param>
        /// <param name="affiliate">The nickname of the affiliate ClickBank account.</param>
        /// <param name="lastName">The last name of the customer. When a last name is provided, the search will return transactions containing a match for all of the words provided. This means that whole word matches are preferred, but results may be returned that contain all of the words provided. For example, a query using the last name parameter only containing the value "McKenzie" would match all last names containing the words Mc and Kenzie.</param>
        /// <param name="item">Your item's representative sku number.</param>
        /// <param name="email">The email address of the customer.</param>
        /// <param name="tid">The tracking ID passed for an affiliate when the customer clicked through the 1-click upsell or downsell page.</param>
        /// <param name="role">The role of your account for the age of the transaction.  VENDOR - account in the Vendor Account field AFFILIATE - account in the Affiliate Account field.</param>
        /// <param name="postalCode">The postal code for the address of the customer.</param>
        /// <param name="amount">Purchase only. Single price of item to be queried. Ignored if type is set to Rebill.</param>
        /// <param name="page">page of result list to display.</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<OrderList>> GetOrdersAsync(System.DateOnly? startDate = null, System.DateOnly? endDate = null, TransactionType? type = null, string vendor = null, string affiliate = null, string lastName = null, string item = null, string email = null, string tid = null, RoleAccount? role = null, string postalCode = null, double? amount = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Get a list of all upsells that have occurred for a specific receipt encompassing the individual purchase date and all subsequent rebill cycles associated with that receipt. The original receipt as well as all descendant upsells will be returned as an array of OrderSchema objects.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<OrderList> GetOrderUpsellsAsync(string receipt, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Pauses an order until the specified restart date. Note: Orders may only be paused once.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (order paused) </returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PauseOrderAsync(string receipt, System.DateOnly? restartDate = null, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Stops pausing a currently paused order and continues charges on the original charge date. Paused Orders may only be paused once.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (order reinstated)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task ReinstateOrderAsync(string receipt, string sku = null, System.Threading.CancellationToken cancellationToken = default);
    }
}
