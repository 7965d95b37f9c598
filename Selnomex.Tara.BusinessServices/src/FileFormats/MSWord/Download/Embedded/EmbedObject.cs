/*
 * Builds the Word element that shows an embedded OLE object in a comment as a small picture. Get
 * makes a new shape id, points the VML image at the `_shapeRId` relationship, and ties an
 * OleObject with ProgId "Package" to that same shape and to the `_commentRId` relationship that
 * holds the object data. Both relationship ids must already exist in the part where the element is
 * placed.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Vml.Office;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class EmbedObject
    {
        /// <summary>
        /// ProgId written on every OleObject; "Package" is the generic OLE packager class.
        /// </summary>
        private const string DefaultProgramId = "Package";
        private readonly string _commentRId;
        private readonly string _shapeRId;
        private readonly string _style;
        public EmbedObject(string commentRId, string shapeRId)
        {
            this._commentRId = commentRId;
            this._shapeRId = shapeRId;
            // Displayed size is fixed at a 24pt square, whatever the embedded file is.
            this._style = "width:24pt;height:24pt";
        }

        /// <summary>
        /// Get EmbeddedObject for OLE (Object Linking and Embedding)
        /// see length, ref: https://msdn.microsoft.com/en-us/library/ff532347.aspx
        /// </summary>
        /// <returns> EmbeddedObject </returns>
        public EmbeddedObject Get()
        {
            // One id serves as both Shape.Id and OleObject.ShapeId, which is how the OLE object is
            // linked to the picture that stands for it.
            var shapeId = OpenXmlUtils.GetShapeId();

            var embeddedObject = new EmbeddedObject(
                    new Shape(
                        new ImageData
                        {
                            Title = new StringValue(""),
                            RelationshipId = new StringValue(_shapeRId)
                        })
                    {
                        Id = new StringValue(shapeId),
                        Style = new StringValue(_style),
                        PreferRelative = true
                    },
                    new OleObject
                    {
                        Type = OleValues.Embed,
                        ProgId = new StringValue(DefaultProgramId),
                        ShapeId = new StringValue(shapeId),
                        DrawAspect = OleDrawAspectValues.Content,
                        ObjectId = new StringValue(OpenXmlUtils.GetOleObjectId()),
                        Id = new StringValue(_commentRId)
                    })
            {
                // Original size is given in twentieths of a point, so 1200 means 60pt in each
                // direction.
                DxaOriginal = new StringValue(1200.ToString()),
                DyaOriginal = new StringValue(1200.ToString())
            };

            return embeddedObject;
        }
    }
}
