namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FeedbackBaseBusinessObject {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FeedbackBaseBusinessObject() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selnomex.Tara.TaraWeb.Review.BusinessObjects.Resources.FeedbackBaseBusinessObject", typeof(FeedbackBaseBusinessObject).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string err_FeedbackMustBeInExistedDocument {
            get {
                return ResourceManager.GetString("err_FeedbackMustBeInExistedDocument", resourceCulture);
            }
        }

        internal static string err_FeedbackMustBeInExistedParagraph {
            get {
                return ResourceManager.GetString("err_FeedbackMustBeInExistedParagraph", resourceCulture);
            }
        }

        internal static string err_FeedbackMustBeInExistedReview {
            get {
                return ResourceManager.GetString("err_FeedbackMustBeInExistedReview", resourceCulture);
            }
        }
    }
}
