// Stand-in for the central web service wsFarmaResV2, which can't be had here: a SOAP server
// (SoapCore, document/literal, namespace http://tempuri.org/) with only the 14 operations the
// proxies of WELTEVAN.Residente.Core call. Users, versions and pending remote operations come
// from datos.json (an operation with equipo "*" is pending on every machine of its user);
// sessions, stored settings and finished operations live in memory while it runs.
// Start: dotnet run --project stubs/wsFarmaResV2 [--urls http://127.0.0.1:5080]
using System.Data;
using System.ServiceModel;
using System.Text.Json;
using System.Xml.Linq;
using SoapCore;
using WELTEVAN.Residente.Entities;

var builder = WebApplication.CreateBuilder(args);
string baseUrl = (builder.Configuration["urls"] ?? "http://127.0.0.1:5080").Split(';')[0].TrimEnd('/');
builder.WebHost.UseUrls(baseUrl);
builder.Logging.ClearProviders();
builder.Services.AddSoapCore();
builder.Services.AddSingleton(new ServicioFarmaRes(Path.Combine(AppContext.BaseDirectory, "datos.json"), baseUrl));
var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<ServicioFarmaRes>("/wsFarmaResV2.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
app.MapGet("/instaladores/{archivo}", (string archivo) => Results.File(System.Text.Encoding.UTF8.GetBytes("Instalador de prueba: " + archivo), "application/octet-stream", archivo));
Console.WriteLine("wsFarmaResV2 escuchando en " + baseUrl + "/wsFarmaResV2.svc");
app.Run();

[ServiceContract(Namespace = "http://tempuri.org/")]
public interface IwsFarmaResV2
{
    [OperationContract] DataSet getLastVersionResidenteNet();
    [OperationContract] DataSet getLastVersionResidenteNetBySession(int idSession);
    [OperationContract] DataSet getInfoVersionResidenteNet(string version);
    [OperationContract] void guardarDatosAcceso(string usuario, string version, string osVersion, DateTime creacionExe, string nombreEquipo);
    [OperationContract] void setConfiguracionResidenteNet(string xmlConfigActual, int idSession);
    [OperationContract] string getConfiguracionResidenteNet(int idSession);
    [OperationContract] DataSet CheckOperacionesRemotas(string usuario, string machine);
    [OperationContract] void OperacionRemotaConcluida(long idOperacionRemota);
    [OperationContract] void RecibirMensajeResidente(string NombreUsuario, string idSession, string mensaje);
    [OperationContract] string Validar_Usuario_Contrasena2(string nombreUsuario, string clave, string ip);
    [OperationContract] string VerificaSesionUsuario(int idSession);
    [OperationContract] string LogOut_Usuario(string nombreUsuario, string clave, string idSession);
    [OperationContract] DataSet BuscarFarmaciaPorIdLog(int idLog);
    [OperationContract] string PreValidar_Residente(string strXmlEntrada, string tipoArchivo, string idSession, string nombreUsuario, string clave);
}

public class ServicioFarmaRes : IwsFarmaResV2
{
    private readonly JsonElement usuarios, versiones;
    private readonly List<JsonElement> operaciones;
    private readonly string baseUrl;
    private readonly Dictionary<int, string> sesiones = new Dictionary<int, string>();
    private readonly Dictionary<string, XElement> configuraciones = new Dictionary<string, XElement>();
    private int ultimaSesion;

    public ServicioFarmaRes(string archivoDatos, string baseUrl)
    {
        JsonElement datos = JsonDocument.Parse(File.ReadAllText(archivoDatos)).RootElement;
        usuarios = datos.GetProperty("usuarios");
        versiones = datos.GetProperty("versiones");
        operaciones = datos.GetProperty("operaciones").EnumerateArray().ToList();
        this.baseUrl = baseUrl;
    }

    private static string Texto(JsonElement e, string nombre) => e.GetProperty(nombre).ToString();

    private JsonElement? BuscarUsuario(string nombreUsuario, string clave) =>
        usuarios.EnumerateArray().Where(u => Texto(u, "usuario") == nombreUsuario && Texto(u, "clave") == clave).Cast<JsonElement?>().FirstOrDefault();

    private string UsuarioDeSesion(int idSession)
    {
        lock (sesiones)
            return sesiones.TryGetValue(idSession, out string usuario) ? usuario : throw new Exception(Constantes.ErrorSesionUsuario);
    }

    // Whether user, password and session id (as text) name an open session of that user; call inside lock (sesiones).
    private bool SesionAbierta(string nombreUsuario, string clave, string idSession, out int id) =>
        int.TryParse(idSession, out id) && BuscarUsuario(nombreUsuario, clave) != null && sesiones.TryGetValue(id, out string usuario) && usuario == nombreUsuario;

    public string Validar_Usuario_Contrasena2(string nombreUsuario, string clave, string ip)
    {
        if (BuscarUsuario(nombreUsuario, clave) == null) return "Usuario o contraseña incorrectos";
        lock (sesiones)
        {
            sesiones[++ultimaSesion] = nombreUsuario;
            Console.WriteLine($"Sesión {ultimaSesion} abierta para {nombreUsuario} desde '{ip}'");
            return ultimaSesion.ToString();
        }
    }

    public string VerificaSesionUsuario(int idSession)
    {
        lock (sesiones) return sesiones.ContainsKey(idSession) ? "true" : "false";
    }

    public string LogOut_Usuario(string nombreUsuario, string clave, string idSession)
    {
        lock (sesiones)
        {
            if (!SesionAbierta(nombreUsuario, clave, idSession, out int id))
                return "No se pudo cerrar la sesión: usuario, contraseña o sesión incorrectos";
            sesiones.Remove(id);
            return "Sesión " + id + " cerrada";
        }
    }

    public DataSet BuscarFarmaciaPorIdLog(int idLog)
    {
        string nombreUsuario = UsuarioDeSesion(idLog);
        JsonElement usuario = usuarios.EnumerateArray().First(u => Texto(u, "usuario") == nombreUsuario);
        DataTable tabla = new DataTable("Farmacia");
        tabla.Columns.Add("idFarmacia", typeof(int));
        tabla.Columns.Add("nombre", typeof(string));
        tabla.Rows.Add(usuario.GetProperty("idFarmacia").GetInt32(), Texto(usuario, "farmacia"));
        return ConTabla(tabla);
    }

    public string PreValidar_Residente(string strXmlEntrada, string tipoArchivo, string idSession, string nombreUsuario, string clave)
    {
        lock (sesiones)
            if (!SesionAbierta(nombreUsuario, clave, idSession, out _))
                return Constantes.msgRespuestaSinSesion;
        if (string.IsNullOrWhiteSpace(strXmlEntrada)) return Constantes.msgRespuestaMensajeVacio;
        XElement receta;
        try { receta = XElement.Parse(strXmlEntrada); }
        catch (System.Xml.XmlException) { return Constantes.msgRespuestaXmlNoValido; }
        Console.WriteLine($"PreValidar_Residente ({tipoArchivo}) de {nombreUsuario}");
        XElement respuesta = new XElement("MensajeADESFA",
            new XElement("EncabezadoMensaje",
                new XElement("TipoMsj", "210"),
                new XElement("IdMsj", (string)receta.Element("EncabezadoMensaje")?.Element("IdMsj")),
                new XElement("Rta", new XElement("CodRtaGeneral", "0"), new XElement("Descripcion", "Prevalidación aprobada"), new XElement("Mensaje"))),
            new XElement("DetalleReceta", receta.Descendants("Item").Select(item => new XElement("Item",
                new XElement("NroItem", (string)item.Element("NroItem")),
                new XElement("CodRta", "0"),
                new XElement("CantidadAprobada", (string)item.Element("CantidadSolicitada"))))));
        return "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>" + respuesta.ToString(SaveOptions.DisableFormatting);
    }

    private DataTable TablaVersiones(IEnumerable<JsonElement> filas)
    {
        DataTable tabla = new DataTable("Versiones");
        tabla.Columns.Add("idVersion", typeof(int));
        tabla.Columns.Add("appName", typeof(string));
        tabla.Columns.Add("version", typeof(string));
        tabla.Columns.Add("fechaAlta", typeof(DateTime));
        tabla.Columns.Add("reemplazoObligatorio", typeof(bool));
        tabla.Columns.Add("urlDescarga", typeof(string));
        tabla.Columns.Add("ProductCodeAnterior", typeof(string));
        tabla.Columns.Add("ProductCodeActual", typeof(string));
        foreach (JsonElement v in filas)
            tabla.Rows.Add(v.GetProperty("idVersion").GetInt32(), Texto(v, "appName"), Texto(v, "version"), v.GetProperty("fechaAlta").GetDateTime(),
                v.GetProperty("reemplazoObligatorio").GetBoolean(), baseUrl + Texto(v, "urlDescarga"), Texto(v, "ProductCodeAnterior"), Texto(v, "ProductCodeActual"));
        return tabla;
    }

    private static DataSet ConTabla(DataTable tabla)
    {
        DataSet ds = new DataSet("Resultado");
        ds.Tables.Add(tabla);
        return ds;
    }

    public DataSet getLastVersionResidenteNet() =>
        ConTabla(TablaVersiones(versiones.EnumerateArray().GroupBy(v => Texto(v, "appName"))
            .Select(app => app.OrderByDescending(v => Version.Parse(Texto(v, "version"))).First())));

    public DataSet getLastVersionResidenteNetBySession(int idSession)
    {
        UsuarioDeSesion(idSession);
        return getLastVersionResidenteNet();
    }

    public DataSet getInfoVersionResidenteNet(string version) =>
        ConTabla(TablaVersiones(versiones.EnumerateArray().Where(v => Texto(v, "version") == version)));

    public void guardarDatosAcceso(string usuario, string version, string osVersion, DateTime creacionExe, string nombreEquipo) =>
        Console.WriteLine($"Datos de acceso: {usuario}, versión {version}, {osVersion}, exe del {creacionExe:dd/MM/yyyy HH:mm}, equipo {nombreEquipo}");

    public string getConfiguracionResidenteNet(int idSession)
    {
        string usuario = UsuarioDeSesion(idSession);
        lock (configuraciones)
            return configuraciones.TryGetValue(usuario, out XElement config) ? config.ToString() : "";
    }

    public void setConfiguracionResidenteNet(string xmlConfigActual, int idSession)
    {
        string usuario = UsuarioDeSesion(idSession);
        XElement recibida = XElement.Parse(xmlConfigActual);
        lock (configuraciones)
            configuraciones[usuario] = recibida;
    }

    public DataSet CheckOperacionesRemotas(string usuario, string machine)
    {
        DataTable tabla = new DataTable("OperacionesRemotas");
        tabla.Columns.Add("idOperacionRemota", typeof(long));
        tabla.Columns.Add("tipoOperacion", typeof(string));
        tabla.Columns.Add("parametro", typeof(string));
        lock (operaciones)
            foreach (JsonElement op in operaciones.Where(o => Texto(o, "usuario") == usuario && (Texto(o, "equipo") == "*" || Texto(o, "equipo") == machine)))
                tabla.Rows.Add(op.GetProperty("idOperacionRemota").GetInt64(), Texto(op, "tipoOperacion"), Texto(op, "parametro"));
        return ConTabla(tabla);
    }

    public void OperacionRemotaConcluida(long idOperacionRemota)
    {
        lock (operaciones)
            operaciones.RemoveAll(o => o.GetProperty("idOperacionRemota").GetInt64() == idOperacionRemota);
        Console.WriteLine($"Operación remota {idOperacionRemota} concluida");
    }

    public void RecibirMensajeResidente(string NombreUsuario, string idSession, string mensaje) =>
        Console.WriteLine($"Mensaje de {NombreUsuario} (sesión {idSession}): {mensaje}");
}
