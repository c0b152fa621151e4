/*
 * Exercises the program end to end against files in the test working directory. It covers the
 * settings-backed providers, splitting a workbook into xml files, checking xml against a schema
 * into one protocol, and the file logger. Splitting is started through the SplitterManager
 * singleton and observed only through the shared CsConvert.log, which WaitForLog polls until the
 * workbook's path appears. Each split test deletes that log first, so old records cannot satisfy
 * the wait.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using CsConvert.Log;
using CsConvert.Providers;
using CsConvert.Utils.FormatCheck;
using CsConvert.Utils.Splitter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CsConvert.Tests
{
    public class JobTests
    {
        [Fact]
        public void NsiProviderAnswersAppVersionFromSettings()
        {
            var provider = new CsConvertNsiProvider();
            Assert.Equal("CsConvert 1.0-test", provider.GetCustomDataValue("AppVersion"));
            Assert.Equal("", provider.GetCustomDataValue("Other", "x"));
        }

        [Fact]
        public void RequisiteProviderReadsRequisitesSection()
        {
            var provider = new RequisiteConfigProvider();
            Assert.Equal("7701234567", provider.GetRequisite("inn", null));
            Assert.True(provider.HasPath("inn", null));
            Assert.False(provider.HasPath("missing", null));
            // The key named empty is expected to report no path, the same as a missing key.
            Assert.False(provider.HasPath("empty", null));
        }

        [Theory]
        [InlineData(true, "S1:a1,,c1|S2:a2,,c2", "S3:a3,,c3|S4:a4,,c4")]
        [InlineData(false, "S1:a1,,c1|S3:a3,,c3", "S2:a2,,c2|S4:a4,,c4")]
        public void SplitWritesOneXmlPerDocument(bool pageOrder, string first, string second)
        {
            Directory.CreateDirectory("SplitOut");
            File.Delete("CsConvert.log");
            // Each case copies the workbook under its own name, so the output files and log lines
            // of the two orders cannot be confused.
            var excel = Path.GetFullPath("order" + pageOrder + ".xlsx");
            File.Copy("split.xlsx", excel, true);
            SplitterManager.GetInstance().StartSplit(excel, 2, pageOrder);
            Assert.Contains("Создано xml-файлов: 2", WaitForLog(excel));
            // Only the first Row of each Page is compared, written as SheetName:cells with empty
            // cells kept between the commas.
            Func<int, string> pages = i => string.Join("|", XDocument.Load(@"SplitOut\order" + pageOrder + "_" + i + ".xml").Root.Elements("Page")
                .Select(p => p.Attribute("Name").Value + ":" + string.Join(",", p.Element("Row").Elements("Cell").Select(c => c.Value))));
            Assert.Equal(first, pages(1));
            Assert.Equal(second, pages(2));
        }

        [Fact]
        public void SplitOfNotAWorkbookLogsTheErrorAndWritesNothing()
        {
            Directory.CreateDirectory("SplitOut");
            File.Delete("CsConvert.log");
            var excel = Path.GetFullPath("broken.xlsx");
            File.WriteAllText(excel, "not a workbook");
            SplitterManager.GetInstance().StartSplit(excel, 2, true);
            Assert.Contains(excel + " Ошибка:", WaitForLog(excel));
            // Nothing is written when the workbook cannot be read, since all sheets are read
            // before any file is created.
            Assert.False(File.Exists(@"SplitOut\broken_1.xml"));
        }

        [Fact]
        public void FormatCheckSavesOneProtocolOfAllFiles()
        {
            // The FormatCheck folder must already exist, or writing the schema there throws.
            File.WriteAllText(@"FormatCheck\doc.xsd", "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Doc' type='xs:int'/></xs:schema>");
            File.WriteAllText("valid.xml", "<Doc>1</Doc>");
            File.WriteAllText("invalid.xml", "<Doc>x</Doc>");
            var manager = new FormatCheckManager();
            manager.CheckFile(Path.GetFullPath("valid.xml"));
            // A missing file throws VerificationException and adds no protocol entry, which the
            // count of three parts below relies on.
            Assert.Throws<VerificationException>(() => manager.CheckFile(Path.GetFullPath("missing.xml")));
            manager.CheckFile(Path.GetFullPath("invalid.xml"));
            manager.SaveProtocolData();

            var parts = File.ReadAllText(@"FormatCheck\protocol.txt", Encoding.GetEncoding(1251))
                .Split(new[] { "\r\n\r\n==========\r\n\r\n" }, StringSplitOptions.None);
            // Each of the two entries ends with the separator, so splitting leaves an empty third
            // part.
            Assert.Equal(3, parts.Length);
            Assert.Equal("", parts[2]);
            Assert.Contains("valid.xml", parts[0]);
            Assert.DoesNotContain("Ошибка", parts[0]);
            Assert.Contains("invalid.xml", parts[1]);
            Assert.Contains("Ошибка: строка 1", parts[1]);
        }

        [Fact]
        public void FileLoggerAppendsRecordsNamingTheFile()
        {
            File.Delete("logger.log");
            var logger = new FileLogger(new FileInfo("logger.log"));
            logger.LogEvent("a.xml", "готово");
            logger.LogException("b.xml", new InvalidOperationException("сбой"));
            var log = File.ReadAllText("logger.log");
            Assert.Contains("a.xml Событие: готово", log);
            Assert.Contains("b.xml Ошибка: System.InvalidOperationException: сбой", log);
        }

        private static string WaitForLog(string fileName)
        {
            // Up to 300 tries 100 ms apart, about 30 seconds. An IOException, including a log not
            // yet created or still held by the writer, is swallowed and the read is retried.
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    var log = File.ReadAllText("CsConvert.log");
                    if (log.Contains(fileName))
                    {
                        return log;
                    }
                }
                catch (IOException) { }
                Thread.Sleep(100);
            }
            throw new TimeoutException(fileName);
        }
    }
}
