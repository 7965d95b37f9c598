namespace Selnomex.Tara.Shared.FileFormats.Pdf
{
    /// <summary>
    /// Unknown is 0, so an unset value reads as Unknown.
    /// </summary>
    public enum PdfBookmarkAction
    {
        Unknown,
        GoTo,
    }

    /// <summary>
    /// Members after Unknown follow the PDF destination types /XYZ, /Fit, /FitH, /FitV, /FitR,
    /// /FitB, /FitBH and /FitBV. Unknown is 0, the default value.
    /// </summary>
    public enum PdfDestinationType
    {
        Unknown,
        ///<summary>Specifies defined x and y coordinates and in % of the target page defines the viewer that the coordinates to position at the top left corner of the window and the contents of the page magnified by some value often using a zoom factor of 100% (1.0).</summary>
        Xyz,
        ///<summary>Specifies that the page is zoomed by the viewer to fit the entire page in the applications window.</summary>
        Fit,
        ///<summary>Specifies that the page is positioned so that the entire width of the page just fits in the window.</summary>
        FitH,
        ///<summary>Specifies that the page is positioned so that the entirety of the height of the page just fits in the window.</summary>
        FitV,
        ///<summary>Specifies that a defined rectangular section of the page just fits the height and width of the viewers window.</summary>
        FitR,
        ///<summary>Fits the Bounding box of the page, i.e. the rectangle enclosing the visible objects.</summary>
        FitB,
        ///<summary>Fits the width of the page's marked content within the window.</summary>
        FitBh,
        ///<summary>Fits the heights of the page's marked content within the window.</summary>
        FitBv,
    }
}
