/*
 * Writes the picture that stands for an embedded attachment inside a Word comment. AddNewPart must
 * be called first to create an image part under the shape relationship id, and its result is then
 * passed to EmbedIconIntoPart. The icon is read from a manifest resource of this assembly. The
 * resource name comes from the file format's icon settings or, when those are not used, from the
 * attachment's extension. If no resource of that name exists, the built-in default bytes are
 * written instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class WordEmbeddedIconPart
    {
        private const string IconResourcesDirectory = "Selnomex.Tara.BusinessServices.FileFormats.IconResources";
        private const string DefaultIconContentType = "image/x-emf";
        /// <summary>
        /// Decoded into _defaultIconBytes once per instance and written as-is whenever no resource
        /// icon is found.
        /// </summary>
        private const string DefaultIconBase64String = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAKsSURBVFhH7ZbZjtowFIZ5pL5gq2HfAmHf9+2FuOlcTMUNKgikSEhlhzP+kzhkgidwRr1rLf1KcoG/z8Y+duB/U7XxeEzIaDSi4XBIg8GA+v0B9fp96vV61O12qdPpULvdoVa7Tc1WixrNJjUaTarXG9TudIxSqfTN7o7fAL9cLnc5u3P25kzX65UmkwnNZjNIfV0CIwfwdDrRETnKHOkgc7Cee/G0cjAlILDZbOjt7RfVGw1D/4oEpl0l4MDx7iNgGAat12v6+fpK1Vrd0HWdJ4H/HAImXCUAuAO+F1itVrRcLmk+n9N0OqVKpWrYXT/XsOAcARt+N/0usFdA07QPyRUKZHf9XMNqNwUcuM/0728CeF+Ikf9eyCzEbKwpl88zBcRWkwI3sAtuAt2BhCWwc2e3F+voTHqOKYB9jq32EC4gjgDe3fD93hHI6jmeAIqMJYAZuIHNCJnbqOXTC7cEtrZAJqvzBFDhUFzUYHxLuC0ggKrRSwEtm+UJoLyaM+ABmwHM+VbBLQHApUA6k+EJoLZjBu7AiAT7wOXoHQGNKYCDBXvagbhFGHApkEprTAFxqn2cARvqCxfxwC2BEyVTaZ4AjlRnBjxQJVgxchlU00QqxROo1euWgOjcH4x8Dt9ud6ZAPMkUqNZqdBICaqA7/vA/tkAskeQJVKrVBwIW+BHcEYgneALlildAwGQE4FMw4oJLgWgszhQoV8ztI2EPoXbcYLdAJBbjCZTKZVNABVFGAZaBQDjKFCiWSs8JKIDeQCAUifIECkU/gd1TYBkIBMMRnkC+UDQrmIRxgN6YAqEwTwB3OPxQ1SE36OeFLSDucPjh38qPYIgngDscrlG4yeAygfMcRypONRwsqO0or6hwKDLY59hqWO1YcPjPMe0YOeDfX4I8gX+oBQLvEwJiQgPuVJwAAAAASUVORK5CYII=";

        private readonly IFileFormatManager _fileFormatManager;
        private readonly IFileLogger _fileLogger;

        private readonly MainDocumentPart _mainDocumentPart;
        private readonly string _shapeRId;
        private readonly string _formatName;
        
        private readonly byte[] _defaultIconBytes = Convert.FromBase64String(DefaultIconBase64String);

        public WordEmbeddedIconPart(IFileFormatManager fileFormatManager, IFileLogger fileLogger, MainDocumentPart mainDocumentPart, string shapeRId, string formatName)
        {
            _fileFormatManager = fileFormatManager;
            _fileLogger = fileLogger;

            _mainDocumentPart = mainDocumentPart;
            _shapeRId = shapeRId;
            _formatName = formatName;
        }

        public OpenXmlPart AddNewPart()
        {
            // The part is added to the comments part, not the main part, because the shape that
            // references _shapeRId sits inside a comment and Open XML relationship ids resolve
            // within the part that holds the reference.
            return _mainDocumentPart.WordprocessingCommentsPart.AddNewPart<ImagePart>(DefaultIconContentType, _shapeRId);
        }

        public void EmbedIconIntoPart(OpenXmlPart imagePart, string fileExtension)
        {
            var iconFileName = GetIconFileName(_fileFormatManager.GetFormat(_formatName), fileExtension);
            _fileLogger?.Log($"EmbedFileIntoPart: [iconFileName={iconFileName}]");

            // Starts as the default icon and is replaced only when the resource stream exists.
            var bytes = _defaultIconBytes;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(iconFileName))
            {
                if (stream != null)
                {
                    bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                }

                // Disposing the writer also closes the part stream, which completes the write.
                using (var binaryWriter = new BinaryWriter(imagePart.GetStream()))
                {
                    binaryWriter.Write(bytes);
                }
            }
        }

        /// <summary>
        /// Example: with UseDefaultIcon set and IconFileName "pdf.ico" the name is
        /// "…IconResources.pdf.ico"; otherwise the extension ".DOCX" from Path.GetExtension gives
        /// "…IconResources.docx.ico", since it keeps its leading dot, and an empty extension gives
        /// "…IconResources.ico".
        /// </summary>
        private static string GetIconFileName(FileFormatDTO fileFormatDto, string fileExtension)
        {
            if (fileFormatDto.UseDefaultIcon)
            {
                return $"{IconResourcesDirectory}.{fileFormatDto.IconFileName}";
            }

            var extension = string.IsNullOrEmpty(fileExtension) ? string.Empty : fileExtension.ToLower(CultureInfo.InvariantCulture);
            return $"{IconResourcesDirectory}{extension}.ico";
        }
    }
}
