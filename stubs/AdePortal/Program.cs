// Stand-in for the tax agency's web portal as the suite uses it: the login pages a browser goes
// through (credentials, then whom to act for), the commercial documents service (info/me,
// dati/fiscali, document POST with its checks, stampa PDF, setUserChoice) and the password renewal
// pages. One loopback HTTP server answers all three hosts; the programs' Ade*Url settings point here.
// dotnet AdePortal.dll [--port 14380] [--cf CF --password PWD --pin PIN]  (no credentials: any non-blank)
// Control for tests: GET /_stub/stato (logins, sessions, documents received), POST /_stub/scadi
// (every session expires).
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var opz = new Dictionary<string, string>();
for (int i = 0; i + 1 < args.Length; i += 2) opz[args[i].TrimStart('-')] = args[i + 1];
int port = int.Parse(opz.GetValueOrDefault("port", "14380"));
string cfOk = opz.GetValueOrDefault("cf"), pwdOk = opz.GetValueOrDefault("password"), pinOk = opz.GetValueOrDefault("pin");
var sso = new Dictionary<string, string>();              // portal login token -> fiscal code
// Sessions never time out here; they last until /_stub/scadi or a restart, unlike a real portal
// session, which expires when left idle.
var sessioni = new Dictionary<string, Utenza>();          // service session id -> whom it acts for
// Documents are kept only in memory, so after a restart their stampa answers 404, unlike the real
// service, which keeps the documents it has registered.
var documenti = new Dictionary<string, JsonObject>();     // idtrx -> document received, with its progressivo
int login = 0, numero = 0;
var blocco = new object();

var http = new HttpListener();
http.Prefixes.Add($"http://127.0.0.1:{port}/");
http.Start();
Console.WriteLine($"AdePortal on http://127.0.0.1:{port}/");
while (true)
{
    var ctx = await http.GetContextAsync();
    _ = Task.Run(() =>
    {
        try { lock (blocco) Rispondi(ctx.Request, ctx.Response); }
        catch (Exception e) { Console.Error.WriteLine(e); ctx.Response.StatusCode = 500; }
        finally { ctx.Response.Close(); }
    });
}

