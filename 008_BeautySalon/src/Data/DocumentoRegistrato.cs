/*
 * Pairs an Id with a Numero, both plain integers that stay zero until assigned.
 */
namespace BeautySalon.Data
{
    public class DocumentoRegistrato
    {
        public int Id { get; set; }
        public int Numero { get; set; }
    }
}
