/*
 * A console line with its creation time: both constructors stamp fechaHora with local
 * DateTime.Now, the parameterless one sets mensaje to empty instead of null, and the public
 * setters can still change either.
 */
using System;

namespace WELTEVAN.Residente.Entities
{
    public class MensajeConsola
    {
        #region Propiedades
        public string mensaje { get; set; }

        public DateTime? fechaHora { get; set; }
        #endregion

        #region Constructores

        public MensajeConsola()
        {
            fechaHora = DateTime.Now;
            mensaje = string.Empty;
        }

        public MensajeConsola(string mensaje)
        {
            fechaHora = DateTime.Now;
            this.mensaje = mensaje;
        }

        #endregion
    }
}
