using System;
using System.IO;
using System.Text;

namespace CsConvert.Log
{
    public class FileLogger : ILogger
    {
        private readonly FileInfo _textLogFile;

        /// <summary>
        /// The file is not opened here. Every record reopens it.
        /// </summary>
        public FileLogger(FileInfo file)
        {
            _textLogFile = file;
        }

        /// <summary>
        /// Метод записи в файл логгирования
        /// </summary>
        /// <param name="record">Строка с записью</param>
        private void Write(string record)
        {
            // Opens in append mode and closes after each record, so no handle stays open between
            // writes and earlier records are kept.
            using (var sw = new StreamWriter(_textLogFile.FullName, true))
            {
                sw.WriteLine(record);
            }
        }

        /// <summary>
        /// Метод записи события
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="eventDetails">Текст сообщения</param>
        public void LogEvent(string fileName, string eventDetails)
        {
            var result = new StringBuilder();
            // The time part uses dots instead of colons.
            result.Append(DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss"));
            result.Append(" ");
            result.Append(fileName);
            result.Append(" Событие: ");
            result.Append(eventDetails);
            Write(result.ToString());
        }

        /// <summary>
        /// Метод записи ошибки
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="exception">Объект Exception</param>
        public void LogException(string fileName, Exception exception)
        {
            var result = new StringBuilder();
            result.Append(DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss"));
            result.Append(" ");
            result.Append(fileName);
            result.Append(" Ошибка: ");
            // ToString includes the exception type, message, inner exceptions and stack trace, so
            // one error may span several lines.
            result.Append(exception.ToString());

            Write(result.ToString());
        }
    }
}
