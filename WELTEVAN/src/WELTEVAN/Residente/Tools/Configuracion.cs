using System.Configuration;
using System.Linq;
using System.Xml.Linq;

namespace WELTEVAN.Residente.Tools
{
    /// <summary>
    /// Convierte el appSettings del programa al XML de configuración del residente y lo actualiza.
    /// </summary>
    public static class Configuracion
    {
        /// <summary>
        /// Crea el XML de configuración por defecto con las claves del appSettings del programa
        /// </summary>
        public static string CreateXMLappSettings()
        {
            return new XElement("appSettings",
                ConfigurationManager.AppSettings.AllKeys.Select(nombre => new XElement("key",
                    new XElement("Nombre", nombre),
                    new XElement("TipoValor", "string"),
                    new XElement("LongitudMax", 255),
                    new XElement("Leyenda", nombre),
                    new XElement("SoloLectura", 0),
                    new XElement("Valor", ConfigurationManager.AppSettings[nombre])))).ToString();
        }

        /// <summary>
        /// Escribe el Valor de cada clave del XML en el archivo de configuración del programa
        /// </summary>
        public static void ActualizarXMLappSettings(string xml)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            foreach (XElement key in XDocument.Parse(xml).Element("appSettings").Elements("key"))
            {
                string nombre = key.Element("Nombre").Value;
                if (config.AppSettings.Settings[nombre] == null) config.AppSettings.Settings.Add(nombre, key.Element("Valor").Value);
                else config.AppSettings.Settings[nombre].Value = key.Element("Valor").Value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
