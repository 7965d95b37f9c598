/*
 * Declares review type ids, with 0 meaning none and 1 and 2 the system types. It also holds a
 * Methods interface that fetches, names, lists, saves and deletes review types, checks name
 * uniqueness per workgroup, and walks ancestor and child links.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class ReviewTypes
    {
        public class Constants
        {
            public const int Standard = 1;
            public const int Multiphase = 2;
            public const int None = 0;

            /// <summary>
            /// Lists Standard and Multiphase only, so None (0) is never counted as a system type.
            /// These ints are a different scale from the ReviewFlows string names, so the two
            /// cannot be compared directly.
            /// </summary>
            public static int[] SystemReviewTypeIds { get; } = { Standard, Multiphase };
        }

        public interface Methods
        {
            string GetReviewTypeName(LoginContext loginContext, int objectId);
            string GetReviewFlowByReviewType(LoginContext loginContext, int objectId);
            ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId);
            ReviewTypeDTO GetReviewType(LoginContext loginContext, int objectId, int workgroupId);
            bool IsReviewTypeNameExists(LoginContext loginContext, string reviewTypeName, int workgroupId);
            ReviewTypeDTO[] GetListOfReviewType(LoginContext loginContext, int workgroupId);
            ReviewTypeDTO[] GetListOfChildReviewType(LoginContext loginContext, int reviewTypeId);
            ReviewTypeDTO SetReviewType(LoginContext loginContext, ReviewTypeDTO reviewTypeDTO);
            bool DeleteReviewType(LoginContext loginContext, int objectId);
            ReviewTypeDTO[] GetReviewTypeAncestors(LoginContext loginContext, int reviewTypeId);
            ReviewTypeDTO[] ListAllReviewTypes(LoginContext loginContext, int workgroupId);
            ReviewTypeDTO[] ListAllAncestorReviewTypes(LoginContext loginContext, int workgroupId, bool isEnabledOnly = false);
            bool HasAssociatedChildReviewType(LoginContext loginContext, int reviewTypeId);
        }
    }
}
