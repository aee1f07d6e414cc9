// Stand-in for the Crystal Reports runtime (CrystalDecisions.Shared): the enums SyviVel uses.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat = 5 }

    public enum PaperOrientation { DefaultPaperOrientation = 0, Landscape = 2 }
}
