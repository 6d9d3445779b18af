/*
 * Writes exceptions and plain informational messages to the Enterprise Library logging block, and
 * can email error reports. EscribirLog builds an Error entry from the exception and each of its
 * inner exceptions, adds the active user's details when present, writes it, and then may email the
 * same text. Failures inside EscribirLog are logged through the static EscribirInfoLog, which
 * writes Information entries. Both methods return the formatted entry text, or an empty string
 * when logging fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using WELTEVAN.Residente.Entities;
using System.Net.Mail;
using System.Configuration;


namespace WELTEVAN.Residente.Core
{
    /// <summary>
    /// Instance returns one shared object created when the type initializes, and recreates it only
    /// if the field is null; the public constructor still allows separate instances.
    /// </summary>
    public sealed class Log
    {
        private static Log _instance = new Log();
        private readonly AppDomainSetup setup;

        public static Log Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Log();
                return _instance;
            }
        }

        #region Atributos
        /// <summary>
        /// Email helper used by EscribirLog only when error mailing is enabled.
        /// </summary>
        private WELTEVAN.Residente.Core.Tools.Email email = new Tools.Email();
      
        #endregion
      

        #region Constructores
        public Log()
        {
            setup = new AppDomainSetup();
            setup.ApplicationName = "WELTEVAN.Residente.Core.Log";
            setup.ShadowCopyFiles = "true";
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        }

        #endregion

        #region Metodos
        /// <summary>
        /// Escribe la excepción y sus excepciones internas en el log y, si está configurado, la envía por email
        /// </summary>
        /// <returns>Texto de la entrada de log escrita</returns>
        public string EscribirLog(Exception excepcion)
        {

            try
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry log = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();

                log.TimeStamp = DateTime.Now;

                // ExtendedProperties is a dictionary, so each key can be added only once per
                // entry; the stack trace is added only when the exception has one.
                if (excepcion.StackTrace != null)
                    log.ExtendedProperties.Add("Stack Trace", excepcion.StackTrace);

                log.Severity = System.Diagnostics.TraceEventType.Error;


                //para incluir informacion al mensaje
                UsuarioActivo usuarioActivo = UsuarioActivo.Instance;
                // When the active user holds a usuario, the message is prefixed with its name and
                // session id; otherwise it is just the exception message.
                if (usuarioActivo != null)
                    if (usuarioActivo.usuario != null)
                        log.Message = "Usuario: " + usuarioActivo.usuario.NombreUsuario + " idLog: " + usuarioActivo.usuario.idSession + " message: " + excepcion.Message;
                    else
                        log.Message = excepcion.Message;
                
                //numero de excepciones
                Exception ex = excepcion;
                // Walks the InnerException chain, numbering levels from 1 so every key stays
                // unique; for A wrapping B wrapping C, "Inner Exception (1)" holds B's message and
                // "Inner Exception (2)" holds C's.
                int i = 1;
                while (ex.InnerException != null)
                {
                    log.ExtendedProperties.Add("Inner Exception (" + i.ToString() + ")", ex.InnerException.Message);
                    if (ex.InnerException.StackTrace != null)
                    {
                        log.ExtendedProperties.Add("Inner Exception Stack Trace(" + i.ToString() + ")", ex.InnerException.StackTrace);
                    }
                    ex = ex.InnerException;
                    i++;
                }
                // A writer is taken from the Enterprise Library container on each call and
                // disposed after this single write.
                using (LogWriter writer = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>())
                {
                    writer.Write(log);
                }

                // Email goes out only when this setting is exactly "1". An absent email setting
                // makes the send fail, and the entry already written is still returned.
                if (ConfigurationManager.AppSettings["EnviarErrores"] == "1")
                {
                    email.EnviarEmail(System.Configuration.ConfigurationManager.AppSettings["EmailDestinatarioErrores"],//Email destinatario
                        System.Configuration.ConfigurationManager.AppSettings["EmailCopiaErrores"],//Email copias
                        log.ToString(), //Cuerpo del email
                        System.Configuration.ConfigurationManager.AppSettings["EmailTituloErrores"],//Title Email
                        System.Configuration.ConfigurationManager.AppSettings["EmailDirLocal"], // SMTP  Dir
                        null                                    //Pasword
                        );
                }

                
                // The returned text is the same LogEntry formatting used as the email body.
                return log.ToString();
            }
            catch (Exception ex)
            {


                // Any failure in building, writing or emailing is recorded as an informational
                // entry, and the caller receives an empty string instead of an exception.
                EscribirInfoLog("Error en EscribirLog: " + ex.Message + ". StackTrace: " + ex.StackTrace.ToString());
                return "";
            }
        }

        /// <summary>
        /// Static so the catch block of EscribirLog can call it; writes one Information entry and
        /// returns its text, or an empty string if writing throws.
        /// </summary>
        public static string EscribirInfoLog(string info)
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry log = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
                log.TimeStamp = DateTime.Now;
                log.Severity = System.Diagnostics.TraceEventType.Information;
                log.Message = info;

                using (LogWriter writer = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>())
                {
                    writer.Write(log);
                }

                return log.ToString();

            }
            catch (Exception)
            {
                return "";
            }

        }

        #endregion
    }
}
