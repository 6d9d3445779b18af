/*
 * Lets the user pick one of three startup modes and stores the choice as a single string value
 * under Constantes.initRunRoot and Constantes.keyRegistry. The stored value is an empty string for
 * no start, Constantes.PathApplication for start with the system, or Constantes.PathScriptInicio
 * for delayed start. On load, LeerConfiguracionDelRegistro checks the radio button that matches
 * the stored value. Each radio button's CheckedChanged handler writes its own value when that
 * button becomes checked, then reads the value back so the selection shows what was actually
 * stored. Errors go to consola and a message box, and most of them also go to log.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Tools;

namespace WELTEVAN.Residente.Win
{
    public partial class frmConfiguracionInicio : Form
    {
        //Instancias
        private Log log = Log.Instance;
        private Consola consola = Consola.Instance;

        public frmConfiguracionInicio()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checking a button during the read fires that button's CheckedChanged, so opening the
        /// form writes the found option back to the registry. When the key or the value is missing,
        /// this creates the value with an empty string.
        /// </summary>
        private void frmConfiguracionInicio_Load(object sender, EventArgs e)
        {
            try
            {
                //leo las entradas del registro correspondientes a la configuración del inicio de la aplicación
                LeerConfiguracionDelRegistro();
            }
            catch (Exception ex)
            {
                log.EscribirLog(ex);
                consola.Add(ex.Message);
                // On Windows major version 6 or higher this calls AutoClosingMessageBox with 10000
                // as its last argument, and older versions get a standard OK MessageBox. Every
                // catch below uses the same split: the handlers pass 10000 for permission errors
                // and 5000 for other errors.
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show(ex.Message, "Leer configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 10000);
                else MessageBox.Show(ex.Message, "Leer configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void rbNoIniciar_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // CheckedChanged fires both on the button that loses the check and on the one that
                // gains it, so only the newly checked option writes. An empty string is read back
                // as "no start", the same as a missing value.
                if (rbNoIniciar.Checked) Registry.SetValue(Constantes.initRunRoot, Constantes.keyRegistry, string.Empty, RegistryValueKind.String);
            }
            catch (UnauthorizedAccessException unex)
            {
                // A denied write shows fixed text instead of the exception message, and the
                // exception is not passed to log.
                consola.Add(unex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 10000);
                else MessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
            catch (Exception ex)
            {
                log.EscribirLog(ex);
                consola.Add(ex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 5000);
                else MessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Re-reading makes the selection match what is actually stored, so a failed write
                // snaps back to the previous option. That fires the previous option's handler,
                // which writes the same value again. On the next read the value is unchanged and
                // no event fires, so it stops. The button being unchecked does not re-read: the
                // siblings are unchecked before the new option's handler runs, and a read then would
                // restore the old option before the new one is written.
                if (rbNoIniciar.Checked) LeerConfiguracionDelRegistro();
            }
        }

        private void rbIniciarConSO_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The reader recognises this option by the substring "WELTEVAN.Residente.Win" in
                // the path, so a new path must keep it.
                if (rbIniciarConSO.Checked) Registry.SetValue(Constantes.initRunRoot, Constantes.keyRegistry, Constantes.PathApplication, RegistryValueKind.String);
            }
            catch (UnauthorizedAccessException unex)
            {
                consola.Add(unex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 10000);
                else MessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
            catch (Exception ex)
            {
                log.EscribirLog(ex);
                consola.Add(ex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 5000);
                else MessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (rbIniciarConSO.Checked) LeerConfiguracionDelRegistro();
            }
        }

        private void rbInicioDemorado_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The reader recognises this option by "delay.vbs" in the value, and it tests for
                // that before the application name, so PathScriptInicio must contain it.
                if (rbInicioDemorado.Checked) Registry.SetValue(Constantes.initRunRoot, Constantes.keyRegistry, Constantes.PathScriptInicio, RegistryValueKind.String);
            }
            catch (UnauthorizedAccessException unex)
            {
                consola.Add(unex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 10000);
                else MessageBox.Show("Su usuario no tiene permisos para modificar el registro de Windows, comuniquese con el administrador del equipo", "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
            catch (Exception ex)
            {
                log.EscribirLog(ex);
                consola.Add(ex.Message);
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxIcon.Exclamation, 5000);
                else MessageBox.Show(ex.Message, "Cambiar configuración de inicio de aplicación", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (rbInicioDemorado.Checked) LeerConfiguracionDelRegistro();
            }
        }

        /// <summary>
        /// The button also has DialogResult.Cancel, so a form shown with ShowDialog returns Cancel
        /// when it is closed from here.
        /// </summary>
        private void btnCerrar_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                log.EscribirLog(ex);
                consola.Add(ex.Message);
            }
        }

        /// <summary>
        /// Registry.GetValue returns null when the key itself is missing, and returns the given
        /// default "ValorNoEncontrado" when only the value is missing. Those two cases and an empty
        /// string all select rbNoIniciar. Checking a button that is already checked raises no
        /// event, which is what ends the write-and-read cycle started by the handlers.
        /// </summary>
        private void LeerConfiguracionDelRegistro()
        {
            //esta clave nos indica las acciones a hacer al iniciar windows
            object regKey = Registry.GetValue(Constantes.initRunRoot, Constantes.keyRegistry, "ValorNoEncontrado");
            // Each branch checks exactly one button, and the group box makes the other two
            // unchecked. Setting the checked button's Checked again has no effect.
            if (regKey == null) rbNoIniciar.Checked = true;
            else if (regKey.ToString() == "ValorNoEncontrado") rbNoIniciar.Checked = true;
            else if (regKey.ToString() == string.Empty) rbNoIniciar.Checked = true;
            else if (regKey.ToString().Contains("delay.vbs")) rbInicioDemorado.Checked = true;
            else if (regKey.ToString().Contains("WELTEVAN.Residente.Win")) rbIniciarConSO.Checked = true;
            else
            {
                // For an unrecognised value no button changes, so no handler runs and the stored
                // value stays as it is. When the form has just opened, all three buttons are left
                // unchecked.
                if (Environment.OSVersion.Version.Major >= 6) AutoClosingMessageBox.Show("La clave devolvió un valor no contemplado: " + regKey.ToString(), "Leer registro", MessageBoxIcon.Exclamation, 5000);
                else MessageBox.Show("La clave devolvió un valor no contemplado: " + regKey.ToString(), "Leer registro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
