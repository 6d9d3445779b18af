/*
 * Keeps one session's configuration as a list of keys parsed from an appSettings XML document that
 * AppVersion reads and stores. LoadAppConfig reads the XML, writes defaults from
 * Configuracion.CreateXMLappSettings first when nothing is stored, parses every key and passes the
 * XML to Configuracion.ActualizarXMLappSettings. Get reads only the list in memory, so
 * LoadAppConfig must run before it. Set loads first if the list is empty, changes one value, then
 * rebuilds and stores the whole document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELTEVAN.Residente.Core;
using System.Configuration;
using WELTEVAN.Residente.Entities;
using System.Xml.Linq;

namespace WELTEVAN.Residente.Tools
{
    public sealed class AppConfig : ICloneable
    {

        private List<Key> Config { get; set; }
        public static AppConfig Instance
        {
            get
            {
                if (_instance == null) _instance = new AppConfig();
                return _instance;
            }
        }
        private static AppConfig _instance = new AppConfig();
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public AppConfig()
        {
            Config = new List<Key>();
        }
        /// <summary>
        /// Carga el DataContext AppConfig
        /// </summary>
        public void LoadAppConfig(int idSession)
        {
            string config = AppVersion.GetConfiguracionResidenteNet(idSession);
            // An empty string means nothing is stored yet, so defaults are saved and read back.
            if (config.Length == 0)
            {
                AppVersion.SetConfiguracionResidenteNet(Configuracion.CreateXMLappSettings(), idSession);
                config = AppVersion.GetConfiguracionResidenteNet(idSession);
            }



            // Starting a new list makes a reload replace the keys instead of adding to them.
            Config = new List<Key>();
            XDocument doc = XDocument.Parse(config);
            // Every key element needs all six children, or Value is read on null and throws;
            // SoloLectura is stored as an integer, so "1" becomes true and "0" false.
            List<Key> keys = doc.Element("appSettings").Elements("key").Select(nodo => new Key
            {
                Nombre = nodo.Element("Nombre").Value,
                TipoValor = nodo.Element("TipoValor").Value,
                LongitudMax = Convert.ToInt32(nodo.Element("LongitudMax").Value),
                Leyenda = nodo.Element("Leyenda").Value,
                SoloLectura = Convert.ToBoolean(Convert.ToInt32(nodo.Element("SoloLectura").Value)),
                Valor = nodo.Element("Valor").Value
            }).ToList();
            Config.AddRange(keys);
            Configuracion.ActualizarXMLappSettings(config);
        }
        /// <summary>
        /// Obtiene los valores del fichero de configuracion
        /// </summary>
        /// <param name="Clave">Clave para localizar el valor</param>
        /// <returns></returns>
        public string Get(string Clave)
        {
            // First throws InvalidOperationException when no key matches; with duplicate names the
            // first one wins.
            return Config.Where(x => x.Nombre == Clave).Select(x => x.Valor).First();
        }
        /// <summary>
        /// Guarda un valor en el fichero de configuracion
        /// </summary>
        /// <param name="clave">Clave para localizar el valor</param>
        /// <param name="valor">Valor que se quiere guardar</param>
        public void Set(string clave, string valor, int idSession)
        {
            if (Config.Count == 0)
            {
                LoadAppConfig(idSession);
            }
            Config.Where(x => x.Nombre == clave).First().Valor = valor;
            // SoloLectura is written back as 0 or 1 so LoadAppConfig can parse it again.
            string config = (new XElement("appSettings",
        Config.Select(key => new XElement("key",
            new XElement("Nombre", key.Nombre),
            new XElement("TipoValor", key.TipoValor),
            new XElement("LongitudMax", key.LongitudMax),
            new XElement("Leyenda", key.Leyenda),
            new XElement("SoloLectura", Convert.ToInt32(key.SoloLectura)),
            new XElement("Valor", key.Valor))))).ToString();
            AppVersion.SetConfiguracionResidenteNet(config, idSession);
            Configuracion.ActualizarXMLappSettings(config);

        }

        #region Implementación de la interfaz ICloneable
        public object Clone()
        {
            // The copy is shallow and shares the same Config list.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
