namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IQuickstatsClient
    {
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<int> GetQuickstatCountAsync(System.DateOnly? startDate = null, System.DateOnly? endDate = null, string account = null, System.Threading.CancellationToken cancellationToken = default);

        System.Threading.Tasks.Task<AccountList> GetQuickstatAccountsAsync(System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AccountList> GetQuickstatsAsync(System.DateOnly? startDate = null, System.DateOnly? endDate = null, string account = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

    }

}
