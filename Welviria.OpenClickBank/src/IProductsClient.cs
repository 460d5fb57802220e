namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IProductsClient
    {
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<Product> GetProductAsync(string sku, string site = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task UpdateProductAsync(string sku, string site = null, Currency? currency = null, double? price = null, Language? language = null, string title = null, bool? digital = null, bool? physical = null, bool? digitalRecurring = null, bool? physicalRecurring = null, ProductCategory? categories = null, bool? skipConfirmationPage = null, string thankYouPage = null, string mobileThankYouPage = null, double? rebillPrice = null, double? rebillCommission = null, int? trialPeriod = null, RecurringFrequency? frequency = null, int? duration = null, string shippingProfile = null, string purchaseCommission = null, string description = null, int? image = null, string pitchPage = null, string mobilePitchPage = null, int? saleRefundDaysLimit = null, int? rebillRefundDaysLimit = null, string deliveryMethod = null, string deliverySpeed = null, bool? preRebillNotificationOverride = null, int? preRebillNotificationLeadTime = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task DeleteProductAsync(string sku, string site = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<ProductList>> GetProductsAsync(string site = null, ProductType? type = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

    }

}
