using System.Threading;

namespace CsConvert.Utils.Splitter
{
    /// <summary>
    /// Класс для осуществления разрезания excel-отчета на xml и для расчета перцентажа
    /// </summary>
    internal partial class SplitDocumentThread
    {
        #region Fields

        private string _pathToExcelFile;
        private int _pageTypes;
        private bool _pageOrder;
        #endregion
      
        #region Public & Private Methods
        public SplitDocumentThread(string pathToExcelFile, int pageTypes, bool pageOrder)
        {
            _pathToExcelFile = pathToExcelFile;
            _pageTypes = pageTypes;
            _pageOrder = pageOrder;
            // The split starts as soon as the object is built, on a foreground thread, so the
            // process stays alive until the split finishes.
            new Thread(DoSplit).Start();
        }
        /// <summary>
        /// Функция для разделения excel-документа на отдельные xml-файлы
        /// </summary>
        private void DoSplit()
        {
            Split(_pathToExcelFile, _pageTypes, _pageOrder);
        }

        /// <summary>
        /// Расчет процентов
        /// </summary>
        /// <param name="counter">текущая страница, с точки зрения разбиения(разбиение идет по 2 страницы)</param>
        /// <param name="cycles">всего страниц, с точки зрения разбиения(разбиение идет по 2 страницы)</param>
        private void SetPercentage(int counter, int cycles)
        {
            // Integer division rounds down. With 4 cycles, counter 0 gives 25 and counter 3 gives
            // 100. Zero cycles throws DivideByZeroException.
            SplitterManager.GetInstance().SetPercentage(((counter + 1)*100)/cycles);
        }

        #endregion
    }
}
