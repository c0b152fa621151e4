using System;

namespace CsConvert.Log
{
    /// <summary>
    /// Интерфейс для работы с системой логгирования
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Метод записи события
        /// </summary>
        /// <param name="fileName">Имя обрабатываемого файла</param>
        /// <param name="eventDetails">Описание события</param>
        void LogEvent(string fileName, string eventDetails);

        /// <summary>
        /// Метод записи исключения
        /// </summary>
        /// <param name="fileName">Имя обрабатываемого файла</param>
        /// <param name="exception">Объект Exception</param>
        void LogException(string fileName, Exception exception);
    }
}
