namespace Selnomex.Tara.Common
{
    public static class ExceptionCode
    {

        /// <summary>
        /// Outcomes of validating a publish-zone request; NoError takes the value zero.
        /// </summary>
        public enum PublishZoneValidationErrorCode
        {
            NoError,
            SaveOnlyFromWordPlugin,
            InvalidEditId,
            DocumentNotInEditingMode,
            InvalidLoginId,
            ReviewRecordNotFound,
            ReviewIsCompleted,
            NotAllowZoneActions,
            NotAuthorisedToComplete,
            DataIsOutdated,
            ActionIsConflicts,
            NotAParticipant
        }
    }
}
