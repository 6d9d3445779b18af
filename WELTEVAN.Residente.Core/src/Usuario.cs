/*
 * Wraps a remote web service that handles user login, session checks, logout and pharmacy lookup,
 * and picks one of three service proxies from the activeService application setting on every call.
 * Each public method calls its private counterpart, which builds a fresh proxy for that
 * environment and forwards the arguments, adding the machine's public address on login. The public
 * methods make at most two attempts, pausing half a second between them, and turn a second failure
 * into a message. Login returns that message inside a user entity, while the other three throw a
 * new exception that wraps the original. Logout resends the name, key and session held in the
 * entity that login produced.
 */
using WELTEVAN.Residente.Core.wsFarmaResV2_Prod;//Servicio PRODUCTIVO
using WELTEVAN.Residente.Entities;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Configuration;
using System.Data;
using System.Threading;   //Thread
using System.Net;

namespace WELTEVAN.Residente.Core
{
    /// <summary>
    /// Has no fields, so every call reads the configuration again and builds its proxy anew.
    /// </summary>
    public class Usuario
    {
        /// <summary>
        /// Not cached: each read makes a new HTTP request, so every login attempt fetches the
        /// address again.
        /// </summary>
        public static string PublicIPAddress
        {
            get
            {
                try
                {
                    // The client is disposed after each download, and the response body is
                    // returned untrimmed.
                    using (WebClient client = new WebClient())
                        return client.DownloadString("http://icanhazip.com");
                }
                catch
                {
                    // Any failure, such as no network, yields an empty string, so login goes ahead
                    // without an address instead of failing here.
                    return "";
                }
            }
        }

        /// <summary>
        /// Builds the entity handed back to callers. idSession holds whatever the service returns
        /// for the credentials, and the name and key are copied in afterward so that logout can
        /// resend them.
        /// </summary>
        private static WELTEVAN.Residente.Entities.Usuario pvValidarUsuario(string nombreUsuario, string clave)
        {
            WELTEVAN.Residente.Entities.Usuario usr = new WELTEVAN.Residente.Entities.Usuario();

            // The setting is upper-cased, so "prod", "Prod" and "PROD" all select the same proxy.
            // A missing key makes ToUpper throw, which the public wrapper treats like any other
            // failure.
            switch (ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":   //PRODUCTIVO
                    WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2();
                    // PublicIPAddress is evaluated here as the third argument, so its HTTP request
                    // runs before the service call.
                    usr.idSession = iws_Prod.Validar_Usuario_Contrasena2(nombreUsuario, clave, PublicIPAddress);
                    break;
                case "TEST":  //TEST
                    WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2();
                    usr.idSession = iws_Test.Validar_Usuario_Contrasena2(nombreUsuario, clave, PublicIPAddress);
                    break;
                case "LOCAL":  //LOCAL
                    WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2();
                    usr.idSession = iws_Local.Validar_Usuario_Contrasena2(nombreUsuario, clave, PublicIPAddress);
                    break;
                default:
                    // An unknown value also throws. ValidarUsuario catches it, retries once and
                    // then reports it with the generic message.
                    throw (new System.Exception("Error en la configuración, la clave activeService contiene un valor incorrecto"));
            }

            // Copied whatever the service put in idSession; this method does no check of its own
            // on the result.
            usr.NombreUsuario = nombreUsuario;
            usr.ClaveAcceso = clave;

            return usr;
        }

        /// <summary>
        /// Converts the service's answer with Convert.ToBoolean, so a reply that cannot be
        /// converted throws and counts as a failed attempt in VerificaSesion. The second argument
        /// is always true.
        /// </summary>
        private static bool pvVerificaSesion(int idSession)
        {
            switch (ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":   //PRODUCTIVO
                    WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2();
                    return Convert.ToBoolean(iws_Prod.VerificaSesionUsuario(idSession, true));
                case "TEST":  //TEST
                    WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2();
                    return Convert.ToBoolean(iws_Test.VerificaSesionUsuario(idSession, true));
                case "LOCAL":  //LOCAL
                    WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2();
                    return Convert.ToBoolean(iws_Local.VerificaSesionUsuario(idSession, true));
                default:
                    throw (new System.Exception("Error en la configuración, la clave activeService contiene un valor incorrecto"));
            }
        }

