using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELTEVAN.Residente.Tests
{
    /// <summary>
    /// Starts the wsFarmaResV2 stand-in (built with the solution) on the port of the test config.
    /// </summary>
    public class ServicioFixture : IDisposable
    {
        private Process servicio;

        public ServicioFixture()
        {
            Iniciar();
        }

        public void Iniciar()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Name of the base directory's parent: for tests run from bin/Release/<framework>/ it
            // is Release, so the service DLL is taken from the matching configuration folder.
            string configuracion = dir.Parent.Name;
            while (!File.Exists(Path.Combine(dir.FullName, "WELTEVAN.Residente.slnx"))) dir = dir.Parent;
            string dll = Path.Combine(dir.FullName, "stubs", "wsFarmaResV2", "bin", configuracion, "net10.0", "wsFarmaResV2.dll");
            servicio = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls http://127.0.0.1:5081") { UseShellExecute = false, RedirectStandardOutput = true });
            // Standard output is redirected, so it is read asynchronously to keep the child from
            // blocking on a full pipe.
            servicio.BeginOutputReadLine();
            // Retries a TCP connect every 250 ms; on the 121st failure the filter no longer
            // matches and the SocketException escapes, after roughly 30 seconds.
            for (int i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", 5081)) return; }
                catch (SocketException) when (i < 120) { Thread.Sleep(250); }
            }
        }

        public void Dispose()
        {
            servicio.Kill();
            servicio.WaitForExit();
        }

        public static int Sesion(string usuario, string clave)
        {
            return int.Parse(WELTEVAN.Residente.Core.Usuario.ValidarUsuario(usuario, clave).idSession);
        }

        /// <summary>
        /// Runs accion in a new AppDomain whose config has clave = valor: Mono reads appSettings once,
        /// so a value can't be changed under a running program. Exceptions come back to the caller.
        /// </summary>
        public static void ConOtraConfiguracion(string clave, string valor, CrossAppDomainDelegate accion)
        {
            string archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, clave + ".config");
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // First throws if the config has no add element with this key; only the first match is
            // changed.
            config.Descendants("add").First(add => (string)add.Attribute("key") == clave).SetAttributeValue("value", valor);
            config.Save(archivo);
            AppDomain dominio = AppDomain.CreateDomain(clave, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = archivo });
            try
            {
                dominio.DoCallBack(accion);
            }
            finally
            {
                // Unloading in finally releases the domain even when accion throws.
                AppDomain.Unload(dominio);
            }
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Servicio")] share one ServicioFixture, so the service is
    /// started once for all of them.
    /// </summary>
    [CollectionDefinition("Servicio")]
    public class ServicioCollection : ICollectionFixture<ServicioFixture> { }
}
