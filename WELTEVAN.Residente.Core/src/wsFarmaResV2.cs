/*
 * Client proxies for the central SOAP service wsFarmaResV2. Each public method packs its arguments
 * into an object array in parameter order, calls SoapHttpClientProtocol.Invoke with the operation
 * name, and casts element 0 of the returned array to its own result type. The three classes differ
 * only in the appSettings key the endpoint Url is read from. The production class reads
 * wsFarmaResV2_Prod, and the test and local subclasses pass their own keys to its protected
 * constructor, so every operation is declared once and shared by all three.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WELTEVAN.Residente.Core.wsFarmaResV2_Prod
{
    /// <summary>
    /// Proxy del servicio web central wsFarmaResV2 (document/literal). La Url se lee de la clave
    /// wsFarmaResV2_Prod del archivo de configuración del programa.
    /// </summary>
    [WebServiceBinding(Name = "wsFarmaResV2", Namespace = "http://tempuri.org/")]
    public class wsFarmaResV2 : SoapHttpClientProtocol
    {
        /// <summary>
        /// Passes the production key, so that derived proxies reuse the same setup with only the
        /// key changed.
        /// </summary>
        public wsFarmaResV2() : this("wsFarmaResV2_Prod") { }

        /// <summary>
        /// claveUrl names an appSettings entry, not an address. The value is copied into Url once
        /// here, so a later change to the configuration does not reach an instance that already
        /// exists.
        /// </summary>
        protected wsFarmaResV2(string claveUrl)
        {
            Url = ConfigurationManager.AppSettings[claveUrl];
        }

        [SoapDocumentMethod]
        public DataSet getLastVersionResidenteNet()
        {
            // The operation takes no arguments, so an empty array is sent. Invoke returns the
            // return value at index 0, followed by any out values.
            return (DataSet)Invoke("getLastVersionResidenteNet", new object[0])[0];
        }

        /// <summary>
        /// Each bool marked XmlIgnore pairs with the parameter before it, following the
        /// XmlSerializer "Specified" convention: passing false leaves that value out of the
        /// request.
        /// </summary>
        [SoapDocumentMethod]
        public DataSet getLastVersionResidenteNetBySession(int idSession, [XmlIgnore] bool idSessionSpecified)
        {
            // Invoke maps this array to the parameters by position, so the flags must sit right
            // after their values, as declared.
            return (DataSet)Invoke("getLastVersionResidenteNetBySession", new object[] { idSession, idSessionSpecified })[0];
        }

        [SoapDocumentMethod]
        public DataSet getInfoVersionResidenteNet(string version)
        {
            return (DataSet)Invoke("getInfoVersionResidenteNet", new object[] { version })[0];
        }

        /// <summary>
        /// creacionExe has its own flag; with creacionExeSpecified false the date is not sent.
        /// </summary>
        [SoapDocumentMethod]
        public void guardarDatosAcceso(string usuario, string version, string osVersion, DateTime creacionExe, [XmlIgnore] bool creacionExeSpecified, string nombreEquipo)
        {
            Invoke("guardarDatosAcceso", new object[] { usuario, version, osVersion, creacionExe, creacionExeSpecified, nombreEquipo });
        }

        [SoapDocumentMethod]
        public void setConfiguracionResidenteNet(string xmlConfigActual, int idSession, [XmlIgnore] bool idSessionSpecified)
        {
            Invoke("setConfiguracionResidenteNet", new object[] { xmlConfigActual, idSession, idSessionSpecified });
        }

        [SoapDocumentMethod]
        public string getConfiguracionResidenteNet(int idSession, [XmlIgnore] bool idSessionSpecified)
        {
            // The configuration comes back as a single string, which setConfiguracionResidenteNet
            // sends in the same form.
            return (string)Invoke("getConfiguracionResidenteNet", new object[] { idSession, idSessionSpecified })[0];
        }

        [SoapDocumentMethod]
        public DataSet CheckOperacionesRemotas(string usuario, string machine)
        {
            // The operation is chosen by user name and machine name, not by session.
            return (DataSet)Invoke("CheckOperacionesRemotas", new object[] { usuario, machine })[0];
        }

        [SoapDocumentMethod]
        public void OperacionRemotaConcluida(long idOperacionRemota, [XmlIgnore] bool idOperacionRemotaSpecified)
        {
            // The id is a long here, while the session ids in the other operations are int.
            Invoke("OperacionRemotaConcluida", new object[] { idOperacionRemota, idOperacionRemotaSpecified });
        }

        [SoapDocumentMethod]
        public void RecibirMensajeResidente(string NombreUsuario, string idSession, string mensaje)
        {
            // idSession is sent as text here, unlike the int session ids of
            // getConfiguracionResidenteNet and similar operations.
            Invoke("RecibirMensajeResidente", new object[] { NombreUsuario, idSession, mensaje });
        }

        [SoapDocumentMethod]
        public string Validar_Usuario_Contrasena2(string nombreUsuario, string clave, string ip)
        {
            // Success and failure both come back as a plain string, so callers can tell them apart
            // only by its content.
            return (string)Invoke("Validar_Usuario_Contrasena2", new object[] { nombreUsuario, clave, ip })[0];
        }

        [SoapDocumentMethod]
        public string VerificaSesionUsuario(int idSession, [XmlIgnore] bool idSessionSpecified)
        {
            return (string)Invoke("VerificaSesionUsuario", new object[] { idSession, idSessionSpecified })[0];
        }

        [SoapDocumentMethod]
        public string LogOut_Usuario(string nombreUsuario, string clave, string idSession)
        {
            // Logout sends the password again, together with the session id as text.
            return (string)Invoke("LogOut_Usuario", new object[] { nombreUsuario, clave, idSession })[0];
        }

        [SoapDocumentMethod]
        public DataSet BuscarFarmaciaPorIdLog(int idLog, [XmlIgnore] bool idLogSpecified)
        {
            return (DataSet)Invoke("BuscarFarmaciaPorIdLog", new object[] { idLog, idLogSpecified })[0];
        }

        [SoapDocumentMethod]
        public string PreValidar_Residente(string strXmlEntrada, string tipoArchivo, string idSession, string nombreUsuario, string clave)
        {
            // The recipe goes as text in strXmlEntrada, and tipoArchivo names its format. The
            // credentials are sent on every call along with the session.
            return (string)Invoke("PreValidar_Residente", new object[] { strXmlEntrada, tipoArchivo, idSession, nombreUsuario, clave })[0];
        }
    }
}

namespace WELTEVAN.Residente.Core.wsFarmaResV2_Test
{
    /// <summary>
    /// Proxy del servicio de test; la Url se lee de la clave wsFarmaResV2_Test.
    /// </summary>
    public class wsFarmaResV2 : wsFarmaResV2_Prod.wsFarmaResV2
    {
        /// <summary>
        /// Only the configuration key differs; every operation is inherited from the production
        /// proxy.
        /// </summary>
        public wsFarmaResV2() : base("wsFarmaResV2_Test") { }
    }
}

namespace WELTEVAN.Residente.Core.wsFarmaResV2_Local
{
    /// <summary>
    /// Proxy del servicio local; la Url se lee de la clave wsFarmaResV2_Local.
    /// </summary>
    public class wsFarmaResV2 : wsFarmaResV2_Prod.wsFarmaResV2
    {
        /// <summary>
        /// Reads its Url from wsFarmaResV2_Local and inherits every operation unchanged.
        /// </summary>
        public wsFarmaResV2() : base("wsFarmaResV2_Local") { }
    }
}
