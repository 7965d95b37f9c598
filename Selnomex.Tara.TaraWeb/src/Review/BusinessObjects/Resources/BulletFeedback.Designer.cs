namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BulletFeedback {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal BulletFeedback() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selnomex.Tara.TaraWeb.Review.BusinessObjects.Resources.BulletFeedback", typeof(BulletFeedback).Assembly);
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

        internal static string err_bulletTextCannotBeEmpty {
            get {
                return ResourceManager.GetString("err_bulletTextCannotBeEmpty", resourceCulture);
            }
        }

        internal static string err_DuplicateEntry {
            get {
                return ResourceManager.GetString("err_DuplicateEntry", resourceCulture);
            }
        }

        internal static string err_NoEditToClosedFeedback {
            get {
                return ResourceManager.GetString("err_NoEditToClosedFeedback", resourceCulture);
            }
        }

        internal static string err_NoLongerExists {
            get {
                return ResourceManager.GetString("err_NoLongerExists", resourceCulture);
            }
        }
    }
}
