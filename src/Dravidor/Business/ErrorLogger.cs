/*
 * Writes exception reports to text files in a folder under the user's local application data, and
 * deletes old reports. MakeFolder resolves and creates the folder, and MakeFileName stamps the
 * local time to the second, so exceptions logged within the same second append to one file.
 * LogException catches its own failures and passes them to Dump.
 */
using System;
using System.IO;

namespace Dravidor.Business
{
    public class ErrorLogger
    {
        public const String EXTENSION = "Exception.txt";

        public String Folder { get; protected set; }

        public ErrorLogger(String folder)
        {
            Folder = folder;
        }

        public String MakeFolder()
        {
            String programData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            // If Folder is an absolute path, Path.Combine returns Folder itself.
            String folder = Path.Combine(programData, Folder);
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return folder;
        }

        public String MakeFileName()
        {
            String folder = MakeFolder();
            String now = DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
            String fileName = Path.Combine(folder, now + " " + EXTENSION);
            return fileName;
        }

        public void LogException(Exception ex)
        {
            try
            {
                String fileName = MakeFileName();
                using (StreamWriter sw = File.AppendText(fileName))
                {
                    sw.WriteLine(DateTime.Now);
                    sw.WriteLine();
                    sw.WriteLine(ex.ToString());
                    sw.WriteLine();
                }
            }
            catch (Exception ex2)
            {
                ex2.Dump();
            }
        }

        public void PurgeBefore(DateTime before)
        {
            String folder = MakeFolder();
            // Matches every file ending in "Exception.txt"; PurgeBefore deletes those created
            // earlier than the given time.
            String extension = "*" + EXTENSION;
            var fileNames = Directory.EnumerateFiles(folder, extension);
            foreach (String fileName in fileNames)
            {
                DateTime creationTime = File.GetCreationTime(fileName);
                if (creationTime < before) File.Delete(fileName);
            }
        }
    }
}
