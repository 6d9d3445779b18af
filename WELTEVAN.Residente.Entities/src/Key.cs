/*
 * Describes one editable setting, with its name, value type, maximum length, caption, read-only
 * flag and current value, each stored exactly as passed without any check.
 */
namespace WELTEVAN.Residente.Entities
{
    public class Key
    {
        #region Propiedades

        public string Nombre { get; set; }

        public string TipoValor { get; set; }

        public int LongitudMax { get; set; }

        public string Leyenda { get; set; }

        public bool SoloLectura { get; set; }

        public string Valor { get; set; }

        #endregion

        #region Constructores

        public Key(string nombre, string tipo, int longitud, string leyenda, bool soloLectura, string valor)
        {
            Nombre = nombre;
            TipoValor = tipo;
            LongitudMax = longitud;
            Leyenda = leyenda;
            SoloLectura = soloLectura;
            Valor = valor;
        }

        /// <summary>
        /// Leaves both strings null, LongitudMax at 0 and SoloLectura false until the properties
        /// are set.
        /// </summary>
        public Key() { }
        #endregion
    }
}
