/*
 * Holds one message text with the local time it was created: both constructors stamp fechaHora
 * with DateTime.Now, and the parameterless one sets mensaje to an empty string rather than null.
 */
using System;

namespace WELTEVAN.Residente.Entities
{
    public class EmailEnviado
    {
        #region Propiedades
        public string mensaje { get; set; }

        public DateTime? fechaHora { get; set; }
        #endregion

        #region Constructores

        public EmailEnviado()
        {
            fechaHora = DateTime.Now;
            mensaje = string.Empty;
        }

        public EmailEnviado(string mensaje)
        {
            fechaHora = DateTime.Now;
            this.mensaje = mensaje;
        }
        #endregion
    }
}
