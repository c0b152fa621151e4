using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security;
using CsConvert.Environment;

namespace CsConvert.Utils.FormatCheck
{
    public class FormatCheckCaller
    {
        private static FormatCheckCaller _instance;
        private readonly Type _type;
        private readonly Type _resultType;
        private readonly string _formatCheckPath;
        private object _formatCheckProxyInstance;
        private static readonly object _initLock = new object();
        
        /// <summary>
        /// Creates the single instance on first use. The second null check inside the lock keeps
        /// two threads from both creating it.
        /// </summary>
        private static FormatCheckCaller GetInstance()
        {
            // При ошибке - пересоздаем объект (например если файл dll не обнаружен и т.д.)
            if (_instance == null)
            {
                lock (_initLock)
                {
                    if (_instance == null)
                    {
                        _instance = new FormatCheckCaller();
                    }
                }
            }
            return _instance;
        }

        private readonly object _lockIt = new object();

        private FormatCheckCaller()
        {
            _formatCheckPath = ConfigManager.GetInstance().GetValue("formatcheckpath");

            // Подгрузка компоновки модуля контроля
            var path = Path.Combine(_formatCheckPath, "FormatCheckPX.dll");
            // If the module file is missing, this throws out of GetInstance. The instance stays
            // unset, so the next Verify call tries again.
            var assembly = Assembly.LoadFrom(path);

            // Получение прокси-типа
            _type = assembly.GetType("MetaEditor.Test.FormatCheckDLL_Ref_NDFL");

            // Получение типа результата
            _resultType = assembly.GetType("MetaEditor.Test.FormatCheck3_CheckResult");

            // Подготовка инстанции
            _formatCheckProxyInstance = Activator.CreateInstance(_type, new object[] { _formatCheckPath });
        }

        /// <summary>
        /// Проверка соответствия файла формату (относительно справочника мета-документов)
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        /// <param name="protocol">Текст протокола</param>
        /// <returns>Признак соответствия файла формату</returns>
        private bool VerifyDocument(string filePath, out string protocol)
        {
            bool lockTaken = false;
            bool result;
            try
            {
                // Only one check runs at a time on this instance.
                System.Threading.Monitor.Enter(_lockIt, ref lockTaken);
                result = VerifyDocumentWithNoLock(filePath, out protocol);
            }
            finally
            {
                // Exit only if Enter actually took the lock, so a failure while entering does not
                // cause an unmatched Exit.
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(_lockIt);
                }
            }
            return result;
        }

        private bool VerifyDocumentWithNoLock(string filePath, out string protocol)
        {
            try
            {
                // Обращение к модулю контроля
                var methodCheckFile = _type.GetMethod("CheckFile");
                var fileCheckResult = methodCheckFile.Invoke(_formatCheckProxyInstance, new object[] { filePath, false });

                // Вытаскиваем результат проверки
                FieldInfo protocolField = _resultType.GetField("Protocol");
                FieldInfo successField = _resultType.GetField("IsSuccess");
                var protocolPath = protocolField.GetValue(fileCheckResult) as string;

                // The module returns the path of a protocol file, which is read as Windows-1251
                // text. A null or empty path gives an empty protocol.
                protocol = string.IsNullOrEmpty(protocolPath) ? string.Empty : Encoding.GetEncoding(1251).GetString(File.ReadAllBytes(protocolPath));
                // Unboxing throws if IsSuccess is not a bool. That failure is wrapped below like
                // any other.
                return (bool)successField.GetValue(fileCheckResult);
            }
            catch(Exception e) // переводим исключение в более специфическое для данной библиотеки
            {
                // After this reset, the next Verify loads the module again and creates a new
                // proxy.
                _instance = null; // если получили ошибку, убьем инстанс
                // Every failure, including reading the protocol file, reaches the caller as
                // VerificationException with the original as the inner exception.
                throw new VerificationException("Ошибка вызова модуля контроля", e);
            }
        }

        /// <summary>
        /// Проверка соответствия файла мета-документу из справочника
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        /// <param name="protocol">Текст протокола</param>
        /// <returns>Признак соответствия файла формату</returns>
        public static bool Verify(string filePath, out string protocol)
        {
            return GetInstance().VerifyDocument(filePath, out protocol);
        }
    }
}
