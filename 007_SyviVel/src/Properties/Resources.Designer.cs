namespace SyviVel.Properties
{
    // Blank placeholder images (Resources.resx) for the toolbar and button images the forms name.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                    resourceMan = new global::System.Resources.ResourceManager("SyviVel.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap print_icon
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("print_icon", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap download_icon_magnifier_search_tool_icon_1320185595590287674_512
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("download_icon_magnifier_search_tool_icon_1320185595590287674_512", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Save_icon4
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Save_icon4", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Salva
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Salva", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap cancella_OK
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("cancella_OK", resourceCulture))); }
        }

        internal static global::System.Drawing.Icon Barcode_27025_P
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Barcode_27025_P", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Save_icon
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Save_icon", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap up
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("up", resourceCulture))); }
        }
    }
}
