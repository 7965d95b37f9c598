/*
 * Declares a review filter that is set up from an XML configuration element and a BSManager
 * through Init, and then answers for each review whether it belongs to the archive set.
 */
using Selnomex.Tara.BusinessServices.BusinessObjects;
using System.Xml;

namespace Selnomex.Tara.BusinessServices.Interface
{
    public interface IArchiveSetFilter
    {
        void Init(XmlElement configElement, BSManager bsManager);
        bool IsReviewInArchiveSet(Review review);
    }
}
