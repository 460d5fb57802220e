namespace Welviria.OpenClickBank
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public enum Language
    {
        [System.Runtime.Serialization.EnumMember(Value = @"DE")]
        DE = 0,
        [System.Runtime.Serialization.EnumMember(Value = @"EN")]
        EN = 1,
        [System.Runtime.Serialization.EnumMember(Value = @"ES")]
        ES = 2,
        [System.Runtime.Serialization.EnumMember(Value = @"FR")]
        FR = 3,
        [System.Runtime.Serialization.EnumMember(Value = @"IT")]
        IT = 4,
        [System.Runtime.Serialization.EnumMember(Value = @"PT")]
        PT = 5,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v10.0.0.0))")]
    public enum ProductType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"nil")]
        NIL = 0,
        [System.Runtime.Serialization.EnumMember(Value = @"STANDARD")]
        STANDARD = 1,
        [System.Runtime.Serialization.EnumMember(Value = @"RECURRING")]
        RECURRING = 2,
    }

    public enum NotificationRole
    {
        nil = 0,
        VENDOR = 1,
        AFFILIATE = 2,
        JV_UPSELL = 3,
    }
}
