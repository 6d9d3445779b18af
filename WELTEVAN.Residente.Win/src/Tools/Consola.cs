/*
 * Keeps one shared in-memory list of timestamped text messages. Add appends entries and skips
 * repeats of the last recorded message, ListarInfo returns a snapshot array, and Clean empties the
 * list. On memory or index errors, the list is replaced by a single reset notice.
 */
using System;
using System.Collections.Generic;
using WELTEVAN.Residente.Entities;

namespace WELTEVAN.Residente.Win.Tools
{
    /// <summary>
    /// Clase Consola común a todos los Frames del sistema
    /// </summary>
    public sealed class Consola
    {
        #region Singleton

        public Consola()
        {
            listado = new List<string>();
        }

        public static Consola Instance
        {
            get
            {
                // The static field initializer already creates an instance, so this branch runs
                // only if that field is null.
                if (_instance == null)
                    _instance = new Consola();
                return _instance;
            }
        }

        #endregion Singleton

        private List<String> listado
        {
            get;
            set;
        }

        private MensajeConsola ultimoMensaje = new MensajeConsola();

        public void Add(String mensaje)
        {
            try
            {
                // Equal text is skipped unless more than two minutes have passed since the time
                // stored with the last recorded message, which changes only when a message is
                // recorded.
                if (ultimoMensaje.mensaje != mensaje || DateTime.Now.Subtract(ultimoMensaje.fechaHora.Value).TotalMinutes > 2)
                {
                    ultimoMensaje = new MensajeConsola(mensaje);
                    listado.Add(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " - " + mensaje);
                }
            }
            catch (OutOfMemoryException)
            {
                // All earlier entries are discarded, and this message is lost.
                DepurarConsola();
            }
            catch (IndexOutOfRangeException)
            {
                DepurarConsola();
            }
        }

        public void Clean()
        {
            listado = new List<string>();
        }

        public String[] ListarInfo()
        {
            try
            {
                // ToArray returns a copy, so later Add or Clean calls leave the returned array
                // unchanged.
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
            listado = new List<string> { DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " - Se exedió el limite de la consola, se reinicia el listado" };
        }

        private static Consola _instance = new Consola();
    }
}
