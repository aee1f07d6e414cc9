// The report classes frmreport binds its data to (their layouts are not in the repository; the reports show the bound rows).
using CrystalDecisions.CrystalReports.Engine;

namespace SyviVel.Report
{
    public class rptListaClienti : ReportClass { }
    public class rptCliente : ReportClass { }
    public class rptContoCliente : ReportClass { }
    public class rptArticolo : ReportClass { }
    public class rptArtForniture : ReportClass { }
    public class rptListaArticoli : ReportClass { }
    public class rptListaDocumenti : ReportClass { }
    public class rptDocumento : ReportClass { }
    public class rptScadenze : ReportClass { }
    public class rptMagazzino : ReportClass { }
    public class rptRiepilogo : ReportClass { }
    public class rptScadeLav : ReportClass { }
    public class rptDipendenti : ReportClass { }
    public class rptAttestati : ReportClass { }
    public class rptAttestato : ReportClass { }
    public class rptPnota : ReportClass { }
    public class rptMovimentiMag : ReportClass { }
    public class rptScadenzeRate : ReportClass { }
}
