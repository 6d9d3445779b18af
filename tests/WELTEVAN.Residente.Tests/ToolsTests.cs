/*
 * Integration tests for the Tools and Core helpers, run against the shared web service. They cover
 * settings stored per session, the mandatory-update path that downloads an installer and writes a
 * .bat file, reporting of a failed download, numbering of inner exceptions in the logs, the error
 * mail caught by a local SMTP listener, and the console's dropping of repeated messages. Several
 * tests read the last entry of Consola.Instance or reload AppConfig.Instance, so they depend on
 * the serial run set up by the fixture's assembly attribute.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WELTEVAN.Residente.Core;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Tools;
using Xunit;

namespace WELTEVAN.Residente.Tests
{
    [Collection("Servicio")]
    public class ToolsTests
    {
        [Fact]
        public void AppConfig_SinConfiguracionGuardaLosValoresPorDefecto_YSetLaEnvia()
        {
            int idSession = ServicioFixture.Sesion("farmacia3", "clave3");
            // An empty result means the service holds no stored configuration for this session,
            // the starting case the test name describes.
            Assert.Equal("", AppVersion.GetConfiguracionResidenteNet(idSession));

            AppConfig appConfig = new AppConfig();
            // Set also writes the exe's own config file, as the ConfigurationManager assertion
            // below checks.
            appConfig.Set("EmailTituloErrores", "Título guardado en el servicio", idSession);
            try
            {
                Assert.Equal("Local", appConfig.Get("activeService"));
                // An unknown key throws InvalidOperationException rather than returning null.
                Assert.Throws<InvalidOperationException>(() => appConfig.Get("NoExiste"));

                AppConfig leida = new AppConfig();
                // A fresh instance reads back, through the service, what the first instance set.
                leida.LoadAppConfig(idSession);
                Assert.Equal("Título guardado en el servicio", leida.Get("EmailTituloErrores"));
                Assert.Equal("Título guardado en el servicio", ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["EmailTituloErrores"].Value);
            }
            finally
            {
                // Puts back the value the email test later expects as its Subject, since the
                // service and the config file outlive this test.
                appConfig.Set("EmailTituloErrores", "Error en Residente.Net", idSession);
            }
        }

        [Fact]
        public void CheckVersion_VersionNuevaObligatoria_DescargaElInstaladorYEscribeElBat()
        {
            int idSession = ServicioFixture.Sesion("farmacia1", "clave1");
            AppConfig.Instance.LoadAppConfig(idSession);
            string instalador = Path.Combine(Path.GetTempPath(), "ResidenteSetup-2.0.exe");
            // Deleting beforehand lets File.Exists below prove that the download happened in this
            // run.
            File.Delete(instalador);
            // Snapshot of the existing .bat files, so the one CheckVersion writes can be told
            // apart from them.
            string[] anteriores = Directory.GetFiles(Path.GetTempPath(), "*.bat");

            // Mono has no Windows shell to start the .bat with.
            Assert.Throws<Win32Exception>(() => VersionResidente.CheckVersion(idSession, "WELTEVAN.Residente.Win"));

            Assert.True(File.Exists(instalador));
            // Single fails unless exactly one new .bat file appeared.
            string bat = Directory.GetFiles(Path.GetTempPath(), "*.bat").Except(anteriores).Single();
            // Expected script: uninstall the installed product with msiexec, run the downloaded
            // installer passively from its folder, then start the current executable again.
            Assert.Equal(new[]
            {
                "start /wait Msiexec /quiet /x {6F1A2B3C-0001-4D5E-8F90-A1B2C3D4E5F6}",
                "start /wait /d\"" + Path.GetDirectoryName(instalador) + "\" ResidenteSetup-2.0.exe /passive",
                "start \"\" /wait \"" + Application.ExecutablePath + "\""
            }, File.ReadAllLines(bat));
            File.Delete(bat);
            Assert.EndsWith("Actualización obligatoria.", Consola.Instance.ListarInfo().Last());
        }

        [Fact]
        public void DescargarArchivo_SinServidor_DosIntentosYAvisoEnConsola()
        {
            // Nothing listens on loopback port 1, so the download fails and returns an empty
            // string.
            Assert.Equal(string.Empty, Internet.DescargarArchivo("http://127.0.0.1:1/instaladores/ResidenteSetup-2.0.exe"));
            Assert.EndsWith(Constantes.msgErrorDescarga, Consola.Instance.ListarInfo().Last());
        }

        [Fact]
        public void Logs_NumeranCadaExcepcionInterna()
        {
            // The Tools log reads EnviarErrores from the settings loaded after sign-in.
            AppConfig.Instance.LoadAppConfig(ServicioFixture.Sesion("farmacia1", "clave1"));
            Exception error = new Exception("Externa", new InvalidOperationException("Interna uno", new ArgumentException("Interna dos")));
            foreach (string entrada in new[] { WELTEVAN.Residente.Core.Log.Instance.EscribirLog(error), WELTEVAN.Residente.Tools.Log.Instance.EscribirLog(error) })
            {
                Assert.Contains("Inner Exception (1) - Interna uno", entrada);
                Assert.Contains("Inner Exception (2) - Interna dos", entrada);
            }
            // The entry also reaches trace.log in the base directory.
            Assert.Contains("Inner Exception (2) - Interna dos", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log")));
        }

        [Fact]
        public async Task CoreLog_ConEnviarErrores1_EnviaElErrorPorEmailAEmailDirLocal()
        {
            // A local listener on the standard SMTP port receives the mail the log sends.
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 25);
            smtp.Start();
            try
            {
                // The receiver runs on its own task before logging starts, because AcceptTcpClient
                // blocks until a client connects.
                Task<string> email = Task.Run(() => RecibirEmail(smtp));
                // EnviarErrores=1 takes effect only in a new AppDomain with its own config file.
                ServicioFixture.ConOtraConfiguracion("EnviarErrores", "1", () =>
                    WELTEVAN.Residente.Core.Log.Instance.EscribirLog(new Exception("Error para enviar por email")));
                // Fails if 10 seconds pass without a complete message.
                Assert.Same(email, await Task.WhenAny(email, Task.Delay(10000)));
                Assert.Contains("Subject: Error en Residente.Net", await email);
                Assert.Contains("Error para enviar por email", await email);
            }
            finally
            {
                // Stopping frees the port and ends a pending AcceptTcpClient if no mail arrived.
                smtp.Stop();
            }
        }

        /// <summary>
        /// A minimal SMTP receiver: accepts one message and returns its DATA.
        /// </summary>
        private static string RecibirEmail(TcpListener servidor)
        {
            using (TcpClient cliente = servidor.AcceptTcpClient())
            using (StreamReader lector = new StreamReader(cliente.GetStream()))
            using (StreamWriter escritor = new StreamWriter(cliente.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder datos = new StringBuilder();
                // An SMTP client waits for the 220 greeting before sending its first command.
                escritor.WriteLine("220 localhost");
                for (string linea = lector.ReadLine(); linea != null && !linea.StartsWith("QUIT"); linea = lector.ReadLine())
                {
                    // After DATA, every line up to the lone dot is message content, headers such
                    // as Subject included.
                    if (linea.StartsWith("DATA"))
                    {
                        escritor.WriteLine("354 fin con .");
                        for (linea = lector.ReadLine(); linea != "."; linea = lector.ReadLine()) datos.AppendLine(linea);
                    }
                    // Every other command, and the end of DATA, is answered with 250.
                    escritor.WriteLine("250 ok");
                }
                // Answers QUIT before the connection closes.
                escritor.WriteLine("221 adios");
                return datos.ToString();
            }
        }

        [Fact]
        public void Consolas_OcultanSoloElMensajeRepetidoSeguido()
        {
            Consola consola = new Consola();
            WELTEVAN.Residente.Win.Tools.Consola consolaWin = new WELTEVAN.Residente.Win.Tools.Consola();
            // A, A, B, A: the second A repeats the entry just before it and is dropped, while the
            // last A follows B and is kept, giving A, B, A.
            foreach (string mensaje in new[] { "A", "A", "B", "A" })
            {
                consola.Add(mensaje);
                consolaWin.Add(mensaje);
            }
            // Substring(19) drops the fixed-width prefix that each entry carries before " - ".
            Assert.Equal(new[] { " - A", " - B", " - A" }, consola.ListarInfo().Select(linea => linea.Substring(19)));
            Assert.Equal(new[] { " - A", " - B", " - A" }, consolaWin.ListarInfo().Select(linea => linea.Substring(19)));
        }
    }
}
