namespace Selnomex.SelleTra.BusinessObjects.App_LocalResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OfflineTabletReview {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OfflineTabletReview() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selnomex.SelleTra.BusinessObjects.App_LocalResources.OfflineTabletReview", typeof(OfflineTabletReview).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to Accepted by.
        /// </summary>
        internal static string AcceptedBy {
            get {
                return ResourceManager.GetString("AcceptedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to by.
        /// </summary>
        internal static string By2 {
            get {
                return ResourceManager.GetString("By2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Closed by.
        /// </summary>
        internal static string ClosedBy {
            get {
                return ResourceManager.GetString("ClosedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last updated.
        /// </summary>
        internal static string LastUpdated {
            get {
                return ResourceManager.GetString("LastUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Merged by.
        /// </summary>
        internal static string MergedBy {
            get {
                return ResourceManager.GetString("MergedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to on.
        /// </summary>
        internal static string On2 {
            get {
                return ResourceManager.GetString("On2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Original category.
        /// </summary>
        internal static string OriginalCategory {
            get {
                return ResourceManager.GetString("OriginalCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Proposed change.
        /// </summary>
        internal static string ProposedChanges {
            get {
                return ResourceManager.GetString("ProposedChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Withdrawn by.
        /// </summary>
        internal static string WithdrawBy {
            get {
                return ResourceManager.GetString("WithdrawBy", resourceCulture);
            }
        }
    }
}
