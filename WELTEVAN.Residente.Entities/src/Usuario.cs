/*
 * Holds a user's login name, access key and session id, and keeps one shared UsuarioActivo whose
 * usuario property carries the current user.
 */
namespace WELTEVAN.Residente.Entities
{
    public class Usuario
    {
        public string NombreUsuario { get; set; }
        public string ClaveAcceso { get; set; }
        public string idSession { get; set; } 
    }

    public sealed class UsuarioActivo
    {
        private static UsuarioActivo _instance = new UsuarioActivo();
        /// <summary>
        /// Null until some caller assigns it; all readers of Instance see the same value.
        /// </summary>
        public Usuario usuario { get; set; }
        public static UsuarioActivo Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UsuarioActivo();

                return _instance;
            }
        }
    }
}
