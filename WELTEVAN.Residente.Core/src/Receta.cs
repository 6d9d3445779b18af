/*
 * Forwards a prevalidation request to the remote service picked by the activeService setting,
 * passing the input XML, its file type and the user's session id, user name and access key, and
 * returns the service's string reply. Unlike the AppVersion wrappers there is no retry, so errors
 * reach the caller directly.
 */
using System;
using System.Configuration;

using WELTEVAN.Residente.Core.wsFarmaResV2_Prod;
using WELTEVAN.Residente.Core.wsFarmaResV2_Test;
using WELTEVAN.Residente.Core.wsFarmaResV2_Local;
using WELTEVAN.Residente.Entities;

namespace WELTEVAN.Residente.Core
{
    public class Receta
    {
        /// <summary>
        /// usr must not be null, because its fields are read when the proxy is called.
        /// </summary>
        public static string PrevalidarResidente(string strXmlEntrada, string tipoArchivo, WELTEVAN.Residente.Entities.Usuario usr)
        {
            return pvPrevalidarResidente(strXmlEntrada, tipoArchivo, usr);
        }

        private static string pvPrevalidarResidente(string strXmlEntrada, string tipoArchivo, WELTEVAN.Residente.Entities.Usuario usr)
        {
            // Same case-insensitive selection as in AppVersion; the setting is read on each call.
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    return iws_Prod.PreValidar_Residente(strXmlEntrada, tipoArchivo, usr.idSession,
                        usr.NombreUsuario, usr.ClaveAcceso);
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    return iws_Test.PreValidar_Residente(strXmlEntrada, tipoArchivo, usr.idSession,
                        usr.NombreUsuario, usr.ClaveAcceso);
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    return iws_Local.PreValidar_Residente(strXmlEntrada, tipoArchivo, usr.idSession,
                        usr.NombreUsuario, usr.ClaveAcceso);
                default:
                    // Unknown activeService values throw here, before any proxy is built or any
                    // user field is read.
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }
    }
}
