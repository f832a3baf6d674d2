namespace DataBuilder.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up the images of the forms. The images are
    ///   blank placeholders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DataBuilder.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap add3 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add3", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap assebmly_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("assebmly_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap constraint {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("constraint", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap down1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("down1", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap drop_clrProc_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("drop_clrProc_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap drop_view_bmp {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("drop_view_bmp", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap index_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("index_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap left1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("left1", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap refresh {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("refresh", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap remove {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("remove", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap right2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("right2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap table_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("table_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap up2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("up2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap view_bmp {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("view_bmp", resourceCulture)));
            }
        }
    }
}
