/*
 * Builds a modal dialog in code that shows an optional system icon, the message and an Aceptar
 * button, and that closes by itself after a given number of milliseconds unless the user closes it
 * first. A WinForms Timer is started just before ShowDialog, and its Tick runs on the UI thread
 * while the dialog's message loop is running. Its handler closes the form, and both the form and
 * the timer are disposed when Show returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WELTEVAN.Residente.Win
{
    /// <summary>
    /// Cuadro de mensaje que se cierra solo cuando pasa el tiempo indicado.
    /// </summary>
    public static class AutoClosingMessageBox
    {
        public static void Show(string text, string caption, MessageBoxIcon icon, int milisegundos)
        {
            using (Form ventana = new Form())
            using (Timer temporizador = new Timer())
            {
                ventana.Text = caption;
                ventana.FormBorderStyle = FormBorderStyle.FixedDialog;
                ventana.StartPosition = FormStartPosition.CenterScreen;
                ventana.MinimizeBox = false;
                ventana.MaximizeBox = false;
                ventana.ShowInTaskbar = false;
                // TopMost keeps the dialog above other windows for the short time it stays open.
                ventana.TopMost = true;
                ventana.AutoSize = true;
                ventana.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                FlowLayoutPanel panel = new FlowLayoutPanel() { AutoSize = true, Padding = new Padding(10) };
                Button btnAceptar = new Button() { Text = "Aceptar", DialogResult = DialogResult.OK };
                // Only Error, Question, Warning and Information get a picture. Hand, Stop,
                // Exclamation and Asterisk share their values and map the same way, and None gives
                // no icon.
                Icon icono = icon == MessageBoxIcon.Error ? SystemIcons.Error : icon == MessageBoxIcon.Question ? SystemIcons.Question
                    : icon == MessageBoxIcon.Warning ? SystemIcons.Warning : icon == MessageBoxIcon.Information ? SystemIcons.Information : null;
                if (icono != null) panel.Controls.Add(new PictureBox() { Image = icono.ToBitmap(), Size = icono.Size });
                // A maximum width of 400 with height 0 makes the label wrap long text at 400
                // pixels and grow in height without limit.
                panel.Controls.Add(new Label() { Text = text, AutoSize = true, MaximumSize = new Size(400, 0) });
                // The break follows the last control added, the label, so the button starts a new
                // row below the icon and text.
                panel.SetFlowBreak(panel.Controls[panel.Controls.Count - 1], true);
                panel.Controls.Add(btnAceptar);
                ventana.Controls.Add(panel);
                // Enter presses Aceptar, and its DialogResult.OK closes the modal dialog.
                ventana.AcceptButton = btnAceptar;

                // The WinForms Timer requires an interval of at least 1. A value of zero or less
                // throws ArgumentOutOfRangeException before the dialog is shown.
                temporizador.Interval = milisegundos;
                temporizador.Tick += delegate { ventana.Close(); };
                temporizador.Start();
                ventana.ShowDialog();
            }
        }
    }
}
