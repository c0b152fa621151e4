// Заглушка модуля форматного контроля (FormatCheckPX.dll, внешний модуль, не поставляется).
// Проверяет файл средствами System.Xml: по всем *.xsd своей папки, а без них - на правильность XML.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace MetaEditor.Test
{
    /// <summary>
    /// Результат проверки: путь к файлу протокола (Windows-1251) и признак успеха
    /// </summary>
    public class FormatCheck3_CheckResult
    {
        public string Protocol;
        public bool IsSuccess;
    }

    public class FormatCheckDLL_Ref_NDFL
    {
        private readonly string _folder;

        public FormatCheckDLL_Ref_NDFL(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Проверка файла. Файл, который нельзя открыть, дает исключение.
        /// </summary>
        public FormatCheck3_CheckResult CheckFile(string filePath, bool option)
        {
            var errors = new StringBuilder();
            var settings = new XmlReaderSettings();
            foreach (var xsd in Directory.GetFiles(_folder, "*.xsd"))
            {
                settings.Schemas.Add(null, xsd);
            }
            if (settings.Schemas.Count > 0)
            {
                settings.ValidationType = ValidationType.Schema;
            }
            settings.ValidationEventHandler += (s, e) => AddError(errors, e.Exception.LineNumber, e.Exception.LinePosition, e.Message);
            using (var reader = XmlReader.Create(filePath, settings))
            {
                try
                {
                    while (reader.Read()) { }
                }
                catch (XmlException e)
                {
                    AddError(errors, e.LineNumber, e.LinePosition, e.Message);
                }
            }
            var text = "Файл: " + filePath + "\r\n" + (errors.Length == 0 ? "Ошибок не обнаружено\r\n" : errors.ToString());
            var protocol = Path.Combine(_folder, "FormatCheckPX.txt");
            File.WriteAllBytes(protocol, Encoding.GetEncoding(1251).GetBytes(text));
            return new FormatCheck3_CheckResult { Protocol = protocol, IsSuccess = errors.Length == 0 };
        }

        private static void AddError(StringBuilder errors, int line, int position, string message)
        {
            errors.AppendFormat("Ошибка: строка {0}, позиция {1}: {2}\r\n", line, position, message);
        }
    }
}
