/*
 * Gathers the application's fixed text in one static class: user-facing status and error messages,
 * ready-made XML reply documents, composite format strings, a sample request template, Windows
 * startup paths, service mode names and configuration entry names. Every member is a const string,
 * so the compiler copies its value into each assembly that uses it, and a changed value reaches a
 * caller only after that caller is rebuilt. Several entries are templates with {0} or {1} holes
 * for string.Format, and the XML ones must keep their tags intact when edited.
 */
namespace WELTEVAN.Residente.Entities
{
    /// <summary>
    /// Clase Constantes
    /// </summary>
    public static class Constantes
    {
        public const string Aplicacion = "Residente.Net";
        /// <summary>
        /// The manual's file name contains spaces, and UrlManualAplicacion writes the same name
        /// with each space encoded as %20, so renaming the manual means changing both constants.
        /// </summary>
        public const string ManualAplicacion = "Manual de usuario de Weltevan Residente.pdf";
        public const string DetalleAplicacion = "Asociación Ejemplo 2019";
        public const string UrlManualAplicacion = "https://www.manuales-residente.example/Descarga/Manual%20de%20usuario%20de%20Weltevan%20Residente.pdf";

        /// <summary>
        /// A complete XML reply document declared as iso-8859-1, with CodRtaGeneral 99, the message
        /// in Descripcion and an empty Mensaje; the next three constants keep this shape and differ
        /// only in the Descripcion text. The declared encoding holds only if the string is written
        /// out as ISO-8859-1, because texts such as "está" and "válido" contain non-ASCII letters.
        /// </summary>
        public const string msgRespuestaSinSesion = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><Rta><CodRtaGeneral>99</CodRtaGeneral><Descripcion>" +
                                                    "El Usuario no se encuentra con una sesion activa." + "</Descripcion><Mensaje></Mensaje></Rta>" + "</EncabezadoMensaje></MensajeADESFA>";

        public const string msgRespuestaMensajeVacio = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><Rta><CodRtaGeneral>99</CodRtaGeneral><Descripcion>" +
                                                    "El archivo enviado está vacío." + "</Descripcion><Mensaje></Mensaje></Rta>" + "</EncabezadoMensaje></MensajeADESFA>";

        public const string msgRespuestaXmlNoValido = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><Rta><CodRtaGeneral>99</CodRtaGeneral><Descripcion>" +
                                                    "El archivo enviado no es un XML válido." + "</Descripcion><Mensaje></Mensaje></Rta>" + "</EncabezadoMensaje></MensajeADESFA>";

        public const string msgRespuestaError = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><Rta><CodRtaGeneral>99</CodRtaGeneral><Descripcion>" +
                                                "Se ha producido un error en el Sistema, consulte con su administrador." + "</Descripcion><Mensaje></Mensaje></Rta>" +
                                                "</EncabezadoMensaje></MensajeADESFA>";

        /// <summary>
        /// The same reply shape with {0} inside Descripcion, so string.Format(msgErrorFormat, "Sin
        /// datos") yields &lt;Descripcion&gt;Sin datos&lt;/Descripcion&gt;. The argument is
        /// inserted verbatim, so text containing &lt; or &amp; has to be escaped first or the
        /// result is not well-formed XML.
        /// </summary>
        public const string msgErrorFormat = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><Rta><CodRtaGeneral>99</CodRtaGeneral><Descripcion>" +
                                                "{0}" + "</Descripcion><Mensaje></Mensaje></Rta>" +
                                                "</EncabezadoMensaje></MensajeADESFA>";

