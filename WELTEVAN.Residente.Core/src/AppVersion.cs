/*
 * Wraps remote service calls: fetching the latest and per-version release data, reading and saving
 * a per-session configuration string, recording access data, listing and closing remote
 * operations, and sending messages. Each call reads the activeService app setting and, by a switch
 * on its upper-cased value, builds a new proxy from the PROD, TEST or LOCAL namespace; any other
 * value throws. Every public method except the parameterless AgentVersionCheck runs a private pv
 * method in the same loop: up to two attempts, 500 ms apart, after which the last error is
 * rethrown wrapped. No state is kept between calls.
 */
using System;
using System.Data;
using System.Configuration;
using System.Threading;

using WELTEVAN.Residente.Core.wsFarmaResV2_Prod;
using WELTEVAN.Residente.Core.wsFarmaResV2_Test;
using WELTEVAN.Residente.Core.wsFarmaResV2_Local;
using System.Net;

namespace WELTEVAN.Residente.Core
{
    /// <summary>
    /// Holds no fields and each method builds its own proxy, so this class shares nothing between
    /// calls or threads.
    /// </summary>
    public class AppVersion
    {
        /// <summary>
        /// Single attempt with no retry: proxy and configuration errors reach the caller unwrapped,
        /// unlike the session overload below.
        /// </summary>
        public static System.Data.DataSet AgentVersionCheck()
        {
            // The empty DataSet is only a placeholder; every case either replaces it with the
            // service result or throws.
            System.Data.DataSet ds = new DataSet();

            // The setting is read on every call, and ToUpper makes the match case-insensitive, so
            // prod or Test pick the same branches as PROD or TEST. If the key is absent, the
            // indexer yields null and ToUpper throws a NullReferenceException.
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    // The three proxies are separate types from separate namespaces, so each case
                    // builds and calls its own instance instead of sharing one variable.
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    ds = iws_Prod.getLastVersionResidenteNet();
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    ds = iws_Test.getLastVersionResidenteNet();
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    ds = iws_Local.getLastVersionResidenteNet();
                    break;
                default:
                    // Reached by any value other than the three names; in the retrying wrappers
                    // this error is also caught, tried twice and then rethrown as a plain
                    // Exception.
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
            return ds;
        }

