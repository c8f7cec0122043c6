/*
 * Wraps file existence checks, opening a file in an external editor, and the standard open-file
 * and folder-browser dialogs. The dialog helpers return true only when the user confirms with OK.
 * They pass the chosen paths back through ref parameters and leave them untouched on cancel.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ObneRex
{
    public  class SyroBex
    {
        public bool fileExist(string fileName)
        {
            if (File.Exists(fileName))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns false for an empty name or a missing file. Otherwise it starts alternateEditor,
        /// or notepad.exe when that path does not exist, with the file name as the argument, and
        /// returns without waiting for the editor.
        /// </summary>
        public bool fileEdit(string fileName, string alternateEditor)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            if (File.Exists(fileName))
            {
                if (File.Exists(alternateEditor))
                    Process.Start(alternateEditor, fileName);
                else
                    Process.Start("notepad.exe", fileName);
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Multiple selection is enabled. Chosen paths are appended to filesPath, which must
        /// already exist, and earlier entries are kept.
        /// </summary>
        public bool CpGetFilePath(string startPath, string filter, int filterIndex, ref List<string> filesPath)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = startPath;
                openFileDialog.Filter = filter;
                // FilterIndex is 1-based over the '|'-separated description and pattern pairs in
                // filter.
                openFileDialog.FilterIndex = filterIndex;
                openFileDialog.Multiselect = true;


                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (string file in openFileDialog.FileNames)
                    {
                        filesPath.Add(file);
                    }
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The single-selection variant: the one chosen path replaces filePath.
        /// </summary>
        public bool CpGetFilesPath(string startPath, string filter, int filterIndex, ref string filePath)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = startPath;
                openFileDialog.Filter = filter;
                openFileDialog.FilterIndex = filterIndex;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePath = openFileDialog.FileName;
                    return true;
                }

                return false;
            }
        }

        public bool CpGetFolderPath(string startPath, ref string folderPath, string title = "Selezione cartella")
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = title;
                // The user can pick only existing folders. startPath preselects the folder the
                // browser opens on.
                folderBrowserDialog.ShowNewFolderButton = false;
                folderBrowserDialog.SelectedPath = startPath;

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    folderPath = folderBrowserDialog.SelectedPath;
                    return true;
                }

                return false;
            }
        }






    }
}
