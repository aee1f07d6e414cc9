using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace SyviVel
{
    /// <summary>
    /// HTML preview of a received FatturaPA file: the XML (or the content of a signed .p7m, also
    /// when it is stored in base64) is transformed with the stylesheet FatturaPA.xsl of the given
    /// folder and written to the HTML file.
    /// </summary>
    static class AnteprimaFatturaXml
    {
        public static void Genera(string fileXml, string cartellaStili, string fileHtml)
        {
            byte[] contenuto = File.ReadAllBytes(fileXml);
            if (Path.GetExtension(fileXml).ToLowerInvariant() == ".p7m")
            {
                string testo = Encoding.ASCII.GetString(contenuto).Trim();
                if (!testo.StartsWith("<")) try { contenuto = System.Convert.FromBase64String(testo); } catch (System.FormatException) { }
                var firmato = new SignedCms();
                firmato.Decode(contenuto);
                contenuto = firmato.ContentInfo.Content;
            }
            var xsl = new XslCompiledTransform();
            xsl.Load(Path.Combine(cartellaStili, "FatturaPA.xsl"));
            using (var lettore = XmlReader.Create(new MemoryStream(contenuto), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            using (var scrittore = XmlWriter.Create(fileHtml, xsl.OutputSettings))
                xsl.Transform(lettore, scrittore);
        }
    }
}
