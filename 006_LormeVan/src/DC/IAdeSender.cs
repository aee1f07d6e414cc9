namespace LormeVan.DC
{
    /// <summary>
    /// Sends one document, given both its database record and its tax-agency form, and reports the
    /// outcome. With EnableDC false nothing is sent.
    /// </summary>
    public interface IAdeSender
    {
        AdeInvioResult InviaDocumento(DocumentoDaInviare documentoDb, DocumentoCommercialeAde documentoAde, bool EnableDC = true);
    }
}
