/*
 * Compares the running assembly's major and minor version with the version the server publishes
 * for this application and, when the server's is newer, downloads the installer and hands the
 * upgrade to a generated batch script. CheckVersion reads the version table and asks the user
 * first unless the update is mandatory. It then looks up the installed release by its major.minor
 * string to get the product code to uninstall. CreateBatFile writes the script that uninstalls
 * that product, runs the downloaded installer and restarts the executable; CheckVersion starts it
 * and returns true only once it has been launched. Progress messages go to the shared Consola
 * instance.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WELTEVAN.Residente.Core;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Tools;
using System.Reflection;

namespace WELTEVAN.Residente.Tools
{
    public class VersionResidente 
    {
        /// <summary>
        /// Verifica si existe una nueva versión de la aplicación y la descarga
        /// </summary>
        /// <param name="idSession">sesion de la aplicacion</param>
        /// <param name="appName">nombre de la aplicacion</param>
        /// <returns></returns>
        public static bool CheckVersion(int idSession, string appName)
        {
            // Only Major and Minor of this version take part in the comparison; Build and Revision
            // are ignored.
            Version _version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            DataSet ds = AppVersion.AgentVersionCheck(idSession);            
            // With no table returned, nothing is compared and the method returns false.
            if(ds.Tables.Count > 0)
            {
                // Rows are projected into typed fields and matched on appName without its
                // extension, so a row named App.exe matches appName App; only the first matching
                // row is used.
                var appInfo =
                (from data in ds.Tables[0].Select()
                 select new
                 {
                     idVersion = data.Field<int>("idVersion"),
                     appName = data.Field<string>("appName"),
                     version = data.Field<string>("version"),
                     fechaAlta = data.Field<DateTime>("fechaAlta").ToString("dd/MM/yyy"),
                     reemplazoObligatorio = data.Field<bool>("reemplazoObligatorio"),
                     urlDescarga = data.Field<string>("urlDescarga"),
                     productCodeAnterior = data.Field<string>("ProductCodeAnterior"),
                     productCodeActual = data.Field<string>("ProductCodeActual"),

                 }
                ).Where(x => Path.GetFileNameWithoutExtension(x.appName) == appName).FirstOrDefault();
                if (appInfo != null)
                {
                    // The server version is split on dots, and its first two parts are read as the
                    // major and minor numbers.
                    string[] version = appInfo.version.Split('.');
                    Consola console = Consola.Instance;
                    // Example: running 2.3 against server 2.5 updates because the major is equal
                    // and the minor is lower; running 3.0 against server 2.9 does not update,
                    // since only a lower major, or a lower minor at an equal major, triggers it.
                    if (_version.Major < Convert.ToInt32(version[0]) || (_version.Major == Convert.ToInt32(version[0]) && _version.Minor < Convert.ToInt32(version[1])))
                    {
                        string pathTemp = string.Empty; // se continua con la version actual
                        // A mandatory update downloads without asking; otherwise the download
                        // happens only if the user answers Yes.
                        if (appInfo.reemplazoObligatorio)
                        {
                            console.Add("Actualización obligatoria.");
                            pathTemp = Internet.DescargarArchivo(appInfo.urlDescarga);
                        }
                        else
                        {
                            console.Add("Actualización optativa.");
                            if (MessageBox.Show("Existe una nueva versión del Residente.Net, ¿Desea actualizar ahora?", "Actualizar Residente.Net", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                pathTemp = Internet.DescargarArchivo(appInfo.urlDescarga);
                        }
                        // An empty path means nothing was downloaded, so execution falls through
                        // to return false.
                        if (pathTemp.Length > 0)
                        {

                            // se buscan los datos del instalador de descarga para hacer la actualizacion
                            DataSet dsInfoInstallerVersion = AppVersion.GetInfoVersionResidenteNet(_version.Major + "." + _version.Minor);
                            var appInfoActual =
                            (from data in dsInfoInstallerVersion.Tables[0].Select()
                             select new
                             {
                                 idVersion = data.Field<int>("idVersion"),
                                 appName = data.Field<string>("appName"),
                                 version = data.Field<string>("version"),
                                 fechaAlta = data.Field<DateTime>("fechaAlta").ToString("dd/MM/yyy"),
                                 reemplazoObligatorio = data.Field<bool>("reemplazoObligatorio"),
                                 urlDescarga = data.Field<string>("urlDescarga"),
                                 productCodeAnterior = data.Field<string>("ProductCodeAnterior"),
                                 productCodeActual = data.Field<string>("ProductCodeActual"),

                             }
                            ); 
                            var infoProduct = appInfoActual.ToList();
                            if(infoProduct == null){
                                console.Add("La consulta sobre la versión actual arrojó un resultado erroneo, para actualizar consulte a soporte técnico.");                            
                                return false;
                            }
                            // Without a row for the installed release there is no product code to
                            // uninstall, so the update is abandoned.
                            if (infoProduct.Count == 0)
                            {
                                console.Add("No hay información sobre la versión actual, para actualizar consulte a soporte técnico.");
                                return false;
                            }
                            // Only the first row's productCodeActual is passed on to the script.
                            string BatFilePath = CreateBatFile( infoProduct[0].productCodeActual, pathTemp);
                            // If the script file does not exist, nothing is launched and the
                            // method returns false.
                            if(File.Exists(BatFilePath))
                            {
                                // Process.Start does not wait for the script, so it runs alongside
                                // the current process.
                                System.Diagnostics.Process.Start( BatFilePath );
                                console.Add("Se inicio el proceso de autoinstalación de la aplicación: " + infoProduct[0].appName + "  Versión: " + infoProduct[0].version );
                                return true;
                            }
                        }                        
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Crea el archivo .bat usado para desistalar el producto anterior, remplazar el key del Instalador y reinicio el Residente
        /// </summary>
        /// <param name="instaladorProductCode">Product Code Actual usado para la Desistalación </param>
        /// <param name="pathInstaladorTemp">Path del Instalador descargado</param>
        /// <returns></returns>
        private static string CreateBatFile(string instaladorProductCode, string pathInstaladorTemp)
        {
            // A random file name in the temp folder gives each generated script its own file.
            string batFile = Path.GetTempPath()  + Path.GetRandomFileName() + ".bat";            
            // Usa un StreamWriter para escribir texto en el archivo
            using (StreamWriter sw = new StreamWriter(batFile))
            { 
                // With start /wait, each step finishes before the next one begins: the old product
                // is uninstalled quietly by its product code, and only then is the new installer
                // run.
                sw.WriteLine("start /wait Msiexec /quiet /x " + instaladorProductCode);
                // The downloaded installer runs from its own folder with /passive, which shows
                // progress but asks nothing of the user.
                sw.WriteLine("start /wait /d\"" + Path.GetDirectoryName(pathInstaladorTemp) + "\" " + Path.GetFileName(pathInstaladorTemp) + " /passive");
                // userApp and passApp stay in the settings: neither goes into this file nor onto the command line.
                sw.WriteLine("start \"\" /wait \"" + Application.ExecutablePath + "\"");
            }
            // The caller checks this path with File.Exists before starting the script.
            return batFile;            
        }



    }
}
