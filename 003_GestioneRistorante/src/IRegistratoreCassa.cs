/*
 * Declares the cash-register operations: issuing a document from a request, the evening closure,
 * and opening the drawer.
 */
using System.Management;
using System.Printing;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public interface IRegistratoreCassa
    {
        void EmettiDocumentoCommerciale( RichiestaRegistratoreCassa richiesta );
        void ChiusuraSerale();
        void ApriCassetto();
    }
}
