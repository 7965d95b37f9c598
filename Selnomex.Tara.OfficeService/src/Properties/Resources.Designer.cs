namespace Selnomex.Tara.OfficeService.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selnomex.Tara.OfficeService.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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
        ///   Looks up a localized string similar to This aborts the conversion in progress, stops the office service and closes the program. Continue?.
        /// </summary>
        internal static string General_AbortAndStopWarning {
            get {
                return ResourceManager.GetString("General_AbortAndStopWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The office service could not be started..
        /// </summary>
        internal static string General_StartupFailure {
            get {
                return ResourceManager.GetString("General_StartupFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This stops the office service and closes the program. Continue?.
        /// </summary>
        internal static string General_StopWarning {
            get {
                return ResourceManager.GetString("General_StopWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The office service is busy with a conversion and cannot be stopped now. Try again later, or use Abort and Stop..
        /// </summary>
        internal static string General_UnableToStopDueToServiceIsBusy {
            get {
                return ResourceManager.GetString("General_UnableToStopDueToServiceIsBusy", resourceCulture);
            }
        }
    }
}
