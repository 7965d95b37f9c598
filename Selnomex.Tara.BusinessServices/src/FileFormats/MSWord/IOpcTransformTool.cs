using System.Collections.Generic;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    /// <summary>
    /// Defines an interface of a tool for OPC file format
    /// transformations for MS WORD - TARA acceptance testing
    /// purposes. The tool is accessible in the Tara node client
    /// cli.
    /// </summary>
    public interface IOpcTransformTool
    {
        /// <summary>
        /// Performs URI encoding.
        /// </summary>
        /// <remarks>
        /// Relationship Id's is a valid xml attribute name, and it is however a string reference of a
        /// OPC file name. It may contain invallid character to Uri if it is to
        /// take the appropriate(logical xml value) or a valid relationship to
        /// a file part. Hence a pair relationId:fileUri is used in this operation.
        /// </remarks>
        /// <param name="fileName">a given file's name being tarnsformed</param>
        void EncodeUris(string fileName);

        /// <summary>
        /// Performs URI decoding.
        /// </summary>
        /// <param name="filename">a given file's name being tarnsformed</param>
        /// <param name="updatedUriMapping">lookup dictionary, expects exetended uri with 
        /// decoded part uri as a value</param>
        void DecodeUris(string filename, Dictionary<string, string> updatedUriMapping);

        /// <summary>
        /// Loads the content of an xml file and persists it to OPC note/part.
        /// </summary>
        /// <param name="doc">xml</param>
        /// <param name="path">an initial OPC file path, for a given xml after conversion 
        /// to be persisted on</param>
        void XmlToOpc(XDocument doc, string path);
    }
}