        /// <summary>
        /// Sends back the name, key and session stored by pvValidarUsuario, so usr should be an
        /// entity returned by a successful login. The service's reply text is returned unchanged.
        /// </summary>
        private static string pvLogOut(WELTEVAN.Residente.Entities.Usuario usr)
        {
            string respuesta = string.Empty;
            
            switch (ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":   //PRODUCTIVO
                    WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2();
                    respuesta = iws_Prod.LogOut_Usuario(usr.NombreUsuario, usr.ClaveAcceso, usr.idSession);
                    break;
                case "TEST":  //TEST
                    WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2();
                    respuesta = iws_Test.LogOut_Usuario(usr.NombreUsuario, usr.ClaveAcceso, usr.idSession);
                    break;
                case "LOCAL":  //LOCAL
                    WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2();
                    respuesta = iws_Local.LogOut_Usuario(usr.NombreUsuario, usr.ClaveAcceso, usr.idSession);
                    break;
                default:
                    throw (new System.Exception("Error en la configuración, la clave activeService contiene un valor incorrecto"));
            }

            return respuesta;
        }

        /// <summary>
        /// Returns the service's DataSet as it is, null included. The second argument is always
        /// true, as in pvVerificaSesion.
        /// </summary>
        private static DataSet pvBuscarFarmaciaPorIdLog(int idLog)
        {
            DataSet ds = null;

            switch (ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":   //PRODUCTIVO
                    WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new WELTEVAN.Residente.Core.wsFarmaResV2_Prod.wsFarmaResV2();
                    ds = iws_Prod.BuscarFarmaciaPorIdLog(idLog, true);
                    break;
                case "TEST":  //TEST
                    WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new WELTEVAN.Residente.Core.wsFarmaResV2_Test.wsFarmaResV2();
                    ds = iws_Test.BuscarFarmaciaPorIdLog(idLog, true);
                    break;
                case "LOCAL":  //LOCAL
                    WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new WELTEVAN.Residente.Core.wsFarmaResV2_Local.wsFarmaResV2();
                    ds = iws_Local.BuscarFarmaciaPorIdLog(idLog, true);
                    break;
                default:
                    throw (new System.Exception("Error en la configuración, la clave activeService contiene un valor incorrecto"));
            }

            return ds;
        }

        /// <summary>
        /// Does not throw on service failures. After two failed attempts it returns a new entity
        /// whose idSession carries a user-facing message and whose name and key are left unset, so
        /// callers must inspect idSession instead of catching.
        /// </summary>
        static public WELTEVAN.Residente.Entities.Usuario ValidarUsuario(string nombreUsuario, string clave)
        {
            // Two means a single retry: at most two calls to the service and one pause between
            // them.
            const int MAXTRY = 2;
            int ntry = 0;
            WELTEVAN.Residente.Entities.Usuario res = null;
            Exception vEx = null;
            do
            {
                vEx = null;
                try
                {
                    res = pvValidarUsuario(nombreUsuario, clave);
                }
                catch (Exception ex)
                {
                    vEx = ex;
                }
                // Trace: a first failure makes ntry 1, which is below 2, so the method sleeps 500
                // ms and the loop repeats. A second failure makes ntry 2, skips the sleep and ends
                // the loop. Success on either attempt clears vEx and leaves the loop at once.
                if (vEx != null && ++ntry < MAXTRY)
                {
                    Thread.Sleep(500);
                }
            }
            while (vEx != null && ntry < MAXTRY);

            // Both conditions hold only after two failures in a row. A success on the second
            // attempt leaves vEx null and keeps res from that attempt.
            if (ntry == MAXTRY && vEx != null)
            {
                // The comparison is on exact type, so subclasses of WebException or
                // TimeoutException fall through to the generic message.
                if (vEx.GetType() == typeof(WebException))
                {
                    res = new WELTEVAN.Residente.Entities.Usuario()
                    {
                        idSession = "Ocurrió un error al conectar con el servidor, chequeé su conexión a Internet"
                    };
                }
                else if (vEx.GetType() == typeof(TimeoutException))
                {
                    res = new WELTEVAN.Residente.Entities.Usuario()
                    {
                        idSession = "Se excedió el tiempo de espera, vuelva a intentar la operación"
                    };
                }
                else
                {
                    res = new WELTEVAN.Residente.Entities.Usuario()
                    {
                        idSession = "Ocurrió un error al ejecutar operación, vuelva a intentar"
                    };
                }
            }

            return res;
        }

