namespace Selnomex.Tara.BSInterface.DTOs
{
    using System;
    using Newtonsoft.Json;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
	[Serializable]
	public class FileContentDTO
	{
        [JsonProperty("contentType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ContentType;
        [JsonProperty("fileExtension", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileExtension;
        [JsonProperty("fileName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileName;
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Data;
        [JsonProperty("extRef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ExtRef;
        [JsonProperty("title", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Title;
	}
}
