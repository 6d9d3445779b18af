/*
 * Sends one email through a given SMTP host and reports success as a boolean instead of throwing.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace WELTEVAN.Residente.Core.Tools
{
    public class Email
    {
        /// <summary>
        /// Envía un email a través del servidor SMTP smtpDir.
        /// </summary>
        /// <returns>true si el email fue enviado</returns>
        public bool EnviarEmail(string destinatario, string copias, string cuerpo, string titulo, string smtpDir, string password)
        {
            try
            {
                // The recipient address is also used as the sender, and below as the SMTP user
                // name when a password is given.
                using (MailMessage mensaje = new MailMessage(destinatario, destinatario, titulo, cuerpo))
                using (SmtpClient cliente = new SmtpClient(smtpDir))
                {
                    // MailAddressCollection.Add accepts several addresses separated by commas; a
                    // null or empty copias adds no copy.
                    if (!string.IsNullOrEmpty(copias)) mensaje.CC.Add(copias);
                    // Only a null password sends without credentials; an empty string still sets
                    // them.
                    if (password != null) cliente.Credentials = new NetworkCredential(destinatario, password);
                    cliente.Send(mensaje);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a malformed address or an unreachable host, is reported
                // only as false, and the exception is discarded.
                return false;
            }
        }
    }
}