void Rispondi(HttpListenerRequest req, HttpListenerResponse res)
{
    string path = req.Url.AbsolutePath, corpo = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
    var form = req.HttpMethod == "POST" && (req.ContentType ?? "").StartsWith("application/x-www-form-urlencoded") ? Form(corpo) : new();
    var sessione = sessioni.GetValueOrDefault(Cookie(req, "JSESSIONID") ?? "");
    Console.WriteLine($"{req.HttpMethod} {path} {(sessione == null ? "" : "[sessione " + sessione.Cf + "]")}");
    switch (req.HttpMethod + " " + path)
    {
        case "GET /PortaleWeb/home":
            Html(res, PaginaLogin(""));
            return;
        case "POST /PortaleWeb/login":
            string cf = form.GetValueOrDefault("username", "").Trim().ToUpperInvariant(), pwd = form.GetValueOrDefault("password", ""), pin = form.GetValueOrDefault("pin", "");
            bool ok = cf != "" && pwd != "" && pin != "" && (cfOk == null || (cf == cfOk.ToUpperInvariant() && pwd == pwdOk && pin == pinOk));
            if (!ok) { Html(res, PaginaLogin("<p id=\"errore\">Credenziali non valide</p>")); return; }
            string token = Guid.NewGuid().ToString("N");
            sso[token] = cf;
            res.AppendHeader("Set-Cookie", "PORTALE_SSO=" + token + "; Path=/; HttpOnly");
            Vai(res, "/PortaleWeb/scelta-utenza");
            return;
        case "GET /PortaleWeb/scelta-utenza":
        case "POST /PortaleWeb/scelta-utenza":
            string utente = sso.GetValueOrDefault(Cookie(req, "PORTALE_SSO") ?? "");
            if (utente == null) { Vai(res, "/PortaleWeb/home"); return; }
            if (req.HttpMethod == "GET") { Html(res, PaginaUtenza("")); return; }
            string tipo = form.GetValueOrDefault("tipoutenza", ""), piva = form.GetValueOrDefault("piva", "").Trim();
            if (tipo != "meStesso" && !(tipo == "incaricato" && piva.Length == 11 && piva.All(char.IsDigit)))
            { Html(res, PaginaUtenza("<p id=\"errore\">Indicare una partita IVA valida</p>")); return; }
            string sid = Guid.NewGuid().ToString("N");
            sessioni[sid] = new Utenza(utente, tipo, tipo == "incaricato" ? piva : null);
            login++;
            res.AppendHeader("Set-Cookie", "JSESSIONID=" + sid + "; Path=/; HttpOnly");
            Vai(res, "/ser/documenticommercialionline/");
            return;
        case "GET /ser/documenticommercialionline/":
            if (sessione == null) { Vai(res, "/PortaleWeb/home"); return; }
            Html(res, "<h1>Documenti commerciali online</h1><p>Utente " + sessione.Cf + "</p>");
            return;
        case "GET /common/testata/v1/info/me":
            if (sessione == null) { res.StatusCode = 401; return; }
            Json(res, new JsonObject { ["utenteAutenticato"] = new JsonObject { ["codiceFiscale"] = sessione.Cf, ["tipoUtenza"] = sessione.Tipo, ["partitaIva"] = sessione.Piva } });
            return;
        case "GET /ser/api/documenti/v1/doc/documenti/dati/fiscali":
            if (sessione == null) { res.StatusCode = 401; return; }
            Json(res, new JsonObject { ["identificativiFiscali"] = new JsonObject { ["codicePaese"] = "IT", ["partitaIva"] = sessione.Piva, ["codiceFiscale"] = sessione.Cf } });
            return;
        case "POST /ser/api/documenti/v1/doc/documenti/":
            if (sessione == null) { res.StatusCode = 401; return; }
            Json(res, Documento(sessione, corpo));
            return;
        case "POST /instr/instradamento-fatture-rest/rs/setUserChoice":
            res.StatusCode = sessione == null ? 401 : 200;
            return;
        case "GET /Abilitazione/RipristinaPassword/IRipristinaPassword.jsp":
            Html(res, "<form method=\"post\" action=\"RipristinaPassword.do\">" + string.Concat(new[] { "codFisc", "pincode", "oldpw", "newpw", "newpwf" }.Select(n => "<input name=\"" + n + "\">")) + "<button type=\"submit\">Conferma</button></form>");
            return;
        case "POST /Abilitazione/RipristinaPassword/RipristinaPassword.do":
            string errore = cfOk != null && (form.GetValueOrDefault("codFisc") != cfOk || form.GetValueOrDefault("pincode") != pinOk || form.GetValueOrDefault("oldpw") != pwdOk) ? "Credenziali non valide"
                : form.GetValueOrDefault("newpw", "").Length < 8 || form.GetValueOrDefault("newpw") != form.GetValueOrDefault("newpwf") ? "Nuova password non valida o non confermata"
                : form.GetValueOrDefault("newpw") == form.GetValueOrDefault("oldpw") ? "La nuova password deve essere diversa dalla precedente" : null;
            if (errore == null && cfOk != null) pwdOk = form["newpw"];
            res.StatusCode = errore == null ? 200 : 400;
            Html(res, errore ?? "Password aggiornata");
            return;
        case "GET /_stub/stato":
            Json(res, new JsonObject
            {
                ["login"] = login,
                ["sessioni"] = new JsonArray(sessioni.Values.Select(s => (JsonNode)JsonSerializer.SerializeToNode(s)).ToArray()),
                ["documenti"] = new JsonArray(documenti.Values.Select(d => d.DeepClone()).ToArray())
            });
            return;
        case "POST /_stub/scadi":
            sessioni.Clear();
            return;
    }
    var stampa = System.Text.RegularExpressions.Regex.Match(path, "^/ser/api/documenti/v1/doc/documenti/([^/]+)/stampa/?$");
    if (req.HttpMethod == "GET" && stampa.Success)
    {
        if (sessione == null) { res.StatusCode = 401; return; }
        if (!documenti.TryGetValue(stampa.Groups[1].Value, out var doc)) { res.StatusCode = 404; return; }
        byte[] pdf = Pdf(doc);
        res.ContentType = "application/pdf";
        res.AppendHeader("Content-Disposition", "attachment; filename=\"DC_" + stampa.Groups[1].Value + ".pdf\"");
        res.OutputStream.Write(pdf);
        return;
    }
    res.StatusCode = 404;
}

