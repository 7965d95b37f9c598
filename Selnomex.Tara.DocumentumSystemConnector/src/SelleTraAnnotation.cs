/*
 * Plain data holder that pairs a document id with a review title.
 */
namespace Selnomex.Tara.DocumentumSystemConnector
{
    public class SelleTraAnnotation
    {
        public int documentid;
        public string reviewtitle;
    }
}
