using System.IO;
using System.Text;

namespace CsConvert.Utils.FormatCheck
{
    /// <summary>
    /// Класс для проверки xml-файлов на соответствие формату и сохранения общего протокола проверки
    /// </summary>
    internal class FormatCheckManager
    {
        #region Fields

        private string _checkResult;

        #endregion
      
        #region Public & Private Methods
        
        public FormatCheckManager()
        {
            _checkResult = "";
        }

        /// <summary>
        /// Проверка xml-файла 
        /// </summary>
        /// <param name="pathToFile">абсолютный путь к файлу</param>
        public void CheckFile(string pathToFile)
        {
            string checkResult;
            // The success flag is discarded. Only the protocol text is collected. If the call
            // throws, nothing is added.
            FormatCheckCaller.Verify(pathToFile, out checkResult);
            // Each protocol is followed by a separator line set between blank lines.
            _checkResult += checkResult + "\r\n\r\n==========\r\n\r\n";
        }

        public void SaveProtocolData()
        {
            byte[] data = Encoding.GetEncoding(1251).GetBytes(_checkResult);
            // The relative path resolves against the current directory. The FormatCheck folder
            // must exist or this throws. Any existing file is overwritten.
            File.WriteAllBytes(Path.GetFullPath("FormatCheck\\protocol.txt"), data);
        }
        #endregion

    }
}
