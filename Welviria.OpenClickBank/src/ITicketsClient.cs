namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface ITicketsClient
    {
        /// <summary>Create a ticket.</summary>
        /// <param name="receipt">Unique number for the single or rebilled transaction. Alphanumeric containing a minimum of 3 and a maximum of 20 characters.</param>
        /// <returns>Success (ticket created)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<TicketData> CreateTicketAsync(string receipt, TicketTypeRequest? type = null, TicketReasonRequest? reason = null, string sku = null, string comment = null, RefundType? refundType = null, double? refundAmount = null, bool? retainSubscription = null, System.Threading.CancellationToken cancellationToken = default);
        System.Threading.Tasks.Task<TicketData> GetTicketAsync(int id, System.Threading.CancellationToken cancellationToken = default);
        /// <summary>Updates an open ticket. Signed API key must be for the 'sending' vendor.</summary>
        /// <returns>Success (ticket updated)</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ShippingNoticeList> UpdateTicketAsync(int id, TicketAction? action = null, string comment = null, TicketTypeRequest? type = null, System.Threading.CancellationToken cancellationToken = default);
        /// <param name="type">REFUND or CANCEL</param>
        /// <param name="status">OPEN or CLOSED</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<int> GetTicketCountAsync(TicketTypeRequest? type = null, string status = null, string receipt = null, System.Threading.CancellationToken cancellationToken = default);
        /// <param name="type">REFUND or CANCEL</param>
        /// <param name="status">OPEN or CLOSED</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<TicketList>> GetTicketsAsync(TicketTypeRequest? type = null, string status = null, string receipt = null, System.DateOnly? createDateFrom = null, System.DateOnly? createDateTo = null, System.DateOnly? updateDateFrom = null, System.DateOnly? updateDateTo = null, System.DateOnly? closeDateFrom = null, System.DateOnly? closeDateTo = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);
        /// <param name="refundType">FIXED or PERCENT</param>
        /// <param name="refundAmount">Will default to 100% if amount not specified; For percent please send 20 to indicate 20%</param>
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<PartialRefundData> GetTicketRefundAmountsAsync(string receipt, RefundType? refundType = null, double? refundAmount = null, string sku = null, System.Threading.CancellationToken cancellationToken = default);
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ShippingNoticeList> ReturnedTicketAsync(int id, System.Threading.CancellationToken cancellationToken = default);

    }

}