        /// <summary>
        /// Retrying form of the version check for one session; the single remote call is in
        /// pvAgentVersionCheck.
        /// </summary>
        public static System.Data.DataSet AgentVersionCheck(int idSession)
        {
            // Counts failed attempts; the loop ends once it reaches 2.
            int retryCount = 0;
            // Assigned only by a successful attempt; if both attempts fail, the method throws
            // before returning it.
            System.Data.DataSet ds = null;
            // Holds only the latest attempt's error.
            Exception ex;

            do
            {
                // Cleared at the start of each pass, so a success after a failure leaves ex null
                // and ends the loop.
                ex = null;
                try
                {
                    ds = pvAgentVersionCheck(idSession);
                }
                catch (Exception exc)
                {
                    // Catches every exception type, configuration errors from the default case
                    // included, so none of them stops the second attempt.
                    ex = exc;
                }

                if (ex != null)
                {
                    // Trace: a first failure makes retryCount 1, which is below 2, so the thread
                    // sleeps and loops; a second failure makes it 2, skips the sleep and ends the
                    // loop. That gives at most two attempts and one pause.
                    if (++retryCount < 2)
                    {
                        // Blocks the calling thread for 500 ms (the TimeSpan is 0 days, 0 h, 0
                        // min, 0 s, 500 ms).
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            // Both conditions hold only when both attempts failed. If the second attempt
            // succeeded, ex is null and retryCount is 1, so that attempt's result is returned.
            if (retryCount == 2 && ex != null)
            {
                // Compares exact types: a WebException or TimeoutException keeps its type when
                // wrapped, while subclasses of them and every other error become a plain
                // Exception. The original error is kept as InnerException.
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al verificar versión residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al verificar versión residente.", ex);
                else
                    throw new Exception("Error al verificar versión residente.", ex);
            }

            // Result of the attempt that succeeded.
            return ds;
        }

        /// <summary>
        /// One attempt against the selected proxy, passing the session id and a constant true; any
        /// error goes back to the retry loop.
        /// </summary>
        private static System.Data.DataSet pvAgentVersionCheck(int idSession)
        {
            System.Data.DataSet ds = new DataSet();

            // The setting is read again on each attempt, so the retry uses whatever value
            // configuration returns at that moment.
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    ds = iws_Prod.getLastVersionResidenteNetBySession(idSession, true);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    ds = iws_Test.getLastVersionResidenteNetBySession(idSession, true);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    ds = iws_Local.getLastVersionResidenteNetBySession(idSession, true);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
            return ds;
        }

        /// <summary>
        /// Same two-attempt pattern as the session version check, for data about the given version
        /// string, which is passed through unchanged.
        /// </summary>
        public static System.Data.DataSet GetInfoVersionResidenteNet(string Version)
        {
            int retryCount = 0;
            System.Data.DataSet ds = null;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    ds = pvGetInfoVersionResidenteNet(Version);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            // The rules are the same as above; only the message differs, so callers must use the
            // exception type or InnerException rather than the text to tell failures apart.
            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al obtener info versión residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al obtener info versión residente.", ex);
                else
                    throw new Exception("Error al obtener info versión residente.", ex);
            }

            return ds;
        }

        /// <summary>
        /// One unretried call to the selected proxy with the version string.
        /// </summary>
        private static System.Data.DataSet pvGetInfoVersionResidenteNet(string Version)
        {
            System.Data.DataSet ds = new DataSet();

            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    ds = iws_Prod.getInfoVersionResidenteNet(Version);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    ds = iws_Test.getInfoVersionResidenteNet(Version);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    ds = iws_Local.getInfoVersionResidenteNet(Version);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
            return ds;
        }

        /// <summary>
        /// Records access data (user, version, OS version, executable creation time, machine name)
        /// with the two-attempt pattern. It returns nothing, so success means only that no
        /// exception was thrown.
        /// </summary>
        public static void GuardarDatosAcceso(string usuario, string version, string osVersion, DateTime creacionExe, string nombreEquipo)
        {
            int retryCount = 0;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    pvGuardarDatosAcceso(usuario, version, osVersion, creacionExe, nombreEquipo);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            // In the void wrappers only ex leaves the loop; a second-attempt success simply
            // returns.
            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al Guardar datos de acceso residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al Guardar datos de acceso residente.", ex);
                else
                    throw new Exception("Error al Guardar datos de acceso residente.", ex);
            }
        }

        /// <summary>
        /// One attempt, with no retry of its own, so errors go straight back to GuardarDatosAcceso.
        /// </summary>
        private static void pvGuardarDatosAcceso(string usuario, string version, string osVersion, DateTime creacionExe, string nombreEquipo)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    // The service takes a constant true between creacionExe and nombreEquipo, so
                    // its argument order is not the same as this method's.
                    iws_Prod.guardarDatosAcceso(usuario, version, osVersion, creacionExe, true, nombreEquipo);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    iws_Test.guardarDatosAcceso(usuario, version, osVersion, creacionExe, true, nombreEquipo);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    iws_Local.guardarDatosAcceso(usuario, version, osVersion, creacionExe, true, nombreEquipo);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }

        /// <summary>
        /// Sends the current configuration XML for a session using the two-attempt pattern. The
        /// whole call is repeated on the second attempt.
        /// </summary>
        public static void SetConfiguracionResidenteNet(string xmlConfigActual, int idSession)
        {
            int retryCount = 0;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    pvSetConfiguracionResidenteNet(xmlConfigActual, idSession);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al guardar configuración del residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al guardar configuración del residente.", ex);
                else
                    throw new Exception("Error al guardar configuración del residente.", ex);
            }
        }

