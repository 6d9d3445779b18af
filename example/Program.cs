/*
 * Console walk-through that logs in with a user and password taken from the command line, then
 * calls the library's operations one at a time and prints each result. Every step after login goes
 * through Paso, which prints either the value the step returns or the exception it throws, so one
 * failing call does not stop the later ones. Login must yield a numeric session id, which the
 * later steps reuse along with the returned user. LogOut runs last, so the session is still open
 * for every step before it. The exit code is 1 when the session id isn't numeric and 0 otherwise.
 */
using System;
using System.Data;
using System.IO;
using WELTEVAN.Residente.Core;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Tools;

namespace WELTEVAN.Residente.Ejemplo
{
    /// <summary>
    /// Ejemplo: hace con las librerías Core y Tools lo que haría el programa residente.
    /// Uso: mono Ejemplo.exe usuario clave receta.xml
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // args[0] and args[1] are read outside any step, so a missing user or password throws
            // here. args[2] is read only inside the prevalidation step, where Paso catches the
            // error.
            WELTEVAN.Residente.Entities.Usuario usr = WELTEVAN.Residente.Core.Usuario.ValidarUsuario(args[0], args[1]);
            Console.WriteLine("ValidarUsuario: " + usr.idSession);
            int idSession;
            // When login fails, idSession holds the service's message instead of a number (for
            // example "Usuario o contraseña incorrectos"), and the run ends with 1.
            if (!int.TryParse(usr.idSession, out idSession)) return 1;
            UsuarioActivo.Instance.usuario = usr;

            // The creation time of this program's own assembly file is sent as the executable's
            // date.
            Paso("GuardarDatosAcceso", () => { AppVersion.GuardarDatosAcceso(usr.NombreUsuario, "1.0", Environment.OSVersion.ToString(), File.GetCreationTime(typeof(Program).Assembly.Location), Environment.MachineName); return "ok"; });
            AppConfig appConfig = AppConfig.Instance;
            Paso("AppConfig.LoadAppConfig", () => { appConfig.LoadAppConfig(idSession); return "activeService = " + appConfig.Get("activeService"); });
            Paso("AppConfig.Set", () => { appConfig.Set("EnviarErrores", "1", idSession); return "EnviarErrores = " + appConfig.Get("EnviarErrores"); });
            Paso("VersionResidente.CheckVersion", () => VersionResidente.CheckVersion(idSession, "WELTEVAN.Residente.Win"));
            Paso("Receta.PrevalidarResidente", () => Receta.PrevalidarResidente(File.ReadAllText(args[2]), "XML", usr));
            Paso("CheckOperacionesRemotas", () =>
            {
                // Each listed operation is reported as concluded before its row is printed. The
                // count returned after the loop comes from the same table, so it includes every
                // row handled.
                DataSet operaciones = AppVersion.CheckOperacionesRemotas(usr.NombreUsuario, Environment.MachineName);
                foreach (DataRow operacion in operaciones.Tables[0].Rows)
                {
                    AppVersion.OperacionRemotaConcluida(Convert.ToInt64(operacion["idOperacionRemota"]));
                    Console.WriteLine("  OperacionRemotaConcluida: " + string.Join(" | ", operacion.ItemArray));
                }
                return operaciones.Tables[0].Rows.Count + " operaciones";
            });
            Paso("EnviarMensajeResidente", () => { AppVersion.EnviarMensajeResidente(usr.NombreUsuario, usr.idSession, "Mensaje de prueba del ejemplo"); return "ok"; });
            Paso("VerificaSesion", () => WELTEVAN.Residente.Core.Usuario.VerificaSesion(idSession));
            // Only the first row of the first table is printed. An empty result throws inside the
            // step, and Paso reports it.
            Paso("BuscarFarmaciaPorIdLog", () => string.Join(" | ", WELTEVAN.Residente.Core.Usuario.BuscarFarmaciaPorIdLog(idSession).Tables[0].Rows[0].ItemArray));
            // The exception carries an inner cause, so both log writers below are given a nested
            // exception.
            Exception error = new Exception("Error de prueba del ejemplo", new InvalidOperationException("Causa interna"));
            Paso("Core Log.EscribirLog", () => WELTEVAN.Residente.Core.Log.Instance.EscribirLog(error));
            Paso("Tools Log.EscribirLog", () => WELTEVAN.Residente.Tools.Log.Instance.EscribirLog(error));
            Paso("LogOut", () => WELTEVAN.Residente.Core.Usuario.LogOut(usr));
            // Prints each item Consola.Instance.ListarInfo returns, one per line.
            Console.WriteLine("Consola: " + Environment.NewLine + string.Join(Environment.NewLine, Consola.Instance.ListarInfo()));
            return 0;
        }

        /// <summary>
        /// The result is joined by string concatenation, so a null result prints nothing after the
        /// colon.
        /// </summary>
        static void Paso(string nombre, Func<object> accion)
        {
            try
            {
                Console.WriteLine(nombre + ": " + accion());
            }
            catch (Exception ex)
            {
                // Prints the type, the message and the inner message if there is one, e.g.
                // "Exception: Error de prueba del ejemplo (Causa interna)".
                Console.WriteLine(nombre + ": " + ex.GetType().Name + ": " + ex.Message + (ex.InnerException != null ? " (" + ex.InnerException.Message + ")" : ""));
            }
        }
    }
}
