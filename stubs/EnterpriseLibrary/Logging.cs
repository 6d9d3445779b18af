// Stand-in for Enterprise Library Logging (not served by NuGet here): only the members the
// project calls. LogWriter.Write appends the entry's text to trace.log beside the program.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public DateTime TimeStamp { get; set; }
        public TraceEventType Severity { get; set; }
        public string Message { get; set; }
        public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();

        public override string ToString()
        {
            StringBuilder texto = new StringBuilder();
            texto.AppendLine("Timestamp: " + TimeStamp.ToString("dd/MM/yyyy HH:mm:ss"));
            texto.AppendLine("Message: " + Message);
            texto.AppendLine("Severity: " + Severity);
            texto.AppendLine("Extended Properties: ");
            foreach (KeyValuePair<string, object> propiedad in ExtendedProperties)
                texto.AppendLine(propiedad.Key + " - " + propiedad.Value);
            return texto.ToString();
        }
    }

    public class LogWriter : IDisposable
    {
        public static string Archivo
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log"); }
        }

        public void Write(LogEntry entrada)
        {
            // Enterprise Library's LogWriter sends entries through the categories and trace
            // listeners set in configuration; this stub ignores configuration.
            File.AppendAllText(Archivo, entrada.ToString() + "----------------------------------------" + Environment.NewLine);
        }

        public void Dispose() { }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class EnterpriseLibraryContainer
    {
        public static EnterpriseLibraryContainer Current { get; } = new EnterpriseLibraryContainer();

        public T GetInstance<T>() where T : new()
        {
            // Builds a new T on every call, whereas Enterprise Library resolves the instance from
            // its configured container.
            return new T();
        }
    }
}
