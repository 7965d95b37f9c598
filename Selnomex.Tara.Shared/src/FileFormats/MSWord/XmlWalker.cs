using System;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// Types of noneditable content
    /// </summary>
    [Flags]
    public enum NonEditableContentType
    {
        /// <summary>
        /// Legacy control - Text (FORMTEXT)
        /// </summary>
        LegacyControlTextField = NonEditableDataType.LegacyControlTextField, 
        /// <summary>
        /// Legacy control - CheckBox (FORMCHECKBOX)
        /// </summary>
        LegacyControlCheckBox = NonEditableDataType.LegacyControlCheckBox,
        /// <summary>
        /// Legacy control - Drop down (FORMDROPDOWN)
        /// </summary>
        LegacyControlDropDown = NonEditableDataType.LegacyControlDropDown,
        /// <summary>
        /// Legacy control - Frame (FORMFRAME)
        /// </summary>
        LegacyControlFrame = NonEditableDataType.LegacyControlFrame,
        /// <summary>
        /// Any kind of Legacy control
        /// </summary>
        LegacyControl = LegacyControlTextField | LegacyControlCheckBox | LegacyControlDropDown | LegacyControlFrame,
        
        /// <summary>
        /// ContentControl - Rich Text 
        /// </summary>
        ContentControlRichText = NonEditableDataType.ContentControlRichText, 
        /// <summary>
        /// ContentControl - Plain Text
        /// </summary>
        ContentControlPlainText = NonEditableDataType.ContentControlPlainText,
        /// <summary>
        /// ContentControl - Picture
        /// </summary>
        ContentControlPicture = NonEditableDataType.ContentControlPicture, 
        /// <summary>
        /// ContentControl - Building Block Gallery
        /// </summary>
        ContentControlBuildingBlockGallery = NonEditableDataType.ContentControlBuildingBlockGallery,
        /// <summary>
        /// ContentControl - Check Box
        /// </summary>
        ContentControlCheckBox = NonEditableDataType.ContentControlCheckBox, 
        /// <summary>
        /// ContentControl - Combo Box
        /// </summary>
        ContentControlComboBox = NonEditableDataType.ContentControlComboBox,
        /// <summary>
        /// ContentControl - Drop List (Dropdown)
        /// </summary>
        ContentControlDropDown = NonEditableDataType.ContentControlDropDown,
        /// <summary>
        /// ContentControl - Date Picker
        /// </summary>
        ContentControlDatePicker = NonEditableDataType.ContentControlDatePicker,
        /// <summary>
        /// ContentControl - Repeating Section
        /// </summary>
        ContentControlRepeatingSection = NonEditableDataType.ContentControlRepeatingSection,
        /// <summary>
        /// Content controls other than combo box
        /// </summary>
        ContentControl = ContentControlRichText | ContentControlPlainText | ContentControlPicture
                            | ContentControlBuildingBlockGallery | ContentControlCheckBox
                            | ContentControlDropDown | ContentControlDatePicker | ContentControlRepeatingSection,

        /// <summary>
        /// Simple Field code - runs are between fldSimple open and close mark
        /// </summary>
        FieldCodeSimple = 1 << 13, // 8192
        /// <summary>
        /// Complex Field code - runs are between fieldBegin and fieldEnd marks and are tokenized
        /// </summary>
        FieldCodeBeginEnd = 1 << 14, // 16384
        /// <summary>
        /// Field code PAGE - only simple form is supported (fldSimple)
        /// </summary>
        FieldCodeSimplePage = 1 << 16, // 65536
        /// <summary>
        /// Field code PAGE - only complex form is supported (fieldBegin and fieldEnd mark groups runs)
        /// </summary>
        FieldCodeComplexPage = 1 << 17, // 131072
        /// <summary>
        /// Field code INCLUDETEXT - only complex form is supported
        /// </summary>
        FieldCodeComplexIncludeText = 1 << 18, // 262144
        /// <summary>
        /// Field code types.
        /// </summary>
        FieldCode = FieldCodeSimple | FieldCodeBeginEnd | FieldCodeComplexPage | FieldCodeComplexIncludeText
                        | 0x7,

        /// <summary>
        /// OfficeMath
        /// </summary>
        OfficeMath = 1 << 15, // 32768

        /// <summary>
        /// Deletable content type. This is combination of Office Math and the field codes other than INCLUDETEXT
        /// </summary>
        DeletableContentType = OfficeMath | FieldCodeSimple | FieldCodeBeginEnd | FieldCodeSimplePage | FieldCodeComplexPage,

        /// <summary>
        /// Footnote reference mark - Word 2007 and above
        /// </summary>
        FootnoteReference2007AndAbove = 1 << 19, // 524288
        /// <summary>
        /// Footnote reference mark - below Word 2007
        /// </summary>
        FootnoteReference2007AndBelow = 1 << 20, // 1048576
        /// <summary>
        /// Endnote reference mark - below Word 2007
        /// </summary>
        EndnoteReference2007AndBelow = 1 << 21, // 2097152
        /// <summary>
        /// Endnote reference mark - Word 2007 and above
        /// </summary>
        EndnoteReference2007AndAbove = 1 << 22, // 4194304
        /// <summary>
        /// Hyperlink
        /// </summary>
        Hyperlink = 1 << 23, // 8388608

        /// <summary>
        /// Word controls that are tracked and shown to the reviewer: legacy form fields and content
        /// controls (the combo box is editable, so it is not one of them).
        /// </summary>
        ContentTypesToShow = LegacyControl | ContentControl,
    }

    /// <summary>
    /// Different non-editable constructs that could be found in Word document
    /// </summary>
    public enum NonEditableDataType
    {
        /// <summary>
        /// Legacy text form field that is defined by FORMTEXT token
        /// </summary>
        LegacyControlTextField = 1,
        /// <summary>
        /// Legacy check box form field that is defined by FORMCHECKBOX token
        /// </summary>
        LegacyControlCheckBox = 2,
        /// <summary>
        /// Legacy drop down list form field that is defined by FORMDROPDOWN token
        /// </summary>
        LegacyControlDropDown = 4,
        /// <summary>
        /// Legacy frame that is defined by FORMFRAME token
        /// </summary>
        LegacyControlFrame = 8,

        /// <summary>
        /// Content Control: Rich Text
        /// </summary>
        ContentControlRichText = 16,
        /// <summary>
        /// Content Control: Plain Text
        /// </summary>
        ContentControlPlainText = 32,
        /// <summary>
        /// Content Control: Picture
        /// </summary>
        ContentControlPicture = 64,
        /// <summary>
        /// Content Control: Building Block Gallery
        /// </summary>
        ContentControlBuildingBlockGallery = 128,
        /// <summary>
        /// Content Control: Check Box
        /// </summary>
        ContentControlCheckBox = 256,
        /// <summary>
        /// Content Control: Combo Box
        /// </summary>
        ContentControlComboBox = 512,
        /// <summary>
        /// Content Control: Drop down list
        /// </summary>
        ContentControlDropDown = 1024,
        /// <summary>
        /// Content Control: Date picker
        /// </summary>
        ContentControlDatePicker = 2048,
        /// <summary>
        /// Content Control: Repeating Section
        /// </summary>
        ContentControlRepeatingSection = 4096,
    }
}
