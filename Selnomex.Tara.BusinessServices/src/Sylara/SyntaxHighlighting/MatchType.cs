namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Values are distinct powers of two and so can be OR-ed, but without [Flags] ToString on
	/// StartTag | EndTag prints "3".
	/// </summary>
	public enum MatchType
	{
		/// <summary>
		/// Matched an XML/HTML start tag like: &lt;Tag&gt;.  
		/// </summary>
		StartTag = 0x01,
		/// <summary>
		/// Matched an XML/HTML end tag like: &lt;/Tag&gt;. 
		/// </summary>
		EndTag = 0x02,
		/// <summary>
		/// Matched a XML/HTML StandaloneTag tag like: &lt;Tag/&gt;.
		/// </summary>
		StandaloneTag = 0x04,
		/// <summary>
		/// Matched a XML/HTML comments tag like: &lt;!--comments--&gt;. 
		/// </summary>
		Comments = 0x08,
		/// <summary>
		/// Matched an identifier start of a tuple.
		/// </summary>
		StartIdentifier = 0x10,
		/// <summary>
		/// Matched an ending identifier of a tuple.
		/// </summary>
		EndIdentifier = 0x20
	}
}
