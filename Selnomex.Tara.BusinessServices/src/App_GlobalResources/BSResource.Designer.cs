#pragma warning disable 1591

namespace Selnomex.Tara.BusinessServices.App_GlobalResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BSResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BSResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource", typeof(BSResource).Assembly);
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
        
        internal static string ActionIsConflicts {
            get {
                return ResourceManager.GetString("ActionIsConflicts", resourceCulture);
            }
        }
        
        internal static string AttachedDocument {
            get {
                return ResourceManager.GetString("AttachedDocument", resourceCulture);
            }
        }
        
        internal static string AttemptToSort {
            get {
                return ResourceManager.GetString("AttemptToSort", resourceCulture);
            }
        }
        
        internal static string BSResource1 {
            get {
                return ResourceManager.GetString("BSResource1", resourceCulture);
            }
        }
        
        internal static string BSResource10 {
            get {
                return ResourceManager.GetString("BSResource10", resourceCulture);
            }
        }
        
        internal static string BSResource100 {
            get {
                return ResourceManager.GetString("BSResource100", resourceCulture);
            }
        }
        
        internal static string BSResource101 {
            get {
                return ResourceManager.GetString("BSResource101", resourceCulture);
            }
        }
        
        internal static string BSResource102 {
            get {
                return ResourceManager.GetString("BSResource102", resourceCulture);
            }
        }
        
        internal static string BSResource103 {
            get {
                return ResourceManager.GetString("BSResource103", resourceCulture);
            }
        }
        
        internal static string BSResource104 {
            get {
                return ResourceManager.GetString("BSResource104", resourceCulture);
            }
        }
        
        internal static string BSResource105 {
            get {
                return ResourceManager.GetString("BSResource105", resourceCulture);
            }
        }
        
        internal static string BSResource106 {
            get {
                return ResourceManager.GetString("BSResource106", resourceCulture);
            }
        }
        
        internal static string BSResource107 {
            get {
                return ResourceManager.GetString("BSResource107", resourceCulture);
            }
        }
        
        internal static string BSResource108 {
            get {
                return ResourceManager.GetString("BSResource108", resourceCulture);
            }
        }
        
        internal static string BSResource109 {
            get {
                return ResourceManager.GetString("BSResource109", resourceCulture);
            }
        }
        
        internal static string BSResource11 {
            get {
                return ResourceManager.GetString("BSResource11", resourceCulture);
            }
        }
        
        internal static string BSResource110 {
            get {
                return ResourceManager.GetString("BSResource110", resourceCulture);
            }
        }
        
        internal static string BSResource111 {
            get {
                return ResourceManager.GetString("BSResource111", resourceCulture);
            }
        }
        
        internal static string BSResource112 {
            get {
                return ResourceManager.GetString("BSResource112", resourceCulture);
            }
        }
        
        internal static string BSResource113 {
            get {
                return ResourceManager.GetString("BSResource113", resourceCulture);
            }
        }
        
        internal static string BSResource114 {
            get {
                return ResourceManager.GetString("BSResource114", resourceCulture);
            }
        }
        
        internal static string BSResource115 {
            get {
                return ResourceManager.GetString("BSResource115", resourceCulture);
            }
        }
        
        internal static string BSResource116 {
            get {
                return ResourceManager.GetString("BSResource116", resourceCulture);
            }
        }
        
        internal static string BSResource117 {
            get {
                return ResourceManager.GetString("BSResource117", resourceCulture);
            }
        }
        
        internal static string BSResource118 {
            get {
                return ResourceManager.GetString("BSResource118", resourceCulture);
            }
        }
        
        internal static string BSResource119 {
            get {
                return ResourceManager.GetString("BSResource119", resourceCulture);
            }
        }
        
        internal static string BSResource12 {
            get {
                return ResourceManager.GetString("BSResource12", resourceCulture);
            }
        }
        
        internal static string BSResource120 {
            get {
                return ResourceManager.GetString("BSResource120", resourceCulture);
            }
        }
        
        internal static string BSResource121 {
            get {
                return ResourceManager.GetString("BSResource121", resourceCulture);
            }
        }
        
        internal static string BSResource122 {
            get {
                return ResourceManager.GetString("BSResource122", resourceCulture);
            }
        }
        
        internal static string BSResource123 {
            get {
                return ResourceManager.GetString("BSResource123", resourceCulture);
            }
        }
        
        internal static string BSResource124 {
            get {
                return ResourceManager.GetString("BSResource124", resourceCulture);
            }
        }
        
        internal static string BSResource125 {
            get {
                return ResourceManager.GetString("BSResource125", resourceCulture);
            }
        }
        
        internal static string BSResource126 {
            get {
                return ResourceManager.GetString("BSResource126", resourceCulture);
            }
        }
        
        internal static string BSResource127 {
            get {
                return ResourceManager.GetString("BSResource127", resourceCulture);
            }
        }
        
        internal static string BSResource128 {
            get {
                return ResourceManager.GetString("BSResource128", resourceCulture);
            }
        }
        
        internal static string BSResource129 {
            get {
                return ResourceManager.GetString("BSResource129", resourceCulture);
            }
        }
        
        internal static string BSResource13 {
            get {
                return ResourceManager.GetString("BSResource13", resourceCulture);
            }
        }
        
        internal static string BSResource130 {
            get {
                return ResourceManager.GetString("BSResource130", resourceCulture);
            }
        }
        
        internal static string BSResource131 {
            get {
                return ResourceManager.GetString("BSResource131", resourceCulture);
            }
        }
        
        internal static string BSResource132 {
            get {
                return ResourceManager.GetString("BSResource132", resourceCulture);
            }
        }
        
        internal static string BSResource133 {
            get {
                return ResourceManager.GetString("BSResource133", resourceCulture);
            }
        }
        
        internal static string BSResource134 {
            get {
                return ResourceManager.GetString("BSResource134", resourceCulture);
            }
        }
        
        internal static string BSResource135 {
            get {
                return ResourceManager.GetString("BSResource135", resourceCulture);
            }
        }
        
        internal static string BSResource136 {
            get {
                return ResourceManager.GetString("BSResource136", resourceCulture);
            }
        }
        
        internal static string BSResource137 {
            get {
                return ResourceManager.GetString("BSResource137", resourceCulture);
            }
        }
        
        internal static string BSResource138 {
            get {
                return ResourceManager.GetString("BSResource138", resourceCulture);
            }
        }
        
        internal static string BSResource139 {
            get {
                return ResourceManager.GetString("BSResource139", resourceCulture);
            }
        }
        
        internal static string BSResource14 {
            get {
                return ResourceManager.GetString("BSResource14", resourceCulture);
            }
        }
        
        internal static string BSResource140 {
            get {
                return ResourceManager.GetString("BSResource140", resourceCulture);
            }
        }
        
        internal static string BSResource141 {
            get {
                return ResourceManager.GetString("BSResource141", resourceCulture);
            }
        }
        
        internal static string BSResource142 {
            get {
                return ResourceManager.GetString("BSResource142", resourceCulture);
            }
        }
        
        internal static string BSResource143 {
            get {
                return ResourceManager.GetString("BSResource143", resourceCulture);
            }
        }
        
        internal static string BSResource144 {
            get {
                return ResourceManager.GetString("BSResource144", resourceCulture);
            }
        }
        
        internal static string BSResource145 {
            get {
                return ResourceManager.GetString("BSResource145", resourceCulture);
            }
        }
        
        internal static string BSResource146 {
            get {
                return ResourceManager.GetString("BSResource146", resourceCulture);
            }
        }
        
        internal static string BSResource147 {
            get {
                return ResourceManager.GetString("BSResource147", resourceCulture);
            }
        }
        
        internal static string BSResource148 {
            get {
                return ResourceManager.GetString("BSResource148", resourceCulture);
            }
        }
        
        internal static string BSResource149 {
            get {
                return ResourceManager.GetString("BSResource149", resourceCulture);
            }
        }
        
        internal static string BSResource15 {
            get {
                return ResourceManager.GetString("BSResource15", resourceCulture);
            }
        }
        
        internal static string BSResource150 {
            get {
                return ResourceManager.GetString("BSResource150", resourceCulture);
            }
        }
        
        internal static string BSResource151 {
            get {
                return ResourceManager.GetString("BSResource151", resourceCulture);
            }
        }
        
        internal static string BSResource152 {
            get {
                return ResourceManager.GetString("BSResource152", resourceCulture);
            }
        }
        
        internal static string BSResource153 {
            get {
                return ResourceManager.GetString("BSResource153", resourceCulture);
            }
        }
        
        internal static string BSResource154 {
            get {
                return ResourceManager.GetString("BSResource154", resourceCulture);
            }
        }
        
        internal static string BSResource155 {
            get {
                return ResourceManager.GetString("BSResource155", resourceCulture);
            }
        }
        
        internal static string BSResource156 {
            get {
                return ResourceManager.GetString("BSResource156", resourceCulture);
            }
        }
        
        internal static string BSResource16 {
            get {
                return ResourceManager.GetString("BSResource16", resourceCulture);
            }
        }
        
        internal static string BSResource17 {
            get {
                return ResourceManager.GetString("BSResource17", resourceCulture);
            }
        }
        
        internal static string BSResource175 {
            get {
                return ResourceManager.GetString("BSResource175", resourceCulture);
            }
        }
        
        internal static string BSResource176 {
            get {
                return ResourceManager.GetString("BSResource176", resourceCulture);
            }
        }
        
        internal static string BSResource177 {
            get {
                return ResourceManager.GetString("BSResource177", resourceCulture);
            }
        }
        
        internal static string BSResource178 {
            get {
                return ResourceManager.GetString("BSResource178", resourceCulture);
            }
        }
        
        internal static string BSResource179 {
            get {
                return ResourceManager.GetString("BSResource179", resourceCulture);
            }
        }
        
        internal static string BSResource18 {
            get {
                return ResourceManager.GetString("BSResource18", resourceCulture);
            }
        }
        
        internal static string BSResource180 {
            get {
                return ResourceManager.GetString("BSResource180", resourceCulture);
            }
        }
        
        internal static string BSResource181 {
            get {
                return ResourceManager.GetString("BSResource181", resourceCulture);
            }
        }
        
        internal static string BSResource182 {
            get {
                return ResourceManager.GetString("BSResource182", resourceCulture);
            }
        }
        
        internal static string BSResource183 {
            get {
                return ResourceManager.GetString("BSResource183", resourceCulture);
            }
        }
        
        internal static string BSResource184 {
            get {
                return ResourceManager.GetString("BSResource184", resourceCulture);
            }
        }
        
        internal static string BSResource185 {
            get {
                return ResourceManager.GetString("BSResource185", resourceCulture);
            }
        }
        
        internal static string BSResource186 {
            get {
                return ResourceManager.GetString("BSResource186", resourceCulture);
            }
        }
        
        internal static string BSResource187 {
            get {
                return ResourceManager.GetString("BSResource187", resourceCulture);
            }
        }
        
        internal static string BSResource188 {
            get {
                return ResourceManager.GetString("BSResource188", resourceCulture);
            }
        }
        
        internal static string BSResource189 {
            get {
                return ResourceManager.GetString("BSResource189", resourceCulture);
            }
        }
        
        internal static string BSResource19 {
            get {
                return ResourceManager.GetString("BSResource19", resourceCulture);
            }
        }
        
        internal static string BSResource190 {
            get {
                return ResourceManager.GetString("BSResource190", resourceCulture);
            }
        }
        
        internal static string BSResource191 {
            get {
                return ResourceManager.GetString("BSResource191", resourceCulture);
            }
        }
        
        internal static string BSResource192 {
            get {
                return ResourceManager.GetString("BSResource192", resourceCulture);
            }
        }
        
        internal static string BSResource193 {
            get {
                return ResourceManager.GetString("BSResource193", resourceCulture);
            }
        }
        
        internal static string BSResource194 {
            get {
                return ResourceManager.GetString("BSResource194", resourceCulture);
            }
        }
        
        internal static string BSResource195 {
            get {
                return ResourceManager.GetString("BSResource195", resourceCulture);
            }
        }
        
        internal static string BSResource196 {
            get {
                return ResourceManager.GetString("BSResource196", resourceCulture);
            }
        }
        
        internal static string BSResource197 {
            get {
                return ResourceManager.GetString("BSResource197", resourceCulture);
            }
        }
        
        internal static string BSResource198 {
            get {
                return ResourceManager.GetString("BSResource198", resourceCulture);
            }
        }
        
        internal static string BSResource199 {
            get {
                return ResourceManager.GetString("BSResource199", resourceCulture);
            }
        }
        
        internal static string BSResource2 {
            get {
                return ResourceManager.GetString("BSResource2", resourceCulture);
            }
        }
        
        internal static string BSResource20 {
            get {
                return ResourceManager.GetString("BSResource20", resourceCulture);
            }
        }
        
        internal static string BSResource200 {
            get {
                return ResourceManager.GetString("BSResource200", resourceCulture);
            }
        }
        
        internal static string BSResource201 {
            get {
                return ResourceManager.GetString("BSResource201", resourceCulture);
            }
        }
        
        internal static string BSResource202 {
            get {
                return ResourceManager.GetString("BSResource202", resourceCulture);
            }
        }
        
        internal static string BSResource203 {
            get {
                return ResourceManager.GetString("BSResource203", resourceCulture);
            }
        }
        
        internal static string BSResource204 {
            get {
                return ResourceManager.GetString("BSResource204", resourceCulture);
            }
        }
        
        internal static string BSResource205 {
            get {
                return ResourceManager.GetString("BSResource205", resourceCulture);
            }
        }
        
        internal static string BSResource206 {
            get {
                return ResourceManager.GetString("BSResource206", resourceCulture);
            }
        }
        
        internal static string BSResource207 {
            get {
                return ResourceManager.GetString("BSResource207", resourceCulture);
            }
        }
        
        internal static string BSResource208 {
            get {
                return ResourceManager.GetString("BSResource208", resourceCulture);
            }
        }
        
        internal static string BSResource209 {
            get {
                return ResourceManager.GetString("BSResource209", resourceCulture);
            }
        }
        
        internal static string BSResource21 {
            get {
                return ResourceManager.GetString("BSResource21", resourceCulture);
            }
        }
        
        internal static string BSResource210 {
            get {
                return ResourceManager.GetString("BSResource210", resourceCulture);
            }
        }
        
        internal static string BSResource211 {
            get {
                return ResourceManager.GetString("BSResource211", resourceCulture);
            }
        }
        
        internal static string BSResource212 {
            get {
                return ResourceManager.GetString("BSResource212", resourceCulture);
            }
        }
        
        internal static string BSResource213 {
            get {
                return ResourceManager.GetString("BSResource213", resourceCulture);
            }
        }
        
        internal static string BSResource214 {
            get {
                return ResourceManager.GetString("BSResource214", resourceCulture);
            }
        }
        
        internal static string BSResource215 {
            get {
                return ResourceManager.GetString("BSResource215", resourceCulture);
            }
        }
        
        internal static string BSResource216 {
            get {
                return ResourceManager.GetString("BSResource216", resourceCulture);
            }
        }
        
        internal static string BSResource217 {
            get {
                return ResourceManager.GetString("BSResource217", resourceCulture);
            }
        }
        
        internal static string BSResource218 {
            get {
                return ResourceManager.GetString("BSResource218", resourceCulture);
            }
        }
        
        internal static string BSResource219 {
            get {
                return ResourceManager.GetString("BSResource219", resourceCulture);
            }
        }
        
        internal static string BSResource22 {
            get {
                return ResourceManager.GetString("BSResource22", resourceCulture);
            }
        }
        
        internal static string BSResource220 {
            get {
                return ResourceManager.GetString("BSResource220", resourceCulture);
            }
        }
        
        internal static string BSResource221 {
            get {
                return ResourceManager.GetString("BSResource221", resourceCulture);
            }
        }
        
        internal static string BSResource222 {
            get {
                return ResourceManager.GetString("BSResource222", resourceCulture);
            }
        }
        
        internal static string BSResource223 {
            get {
                return ResourceManager.GetString("BSResource223", resourceCulture);
            }
        }
        
        internal static string BSResource224 {
            get {
                return ResourceManager.GetString("BSResource224", resourceCulture);
            }
        }
        
        internal static string BSResource225 {
            get {
                return ResourceManager.GetString("BSResource225", resourceCulture);
            }
        }
        
        internal static string BSResource226 {
            get {
                return ResourceManager.GetString("BSResource226", resourceCulture);
            }
        }
        
        internal static string BSResource227 {
            get {
                return ResourceManager.GetString("BSResource227", resourceCulture);
            }
        }
        
        internal static string BSResource228 {
            get {
                return ResourceManager.GetString("BSResource228", resourceCulture);
            }
        }
        
        internal static string BSResource229 {
            get {
                return ResourceManager.GetString("BSResource229", resourceCulture);
            }
        }
        
        internal static string BSResource23 {
            get {
                return ResourceManager.GetString("BSResource23", resourceCulture);
            }
        }
        
        internal static string BSResource230 {
            get {
                return ResourceManager.GetString("BSResource230", resourceCulture);
            }
        }
        
        internal static string BSResource231 {
            get {
                return ResourceManager.GetString("BSResource231", resourceCulture);
            }
        }
        
        internal static string BSResource232 {
            get {
                return ResourceManager.GetString("BSResource232", resourceCulture);
            }
        }
        
        internal static string BSResource234 {
            get {
                return ResourceManager.GetString("BSResource234", resourceCulture);
            }
        }
        
        internal static string BSResource235 {
            get {
                return ResourceManager.GetString("BSResource235", resourceCulture);
            }
        }
        
        internal static string BSResource236 {
            get {
                return ResourceManager.GetString("BSResource236", resourceCulture);
            }
        }
        
        internal static string BSResource237 {
            get {
                return ResourceManager.GetString("BSResource237", resourceCulture);
            }
        }
        
        internal static string BSResource238 {
            get {
                return ResourceManager.GetString("BSResource238", resourceCulture);
            }
        }
        
        internal static string BSResource24 {
            get {
                return ResourceManager.GetString("BSResource24", resourceCulture);
            }
        }
        
        internal static string BSResource240 {
            get {
                return ResourceManager.GetString("BSResource240", resourceCulture);
            }
        }
        
        internal static string BSResource241 {
            get {
                return ResourceManager.GetString("BSResource241", resourceCulture);
            }
        }
        
        internal static string BSResource242 {
            get {
                return ResourceManager.GetString("BSResource242", resourceCulture);
            }
        }
        
        internal static string BSResource243 {
            get {
                return ResourceManager.GetString("BSResource243", resourceCulture);
            }
        }
        
        internal static string BSResource244 {
            get {
                return ResourceManager.GetString("BSResource244", resourceCulture);
            }
        }
        
        internal static string BSResource245 {
            get {
                return ResourceManager.GetString("BSResource245", resourceCulture);
            }
        }
        
        internal static string BSResource246 {
            get {
                return ResourceManager.GetString("BSResource246", resourceCulture);
            }
        }
        
        internal static string BSResource247 {
            get {
                return ResourceManager.GetString("BSResource247", resourceCulture);
            }
        }
        
        internal static string BSResource248 {
            get {
                return ResourceManager.GetString("BSResource248", resourceCulture);
            }
        }
        
        internal static string BSResource249 {
            get {
                return ResourceManager.GetString("BSResource249", resourceCulture);
            }
        }
        
        internal static string BSResource25 {
            get {
                return ResourceManager.GetString("BSResource25", resourceCulture);
            }
        }
        
        internal static string BSResource250 {
            get {
                return ResourceManager.GetString("BSResource250", resourceCulture);
            }
        }
        
        internal static string BSResource251 {
            get {
                return ResourceManager.GetString("BSResource251", resourceCulture);
            }
        }
        
        internal static string BSResource252 {
            get {
                return ResourceManager.GetString("BSResource252", resourceCulture);
            }
        }
        
        internal static string BSResource253 {
            get {
                return ResourceManager.GetString("BSResource253", resourceCulture);
            }
        }
        
        internal static string BSResource254 {
            get {
                return ResourceManager.GetString("BSResource254", resourceCulture);
            }
        }
        
        internal static string BSResource255 {
            get {
                return ResourceManager.GetString("BSResource255", resourceCulture);
            }
        }
        
        internal static string BSResource256 {
            get {
                return ResourceManager.GetString("BSResource256", resourceCulture);
            }
        }
        
        internal static string BSResource257 {
            get {
                return ResourceManager.GetString("BSResource257", resourceCulture);
            }
        }
        
        internal static string BSResource258 {
            get {
                return ResourceManager.GetString("BSResource258", resourceCulture);
            }
        }
        
        internal static string BSResource259 {
            get {
                return ResourceManager.GetString("BSResource259", resourceCulture);
            }
        }
        
        internal static string BSResource26 {
            get {
                return ResourceManager.GetString("BSResource26", resourceCulture);
            }
        }
        
        internal static string BSResource260 {
            get {
                return ResourceManager.GetString("BSResource260", resourceCulture);
            }
        }
        
        internal static string BSResource261 {
            get {
                return ResourceManager.GetString("BSResource261", resourceCulture);
            }
        }
        
        internal static string BSResource262 {
            get {
                return ResourceManager.GetString("BSResource262", resourceCulture);
            }
        }
        
        internal static string BSResource263 {
            get {
                return ResourceManager.GetString("BSResource263", resourceCulture);
            }
        }
        
        internal static string BSResource264 {
            get {
                return ResourceManager.GetString("BSResource264", resourceCulture);
            }
        }
        
        internal static string BSResource265 {
            get {
                return ResourceManager.GetString("BSResource265", resourceCulture);
            }
        }
        
        internal static string BSResource266 {
            get {
                return ResourceManager.GetString("BSResource266", resourceCulture);
            }
        }
        
        internal static string BSResource267 {
            get {
                return ResourceManager.GetString("BSResource267", resourceCulture);
            }
        }
        
        internal static string BSResource268 {
            get {
                return ResourceManager.GetString("BSResource268", resourceCulture);
            }
        }
        
        internal static string BSResource269 {
            get {
                return ResourceManager.GetString("BSResource269", resourceCulture);
            }
        }
        
        internal static string BSResource27 {
            get {
                return ResourceManager.GetString("BSResource27", resourceCulture);
            }
        }
        
        internal static string BSResource270 {
            get {
                return ResourceManager.GetString("BSResource270", resourceCulture);
            }
        }
        
        internal static string BSResource271 {
            get {
                return ResourceManager.GetString("BSResource271", resourceCulture);
            }
        }
        
        internal static string BSResource272 {
            get {
                return ResourceManager.GetString("BSResource272", resourceCulture);
            }
        }
        
        internal static string BSResource273 {
            get {
                return ResourceManager.GetString("BSResource273", resourceCulture);
            }
        }
        
        internal static string BSResource274 {
            get {
                return ResourceManager.GetString("BSResource274", resourceCulture);
            }
        }
        
        internal static string BSResource275 {
            get {
                return ResourceManager.GetString("BSResource275", resourceCulture);
            }
        }
        
        internal static string BSResource276 {
            get {
                return ResourceManager.GetString("BSResource276", resourceCulture);
            }
        }
        
        internal static string BSResource277 {
            get {
                return ResourceManager.GetString("BSResource277", resourceCulture);
            }
        }
        
        internal static string BSResource278 {
            get {
                return ResourceManager.GetString("BSResource278", resourceCulture);
            }
        }
        
        internal static string BSResource279 {
            get {
                return ResourceManager.GetString("BSResource279", resourceCulture);
            }
        }
        
        internal static string BSResource28 {
            get {
                return ResourceManager.GetString("BSResource28", resourceCulture);
            }
        }
        
        internal static string BSResource280 {
            get {
                return ResourceManager.GetString("BSResource280", resourceCulture);
            }
        }
        
        internal static string BSResource281 {
            get {
                return ResourceManager.GetString("BSResource281", resourceCulture);
            }
        }
        
        internal static string BSResource282 {
            get {
                return ResourceManager.GetString("BSResource282", resourceCulture);
            }
        }
        
        internal static string BSResource283 {
            get {
                return ResourceManager.GetString("BSResource283", resourceCulture);
            }
        }
        
        internal static string BSResource284 {
            get {
                return ResourceManager.GetString("BSResource284", resourceCulture);
            }
        }
        
        internal static string BSResource285 {
            get {
                return ResourceManager.GetString("BSResource285", resourceCulture);
            }
        }
        
        internal static string BSResource286 {
            get {
                return ResourceManager.GetString("BSResource286", resourceCulture);
            }
        }
        
        internal static string BSResource287 {
            get {
                return ResourceManager.GetString("BSResource287", resourceCulture);
            }
        }
        
        internal static string BSResource288 {
            get {
                return ResourceManager.GetString("BSResource288", resourceCulture);
            }
        }
        
        internal static string BSResource289 {
            get {
                return ResourceManager.GetString("BSResource289", resourceCulture);
            }
        }
        
        internal static string BSResource29 {
            get {
                return ResourceManager.GetString("BSResource29", resourceCulture);
            }
        }
        
        internal static string BSResource290 {
            get {
                return ResourceManager.GetString("BSResource290", resourceCulture);
            }
        }
        
        internal static string BSResource291 {
            get {
                return ResourceManager.GetString("BSResource291", resourceCulture);
            }
        }
        
        internal static string BSResource292 {
            get {
                return ResourceManager.GetString("BSResource292", resourceCulture);
            }
        }
        
        internal static string BSResource293 {
            get {
                return ResourceManager.GetString("BSResource293", resourceCulture);
            }
        }
        
        internal static string BSResource294 {
            get {
                return ResourceManager.GetString("BSResource294", resourceCulture);
            }
        }
        
        internal static string BSResource295 {
            get {
                return ResourceManager.GetString("BSResource295", resourceCulture);
            }
        }
        
        internal static string BSResource296 {
            get {
                return ResourceManager.GetString("BSResource296", resourceCulture);
            }
        }
        
        internal static string BSResource297 {
            get {
                return ResourceManager.GetString("BSResource297", resourceCulture);
            }
        }
        
        internal static string BSResource298 {
            get {
                return ResourceManager.GetString("BSResource298", resourceCulture);
            }
        }
        
        internal static string BSResource299 {
            get {
                return ResourceManager.GetString("BSResource299", resourceCulture);
            }
        }
        
        internal static string BSResource3 {
            get {
                return ResourceManager.GetString("BSResource3", resourceCulture);
            }
        }
        
        internal static string BSResource300 {
            get {
                return ResourceManager.GetString("BSResource300", resourceCulture);
            }
        }
        
        internal static string BSResource301 {
            get {
                return ResourceManager.GetString("BSResource301", resourceCulture);
            }
        }
        
        internal static string BSResource302 {
            get {
                return ResourceManager.GetString("BSResource302", resourceCulture);
            }
        }
        
        internal static string BSResource303 {
            get {
                return ResourceManager.GetString("BSResource303", resourceCulture);
            }
        }
        
        internal static string BSResource304 {
            get {
                return ResourceManager.GetString("BSResource304", resourceCulture);
            }
        }
        
        internal static string BSResource305 {
            get {
                return ResourceManager.GetString("BSResource305", resourceCulture);
            }
        }
        
        internal static string BSResource306 {
            get {
                return ResourceManager.GetString("BSResource306", resourceCulture);
            }
        }
        
        internal static string BSResource307 {
            get {
                return ResourceManager.GetString("BSResource307", resourceCulture);
            }
        }
        
        internal static string BSResource308 {
            get {
                return ResourceManager.GetString("BSResource308", resourceCulture);
            }
        }
        
        internal static string BSResource309 {
            get {
                return ResourceManager.GetString("BSResource309", resourceCulture);
            }
        }
        
        internal static string BSResource31 {
            get {
                return ResourceManager.GetString("BSResource31", resourceCulture);
            }
        }
        
        internal static string BSResource310 {
            get {
                return ResourceManager.GetString("BSResource310", resourceCulture);
            }
        }
        
        internal static string BSResource311 {
            get {
                return ResourceManager.GetString("BSResource311", resourceCulture);
            }
        }
        
        internal static string BSResource312 {
            get {
                return ResourceManager.GetString("BSResource312", resourceCulture);
            }
        }
        
        internal static string BSResource314 {
            get {
                return ResourceManager.GetString("BSResource314", resourceCulture);
            }
        }
        
        internal static string BSResource315 {
            get {
                return ResourceManager.GetString("BSResource315", resourceCulture);
            }
        }
        
        internal static string BSResource316 {
            get {
                return ResourceManager.GetString("BSResource316", resourceCulture);
            }
        }
        
        internal static string BSResource317 {
            get {
                return ResourceManager.GetString("BSResource317", resourceCulture);
            }
        }
        
        internal static string BSResource318 {
            get {
                return ResourceManager.GetString("BSResource318", resourceCulture);
            }
        }
        
        internal static string BSResource319 {
            get {
                return ResourceManager.GetString("BSResource319", resourceCulture);
            }
        }
        
        internal static string BSResource32 {
            get {
                return ResourceManager.GetString("BSResource32", resourceCulture);
            }
        }
        
        internal static string BSResource320 {
            get {
                return ResourceManager.GetString("BSResource320", resourceCulture);
            }
        }
        
        internal static string BSResource321 {
            get {
                return ResourceManager.GetString("BSResource321", resourceCulture);
            }
        }
        
        internal static string BSResource322 {
            get {
                return ResourceManager.GetString("BSResource322", resourceCulture);
            }
        }
        
        internal static string BSResource323 {
            get {
                return ResourceManager.GetString("BSResource323", resourceCulture);
            }
        }
        
        internal static string BSResource324 {
            get {
                return ResourceManager.GetString("BSResource324", resourceCulture);
            }
        }
        
        internal static string BSResource325 {
            get {
                return ResourceManager.GetString("BSResource325", resourceCulture);
            }
        }
        
        internal static string BSResource326 {
            get {
                return ResourceManager.GetString("BSResource326", resourceCulture);
            }
        }
        
        internal static string BSResource327 {
            get {
                return ResourceManager.GetString("BSResource327", resourceCulture);
            }
        }
        
        internal static string BSResource328 {
            get {
                return ResourceManager.GetString("BSResource328", resourceCulture);
            }
        }
        
        internal static string BSResource329 {
            get {
                return ResourceManager.GetString("BSResource329", resourceCulture);
            }
        }
        
        internal static string BSResource33 {
            get {
                return ResourceManager.GetString("BSResource33", resourceCulture);
            }
        }
        
        internal static string BSResource330 {
            get {
                return ResourceManager.GetString("BSResource330", resourceCulture);
            }
        }
        
        internal static string BSResource331 {
            get {
                return ResourceManager.GetString("BSResource331", resourceCulture);
            }
        }
        
        internal static string BSResource34 {
            get {
                return ResourceManager.GetString("BSResource34", resourceCulture);
            }
        }
        
        internal static string BSResource35 {
            get {
                return ResourceManager.GetString("BSResource35", resourceCulture);
            }
        }
        
        internal static string BSResource36 {
            get {
                return ResourceManager.GetString("BSResource36", resourceCulture);
            }
        }
        
        internal static string BSResource37 {
            get {
                return ResourceManager.GetString("BSResource37", resourceCulture);
            }
        }
        
        internal static string BSResource38 {
            get {
                return ResourceManager.GetString("BSResource38", resourceCulture);
            }
        }
        
        internal static string BSResource39 {
            get {
                return ResourceManager.GetString("BSResource39", resourceCulture);
            }
        }
        
        internal static string BSResource4 {
            get {
                return ResourceManager.GetString("BSResource4", resourceCulture);
            }
        }
        
        internal static string BSResource40 {
            get {
                return ResourceManager.GetString("BSResource40", resourceCulture);
            }
        }
        
        internal static string BSResource41 {
            get {
                return ResourceManager.GetString("BSResource41", resourceCulture);
            }
        }
        
        internal static string BSResource42 {
            get {
                return ResourceManager.GetString("BSResource42", resourceCulture);
            }
        }
        
        internal static string BSResource43 {
            get {
                return ResourceManager.GetString("BSResource43", resourceCulture);
            }
        }
        
        internal static string BSResource45 {
            get {
                return ResourceManager.GetString("BSResource45", resourceCulture);
            }
        }
        
        internal static string BSResource46 {
            get {
                return ResourceManager.GetString("BSResource46", resourceCulture);
            }
        }
        
        internal static string BSResource47 {
            get {
                return ResourceManager.GetString("BSResource47", resourceCulture);
            }
        }
        
        internal static string BSResource48 {
            get {
                return ResourceManager.GetString("BSResource48", resourceCulture);
            }
        }
        
        internal static string BSResource49 {
            get {
                return ResourceManager.GetString("BSResource49", resourceCulture);
            }
        }
        
        internal static string BSResource5 {
            get {
                return ResourceManager.GetString("BSResource5", resourceCulture);
            }
        }
        
        internal static string BSResource50 {
            get {
                return ResourceManager.GetString("BSResource50", resourceCulture);
            }
        }
        
        internal static string BSResource51 {
            get {
                return ResourceManager.GetString("BSResource51", resourceCulture);
            }
        }
        
        internal static string BSResource52 {
            get {
                return ResourceManager.GetString("BSResource52", resourceCulture);
            }
        }
        
        internal static string BSResource53 {
            get {
                return ResourceManager.GetString("BSResource53", resourceCulture);
            }
        }
        
        internal static string BSResource54 {
            get {
                return ResourceManager.GetString("BSResource54", resourceCulture);
            }
        }
        
        internal static string BSResource55 {
            get {
                return ResourceManager.GetString("BSResource55", resourceCulture);
            }
        }
        
        internal static string BSResource56 {
            get {
                return ResourceManager.GetString("BSResource56", resourceCulture);
            }
        }
        
        internal static string BSResource57 {
            get {
                return ResourceManager.GetString("BSResource57", resourceCulture);
            }
        }
        
        internal static string BSResource58 {
            get {
                return ResourceManager.GetString("BSResource58", resourceCulture);
            }
        }
        
        internal static string BSResource59 {
            get {
                return ResourceManager.GetString("BSResource59", resourceCulture);
            }
        }
        
        internal static string BSResource6 {
            get {
                return ResourceManager.GetString("BSResource6", resourceCulture);
            }
        }
        
        internal static string BSResource60 {
            get {
                return ResourceManager.GetString("BSResource60", resourceCulture);
            }
        }
        
        internal static string BSResource61 {
            get {
                return ResourceManager.GetString("BSResource61", resourceCulture);
            }
        }
        
        internal static string BSResource62 {
            get {
                return ResourceManager.GetString("BSResource62", resourceCulture);
            }
        }
        
        internal static string BSResource63 {
            get {
                return ResourceManager.GetString("BSResource63", resourceCulture);
            }
        }
        
        internal static string BSResource64 {
            get {
                return ResourceManager.GetString("BSResource64", resourceCulture);
            }
        }
        
        internal static string BSResource65 {
            get {
                return ResourceManager.GetString("BSResource65", resourceCulture);
            }
        }
        
        internal static string BSResource66 {
            get {
                return ResourceManager.GetString("BSResource66", resourceCulture);
            }
        }
        
        internal static string BSResource67 {
            get {
                return ResourceManager.GetString("BSResource67", resourceCulture);
            }
        }
        
        internal static string BSResource68 {
            get {
                return ResourceManager.GetString("BSResource68", resourceCulture);
            }
        }
        
        internal static string BSResource69 {
            get {
                return ResourceManager.GetString("BSResource69", resourceCulture);
            }
        }
        
        internal static string BSResource7 {
            get {
                return ResourceManager.GetString("BSResource7", resourceCulture);
            }
        }
        
        internal static string BSResource70 {
            get {
                return ResourceManager.GetString("BSResource70", resourceCulture);
            }
        }
        
        internal static string BSResource71 {
            get {
                return ResourceManager.GetString("BSResource71", resourceCulture);
            }
        }
        
        internal static string BSResource72 {
            get {
                return ResourceManager.GetString("BSResource72", resourceCulture);
            }
        }
        
        internal static string BSResource73 {
            get {
                return ResourceManager.GetString("BSResource73", resourceCulture);
            }
        }
        
        internal static string BSResource74 {
            get {
                return ResourceManager.GetString("BSResource74", resourceCulture);
            }
        }
        
        internal static string BSResource75 {
            get {
                return ResourceManager.GetString("BSResource75", resourceCulture);
            }
        }
        
        internal static string BSResource76 {
            get {
                return ResourceManager.GetString("BSResource76", resourceCulture);
            }
        }
        
        internal static string BSResource77 {
            get {
                return ResourceManager.GetString("BSResource77", resourceCulture);
            }
        }
        
        internal static string BSResource78 {
            get {
                return ResourceManager.GetString("BSResource78", resourceCulture);
            }
        }
        
        internal static string BSResource79 {
            get {
                return ResourceManager.GetString("BSResource79", resourceCulture);
            }
        }
        
        internal static string BSResource8 {
            get {
                return ResourceManager.GetString("BSResource8", resourceCulture);
            }
        }
        
        internal static string BSResource80 {
            get {
                return ResourceManager.GetString("BSResource80", resourceCulture);
            }
        }
        
        internal static string BSResource81 {
            get {
                return ResourceManager.GetString("BSResource81", resourceCulture);
            }
        }
        
        internal static string BSResource82 {
            get {
                return ResourceManager.GetString("BSResource82", resourceCulture);
            }
        }
        
        internal static string BSResource83 {
            get {
                return ResourceManager.GetString("BSResource83", resourceCulture);
            }
        }
        
        internal static string BSResource84 {
            get {
                return ResourceManager.GetString("BSResource84", resourceCulture);
            }
        }
        
        internal static string BSResource86 {
            get {
                return ResourceManager.GetString("BSResource86", resourceCulture);
            }
        }
        
        internal static string BSResource87 {
            get {
                return ResourceManager.GetString("BSResource87", resourceCulture);
            }
        }
        
        internal static string BSResource88 {
            get {
                return ResourceManager.GetString("BSResource88", resourceCulture);
            }
        }
        
        internal static string BSResource89 {
            get {
                return ResourceManager.GetString("BSResource89", resourceCulture);
            }
        }
        
        internal static string BSResource9 {
            get {
                return ResourceManager.GetString("BSResource9", resourceCulture);
            }
        }
        
        internal static string BSResource90 {
            get {
                return ResourceManager.GetString("BSResource90", resourceCulture);
            }
        }
        
        internal static string BSResource91 {
            get {
                return ResourceManager.GetString("BSResource91", resourceCulture);
            }
        }
        
        internal static string BSResource92 {
            get {
                return ResourceManager.GetString("BSResource92", resourceCulture);
            }
        }
        
        internal static string BSResource93 {
            get {
                return ResourceManager.GetString("BSResource93", resourceCulture);
            }
        }
        
        internal static string BSResource94 {
            get {
                return ResourceManager.GetString("BSResource94", resourceCulture);
            }
        }
        
        internal static string BSResource95 {
            get {
                return ResourceManager.GetString("BSResource95", resourceCulture);
            }
        }
        
        internal static string BSResource96 {
            get {
                return ResourceManager.GetString("BSResource96", resourceCulture);
            }
        }
        
        internal static string BSResource97 {
            get {
                return ResourceManager.GetString("BSResource97", resourceCulture);
            }
        }
        
        internal static string BSResource98 {
            get {
                return ResourceManager.GetString("BSResource98", resourceCulture);
            }
        }
        
        internal static string BSResource99 {
            get {
                return ResourceManager.GetString("BSResource99", resourceCulture);
            }
        }
        
        internal static string CannotAccessConfigsForWorkgroup {
            get {
                return ResourceManager.GetString("CannotAccessConfigsForWorkgroup", resourceCulture);
            }
        }
        
        internal static string CannotAddDocumentAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotAddDocumentAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotAddUserToOutsideWorkgroup {
            get {
                return ResourceManager.GetString("CannotAddUserToOutsideWorkgroup", resourceCulture);
            }
        }
        
        internal static string CannotAgreeDisagreeWhenCommentIsNotOpen {
            get {
                return ResourceManager.GetString("CannotAgreeDisagreeWhenCommentIsNotOpen", resourceCulture);
            }
        }
        
        internal static string CannotChangeDocumentType {
            get {
                return ResourceManager.GetString("CannotChangeDocumentType", resourceCulture);
            }
        }
        
        internal static string CannotCompleteAction {
            get {
                return ResourceManager.GetString("CannotCompleteAction", resourceCulture);
            }
        }
        
        internal static string CannotDeleteDocumentAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotDeleteDocumentAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotDeleteParticipantsAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotDeleteParticipantsAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotMakeCommentOnMultiphaseParentReview {
            get {
                return ResourceManager.GetString("CannotMakeCommentOnMultiphaseParentReview", resourceCulture);
            }
        }
        
        internal static string CannotMakeCommentUntilMultiphaseReviewHasStarted {
            get {
                return ResourceManager.GetString("CannotMakeCommentUntilMultiphaseReviewHasStarted", resourceCulture);
            }
        }
        
        internal static string CannotMoveLockedWorkgroup {
            get {
                return ResourceManager.GetString("CannotMoveLockedWorkgroup", resourceCulture);
            }
        }
        
        internal static string CannotResetPassword {
            get {
                return ResourceManager.GetString("CannotResetPassword", resourceCulture);
            }
        }
        
        internal static string CannotRestoreDocumentAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotRestoreDocumentAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotSortingWhenReviewCompleted {
            get {
                return ResourceManager.GetString("CannotSortingWhenReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotUpdateParticipantsAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotUpdateParticipantsAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotUpdateReviewAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotUpdateReviewAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CannotUpdateSubteamsAsReviewCompleted {
            get {
                return ResourceManager.GetString("CannotUpdateSubteamsAsReviewCompleted", resourceCulture);
            }
        }
        
        internal static string CheckWorkgroupConfigsPermission {
            get {
                return ResourceManager.GetString("CheckWorkgroupConfigsPermission", resourceCulture);
            }
        }
        
        internal static string CloseOnlyInReview {
            get {
                return ResourceManager.GetString("CloseOnlyInReview", resourceCulture);
            }
        }
        
        internal static string CommentOnlyInReview {
            get {
                return ResourceManager.GetString("CommentOnlyInReview", resourceCulture);
            }
        }
        
        internal static string CommentOnlyInTemplate {
            get {
                return ResourceManager.GetString("CommentOnlyInTemplate", resourceCulture);
            }
        }
        
        internal static string DataIsOutdatedError {
            get {
                return ResourceManager.GetString("DataIsOutdatedError", resourceCulture);
            }
        }
        
        internal static string DelegatedInReview {
            get {
                return ResourceManager.GetString("DelegatedInReview", resourceCulture);
            }
        }
        
        internal static string DisableEditReviewOnReviewType {
            get {
                return ResourceManager.GetString("DisableEditReviewOnReviewType", resourceCulture);
            }
        }
        
        internal static string DocumentSequenceListNotIdentical {
            get {
                return ResourceManager.GetString("DocumentSequenceListNotIdentical", resourceCulture);
            }
        }
        
        internal static string DocumentSequenceOrderingProblem {
            get {
                return ResourceManager.GetString("DocumentSequenceOrderingProblem", resourceCulture);
            }
        }
        
        internal static string DuplicateWorkgroupName {
            get {
                return ResourceManager.GetString("DuplicateWorkgroupName", resourceCulture);
            }
        }
        
        internal static string ErrorMessage_OnlyAllowToCreateReviewInTaskGroup {
            get {
                return ResourceManager.GetString("ErrorMessage_OnlyAllowToCreateReviewInTaskGroup", resourceCulture);
            }
        }
        
        internal static string ExpiresOn {
            get {
                return ResourceManager.GetString("ExpiresOn", resourceCulture);
            }
        }
        
        internal static string ExternalIdentifier {
            get {
                return ResourceManager.GetString("ExternalIdentifier", resourceCulture);
            }
        }
        
        internal static string ExtIdentifierExists {
            get {
                return ResourceManager.GetString("ExtIdentifierExists", resourceCulture);
            }
        }
        
        internal static string ImportAnnotation_IsSubstituted {
            get {
                return ResourceManager.GetString("ImportAnnotation_IsSubstituted", resourceCulture);
            }
        }
        
        internal static string ImportAnnotation_NotSupported {
            get {
                return ResourceManager.GetString("ImportAnnotation_NotSupported", resourceCulture);
            }
        }
        
        internal static string ImportAnnotation_UnexpectedConversionError {
            get {
                return ResourceManager.GetString("ImportAnnotation_UnexpectedConversionError", resourceCulture);
            }
        }
        
        internal static string ImportAnnotation_UnexpectedException {
            get {
                return ResourceManager.GetString("ImportAnnotation_UnexpectedException", resourceCulture);
            }
        }
        
        internal static string ImportNativeComment {
            get {
                return ResourceManager.GetString("ImportNativeComment", resourceCulture);
            }
        }
        
        internal static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }
        
        internal static string Licensee {
            get {
                return ResourceManager.GetString("Licensee", resourceCulture);
            }
        }
        
        internal static string LOGIN_CONTEXT_IS_NULL {
            get {
                return ResourceManager.GetString("LOGIN_CONTEXT_IS_NULL", resourceCulture);
            }
        }
        
        internal static string MandatoryReviewMetrics {
            get {
                return ResourceManager.GetString("MandatoryReviewMetrics", resourceCulture);
            }
        }
        
        internal static string MetricsOutOfRange {
            get {
                return ResourceManager.GetString("MetricsOutOfRange", resourceCulture);
            }
        }
        
        internal static string NO_RIGHTS_TO_VIEW_ON_CURRENT_WORKGROUP {
            get {
                return ResourceManager.GetString("NO_RIGHTS_TO_VIEW_ON_CURRENT_WORKGROUP", resourceCulture);
            }
        }
        
        internal static string NoPermissionToAccessContextSearch {
            get {
                return ResourceManager.GetString("NoPermissionToAccessContextSearch", resourceCulture);
            }
        }
        
        internal static string NoPermissionToChangeDocumentType {
            get {
                return ResourceManager.GetString("NoPermissionToChangeDocumentType", resourceCulture);
            }
        }
        
        internal static string NoPermissionToMakeChange {
            get {
                return ResourceManager.GetString("NoPermissionToMakeChange", resourceCulture);
            }
        }
        
        internal static string NoPermissionToMakeComment {
            get {
                return ResourceManager.GetString("NoPermissionToMakeComment", resourceCulture);
            }
        }
        
        internal static string NoPermissionToMakeCommentOrChange {
            get {
                return ResourceManager.GetString("NoPermissionToMakeCommentOrChange", resourceCulture);
            }
        }
        
        internal static string NoPermissionToMakeCommentOrChangeInTemplate {
            get {
                return ResourceManager.GetString("NoPermissionToMakeCommentOrChangeInTemplate", resourceCulture);
            }
        }
        
        internal static string NoPermissionToViewReport {
            get {
                return ResourceManager.GetString("NoPermissionToViewReport", resourceCulture);
            }
        }
        
        internal static string NotAParticipant {
            get {
                return ResourceManager.GetString("NotAParticipant", resourceCulture);
            }
        }
        
        internal static string NoUnlockOnCheckedOutDoc {
            get {
                return ResourceManager.GetString("NoUnlockOnCheckedOutDoc", resourceCulture);
            }
        }
        
        internal static string OnlyAdminCanAccessWorkgroupConfigs {
            get {
                return ResourceManager.GetString("OnlyAdminCanAccessWorkgroupConfigs", resourceCulture);
            }
        }
        
        internal static string OnlySysadminCanMoveWorkgroup {
            get {
                return ResourceManager.GetString("OnlySysadminCanMoveWorkgroup", resourceCulture);
            }
        }
        
        internal static string OperationOnlyValidForTemplate {
            get {
                return ResourceManager.GetString("OperationOnlyValidForTemplate", resourceCulture);
            }
        }
        
        internal static string SelleTraEvaluation {
            get {
                return ResourceManager.GetString("SelleTraEvaluation", resourceCulture);
            }
        }
        
        internal static string PleaseSpecifyAPassword {
            get {
                return ResourceManager.GetString("PleaseSpecifyAPassword", resourceCulture);
            }
        }
        
        internal static string ProposeChangeOnlyInReview {
            get {
                return ResourceManager.GetString("ProposeChangeOnlyInReview", resourceCulture);
            }
        }
        
        internal static string ReplyOnlyInReview {
            get {
                return ResourceManager.GetString("ReplyOnlyInReview", resourceCulture);
            }
        }
        
        internal static string ReviewIsClosed {
            get {
                return ResourceManager.GetString("ReviewIsClosed", resourceCulture);
            }
        }
        
        internal static string ReviewIsCompleted {
            get {
                return ResourceManager.GetString("ReviewIsCompleted", resourceCulture);
            }
        }
        
        internal static string ReviewMetricsIsRequired {
            get {
                return ResourceManager.GetString("ReviewMetricsIsRequired", resourceCulture);
            }
        }
        
        internal static string ReviewTypeId {
            get {
                return ResourceManager.GetString("ReviewTypeId", resourceCulture);
            }
        }
        
        internal static string ReviewTypeIdIsNotExists {
            get {
                return ResourceManager.GetString("ReviewTypeIdIsNotExists", resourceCulture);
            }
        }
        
        internal static string SameAsPreviousPassword {
            get {
                return ResourceManager.GetString("SameAsPreviousPassword", resourceCulture);
            }
        }
        
        internal static string ServiceRefMustNotBeBlank {
            get {
                return ResourceManager.GetString("ServiceRefMustNotBeBlank", resourceCulture);
            }
        }
        
        internal static string SubjectNoPermissionToListDocumentsForThisTemplate {
            get {
                return ResourceManager.GetString("SubjectNoPermissionToListDocumentsForThisTemplate", resourceCulture);
            }
        }
        
        internal static string TASKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE {
            get {
                return ResourceManager.GetString("TASKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE", resourceCulture);
            }
        }
        
        internal static string TemplateInvalidReviewTypeExceptionMessage {
            get {
                return ResourceManager.GetString("TemplateInvalidReviewTypeExceptionMessage", resourceCulture);
            }
        }
        
        internal static string UnableToAcceptDueToConflict {
            get {
                return ResourceManager.GetString("UnableToAcceptDueToConflict", resourceCulture);
            }
        }
        
        internal static string UnableToGetListOfSubjectByHomeWorkgroupIdDueToPermissionIssue {
            get {
                return ResourceManager.GetString("UnableToGetListOfSubjectByHomeWorkgroupIdDueToPermissionIssue", resourceCulture);
            }
        }
        
        internal static string UnableToReopenDueToConflict {
            get {
                return ResourceManager.GetString("UnableToReopenDueToConflict", resourceCulture);
            }
        }
        
        internal static string UnableToSaveCommentDueToDocumentDeleted {
            get {
                return ResourceManager.GetString("UnableToSaveCommentDueToDocumentDeleted", resourceCulture);
            }
        }
        
        internal static string UnableToSaveCommentDueToDocumentDeleted_AdditionalInfo {
            get {
                return ResourceManager.GetString("UnableToSaveCommentDueToDocumentDeleted_AdditionalInfo", resourceCulture);
            }
        }
        
        internal static string UploadDisabledFileFormatMessage {
            get {
                return ResourceManager.GetString("UploadDisabledFileFormatMessage", resourceCulture);
            }
        }
        
        internal static string UploadDuplicatedFileNameMessage {
            get {
                return ResourceManager.GetString("UploadDuplicatedFileNameMessage", resourceCulture);
            }
        }
        
        internal static string UploadEmptyFileNameMessage {
            get {
                return ResourceManager.GetString("UploadEmptyFileNameMessage", resourceCulture);
            }
        }
        
        internal static string UploadInvalidFileNameMessage {
            get {
                return ResourceManager.GetString("UploadInvalidFileNameMessage", resourceCulture);
            }
        }
        
        internal static string UploadTooLongFileNameMessage {
            get {
                return ResourceManager.GetString("UploadTooLongFileNameMessage", resourceCulture);
            }
        }
        
        internal static string ValidateChangeDocumenTypePermission {
            get {
                return ResourceManager.GetString("ValidateChangeDocumenTypePermission", resourceCulture);
            }
        }
        
        internal static string ViewerOnlyInReview {
            get {
                return ResourceManager.GetString("ViewerOnlyInReview", resourceCulture);
            }
        }
        
        internal static string ViewerOnlyInTemplate {
            get {
                return ResourceManager.GetString("ViewerOnlyInTemplate", resourceCulture);
            }
        }
        
        internal static string WarningInformSystemAdmin {
            get {
                return ResourceManager.GetString("WarningInformSystemAdmin", resourceCulture);
            }
        }
        
        internal static string WarningLicenseLimitsExceeded {
            get {
                return ResourceManager.GetString("WarningLicenseLimitsExceeded", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_METRICS_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_METRICS_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WITH_HOMEWORKGROUP_USER_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WITH_HOMEWORKGROUP_USER_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WITH_SUBWORKGROUPS_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WITH_SUBWORKGROUPS_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WORKGROUP_WITH_LICENSE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WORKGROUP_WITH_LICENSE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION_TITLE {
            get {
                return ResourceManager.GetString("WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION_TITLE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_FAILED_DELETE_WORKGROUP_SETTING_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_FAILED_DELETE_WORKGROUP_SETTING_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WORKGROUP_NO_LONGER_EXISTS_MESSAGE {
            get {
                return ResourceManager.GetString("WORKGROUP_NO_LONGER_EXISTS_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WorkgroupCannotMoveToATaskgroup {
            get {
                return ResourceManager.GetString("WorkgroupCannotMoveToATaskgroup", resourceCulture);
            }
        }
        
        internal static string WorkgroupCannotMoveToItsChildWorkgroup {
            get {
                return ResourceManager.GetString("WorkgroupCannotMoveToItsChildWorkgroup", resourceCulture);
            }
        }
        
        internal static string WorkgroupId {
            get {
                return ResourceManager.GetString("WorkgroupId", resourceCulture);
            }
        }
        
        internal static string WorkgroupMustHaveTheSameParentLicense {
            get {
                return ResourceManager.GetString("WorkgroupMustHaveTheSameParentLicense", resourceCulture);
            }
        }
        
        internal static string YouCannotMakeChangesToALockedWorkgroup {
            get {
                return ResourceManager.GetString("YouCannotMakeChangesToALockedWorkgroup", resourceCulture);
            }
        }
        
        internal static string ZoneDefaultTitle {
            get {
                return ResourceManager.GetString("ZoneDefaultTitle", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
