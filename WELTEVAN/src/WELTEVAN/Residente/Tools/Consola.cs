using System;
using System.Collections.Generic;
using System.Linq;
using WELTEVAN.Residente.Entities;
using WELTEVAN.Residente.Core;
namespace WELTEVAN.Residente.Tools
{
    public sealed class Consola
    {
        private MensajeConsola ultimoMensaje = new MensajeConsola();
        private List<string> listado { get; set; }
        public static Consola Instance
        {
            get
            {
                if (_instance == null) _instance = new Consola();
                return _instance;
            }
        }
        private static Consola _instance = new Consola();
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public Consola()
        {
            listado = new List<string>();
        }
        /// <summary>
        /// Agrega un mensaje informativo al listado
        /// </summary>
        /// <param name="mensaje">Mensaje que se mostrará en la aplicacion</param>
        public void Add(string mensaje)
        {
            try
            {
                //evalua que la fecha del mensaje que sera escrito en la consola sea mínimo de 3 minutos de antiguedad 
                //applica para ocultar mensajes repetidos en cortos tiempos
                if (ultimoMensaje.mensaje != mensaje || DateTime.Now.Subtract(ultimoMensaje.fechaHora.Value).TotalMinutes >= 3)
                {
                    // This is replaced only when a line is written, so the three-minute window
                    // starts at the last written copy.
                    ultimoMensaje = new MensajeConsola(mensaje); 
                    listado.Add(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " - " + mensaje);
                }
            }
            catch (OutOfMemoryException)
            {
                // When the list fails, it is replaced by a single notice, and the current message
                // is lost.
                DepurarConsola();
            }
            catch (IndexOutOfRangeException)
            {
                DepurarConsola();
            }
        }
        /// <summary>
        /// Limpia los mensajes de la consola
        /// </summary>
        public void Clean()
        {
            listado = new List<string>();
        }
        /// <summary>
        /// Lista los mensajes de consola de todo el día actual
        /// </summary>
        /// <returns>retorna los mensajes de consola del día actual</returns>
        public string[] ListarInfo()
        {
            try
            {
                // Returns a copy, so callers cannot change the log.
                return listado.ToArray();
            }
            catch (OutOfMemoryException)
            {
                DepurarConsola();
                return listado.ToArray();
            }
            catch (IndexOutOfRangeException)
            {
                DepurarConsola();
                return listado.ToArray();
            }
        }

        private void DepurarConsola()
        {
            listado = new List<string>() { DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + Constantes.mensajeExcedeLimite};
        }
    }
}
