using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using iTextSharp.text.pdf;
using Newtonsoft.Json;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    /// <summary>
    /// Extension methods
    /// </summary>
    public static class iTextSharpExtensions
    {
        private const int MaxLevel = 10;

        /// <summary>Largest difference, in points, at which two PDF measures count as equal.</summary>
        private const float PointTolerance = 0.01f;

        /// <summary>
        /// Compares two PDF measures (points) within PointTolerance, so sizes that went through
        /// rounding on their way in and out of a document still match.
        /// </summary>
        public static bool EqualsTo(this float value, float other)
        {
            return Math.Abs(value - other) <= PointTolerance;
        }

        /// <summary>Gets the pages.</summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public static IEnumerable<PdfDictionary> GetPages(this PdfReader reader)
        {
            if (reader == null)
            {
                yield break;
            }

            // PDF page numbers are 1-based.
            for (int page = 1; page <= reader.NumberOfPages; ++page)
            {
                yield return reader.GetPageN(page);
            }
        }

        /// <summary>Gets the annotations.</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="page">The page.</param>
        /// <param name="select">The select.</param>
        public static IEnumerable<T> GetAnnotations<T>(this PdfDictionary page, Func<PdfArray, int, T> select)
        {
            if (page == null)
            {
                yield break;
            }

            // A page with no /Annots entry yields nothing instead of failing.
            PdfArray annotations = page.GetAsArray(PdfName.Annots) ?? new PdfArray();

            for (int i = 0; i < annotations.Size; ++i)
            {
                yield return select(annotations, i);
            }
        }

        /// <summary>Gets the annotations.</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="select">The select.</param>
        public static IEnumerable<T> GetAnnotations<T>(this PdfReader reader, Func<PdfArray, int, T> select)
        {
            // Returns null, not an empty sequence, when the reader is null.
            return reader?.GetPages().SelectMany(x => x.GetAnnotations(select));
        }

        /// <summary>Removes the specified key.</summary>
        /// <param name="dict">The dictionary.</param>
        /// <param name="key">The key.</param>
        public static bool RemoveIfExists(this PdfDictionary dict, PdfName key)
        {
            if (dict.Contains(key))
            {
                dict.Remove(key);
                return true;
            }
            return false;
        }

        /// <summary>Gets the string.</summary>
        /// <param name="dict">The dict.</param>
        /// <param name="key">The key.</param>
        public static string GetString(this PdfDictionary dict, PdfName key)
        {
            // Contains is checked first so an absent key gives null. A key holding a non-string
            // object still reaches ToUnicodeString on a null result.
            return dict.Contains(key) ? dict.GetAsString(key).ToUnicodeString() : null;
        }

        /// <summary>Gets the date time.</summary>
        /// <param name="dict">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static DateTime GetDateTime(this PdfDictionary dict, PdfName key)
        {
            return dict.GetDateTime(key, DateTime.MinValue);
        }

        /// <summary>Gets the date time.</summary>
        /// <param name="dict">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value if parsing fails.</param>
        /// <returns></returns>
        public static DateTime GetDateTime(this PdfDictionary dict, PdfName key, DateTime defaultValue)
        {
            try
            {
                // PDF dates look like "D:20240101120000+01'00'": Substring(2) drops the "D:"
                // prefix and removing apostrophes leaves an offset that "zzz" can read. Dates
                // without an offset, with "Z", or without seconds are also accepted.
                return DateTime.TryParseExact(dict.GetString(key)?.Substring(2).Replace("'", ""), new[] { "yyyyMMddHHmmsszzz", "yyyyMMddHHmmssK", "yyyyMMddHHmmzzz", "yyyyMMddHHmmK" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) ? result : defaultValue;
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentNullException)
            {
                // Substring throws ArgumentOutOfRangeException, which derives from
                // ArgumentException, not ArgumentNullException, so a value shorter than two
                // characters escapes this filter.
                return defaultValue;
            }
        }

        /// <summary>Gets the rich text content.</summary>
        /// <param name="dict">The dict.</param>
        /// <param name="key">The key.</param>
        public static string GetRichTextContent(this PdfDictionary dict, PdfName key)
        {
            PdfString richText = dict.GetAsString(key);

            if (richText == null)
            {
                return null;
            }

            // The rich text must be well-formed XML, otherwise XDocument.Parse throws. Root.Value
            // concatenates every descendant text node, so markup and styling are dropped.
            XDocument xml = XDocument.Parse(richText.ToUnicodeString());

            return xml.Root?.Value;
        }

        /// <summary>Gets the color.</summary>
        /// <param name="dict">The dict.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static Color GetColor(this PdfDictionary dict, PdfName key)
        {
            PdfArray colorValues = dict.GetAsArray(key);
            if (colorValues != null)
            {
                if (colorValues.Size == 1)
                {
                    // PDF colour components are fractions from 0 to 1. A single component is gray,
                    // so it is scaled to 0 to 255 and used for all channels.
                    int gray = colorValues.GetAsNumber(0).GetValueFromFraction();
                    return Color.FromArgb(gray, gray, gray);
                }
                else if (colorValues.Size == 3)
                {
                    // Three components are treated as RGB. Four (CMYK) or zero fall through to
                    // Color.Empty.
                    return Color.FromArgb(colorValues.GetAsNumber(0).GetValueFromFraction(), colorValues.GetAsNumber(1).GetValueFromFraction(), colorValues.GetAsNumber(2).GetValueFromFraction());
                }
            }
            return Color.Empty;
        }

        /// <summary>Gets the color hex string.</summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string ToHexString(this Color color)
        {
            // Color.Empty maps to null rather than a string, so "no colour" stays distinguishable.
            return color.IsEmpty ? null : ColorTranslator.ToHtml(color);
        }

        /// <summary>
        /// Converts the hex color string to 3 element float array.
        /// </summary>
        /// <param name="colorHexString">The color hex string.</param>
        public static float[] HexToArray(this string colorHexString)
        {
            // Only "#RRGGBB" is accepted. The leading character is not checked, and any other
            // length gives null.
            if (colorHexString?.Length == 7)
            {
                float[] colorValues;

                try
                {
                    // RGB float value from 0.0 to 1.0
                    colorValues = new[] { (int.Parse(colorHexString.Substring(1, 2), NumberStyles.AllowHexSpecifier) / 255f), (int.Parse(colorHexString.Substring(3, 2), NumberStyles.AllowHexSpecifier) / 255f), (int.Parse(colorHexString.Substring(5, 2), NumberStyles.AllowHexSpecifier) / 255f) };
                }
                catch (Exception exception) when (exception is ArgumentException || exception is FormatException)
                {
                    return null;
                }

                return colorValues;
            }

            return null;
        }

        /// <summary>
        /// Gets the value from fraction. (e.g. 127/255)
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="key">The key.</param>
        /// <param name="max">The max value.</param>
        /// <param name="defaultValue">The default value.</param>
        public static int GetValueFromFraction(this PdfDictionary annotation, PdfName key, double max = 255d, int defaultValue = 0)
        {
            PdfNumber number = annotation.GetAsNumber(key);
            return number != null ? GetValueFromFraction(number, max) : defaultValue;
        }

        /// <summary>
        /// Gets the value from fraction. (e.g. 127/255)
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="max">The max value.</param>
        public static int GetValueFromFraction(this PdfNumber number, double max = 255d)
        {
            // Rounds rather than truncates, e.g. 0.5 * 255 = 127.5 becomes 128. Values outside 0
            // to 1 are not clamped.
            return (int)Math.Round(number.FloatValue * max);
        }

        /// <summary>
        /// Gets the RGB fraction value from one byte hex value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="max">The max value.</param>
        public static float GetFractionFromValue(this int value, float max = 255)
        {
            return value / max;
        }

        /// <summary>Gets the points.</summary>
        /// <param name="vertices"></param>
        public static IEnumerable<Point> GetPoints(this PdfArray vertices)
        {
            if (vertices == null)
            {
                return Enumerable.Empty<Point>();
            }

            // Numbers are paired as x,y in array order. Non-number entries are skipped, and an odd
            // trailing number is silently dropped by Partition.
            return vertices.ArrayList.OfType<PdfNumber>().Select(x => x.FloatValue).Partition(2).Select(p => new Point { x = p[0], y = p[1] });
        }

        /// <summary>
        /// Gets the quad points.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        public static IEnumerable<Point[]> GetQuadPoints(this PdfArray vertices)
        {
            // Each quad is four consecutive points (eight numbers). A final incomplete quad is
            // discarded.
            return vertices == null ? Enumerable.Empty<Point[]>() : vertices.GetPoints().Partition(4);
        }

        /// <summary>
        /// Partitions a List, Array, or IEnumerable into enumerated array chunks.
        /// </summary>
        /// <typeparam name="T">The input Enumerable, List, or Array type.  The output IEnumerable will be of type T[].</typeparam>
        /// <param name="source">The Enumerable to partition into chunks.</param>
        /// <param name="chunkSize">The partition size.</param>
        /// <returns></returns>
        public static IEnumerable<T[]> Partition<T>(this IEnumerable<T> source, int chunkSize)
        {
            // This check runs lazily, only when enumeration starts, because the method is an
            // iterator.
            if (chunkSize <= 0)
            {
                throw new ArgumentException(nameof(chunkSize));
            }

            if (source != null)
            {
                int chunkIndex = 0;
                T[] chunk = new T[chunkSize];
                foreach (T item in source)
                {
                    // A fresh array is allocated after each yield, so callers may keep the
                    // returned chunks without them being overwritten.
                    chunk[chunkIndex++] = item;

                    // Only full chunks are yielded. Leftover items at the end are discarded, e.g.
                    // 5 items with chunkSize 2 give two chunks.
                    if (chunkIndex >= chunkSize)
                    {
                        yield return chunk;
                        chunk = new T[chunkSize];
                        chunkIndex = 0;
                    }
                }
            }
        }

        /// <summary>Dumps the annotation.</summary>
        /// <param name="annotation">The annotation.</param>
        public static void DumpAnnotation(this PdfDictionary annotation)
        {
            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            using (JsonTextWriter writer = new JsonTextWriter(stringWriter))
            {
                DumpAnnotation(annotation, writer);
            }
            Debug.WriteLine(stringBuilder);
        }

        /// <summary>Dumps the annotation.</summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="level">The level.</param>
        private static void DumpAnnotation(PdfDictionary annotation, JsonWriter writer, int level = 0)
        {
            writer.WriteStartObject();
            foreach (PdfName key in annotation.Keys.OfType<PdfName>())
            {
                writer.WritePropertyName(key.ToString());
                // Parent and page references point back up the object graph, and following them
                // would loop or dump the whole page.
                if (key.Equals(PdfName.Parent) || key.Equals(PdfName.P))
                {
                    writer.WriteValue($"<{key} data omitted>");
                    continue;
                }
                // The level grows by two per nesting, one here and one in DumpPdfObject, so
                // MaxLevel 10 allows about five nested containers.
                DumpPdfObject(annotation.GetDirectObject(key), writer, level + 1);
            }
            writer.WriteEndObject();
        }

        /// <summary>Dumps the PDF array.</summary>
        /// <param name="pdfArray">The PDF array.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="level">The level.</param>
        private static void DumpPdfArray(PdfArray pdfArray, JsonWriter writer, int level = 0)
        {
            writer.WriteStartArray();
            for (int i = 0; i < pdfArray.Size; ++i)
            {
                DumpPdfObject(pdfArray[i], writer, level + 1);
            }
            writer.WriteEndArray();
        }

        /// <summary>Dumps the PDF object.</summary>
        /// <param name="value">The value.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="level">The level.</param>
        private static void DumpPdfObject(PdfObject value, JsonWriter writer, int level = 0)
        {
            // Cuts off deep or cyclic structures. The object is still described by type and text
            // instead of being dropped.
            if (level >= MaxLevel)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("error");
                writer.WriteValue($"Exceed max level: {level}");
                writer.WritePropertyName("type");
                writer.WriteValue(value.Type);
                writer.WritePropertyName("value");
                writer.WriteValue(value.ToString());
                writer.WriteEndObject();
                return;
            }

            switch (value.Type)
            {
                case PdfObject.BOOLEAN:
                    writer.WriteValue(((PdfBoolean)value).BooleanValue);
                    break;

                case PdfObject.NUMBER:
                    writer.WriteValue(((PdfNumber)value).DoubleValue);
                    break;

                case PdfObject.STRING:
                case PdfObject.NAME:
                    writer.WriteValue(value.ToString());
                    break;

                case PdfObject.ARRAY:
                    DumpPdfArray((PdfArray)value, writer, level + 1);
                    break;

                case PdfObject.DICTIONARY:
                    DumpAnnotation((PdfDictionary)value, writer, level + 1);
                    break;

                case PdfObject.NULL:
                    writer.WriteNull();
                    break;

                default:
                    writer.WriteStartObject();
                    writer.WritePropertyName("type");
                    writer.WriteValue(value.Type);
                    writer.WritePropertyName("value");
                    writer.WriteValue(value.ToString());
                    writer.WriteEndObject();
                    break;
            }
        }
    }
}
