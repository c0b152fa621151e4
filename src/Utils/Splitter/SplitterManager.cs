/*
 * Holds one lazily created SplitterManager that owns a single SplitDocumentTool form, relays
 * progress percentages to it and starts splits by constructing a SplitDocumentThread.
 */
using CsConvert.Gui;
namespace CsConvert.Utils.Splitter
{


    class SplitterManager
    {
        private static SplitterManager _instance;
        /// <summary>
        /// Built once along with the instance, so every call reaches the same form.
        /// </summary>
        private SplitDocumentTool _form = new SplitDocumentTool();
        
        private SplitterManager() { }

        public void StartSplit(string pathToExcelFile, int pageTypes, bool pageOrder)
        {
            // The new object is not stored.
            new SplitDocumentThread(pathToExcelFile, pageTypes, pageOrder);
        }


        public static SplitterManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SplitterManager();
            }
            return _instance;
        }

        public void SetPercentage(int percent)
        {
            _form.SetPercentage(percent);
        }

        public void ShowForm()
        {
            _form.SetSplitFormOpened();
            _form.ShowDialog();
        }
    }
}