        public const string ErrorArchivoMovido = "El archivo fue movido por un proceso ajeno a este sistema, no se pudo completar la operación de guardado.";
        public const string msgPreparado = "Preparado para validar";
        public const string msgErrorDirectorio = "No existe el directorio de salida";
        /// <summary>
        /// Holds one {0} placeholder for string.Format, placed where the file being sent is named.
        /// </summary>
        public const string EnviadoArchivo = "Enviando archivo xml: {0}";
        public const string Procesando = "Procesando...";
        /// <summary>
        /// SendXmlFile0 and SendXmlFile2 share their wording apart from the step label (Paso 0
        /// versus Paso 1), while SendXmlFile1 reports a locked file and says the operation goes on;
        /// each names the file through {0}.
        /// </summary>
        public const string SendXmlFile0 = "SendXmlFile: Paso 0 (lectura). El archivo xml: {0} no existe. El archivo fue movido antes de comenzar con la operación de validación";
        public const string SendXmlFile1 = "SendXmlFile: Paso 1 (lectura). El archivo xml: {0} se encuentra bloqueado por otro proceso y no pudo ser leido, continua la operación";
        public const string SendXmlFile2 = "SendXmlFile: Paso 1 (lectura). El archivo xml: {0} no existe. El archivo fue movido antes de comenzar con la operación de validación";
        /// <summary>
        /// Each of these two holds a single {0} placeholder at the end of the text.
        /// </summary>
        public const string UltimoXmlEnviado = "Último XML Enviado {0}";
        public const string UltimoXmlRecibido = "Último XML Recibido {0}";
        public const string SeObtuvoRespuesta = "Se obtuvo la respuesta";
        public const string ErrorEscribirArchivo = "Error al escribir archivo de respuesta";
        public const string ErrorSesionUsuario = "El Usuario no se encuentra con una sesión activa";
        public const string FinConErrores = "Proceso finalizado con errores";
        public const string FinConErroresVerifique = "Proceso finalizado con errores, verifique la consola";
        public const string DebeVolverALoguearse = "Se perdió la sesión de usuario, usuario o clave almacenados incorrectos, debe volver a loguearse";
        public const string PerdioSesionDeUsuario = "Se perdió la sesión de usuario";
        public const string ReconexionCorrecta = "Reconexión de usuario correcta.";
        public const string AvisoMinimizado = "La aplicación se sigue ejecutando de modo minimizado.";
        public const string NuevaNotificacion = "Hay una nueva notificación, haga click para ver.";
        public const string OperacionDescargaYEjecucionExito = "La operación de descarga y ejecución de archivo concluyó exitosamente";
        public const string OperacionDescargaExito = "La operación de descarga de archivo concluyó exitosamente";
        /// <summary>
        /// Format text that names the locked file through {0}.
        /// </summary>
        public const string MoverBloqueado = "Mover archivo a temporal para procesar: El archivo xml: {0} se encuentra bloqueado por otro proceso y no pudo ser movido.";
        /// <summary>
        /// Registry path of the machine-wide Run key, whose values Windows starts at user logon. It
        /// ends with a backslash, so appending keyRegistry gives the full value path ending in
        /// \Run\Residente.Net.
        /// </summary>
        public const string initRunRoot = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run\";
        public const string keyRegistry = "Residente.Net";
        /// <summary>
        /// Absolute install paths fixed to drive C:, with the executable and the startup script in
        /// the same folder, so moving the installation means changing both.
        /// </summary>
        public const string PathApplication = @"C:\WELTEVAN\Residente.Net\WELTEVAN.Residente.Win.exe";
        public const string PathScriptInicio = @"C:\WELTEVAN\Residente.Net\delay.vbs";
        /// <summary>
        /// Sample request template for string.Format: {0} fills InicioTrx/Fecha, FechaReceta,
        /// Dispensa/Fecha and Formulario/Fecha, and {1} fills both IdMsj and Hora, so the message
        /// id always equals the time passed in. Since string.Format treats braces as placeholders,
        /// any literal { or } added to this text must be doubled.
        /// </summary>
        public const string xmlPrueba = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><MensajeADESFA><EncabezadoMensaje><TipoMsj>200</TipoMsj><CodAccion>290020</CodAccion>" +
                                            "<IdMsj>{1}</IdMsj><InicioTrx><Fecha>{0}</Fecha><Hora>{1}</Hora></InicioTrx><Terminal><Tipo>PC</Tipo><Numero>1</Numero></Terminal><Software>" +
                                            "<Nombre>OFF-LINE</Nombre><Version></Version></Software><Validador><Nombre/><Version/></Validador><VersionMsj>2.0</VersionMsj>" +
                                            "<Prestador><Cuit></Cuit><Sucursal></Sucursal><RazonSocial></RazonSocial><Codigo>100004</Codigo></Prestador><SetCaracteres></SetCaracteres>" +
                                            "</EncabezadoMensaje><EncabezadoReceta><Prescriptor><Apellido/><Nombre/><TipoMatricula>P</TipoMatricula><Provincia/><NroMatricula>12411</NroMatricula>" +
                                            "<TipoPrescriptor>M</TipoPrescriptor><Cuit/><Especialidad/></Prescriptor><Beneficiario><TipoDoc></TipoDoc><NroDoc></NroDoc><Apellido></Apellido><Nombre>" +
                                            "</Nombre><Sexo></Sexo><FechaNacimiento/><Parentesco/><EdadUnidad></EdadUnidad><Edad></Edad></Beneficiario><Financiador><Codigo>98254</Codigo><Cuit/>" +
                                            "<Sucursal/></Financiador><Credencial><Numero>12111</Numero><Track/><Version></Version><Vencimiento/><ModoIngreso></ModoIngreso><EsProvisorio/><Plan>" +
                                            "00114</Plan></Credencial><CoberturaEspecial/><Preautorizacion><Codigo></Codigo><Fecha></Fecha></Preautorizacion><FechaReceta>{0}</FechaReceta>" +
                                            "<Dispensa><Fecha>{0}</Fecha><Hora></Hora></Dispensa><Formulario><Fecha>{0}</Fecha><Tipo>00033</Tipo><Numero></Numero><Serie/></Formulario><TipoTratamiento>N</TipoTratamiento>" +
                                            "<Diagnostico/><Institucion><Codigo></Codigo><Cuit/><Sucursal/></Institucion><Retira><Apellido/><Nombre/><TipoDoc></TipoDoc><NroDoc></NroDoc><NroTelefono/></Retira></EncabezadoReceta>" +
                                            "<DetalleReceta><Item><NroItem>1</NroItem><CodBarras></CodBarras><CodTroquel>154</CodTroquel><Alfabeta/><Kairos/><Codigo/><ImporteUnitario></ImporteUnitario>" +
                                            "<CantidadSolicitada>1</CantidadSolicitada><PorcentajeCobertura></PorcentajeCobertura><CodPreautorizacion></CodPreautorizacion><ImporteCobertura></ImporteCobertura>" +
                                            "<ExcepcionPrescripcion/><Diagnostico></Diagnostico><DosisDiaria/><DiasTratamiento/><Generico></Generico><CodConflicto/><CodIntervencion/><CodAccion/></Item>" +
                                            "</DetalleReceta></MensajeADESFA>";

