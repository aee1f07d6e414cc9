/*
 * Number and date of one invoice returned by NotifyFatturaNonInviata.
 */
using System;
using System.Data.SqlClient;

namespace SyviVel.Classi
{
    public class FatturaNonInviata
    {
        public int NFattura { get; set; }
        public DateTime DataFattura { get; set; }
    }
}