// Checks a DCW10 payload as the service does before accepting it; answers {esito, idtrx, progressivo, errori}.
JsonObject Documento(Utenza s, string corpo)
{
    var errori = new List<(string, string)>();
    JsonNode dc = null;
    try { dc = JsonNode.Parse(corpo); } catch (JsonException) { errori.Add(("DC000", "Contenuto non leggibile")); }
    if (dc != null)
    {
        if ((string)dc["datiTrasmissione"]?["formato"] != "DCW10") errori.Add(("DC001", "Formato di trasmissione non valido"));
        if (string.IsNullOrWhiteSpace((string)dc["idtrx"])) errori.Add(("DC002", "Identificativo transazione mancante"));
        var id = dc["cedentePrestatore"]?["identificativiFiscali"];
        // A person acts only for himself; an appointee only for the company chosen at login.
        if (s.Tipo == "meStesso" && !string.Equals((string)id?["codiceFiscale"], s.Cf, StringComparison.OrdinalIgnoreCase))
            errori.Add(("DC003", "Codice fiscale del cedente diverso dall'utente autenticato"));
        if (s.Tipo == "incaricato" && (string)id?["partitaIva"] != s.Piva)
            errori.Add(("DC003", "Partita IVA del cedente diversa dall'utenza scelta"));
        var doc = dc["documentoCommerciale"];
        var elementi = doc?["elementiContabili"] as JsonArray;
        if (elementi == null || elementi.Count == 0) errori.Add(("DC004", "Nessun elemento contabile"));
        var aliquote = new[] { "4", "5", "10", "22", "N1", "N2", "N3", "N4", "N5", "N6" };
        decimal totale = 0;
        foreach (var e in elementi ?? new JsonArray())
        {
            if (!aliquote.Contains((string)e["aliquotaIVA"])) errori.Add(("DC005", "Aliquota IVA non ammessa: " + (string)e["aliquotaIVA"]));
            if (Num(e["quantita"]) <= 0 || string.IsNullOrWhiteSpace((string)e["descrizioneProdotto"])) errori.Add(("DC006", "Elemento contabile incompleto"));
            totale += Num(e["totale"]);
        }
        decimal ammontare = Num(doc?["ammontareComplessivo"]);
        decimal pagato = (doc?["vendita"] as JsonArray ?? new JsonArray()).Sum(v => Num(v["importo"]));
        if (Math.Abs(totale - ammontare) > 0.01m) errori.Add(("DC007", $"Totale degli elementi ({totale.ToString(CultureInfo.InvariantCulture)}) diverso dall'ammontare complessivo ({ammontare.ToString(CultureInfo.InvariantCulture)})"));
        if (pagato != ammontare) errori.Add(("DC008", "Pagamenti diversi dall'ammontare complessivo"));
    }
    if (errori.Count > 0)
        return new JsonObject { ["esito"] = false, ["idtrx"] = null, ["progressivo"] = null, ["errori"] = new JsonArray(errori.Select(e => (JsonNode)new JsonObject { ["codice"] = e.Item1, ["descrizione"] = e.Item2 }).ToArray()) };
    numero++;
    string idtrx = (150000000 + numero).ToString(), progressivo = $"DCW{DateTime.Now.Year}/{numero:D4}-{numero * 7919 % 10000:D4}";
    documenti[idtrx] = new JsonObject { ["idtrx"] = idtrx, ["progressivo"] = progressivo, ["utenza"] = s.Tipo, ["documento"] = dc.DeepClone() };
    return new JsonObject { ["esito"] = true, ["idtrx"] = idtrx, ["progressivo"] = progressivo, ["errori"] = new JsonArray() };
}

