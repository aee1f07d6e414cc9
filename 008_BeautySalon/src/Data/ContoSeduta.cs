/*
 * Pairs one BeautySeduta with its RigaContoParziale lines and a string-to-int Plu map that starts
 * empty instead of null.
 */
using System.Collections.Generic;
using BeautySalon.Models;

namespace BeautySalon.Data
{
    public class ContoSeduta
    {
        public BeautySeduta Seduta { get; set; }
        public List<RigaContoParziale> Righe { get; set; }
        public Dictionary<string, int> Plu { get; set; } = new Dictionary<string, int>();
    }
}