        /// <summary>
        /// Uses the same two-attempt loop as ValidarUsuario. A second failure throws a new
        /// exception of the matching kind, with the original as inner exception, instead of
        /// returning a value.
        /// </summary>
        static public bool VerificaSesion(int idSession)
        {
            const int MAXTRY = 2;
            int ntry = 0;
            // Nullable so that an unset result can be told apart; reaching the final return means
            // an attempt succeeded and assigned it.
            bool? res = null;
            Exception vEx = null;
            do
            {
                vEx = null;
                try
                {
                    res = pvVerificaSesion(idSession);
                }
                catch (Exception ex)
                {
                    vEx = ex;
                }
                if (vEx != null && ++ntry < MAXTRY)
                {
                    Thread.Sleep(500);
                }
            }
            while (vEx != null && ntry < MAXTRY);

            if (ntry == MAXTRY && vEx != null)
            {
                if (vEx.GetType() == typeof(WebException))
                    throw new System.Net.WebException("Ocurrió un error al conectar con el servidor, vuelva a intentar la operación.", vEx);
                else if (vEx.GetType() == typeof(TimeoutException))
                    throw new System.TimeoutException("Se excedió el tiempo de espera, vuelva a intentar la operación.", vEx);
                else
                    throw new System.Exception("Ocurrió un error al ejecutar operación, vuelva a intentar.", vEx);
            }

            // The cast runs only after a successful attempt, since the block above throws
            // otherwise.
            return (bool)res;
        }

        /// <summary>
        /// Makes two attempts, as in ValidarUsuario. A second failure throws the same logout
        /// message for all three kinds, which differ only by exception type and inner exception.
        /// </summary>
        static public string LogOut(WELTEVAN.Residente.Entities.Usuario usr)
        {
            const int MAXTRY = 2;
            int ntry = 0;
            string res = string.Empty;
            Exception vEx = null;
            do
            {
                vEx = null;
                try
                {
                    res = pvLogOut(usr);
                }
                catch (Exception ex)
                {
                    vEx = ex;
                }
                if (vEx != null && ++ntry < MAXTRY)
                {
                    Thread.Sleep(500);
                }
            }
            while (vEx != null && ntry < MAXTRY);

            if (ntry == MAXTRY && vEx != null)
            {
                if (vEx.GetType() == typeof(WebException))
                    throw new System.Net.WebException("Error al cerrar sesión.", vEx);
                else if (vEx.GetType() == typeof(TimeoutException))
                    throw new System.TimeoutException("Error al cerrar sesión.", vEx);
                else
                    throw new System.Exception("Error al cerrar sesión.", vEx);
            }

            return res;
        }

        /// <summary>
        /// Makes two attempts, as in the other wrappers. A second failure throws, and a successful
        /// call can still return null when the service does.
        /// </summary>
        static public DataSet BuscarFarmaciaPorIdLog(int idLog)
        {
            const int MAXTRY = 2;
            int ntry = 0;
            DataSet res = null;
            Exception vEx = null;
            do
            {
                vEx = null;
                try
                {
                    res = pvBuscarFarmaciaPorIdLog(idLog);
                }
                catch (Exception ex)
                {
                    vEx = ex;
                }
                if (vEx != null && ++ntry < MAXTRY)
                {
                    Thread.Sleep(500);
                }
            }
            while (vEx != null && ntry < MAXTRY);

            if (ntry == MAXTRY && vEx != null)
            {
                if (vEx.GetType() == typeof(WebException))
                    throw new System.Net.WebException("Error al Buscar Farmacia Por IdLog.", vEx);
                else if (vEx.GetType() == typeof(TimeoutException))
                    throw new System.TimeoutException("Error al Buscar Farmacia Por IdLog.", vEx);
                else
                    throw new System.Exception("Error al Buscar Farmacia Por IdLog.", vEx);
            }

            return res;
        }
    }
}
