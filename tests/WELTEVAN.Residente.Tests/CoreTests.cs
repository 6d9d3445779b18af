/*
 * xUnit tests that call the client library against the SOAP service held by the shared Servicio
 * fixture. They use the users, pharmacies and pending operations the service was started with.
 * They cover login and logout, pharmacy lookup, prevalidation and remote operations, then the
 * errors the library gives when the server is gone or activeService holds an unknown value. One
 * test disposes the fixture to make calls fail and calls Iniciar in a finally block, because every
 * test in the collection shares that one fixture instance.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using WELTEVAN.Residente.Core;
using WELTEVAN.Residente.Entities;
using Xunit;
using Usuario = WELTEVAN.Residente.Core.Usuario;

namespace WELTEVAN.Residente.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection share one ServicioFixture and never run in parallel with
    /// each other.
    /// </summary>
    [Collection("Servicio")]
    public class CoreTests
    {
        private readonly ServicioFixture servicio;

        public CoreTests(ServicioFixture servicio)
        {
            this.servicio = servicio;
        }

        [Fact]
        public void Sesion_ValidarVerificarYCerrar()
        {
            Entities.Usuario usr = Usuario.ValidarUsuario("farmacia1", "clave1");
            int idSession = int.Parse(usr.idSession);
            Assert.True(Usuario.VerificaSesion(idSession));
            Assert.Contains("cerrada", Usuario.LogOut(usr));
            Assert.False(Usuario.VerificaSesion(idSession));

            // A wrong password raises no exception; the service's message comes back in idSession
            // instead.
            Assert.Equal("Usuario o contraseña incorrectos", Usuario.ValidarUsuario("farmacia1", "otra").idSession);
        }

        [Fact]
        public void BuscarFarmaciaPorIdLog_DevuelveLaFarmaciaDelUsuario()
        {
            DataRow farmacia = Usuario.BuscarFarmaciaPorIdLog(ServicioFixture.Sesion("farmacia2", "clave2")).Tables[0].Rows[0];
            // The expected id must match farmacia2's pharmacy in the service's data. The int
            // literal matches the int column, because Assert.Equal compares the boxed values
            // including their type.
            Assert.Equal(100005, farmacia["idFarmacia"]);
        }

        [Fact]
        public void PrevalidarResidente_DevuelveLaRespuestaDelServicio()
        {
            Entities.Usuario usr = Usuario.ValidarUsuario("farmacia1", "clave1");
            // The second value placed into the template, 101500, is the one the service must echo
            // back in IdMsj.
            string respuesta = Receta.PrevalidarResidente(string.Format(Constantes.xmlPrueba, "20261214", "101500"), "XML", usr);
            Assert.Contains("<IdMsj>101500</IdMsj>", respuesta);
            Assert.Contains("<CodRtaGeneral>0</CodRtaGeneral>", respuesta);
        }

        [Fact]
        public void OperacionesRemotas_ConcluidaDejaDeEstarPendiente()
        {
            DataTable pendientes = AppVersion.CheckOperacionesRemotas("farmacia2", Environment.MachineName).Tables[0];
            // 3L rather than 3, because the column holds Int64 and a boxed int would not equal a
            // boxed long. Concluding the operation changes the service's state, so operation 3
            // stays concluded for the rest of that service run.
            Assert.Equal(3L, pendientes.Rows[0]["idOperacionRemota"]);
            AppVersion.OperacionRemotaConcluida(3);
            Assert.Equal(0, AppVersion.CheckOperacionesRemotas("farmacia2", Environment.MachineName).Tables[0].Rows.Count);
        }

        [Fact]
        public void GuardarDatosAccesoYEnviarMensaje_LleganAlServicio()
        {
            // Both calls return nothing, so the test passes as long as neither throws.
            AppVersion.GuardarDatosAcceso("farmacia1", "1.0", Environment.OSVersion.ToString(), DateTime.Now, Environment.MachineName);
            AppVersion.EnviarMensajeResidente("farmacia1", ServicioFixture.Sesion("farmacia1", "clave1").ToString(), "Mensaje de prueba");
        }

        [Fact]
        public void ServidorCaido_DosIntentosYLaExcepcionDelMismoTipo()
        {
            servicio.Dispose();
            try
            {
                Stopwatch reloj = Stopwatch.StartNew();
                // The elapsed time of at least 500 ms asserts a retry before failing. The thrown
                // WebException carries the library's own message and wraps the original
                // WebException.
                WebException ex = Assert.Throws<WebException>(() => AppVersion.AgentVersionCheck(1));
                Assert.True(reloj.ElapsedMilliseconds >= 500);
                Assert.Equal(Constantes.msgErrorVerificarVersion, ex.Message);
                Assert.IsType<WebException>(ex.InnerException);

                // The failures differ by call: VerificaSesion throws with msgErrorConexion, while
                // ValidarUsuario throws nothing and returns msgErrorAlConectar in idSession.
                Assert.Equal(Constantes.msgErrorConexion, Assert.Throws<WebException>(() => Usuario.VerificaSesion(1)).Message);
                Assert.Equal(Constantes.msgErrorAlConectar, Usuario.ValidarUsuario("farmacia1", "clave1").idSession);
            }
            finally
            {
                servicio.Iniciar();
            }
        }

        [Fact]
        public void ActiveService_ValorIncorrecto_DaSuMensaje()
        {
            // While the lambda runs, activeService holds a value the library rejects, as the
            // messages asserted below show.
            ServicioFixture.ConOtraConfiguracion("activeService", "OTRO", () =>
            {
                Assert.Equal(Constantes.msgErrorExecute, Usuario.ValidarUsuario("farmacia1", "clave1").idSession);
                Exception ex = Assert.Throws<Exception>(() => AppVersion.GetInfoVersionResidenteNet("1.0"));
                Assert.Equal(Constantes.msgErrorObtInfoVersion, ex.Message);
                Assert.Equal(Constantes.msgErrorActiveService, ex.InnerException.Message);
                // The activeService error is expected even for an empty recipe and a blank user.
                Assert.Equal(Constantes.msgErrorActiveService, Assert.Throws<Exception>(() => Receta.PrevalidarResidente("", "XML", new Entities.Usuario())).Message);
            });
        }
    }
}
