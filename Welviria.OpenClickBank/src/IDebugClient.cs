namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public interface IDebugClient
    {
        System.Threading.Tasks.Task<string> GetDebugAsync(System.Threading.CancellationToken cancellationToken = default);
    }
}
