/*
 * Two product-name const strings, compiled into every caller that uses them.
 */
namespace Selnomex.Tara.BSInterface {
   public class Product {
    public const string PRODUCT_NAME_SELLETRA = "SelleTra";
    public const string PRODUCT_NAME_PLEASECOMPOSE = "PleaseCompose";
   }
}
