/*
 * Drives the real program on its own STA thread and checks its startup-configuration screen
 * against the HKLM Run value named by Constantes.keyRegistry. ConValorDeInicio plants a value and
 * puts back the previous state afterwards, IniciarPrograma starts the entry point, Esperar polls
 * until a window appears, and EnPantalla moves every control access onto the form's thread through
 * Invoke. One test clicks each option and reads the value each click leaves. The other plants an
 * unexpected path and checks for a warning box, that no option is selected and that the path is
 * left in place.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Win;
using Xunit;

namespace WELTEVAN.Residente.Tests
{
    public class PantallaConfiguracionInicioTests
    {
        /// <summary>
        /// Full key path as Registry.GetValue and SetValue expect it; the value name is passed
        /// separately as Constantes.keyRegistry.
        /// </summary>
        private const string Run = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run\";

        [Fact]
        public void Programa_MuestraLaOpcionGuardada_EscribeCadaOpcion_YCierraConCerrar()
        {
            ConValorDeInicio(Constantes.PathApplication, () =>
            {
                Thread programa = IniciarPrograma();
                Form pantalla = Esperar(() => Application.OpenForms.OfType<frmConfiguracionInicio>().FirstOrDefault(f => f.Visible));
                Assert.Equal("Configuración de Inicio", pantalla.Text);
                // The planted PathApplication value must show up as rbIniciarConSO selected;
                // Checked is read on the form's thread.
                Assert.True(EnPantalla(pantalla, () => Opcion(pantalla, "rbIniciarConSO").Checked));

                // Each click is followed by a registry read, so every option is matched to the
                // value it writes; rbIniciarConSO comes last, after the other two have replaced
                // the planted value.
                Assert.Equal(Constantes.PathScriptInicio, Elegir(pantalla, "rbInicioDemorado"));
                // rbNoIniciar leaves an empty string rather than removing the value, since
                // GetValue with a null default would return null for a missing value.
                Assert.Equal(string.Empty, Elegir(pantalla, "rbNoIniciar"));
                Assert.Equal(Constantes.PathApplication, Elegir(pantalla, "rbIniciarConSO"));

                // Closing through the button must end the program's message loop so that its entry
                // point returns.
                EnPantalla(pantalla, () => { ((Button)pantalla.Controls.Find("btnCerrar", true)[0]).PerformClick(); return true; });
                // Join returns false, failing the test, if the program thread is still alive after
                // 10 seconds.
                Assert.True(programa.Join(10000));
            });
        }

        [Fact]
        public void ValorGuardadoDesconocido_LoAvisa_YNoEscribeNada()
        {
            ConValorDeInicio(@"C:\Otro\programa.exe", () =>
            {
                Thread programa = IniciarPrograma();
                // The warning is not a frmConfiguracionInicio, so it is found by its title among
                // all open forms.
                Form aviso = Esperar(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Leer registro" && f.Visible));
                // The message text is searched one level down, among the children of the box's
                // first control.
                Assert.True(EnPantalla(aviso, () => aviso.Controls[0].Controls.Cast<Control>()
                    .Any(c => c.Text == @"La clave devolvió un valor no contemplado: C:\Otro\programa.exe")));
                EnPantalla(aviso, () => { aviso.Close(); return true; });
                // Once the box is disposed, the Load that showed it has finished.
                Esperar(() => aviso.IsDisposed ? aviso : null);

                Form pantalla = Esperar(() => Application.OpenForms.OfType<frmConfiguracionInicio>().FirstOrDefault(f => f.Visible));
                // With an unknown value, no radio button inside groupBox1 may be selected.
                Assert.False(EnPantalla(pantalla, () => pantalla.Controls.Find("groupBox1", true)[0].Controls.OfType<RadioButton>().Any(r => r.Checked)));
                EnPantalla(pantalla, () => { pantalla.Close(); return true; });
                Assert.True(programa.Join(10000));
                // Closing without clicking anything must leave the planted path exactly as it was.
                Assert.Equal(@"C:\Otro\programa.exe", Registry.GetValue(Run, Constantes.keyRegistry, null));
            });
        }

        private static void ConValorDeInicio(string valor, Action prueba)
        {
            // GetValue returns null when the value is absent, and that null decides in the finally
            // block whether to restore the old value or delete the planted one.
            object anterior = Registry.GetValue(Run, Constantes.keyRegistry, null);
            Registry.SetValue(Run, Constantes.keyRegistry, valor);
            try
            {
                prueba();
            }
            finally
            {
                // Passing false to DeleteValue keeps it from throwing if the value is already
                // gone.
                if (anterior != null) Registry.SetValue(Run, Constantes.keyRegistry, anterior);
                else using (RegistryKey clave = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true)) clave.DeleteValue(Constantes.keyRegistry, false);
            }
        }

        private static Thread IniciarPrograma()
        {
            // Invokes the assembly's entry point with no arguments on this new thread.
            Thread programa = new Thread(() => typeof(frmConfiguracionInicio).Assembly.EntryPoint.Invoke(null, null));
            // Windows Forms needs a single-threaded apartment on the thread that creates the
            // forms.
            programa.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive if the program never exits.
            programa.IsBackground = true;
            programa.Start();
            return programa;
        }

        private static T Esperar<T>(Func<T> buscar) where T : class
        {
            // Up to 200 tries with a 100 ms sleep after each miss, about 20 seconds in all before
            // TimeoutException.
            for (int i = 0; i < 200; i++, Thread.Sleep(100))
            {
                T encontrado = buscar();
                if (encontrado != null) return encontrado;
            }
            throw new TimeoutException();
        }

        private static T EnPantalla<T>(Form pantalla, Func<T> accion)
        {
            // Controls must be used from the thread that created them; Invoke runs accion there,
            // waits for it and hands back its result as object.
            return (T)pantalla.Invoke(accion);
        }

        private static RadioButton Opcion(Form pantalla, string nombre)
        {
            // Searches all nested controls; indexing with [0] throws if no control has that name.
            return (RadioButton)pantalla.Controls.Find(nombre, true)[0];
        }

        /// <summary>
        /// Clicks an option, as a user would, and returns the Run value it leaves.
        /// </summary>
        private static object Elegir(Form pantalla, string nombre)
        {
            EnPantalla(pantalla, () => { Opcion(pantalla, nombre).PerformClick(); return true; });
            // Invoke is synchronous, so the click handler has already run when this read happens.
            return Registry.GetValue(Run, Constantes.keyRegistry, null);
        }
    }
}
