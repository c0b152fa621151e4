/*
 * Builds the main window with two buttons. The first hands over to the SplitterManager singleton
 * to show its split dialog. The second lets the user pick xml files, runs each one through a
 * single shared FormatCheckManager, and logs every outcome to Program.Logger. It then saves one
 * protocol for the whole batch, but only when a FormatCheck folder exists relative to the working
 * directory.
 */
using System.Security;
using System.Windows.Forms;
using CsConvert.Common;
using CsConvert.Utils.FormatCheck;
using CsConvert.Utils.Splitter;

namespace CsConvert.Gui
{
    /// <summary>
    /// Главное окно программы
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "CsConvert";
            ClientSize = new System.Drawing.Size(320, 96);
            var splitButton = new Button { Text = "Разбить Excel-отчет на xml...", Left = 12, Top = 12, Width = 296, Height = 30 };
            // The split dialog is reached through the singleton, so repeated clicks do not
            // construct a new SplitterManager here.
            splitButton.Click += (s, e) => SplitterManager.GetInstance().ShowForm();
            var checkButton = new Button { Text = "Проверить xml-файлы...", Left = 12, Top = 54, Width = 296, Height = 30 };
            checkButton.Click += (s, e) => CheckFiles();
            Controls.Add(splitButton);
            Controls.Add(checkButton);
        }

        /// <summary>
        /// Проверка выбранных xml-файлов и сохранение общего протокола
        /// </summary>
        private void CheckFiles()
        {
            using (var dialog = new OpenFileDialog { Filter = "Файлы xml (*.xml)|*.xml", Multiselect = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // One manager serves all chosen files, so the saved protocol covers the whole
                // selection rather than only the last file.
                var manager = new FormatCheckManager();
                foreach (var file in dialog.FileNames)
                {
                    // A VerificationException is logged against that file and the loop moves on,
                    // so one bad file does not stop the others from being checked.
                    try
                    {
                        manager.CheckFile(file);
                        Program.Logger.LogEvent(file, "Файл проверен");
                    }
                    catch (VerificationException e)
                    {
                        Program.Logger.LogException(file, e);
                    }
                }
                // The folder is checked before saving because the protocol is written to
                // FormatCheck\protocol.txt.
                if (FileUtils.CheckIsDirectoryExists("FormatCheck"))
                {
                    manager.SaveProtocolData();
                    MessageBox.Show(this, "Протокол сохранен в FormatCheck\\protocol.txt");
                }
                else
                {
                    MessageBox.Show(this, "Папка FormatCheck не найдена, протокол не сохранен");
                }
            }
        }
    }
}
