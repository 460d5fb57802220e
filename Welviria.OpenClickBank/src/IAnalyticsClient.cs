namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IAnalyticsClient
    {
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AnalyticStatus> GetStatusAsync(System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsCompletingIn30DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsCompletingIn60DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsCanceledLast30DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsCanceledLast60DaysAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsByStartDateAsync(RoleAccount role, string account, System.DateOnly startDate, System.DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsByCancelDateAsync(RoleAccount role, string account, System.DateOnly startDate, System.DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsByNextPaymentDateAsync(RoleAccount role, string account, System.DateOnly startDate, System.DateOnly endDate, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsByStatusDateAsync(RoleAccount role, string account, SubscriptionStatus status, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SubscriptionDetailResult> GetSubscriptionDetailsAsync(RoleAccount role, string account, SubscriptionDetailRowOrderBy? orderBy = null, SortDirection? sortDirection = null, System.Threading.CancellationToken cancellationToken = default);

        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<SubscriptionTrendsData>> GetSubscriptionTrendsAsync(RoleAccount role, string account, System.DateOnly startDate, System.DateOnly endDate, string groupBy = null, int? productId = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

        [System.Obsolete]
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<AnalyticsResult>> GetStatisticsByRoleAndDimensionAsync(RoleAccount role, Dimension dimension, string account, System.DateOnly? startDate = null, System.DateOnly? endDate = null, Dimension? dimensionFilter = null, System.Collections.Generic.IEnumerable<DimensionColumn> select = null, DimensionColumn? orderBy = null, bool? sortAscending = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

        [System.Obsolete]
        /// <returns>Success</returns>
        /// <exception cref="ClickBankApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClickBankResponse<AnalyticsResult>> GetStatisticsByRoleAndDimensionSummaryAsync(RoleAccount role, Dimension dimension, string account, SummaryType summaryType, System.DateOnly? startDate = null, System.DateOnly? endDate = null, Dimension? dimensionFilter = null, System.Collections.Generic.IEnumerable<DimensionColumn> select = null, DimensionColumn? orderBy = null, bool? sortAscending = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

    }

}
