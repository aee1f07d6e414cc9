/*
 * Sends one commercial document to the AdE service and returns the result.
 */
namespace SyviVel.DC
{
    public interface IAdeSender
    {
        AdeInvioResult InviaDocumento(DocumentoDaInviare documentoDb, DocumentoCommercialeAde documentoAde);
    }
}
