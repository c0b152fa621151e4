/*
 * Provides the dialog where the user picks an Excel workbook, the number of page types per
 * document, and whether a document's pages are adjacent, then hands these to the SplitterManager
 * singleton. The split reports progress back through SetPercentage, which marshals the update onto
 * the UI thread. SetSplitFormOpened must be called whenever the dialog is shown, or progress is
 * ignored. Closing the form stops further updates.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CsConvert.Common;
using CsConvert.Utils.Splitter;

namespace CsConvert.Gui
{
    /// <summary>
    /// Диалог разрезания excel-отчета на xml-файлы
    /// </summary>
    public class SplitDocumentTool : Form
    {
        #region Fields

        private readonly TextBox _pathBox = new TextBox { Left = 12, Top = 30, Width = 270 };
        /// <summary>
        /// At least one page type is allowed. The value is cast to int and becomes the divisor of
        /// the sheet count during the split.
        /// </summary>
        private readonly NumericUpDown _pageTypes = new NumericUpDown { Left = 160, Top = 64, Width = 60, Minimum = 1, Value = 2 };
        private readonly CheckBox _pageOrder = new CheckBox { Text = "Страницы документа идут подряд", Left = 12, Top = 96, Width = 300, Checked = true };
        private readonly ProgressBar _progressBar = new ProgressBar { Left = 12, Top = 168, Width = 300 };
        /// <summary>
        /// Set by SetSplitFormOpened and cleared when the form closes; SetPercentage ignores calls
        /// while it is false. It is volatile because it is read from the splitting thread.
        /// </summary>
        private volatile bool _opened;

        #endregion

        #region Public & Private Methods

        public SplitDocumentTool()
        {
            Text = "Разбиение Excel-отчета";
            ClientSize = new System.Drawing.Size(324, 200);
            var browseButton = new Button { Text = "...", Left = 288, Top = 29, Width = 24 };
            browseButton.Click += (s, e) => Browse();
            var splitButton = new Button { Text = "Разбить", Left = 12, Top = 128, Width = 100 };
            splitButton.Click += (s, e) => StartSplit();
            Controls.Add(new Label { Text = "Excel-файл:", Left = 12, Top = 10, Width = 300 });
            Controls.Add(new Label { Text = "Типов страниц:", Left = 12, Top = 66, Width = 140 });
            Controls.AddRange(new Control[] { _pathBox, browseButton, _pageTypes, _pageOrder, splitButton, _progressBar });
            // Clearing the flag on close keeps later progress calls from invoking on a closed
            // form.
            FormClosed += (s, e) => _opened = false;
        }

        /// <summary>
        /// Отметка об открытии диалога, прогресс сбрасывается
        /// </summary>
        public void SetSplitFormOpened()
        {
            _opened = true;
            _progressBar.Value = 0;
        }

        /// <summary>
        /// Показ процента выполнения, вызывается из потока разбиения
        /// </summary>
        public void SetPercentage(int percent)
        {
            if (_opened)
            {
                // Invoke blocks the calling thread until the UI thread has set the bar. The
                // percent must lie within the bar's default 0–100 range, or setting Value throws.
                Invoke(new Action(() => _progressBar.Value = percent));
            }
        }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog { Filter = "Файлы Excel (*.xls;*.xlsx)|*.xls;*.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _pathBox.Text = dialog.FileName;
                }
            }
        }

        private void StartSplit()
        {
            // Both checks run before the split starts, so a missing workbook or output folder is
            // reported here instead of inside the split.
            if (!File.Exists(_pathBox.Text))
            {
                MessageBox.Show(this, "Укажите существующий Excel-файл");
            }
            else if (!FileUtils.CheckIsOutputDirExists())
            {
                MessageBox.Show(this, "Папка для xml-файлов из настройки path не найдена");
            }
            else
            {
                SplitterManager.GetInstance().StartSplit(_pathBox.Text, (int)_pageTypes.Value, _pageOrder.Checked);
            }
        }

        #endregion
    }
}
