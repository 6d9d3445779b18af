using System;
using System.IO;
using System.Net;
using System.Threading;
using WELTEVAN.Residente.Entities;

namespace WELTEVAN.Residente.Tools
{
    public class Internet
    {
        /// <summary>
        /// Descarga el archivo en la carpeta temporal, con dos intentos
        /// </summary>
        /// <returns>Path del archivo descargado, o string.Empty si no pudo ser descargado</returns>
        public static string DescargarArchivo(string url)
        {
            string pathArchivo = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
            for (int intento = 1; intento <= 2; intento++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadFile(url, pathArchivo);
                    return pathArchivo;
                }
                catch (Exception)
                {
                    if (intento < 2) Thread.Sleep(500);
                }
            }
            Consola.Instance.Add(Constantes.msgErrorDescarga);
            return string.Empty;
        }
    }
}