// A one-page PDF naming the document's issuer, progressive number, lines and total.
byte[] Pdf(JsonObject registrato)
{
    var d = registrato["documento"];
    var righe = new List<string> { "DOCUMENTO COMMERCIALE", (string)d["cedentePrestatore"]["altriDatiIdentificativi"]["denominazione"], "P.IVA " + (string)d["cedentePrestatore"]["identificativiFiscali"]["partitaIva"], "" };
    foreach (var e in (JsonArray)d["documentoCommerciale"]["elementiContabili"])
        righe.Add($"{Num(e["quantita"])} x {(string)e["descrizioneProdotto"]}  IVA {(string)e["aliquotaIVA"]}  {Num(e["totale"]):0.00}");
    righe.AddRange(new[] { "", $"TOTALE COMPLESSIVO {Num(d["documentoCommerciale"]["ammontareComplessivo"]):0.00}", "Documento n. " + (string)registrato["progressivo"], "idtrx " + (string)registrato["idtrx"] });
    var testo = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL\n");
    foreach (var r in righe) testo.Append('(').Append((r ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
    testo.Append("ET");
    var oggetti = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
        $"<< /Length {Encoding.Latin1.GetByteCount(testo.ToString())} >>\nstream\n{testo}\nendstream",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
    };
    var pdf = new StringBuilder("%PDF-1.4\n");
    var posizioni = new List<int>();
    for (int i = 0; i < oggetti.Length; i++) { posizioni.Add(Encoding.Latin1.GetByteCount(pdf.ToString())); pdf.Append($"{i + 1} 0 obj\n{oggetti[i]}\nendobj\n"); }
    int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
    pdf.Append($"xref\n0 {oggetti.Length + 1}\n0000000000 65535 f \n");
    foreach (int p in posizioni) pdf.Append($"{p:D10} 00000 n \n");
    pdf.Append($"trailer\n<< /Size {oggetti.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(pdf.ToString());
}

static decimal Num(JsonNode n) => n == null ? 0 : n.GetValueKind() == JsonValueKind.String ? decimal.Parse((string)n, CultureInfo.InvariantCulture) : n.GetValue<decimal>();
static string Cookie(HttpListenerRequest req, string nome) =>
    (req.Headers["Cookie"] ?? "").Split(';').Select(c => c.Trim().Split('=', 2)).Where(c => c.Length == 2 && c[0] == nome).Select(c => c[1]).LastOrDefault();
static Dictionary<string, string> Form(string corpo) =>
    corpo.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
static void Html(HttpListenerResponse res, string corpo)
{
    res.ContentType = "text/html; charset=utf-8";
    res.OutputStream.Write(Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Agenzia delle Entrate</title></head><body>" + corpo + "</body></html>"));
}
static void Json(HttpListenerResponse res, JsonNode corpo)
{
    res.ContentType = "application/json";
    res.OutputStream.Write(Encoding.UTF8.GetBytes(corpo.ToJsonString()));
}
static void Vai(HttpListenerResponse res, string dove) { res.StatusCode = 302; res.RedirectLocation = dove; }
static string PaginaLogin(string errore) =>
    "<h1>Accesso ai servizi</h1>" + errore + "<form method=\"post\" action=\"/PortaleWeb/login\"><input name=\"username\"><input name=\"password\" type=\"password\"><input name=\"pin\" type=\"password\"><button type=\"submit\">Accedi</button></form>";
static string PaginaUtenza(string errore) =>
    "<h1>Scelta utenza di lavoro</h1>" + errore + "<form method=\"post\" action=\"/PortaleWeb/scelta-utenza\"><label><input type=\"radio\" name=\"tipoutenza\" value=\"meStesso\">Me stesso</label><label><input type=\"radio\" name=\"tipoutenza\" value=\"incaricato\">Incaricato</label><input name=\"piva\"><button type=\"submit\">Prosegui</button></form>";

record Utenza(string Cf, string Tipo, string Piva);
