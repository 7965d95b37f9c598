/*
 * Base for save results: a Result<T> with an IsDataOutdated flag.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class GeneralSaveResultModel<T> : Result<T>
    {
        public bool IsDataOutdated { get; set; }

        /// <summary>
        /// Copies only success, entity and message from the given result; IsDataOutdated starts
        /// false.
        /// </summary>
        public GeneralSaveResultModel(Result<T> result) : base(result.Success, result.Entity, result.Message)
        {
        }

        public GeneralSaveResultModel(bool success, T entity = default(T), string message = null) : base(success, entity, message)
        {
        }
    }
}
