/*
 * Reads every sheet of an Excel workbook into memory, groups the sheets into documents of
 * pageTypes sheets each, and writes one indented xml file per document into the folder from the
 * path setting. Sheets are taken either consecutively or interleaved by type, depending on
 * pageOrder. Progress is reported after each file. The outcome, or any exception, is written to
 * the shared log keyed by the workbook path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CsConvert.Environment;
using ExcelDataReader;

namespace CsConvert.Utils.Splitter
{
    internal partial class SplitDocumentThread
    {
        #region Public & Private Methods

        /// <summary>
        /// Разбиение excel-отчета на xml-файлы, по одному на документ из pageTypes страниц (листов)
        /// </summary>
        /// <param name="pathToExcelFile">путь к excel-файлу</param>
        /// <param name="pageTypes">число типов страниц в документе</param>
        /// <param name="pageOrder">страницы документа идут подряд, иначе - сначала все страницы первого типа и т.д.</param>
        private void Split(string pathToExcelFile, int pageTypes, bool pageOrder)
        {
            try
            {
                // All sheets are loaded before anything is written, because with interleaved order
                // a document needs sheets from across the whole workbook.
                var pages = new List<KeyValuePair<string, List<string[]>>>();
                using (var stream = File.OpenRead(pathToExcelFile))
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                {
                    // The do-while reads the first sheet before NextResult advances to the next
                    // one.
                    do
                    {
                        var rows = new List<string[]>();
                        while (reader.Read())
                        {
                            var row = new string[reader.FieldCount];
                            for (int i = 0; i < row.Length; i++)
                            {
                                // Convert.ToString turns a null cell value into an empty string.
                                row[i] = Convert.ToString(reader.GetValue(i));
                            }
                            rows.Add(row);
                        }
                        pages.Add(new KeyValuePair<string, List<string[]>>(reader.Name, rows));
                    } while (reader.NextResult());
                }

                // Integer division drops leftover sheets: 5 sheets with pageTypes 2 give 2 files,
                // and the fifth sheet is never written. A pageTypes of 0 throws here and ends in
                // the catch below.
                int cycles = pages.Count / pageTypes;
                var outputDir = ConfigManager.GetInstance().GetValue("path");
                var name = Path.GetFileNameWithoutExtension(pathToExcelFile);
                for (int counter = 0; counter < cycles; counter++)
                {
                    // Files are named after the workbook with a 1-based number, such as
                    // report_1.xml, and an existing file of that name is overwritten.
                    using (var writer = XmlWriter.Create(Path.Combine(outputDir, name + "_" + (counter + 1) + ".xml"), new XmlWriterSettings { Indent = true }))
                    {
                        writer.WriteStartElement("Document");
                        for (int type = 0; type < pageTypes; type++)
                        {
                            // With 4 sheets and pageTypes 2, cycles is 2. Consecutive order gives
                            // file 1 sheets 0,1 and file 2 sheets 2,3. Otherwise the index is type
                            // * cycles + counter, so file 1 gets sheets 0,2 and file 2 gets sheets
                            // 1,3.
                            var page = pages[pageOrder ? counter * pageTypes + type : type * cycles + counter];
                            writer.WriteStartElement("Page");
                            writer.WriteAttributeString("Name", page.Key);
                            foreach (var row in page.Value)
                            {
                                writer.WriteStartElement("Row");
                                foreach (var cell in row)
                                {
                                    writer.WriteElementString("Cell", cell);
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    // Called after the writer is disposed, so the reported file is already
                    // complete on disk.
                    SetPercentage(counter, cycles);
                }
                Program.Logger.LogEvent(pathToExcelFile, "Создано xml-файлов: " + cycles);
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, and any files already written stay in place.
                Program.Logger.LogException(pathToExcelFile, e);
            }
        }

        #endregion
    }
}
