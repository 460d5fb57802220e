namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IShipping3Client
    {
        System.Threading.Tasks.Task<int> GetShippingCountAsync(ShippingStatus? status = null, int? days = null, System.DateOnly? startDate = null, System.DateOnly? endDate = null, string receipt = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<ShippingList>> GetShippingsAsync(ShippingStatus? status = null, int? days = null, System.DateOnly? startDate = null, System.DateOnly? endDate = null, string receipt = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>Adds a shipping notice for an order.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (notice added)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ShippingNoticeData> CreateShipNoticeAsync(string receipt, System.DateOnly? date = null, string carrier = null, string tracking = null, string comments = null, string item = null, bool? fillOrder = null, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Displays shipment notices for a given order.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ShippingNoticeList> GetShipNoticeAsync(string receipt, System.Threading.CancellationToken cancellationToken = default);

    }

}
