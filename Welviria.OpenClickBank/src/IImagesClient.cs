namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IImagesClient
    {
        System.Threading.Tasks.Task<ClickBankResponse<ImageListResult>> GetImagesAsync(string site = null, ImageType? type = null, bool? approvedOnly = null, int? page = null, System.Threading.CancellationToken cancellationToken = default);

    }
}
