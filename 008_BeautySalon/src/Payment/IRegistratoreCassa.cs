/*
 * Cash-register operations: commercial document, evening closure, drawer opening.
 */
namespace BeautySalon.Payment
{
    public interface IRegistratoreCassa
    {
        void EmettiDocumentoCommerciale(RichiestaRegistratoreCassa richiesta);
        void ChiusuraSerale();
        void ApriCassetto();
    }
}
