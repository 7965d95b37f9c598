/*
 * Records the outcome of importing one PDF annotation. The Status flags show whether it was
 * supported, imported, substituted, or hit an unexpected exception. Each boolean property reads or
 * sets a single bit through UpdateStatusFlag and leaves the other bits alone.
 */
using System;


namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import
{
	public class PdfCommentImportDetailedResult
	{
		[Flags]
		public enum ImportStatus
		{
			/// <summary>
			/// Processed is zero, so HasFlag(Processed) is true for every status, and counting it
			/// counts all results.
			/// </summary>
			Processed = 0,
			Supported = 1 << 0,
			Imported = 1 << 1,
			Substituted = 1 << 3,
			UnexpectedException = 1 << 2
		};

		public ImportStatus Status { get; set; } = ImportStatus.Processed;
		public int PageNumber { get; set; }
		public int Index { get; set; }

		public string OriginalType { get; set; }
		public string ImportedType { get; set; }
		public string CommentText { get; set; }

		public bool Success
		{
			get => Status.HasFlag(ImportStatus.Imported);
			set => UpdateStatusFlag(ImportStatus.Imported, value);
		}

		public bool IsUnexpectedException
		{
			get => Status.HasFlag(ImportStatus.UnexpectedException);
			set => UpdateStatusFlag(ImportStatus.UnexpectedException, value);
		}

		public bool IsSupported
		{
			get => Status.HasFlag(ImportStatus.Supported);
			set => UpdateStatusFlag(ImportStatus.Supported, value);
		}

		public bool IsSubstituted
		{
			get => Status.HasFlag(ImportStatus.Substituted);
			set => UpdateStatusFlag(ImportStatus.Substituted, value);
		}

		public string Message { get; set; }

		private void UpdateStatusFlag(ImportStatus status, bool set = true)
		{
			if (set)
			{
				Status |= status;
			}
			else
			{
				// Clearing masks out only the given bit; for example, Supported|Imported (3) with
				// Imported cleared leaves 1.
				Status = (ImportStatus) ((int) Status & ~(int) status);
			}
		}

		public override string ToString()
		{
			return $"[PageNumber: {PageNumber}][Index: {Index}][Success: {Success}][IsUnexpectedException: {IsUnexpectedException}][IsSupported: {IsSupported}][IsSubstituted: {IsSubstituted}][OriginalType: {OriginalType}][ImportedType: {ImportedType}][CommentText: {CommentText}][Message: {Message}]";
		}
	}
}