        public const string ErrorInicioSesion = "Error al iniciar sesión de usuario";
        public const string msgErrorActiveService = "Error en la configuración, la clave activeService contiene un valor incorrecto";
        public const string msgErrorGuardarDatosResidente = "Error al Guardar datos de acceso residente.";
        public const string msgErrorGuardarConfiguracion = "Error al guardar configuración del residente.";
        public const string msgErrorVerificarVersion = "Error al verificar versión residente.";
        public const string msgErrorObtInfoVersion = "Error al obtener info versión residente.";
        public const string msgErrorObtConfigResidente = "Error al obtener configuración del residente.";
        public const string msgErrorBuscarProcesos = "Error al buscar procesos de control.";
        public const string msgErrorMarcarOpConcluida = "Error al marcar operación de control concluida.";
        public const string msgErrorEnviarMensaje = "Error al enviar mensaje residente.";
        public const string msgErrorBuscarFarmaciaIdLog = "Error al Buscar Farmacia Por IdLog.";
        /// <summary>
        /// msgErrorAlConectar asks the user to check the Internet connection, whereas
        /// msgErrorConexion only asks to retry the operation.
        /// </summary>
        public const string msgErrorAlConectar = "Ocurrió un error al conectar con el servidor, chequeé su conexión a Internet";
        public const string msgErrorTimeout = "Se excedió el tiempo de espera, vuelva a intentar la operación";
        public const string msgErrorExecute = "Ocurrió un error al ejecutar operación, vuelva a intentar";
        public const string msgErrorConexion = "Ocurrió un error al conectar con el servidor, vuelva a intentar la operación.";
        public const string msgErrorCerrarSesion = "Error al cerrar sesión.";
        /// <summary>
        /// Starts with " - ", so it reads as a suffix appended after other text rather than as a
        /// message on its own.
        /// </summary>
        public const string mensajeExcedeLimite = " - Se exedió el límite de la consola, se reinicia el listado";
        public const string msgErrorDescarga = "Se intento descargar el archivo 2 veces pero no pudo ser descargado";

        //Applicacion residente
        public const string ServicioProduccion = "PROD";
        /// <summary>
        /// Service mode names in upper case; the text in msgErrorActiveService speaks of the
        /// activeService setting holding a value that does not fit.
        /// </summary>
        public const string ServicioTest = "TEST";
        public const string ServicioLocal = "LOCAL";

        //configuración Residente
        public const string cfgActiveService = "activeService";
        public const string cfgUserApp = "userApp";
        public const string cfgPassApp = "passApp";
        public const string cfgIntervaloBusqueda = "IntervaloBusqueda";
        public const string cfgMonitorearCarpetas = "MonitorearCarpetas";
        public const string cfgIntervaloPR = "IntervaloPR";
        public const string cfgDirectorioEntrada = "DirectorioEntrada";
        public const string cfgDirectorioRecepcion = "DirectorioRecepcion";
        public const string cfgDirectorioHistorico = "DirectorioHistoricoRoot";
        public const string cfgEjecutarMinimizado = "EjecutarMinimizado";
        public const string cfgFormatoArchivo = "FormatoArchivo";
        public const string cfgExtensionesEjecutables = "ExtensionesEjecutables";
        public const string cfgUrlToCheckInternet = "UrlToCheckInternet";

    }
}
