/*
 * Turns a XAML template into an XPS document: a template file is parsed into an object tree, a
 * data source is set as a fixed document's data context, and the document is written through a
 * package into the caller's stream. InjectData waits on the dispatcher before returning, so
 * bindings on the new data context can update before ConvertToXps paginates the document.
 */
using System.IO.Packaging;
using System.IO;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System;

namespace SoltaRia.GooPatient.Report
{
    public class Generator
    {
        public static object LoadTemplate(string templatePath)
        {
            object rootNode;
            // The stream is closed in the finally block below, even when parsing throws.
            var fs = File.OpenRead(Path.GetFullPath(templatePath));

            var pc = new System.Windows.Markup.ParserContext();
            // Relative paths in the template are resolved against its folder.
            pc.BaseUri = new Uri(Path.GetDirectoryName(Path.GetFullPath(templatePath)) + @"\");

            try
            {
                rootNode = XamlReader.Load(fs, pc);
            }
            finally
            {
                fs.Close();
            }

            return rootNode;
        }

        public static void InjectData(FixedDocument document, object dataSource)
        {
            document.DataContext = dataSource;
            // Invoking an empty callback at SystemIdle priority blocks until the queued work of
            // higher priority, such as binding updates, has run.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
            new System.Windows.Threading.DispatcherOperationCallback(delegate { return null; }), null);
        }

        public static void ConvertToXps(FixedDocument fixedDoc, Stream outputStream)
        {
            Package package = Package.Open(outputStream, FileMode.Create);
            var doc = new XpsDocument(package, System.IO.Packaging.CompressionOption.Normal);
            var xw = XpsDocument.CreateXpsDocumentWriter(doc);
            var fds = new FixedDocumentSequence();
            // The fixed document is wrapped in a reference so it can sit in a sequence, whose
            // paginator is what the writer takes.
            DocumentReference documentReference = new DocumentReference();
            documentReference.BeginInit();
            documentReference.SetDocument(fixedDoc);
            documentReference.EndInit();
            fds.References.Add(documentReference);

            try
            {
                xw.Write(fds.DocumentPaginator);
            }
            finally
            {
                // The XPS document is closed before its package so that its parts are written out
                // first.
                doc.Close();
                package.Close();
            }
        }
    }
}
