// Stand-in for the EuropeanVatInformation library: looks a VAT number up in the EU VIES service
// (its REST check, GET <base>/ms/{country}/vat/{number}) and gives the registered name and address.
// The base address is the appSetting "ViesUrl", by default the service's public address.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Web.Script.Serialization;

public class EuropeanVatInformation
{
    public string CountryCode { get; private set; }
    public string VatNumber { get; private set; }
    public string Name { get; private set; }
    public string Address { get; private set; }

    private static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// The company registered under the VAT number, or null when VIES says the number is not valid.
    /// </summary>
    public static EuropeanVatInformation Get(string countryCode, string vatNumber)
    {
        string baseUrl = ConfigurationManager.AppSettings["ViesUrl"] ?? "https://ec.europa.eu/taxation_customs/vies/rest-api";
        string numero = vatNumber.Replace(" ", "");
        if (numero.StartsWith(countryCode, StringComparison.OrdinalIgnoreCase)) numero = numero.Substring(countryCode.Length);
        string json = client.GetStringAsync(baseUrl.TrimEnd('/') + "/ms/" + Uri.EscapeDataString(countryCode.ToUpperInvariant()) + "/vat/" + Uri.EscapeDataString(numero)).Result;
        var risposta = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
        if (!risposta.TryGetValue("isValid", out object valido) || !(valido is bool b && b)) return null;
        return new EuropeanVatInformation
        {
            CountryCode = countryCode.ToUpperInvariant(),
            VatNumber = numero,
            Name = Convert.ToString(risposta["name"]),
            Address = Convert.ToString(risposta["address"])
        };
    }
}
