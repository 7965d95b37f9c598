/*
 * Parses and formats Vault document references, and turns Vault REST responses into a status
 * object. VeevaExtRef splits a colon-separated reference into document id, major and minor
 * version, checkout mode and an optional binder id, and ToString writes the same parts back in
 * that order. VeevaResponseStatus reads the whole JSON body of a WebResponse once in its
 * constructor. It then exposes the id, the response status, the error list and an invalid-session
 * flag taken from that body.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Collections.Generic;
using System.IO;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    // Vault external reference
    public class VeevaExtRef
    {
        public VeevaExtRef(string extRef)
        {
            // Throws an exception if the extRef does not meet the format requirements
            string[] segments = extRef.Split(':');
            // E.g. "123:2:1:edit" gives DocId 123, MajorVersion 2, MinorVersion 1 and CheckoutMode
            // "edit"; int.Parse throws on a non-numeric part.
            if (segments.Length < 4)
            {
                throw new ApplicationException("Veeva ext ref is not valid - " + extRef);
            }

            DocId = int.Parse(segments[0]);
            MajorVersion = int.Parse(segments[1]);
            MinorVersion = int.Parse(segments[2]);
            CheckoutMode = segments[3];

            // could have a 5th part - BinderId
            if (segments.Length == 5)
            {
                // BinderId is set only with exactly five segments; otherwise it stays 0 and
                // IsBinder is false.
                BinderId = int.Parse(segments[4]);
            }
        }

        public int DocId { get; private set; }
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public string CheckoutMode { get; private set; }
        public int BinderId { get; private set; }

        public bool IsBinder => BinderId > 0;

        public override string ToString()
        {
            // A binder id of 0 or less is left off, so "123:2:1:edit" and "123:2:1:edit:45" both
            // come back as they were parsed.
            if (IsBinder)            
                return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}",
                                      DocId,
                                      ':',
                                      MajorVersion,
                                      ':',
                                      MinorVersion,
                                      ':',
                                      CheckoutMode,
                                      ':',
                                      BinderId);
            
            return string.Format("{0}{1}{2}{3}{4}{5}{6}",
                                  DocId,
                                  ':',
                                  MajorVersion,
                                  ':',
                                  MinorVersion,
                                  ':',
                                  CheckoutMode);
        }
    }

    class VeevaResponseStatus
    {
        internal const string INVALID_SESSION_ID = "INVALID_SESSION_ID";
       
        internal class Error
        {
            internal string Type { get; set; }
            internal string Message { get; set; }
            internal readonly List<Property> Properties = new List<Property>();
        }

        internal class Property
        {
            internal string Name { get; set; }
            internal bool Required { get; set; }
        }

        internal VeevaResponseStatus(WebResponse webResponse)
        {
            Stream responseStream = webResponse.GetResponseStream();
            if(responseStream != null)
            {
                StreamReader readStream = new StreamReader(responseStream);
                string jsonresult = readStream.ReadToEnd();
                ResponseJson = JObject.Parse(jsonresult);
            }
            
            // Id comes from the top-level id, then document.id, then data[0].id, each tried only
            // while Id is still 0, so 0 means no id was found.
            Id = ResponseJson["id"] != null ? (ulong)ResponseJson["id"] : 0;
            if (Id == 0 && ResponseJson.ContainsKey("document"))
            {
                Id = ResponseJson["document"]["id"] != null ? (ulong) ResponseJson["document"]["id"] : 0;
            }

            if (Id == 0 && ResponseJson.ContainsKey("data"))
            {
                JToken token = ResponseJson.SelectToken("data[0].id");
                // TryParse on the token's string keeps a missing or non-numeric data id at 0
                // instead of throwing.
                Id = ulong.TryParse(token?.Value<string>(), out ulong uid) ? uid : 0;
                
            }

            Status = ResponseJson["responseStatus"] != null ? (string)ResponseJson["responseStatus"] : string.Empty;
            if (ResponseJson["errors"] == null)
                return;

            foreach (JToken errorInfo in ResponseJson["errors"])
            {
                Error error = new Error
                {
                    Type = (string)errorInfo["type"],
                    Message = (string)errorInfo["message"]
                };

                // Assigned for every error, so the flag reflects only the last error's type.
                InvalidSession = error.Type == INVALID_SESSION_ID;

                if (errorInfo["properties"] != null)
                {
                    foreach (JObject property in errorInfo["properties"])
                    {
                        // Each property cast needs "name" and "required" values that convert to
                        // string and bool.
                        error.Properties.Add(
                            new Property
                            {
                                Name = (string)property["name"],
                                Required = (bool)property["required"]
                            });
                    }
                }
                Errors.Add(error);
            }
        }
        
        internal ulong Id { get; }

        internal string Status { get; }

        internal JObject ResponseJson { get; }

        public readonly bool InvalidSession;

        internal readonly List<Error> Errors = new List<Error>();
    }
}