        /// <summary>
        /// One unretried attempt that sends the XML and session id to the selected proxy.
        /// </summary>
        private static void pvSetConfiguracionResidenteNet(string xmlConfigActual, int idSession)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    // The service takes the XML first, then the session id, then a constant true.
                    iws_Prod.setConfiguracionResidenteNet(xmlConfigActual, idSession, true);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    iws_Test.setConfiguracionResidenteNet(xmlConfigActual, idSession, true);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    iws_Local.setConfiguracionResidenteNet(xmlConfigActual, idSession, true);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }

        /// <summary>
        /// Returns the configuration string for a session, retried like the other wrappers.
        /// </summary>
        public static string GetConfiguracionResidenteNet(int idSession)
        {
            int retryCount = 0;
            // Starts as string.Empty, but the return is reached only after a successful attempt
            // has assigned it, so the value returned always comes from the service.
            string strConfig = string.Empty;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    strConfig = pvGetConfiguracionResidenteNet(idSession);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al obtener configuración del residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al obtener configuración del residente.", ex);
                else
                    throw new Exception("Error al obtener configuración del residente.", ex);
            }

            return strConfig;
        }

        /// <summary>
        /// Each case returns directly, so no break or local result is needed; the default case
        /// throws.
        /// </summary>
        private static string pvGetConfiguracionResidenteNet(int idSession)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    return iws_Prod.getConfiguracionResidenteNet(idSession, true);
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    return iws_Test.getConfiguracionResidenteNet(idSession, true);
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    return iws_Local.getConfiguracionResidenteNet(idSession, true);
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }

        /// <summary>
        /// Asks the service for remote operations matching a user and machine name, with the
        /// two-attempt pattern; the DataSet is passed back as received.
        /// </summary>
        public static DataSet CheckOperacionesRemotas(string usuario, string machine)
        {
            int retryCount = 0;
            DataSet dsData = null;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    dsData = pvCheckOperacionesRemotas(usuario, machine);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al buscar procesos de control.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al buscar procesos de control.", ex);
                else
                    throw new Exception("Error al buscar procesos de control.", ex);
            }

            return dsData;
        }

        /// <summary>
        /// One unretried call; the proxy's DataSet is returned as it comes.
        /// </summary>
        private static DataSet pvCheckOperacionesRemotas(string usuario, string machine)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    return iws_Prod.CheckOperacionesRemotas(usuario, machine);
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    return iws_Test.CheckOperacionesRemotas(usuario, machine);
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    return iws_Local.CheckOperacionesRemotas(usuario, machine);
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }

        /// <summary>
        /// Marks one remote operation, identified by its long id, as finished; retried like the
        /// others.
        /// </summary>
        public static void OperacionRemotaConcluida(long idOperacionRemota)
        {
            int retryCount = 0;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    pvOperacionRemotaConcluida(idOperacionRemota);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            // A wrapped error here means the operation was not confirmed as finished by either
            // attempt.
            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al marcar operacion de control concluida.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al marcar operacion de control concluida.", ex);
                else
                    throw new Exception("Error al marcar operacion de control concluida.", ex);
            }
        }

        /// <summary>
        /// Passes the id with a constant true to the selected proxy.
        /// </summary>
        private static void pvOperacionRemotaConcluida(long idOperacionRemota)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    iws_Prod.OperacionRemotaConcluida(idOperacionRemota, true);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    iws_Test.OperacionRemotaConcluida(idOperacionRemota, true);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    iws_Local.OperacionRemotaConcluida(idOperacionRemota, true);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }

        /// <summary>
        /// Sends a message for a user with the two-attempt pattern. Here the session id is a
        /// string, while the other session methods take an int.
        /// </summary>
        public static void EnviarMensajeResidente(string NombreUsuario, string idSession, string mensaje)
        {
            int retryCount = 0;
            Exception ex;

            do
            {
                ex = null;
                try
                {
                    pvEnviarMensajeResidente(NombreUsuario, idSession, mensaje);
                }
                catch (Exception exc)
                {
                    ex = exc;
                }

                if (ex != null)
                {
                    if (++retryCount < 2)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                }
            } while (ex != null && retryCount < 2);

            if (retryCount == 2 && ex != null)
            {
                if (ex.GetType() == typeof(WebException))
                    throw new WebException("Error al enviar mensaje residente.", ex);
                else if (ex.GetType() == typeof(TimeoutException))
                    throw new TimeoutException("Error al enviar mensaje residente.", ex);
                else
                    throw new Exception("Error al enviar mensaje residente.", ex);
            }
        }

        /// <summary>
        /// One unretried attempt; the message goes out through the service's receiving operation.
        /// </summary>
        private static void pvEnviarMensajeResidente(string NombreUsuario, string idSession, string mensaje)
        {
            switch (System.Configuration.ConfigurationManager.AppSettings["activeService"].ToUpper())
            {
                case "PROD":
                    wsFarmaResV2_Prod.wsFarmaResV2 iws_Prod = new wsFarmaResV2_Prod.wsFarmaResV2();
                    // The service operation is named RecibirMensajeResidente even though this side
                    // calls it to send; the three arguments are passed in the same order.
                    iws_Prod.RecibirMensajeResidente(NombreUsuario, idSession, mensaje);
                    break;
                case "TEST":
                    wsFarmaResV2_Test.wsFarmaResV2 iws_Test = new wsFarmaResV2_Test.wsFarmaResV2();
                    iws_Test.RecibirMensajeResidente(NombreUsuario, idSession, mensaje);
                    break;
                case "LOCAL":
                    wsFarmaResV2_Local.wsFarmaResV2 iws_Local = new wsFarmaResV2_Local.wsFarmaResV2();
                    iws_Local.RecibirMensajeResidente(NombreUsuario, idSession, mensaje);
                    break;
                default:
                    throw new Exception("Error en la configuración, la clave activeService contiene un valor incorrecto");
            }
        }
    }
}
