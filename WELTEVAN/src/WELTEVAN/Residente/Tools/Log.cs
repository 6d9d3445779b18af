using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Core.Tools;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Diagnostics;

namespace WELTEVAN.Residente.Tools
{
    public sealed class Log
    {     
        #region Parámetros internos Constructor
        private readonly AppDomainSetup setup;
        #endregion //Parámetros internos Constructor
        
        #region Parámetros internos singleton
        private static Log _instance = new Log();
        public static Log Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Log();
                }
                return _instance;
            }
        }
        #endregion //Parámetros internos singleton
                
        #region variables
        private Email email = new Email();
        #endregion //variables
        AppConfig AppConfig = AppConfig.Instance;

        
        #region Constructor

        /// <summary>
        /// Constructor de la clase Log.
        /// </summary>
        public Log()
        {
            setup = new AppDomainSetup();
            setup.ApplicationName = "Residente.Net";
            setup.ShadowCopyFiles = "true";
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        }
        #endregion //Constructor

        #region Metodos
        /// <summary>
        /// Genera un registro de log con los datos de la excepcion y los guarda en el log.
        /// Adicionalmente, posibilita el envío del error por mail.
        /// </summary>
        /// <param name="excepcion">Excepcion</param>
        /// <returns>Mensaje escrito en el log.</returns>
        public string EscribirLog(Exception excepcion)
        {
            try
            {
                LogEntry entrada = new LogEntry();
                
                entrada.TimeStamp = DateTime.Now;
                
                if (excepcion.StackTrace != null)
                    entrada.ExtendedProperties.Add("Stack Trace", excepcion.StackTrace);
                
                entrada.Severity = TraceEventType.Error;

                UsuarioActivo usuarioActivo = UsuarioActivo.Instance;
                if (usuarioActivo != null)
                    if (usuarioActivo.usuario != null)
                        entrada.Message = "Usuario: " + usuarioActivo.usuario.NombreUsuario + " idLog: " + usuarioActivo.usuario.idSession + " message: " + excepcion.Message;
                    else
                        entrada.Message = excepcion.Message;

                //Si hay inner exception la imprime
                Exception exAux = excepcion;
                int cont = 1;
                // Walks the whole InnerException chain and numbers each level from 1. An exception
                // with two nested inners adds "Inner Exception (1)" and "Inner Exception (2)". The
                // counter keeps every property key distinct, since adding the same key twice would
                // throw.
                while (exAux.InnerException != null)
                {
                    entrada.ExtendedProperties.Add("Inner Exception (" + cont.ToString() +")", exAux.InnerException.Message);
                    if (exAux.InnerException.StackTrace != null)
                    {
                        entrada.ExtendedProperties.Add("Inner Exception Stack Trace(" +  cont.ToString() +")", exAux.InnerException.StackTrace);

                    }
                    exAux = exAux.InnerException;
                    cont++;
                }

                // A writer is resolved from the Enterprise Library container for each entry and
                // disposed once it has written.
                using (LogWriter log = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>())
                {
                    log.Write(entrada);
                }

                // E-mail is sent only when the setting is exactly "1"; any other value logs without
                // mailing. A missing one makes Get throw, and the catch below writes an Info entry.
                if (this.AppConfig.Get("EnviarErrores") == "1")
                {
                    email.EnviarEmail(this.AppConfig.Get("EmailDestinatarioErrores"), this.AppConfig.Get("EmailCopiaErrores"), entrada.ToString(), this.AppConfig.Get("EmailTituloErrores"), this.AppConfig.Get("EmailDirLocal"), null);
                }
                
                // The formatted entry is returned whether or not the e-mail was sent.
                return entrada.ToString();
                
            }
            catch (Exception ex)
            {
                // Failures here fall back to an informational entry. EscribirInfoLog swallows its
                // own errors, so nothing from this method reaches the caller.
                EscribirInfoLog("Error en EscribirLog: " + ex.Message + ". StackTrace: " + ex.StackTrace.ToString());
                // An empty string tells the caller the entry could not be built or written.
                return "";
            }


        }

        /// <summary>
        /// Genera un registro de log con informacion y lo guarda en el log.
        /// </summary>
        /// <param name="info">Mensaje a guardar en el log</param>
        /// <returns>Mensaje escrito en el log</returns>
        public static string EscribirInfoLog(string info)
        {
            try
            {
                LogEntry entrada = new LogEntry();
                
                entrada.TimeStamp = DateTime.Now;
                
                entrada.Severity = TraceEventType.Information;

                entrada.Message = info;

                using (LogWriter log = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>())
                {
                    
                    log.Write(entrada);
                }
                return entrada.ToString();
            }
            catch (Exception)
            {
                // Errors are swallowed so that informational logging never stops the application.
                // The empty result marks a failed write.
                return "";
            }
            
        }
        #endregion //Metodos

    }//Public sealed class Log
}//namespace WELTEVAN.Residente.Tools
