/*
 * Gathers the application_log and install_log folders from the parent of the executable's folder
 * into one zip archive. The first argument is the archive's file name and the second is the folder
 * to save it in. Both log folders are copied into a tempLogs staging folder, which is zipped
 * beside the executable, moved to the destination and then deleted. Any exception removes the
 * partial archive and the staging folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace FaceLogTool
{
    class Program
    {
        static void Main(string[] args)
        {
            // PATH starts as the executable's folder, and the log folders are looked up in its
            // parent.
            string PATH = Directory.GetParent(System.Reflection.Assembly.GetEntryAssembly().Location).FullName;
            string ApplicationLogPATH = Path.Combine(Directory.GetParent(PATH).FullName, @"application_log");
            string InstallLogPATH = Path.Combine(Directory.GetParent(PATH).FullName, @"install_log");
            string TempLogPATH = Path.Combine(Directory.GetParent(PATH).FullName, @"tempLogs");
            string TempAppLogPATH = Path.Combine(TempLogPATH, @"application_log");
            string TempInstallLogPATH = Path.Combine(TempLogPATH, @"install_log");

            const string ZipExtension = ".zip";

            try
            {
                // Wrong arguments end the run silently, with no output.
                if (args.Length != 2)
                {
                    return;
                }

                if (Path.GetExtension(args[0]) != ZipExtension)
                {
                    return;
                }
                string ZipFileName = args[0];

                if (!Directory.Exists(args[1]))
                {
                    Directory.CreateDirectory(args[1]);
                }
                string LogsPathToSave = Path.Combine(args[1], ZipFileName);

                // These checks run before tempLogs is created, so an early return leaves nothing
                // to clean up.
                if (!Directory.Exists(ApplicationLogPATH))
                {
                    return;
                }
                if (!Directory.Exists(InstallLogPATH))
                {
                    return;
                }

                if (!Directory.Exists(TempLogPATH))
                {
                    Directory.CreateDirectory(TempLogPATH);
                }

                CopyDirectory(ApplicationLogPATH, TempAppLogPATH);
                CopyDirectory(InstallLogPATH, TempInstallLogPATH);
                // From here PATH names the archive that the catch block deletes; before this it
                // names a folder, so File.Exists is false there.
                PATH = Path.Combine(PATH, ZipFileName);

                // Passing true puts tempLogs itself at the archive root, so entries read
                // tempLogs/application_log/...
                ZipFile.CreateFromDirectory(TempLogPATH, PATH, CompressionLevel.Optimal, true);

                // The move throws if that file already exists at the destination, and the catch
                // block then deletes the archive.
                File.Move(PATH, LogsPathToSave);

                Directory.Delete(TempLogPATH, true);

            }
            catch(Exception)
            {
                if (File.Exists(PATH))
                {
                    File.Delete(PATH);
                }

                if (Directory.Exists(TempLogPATH))
                {
                    Directory.Delete(TempLogPATH, true);
                }
            }
        }

        /// <summary>
        /// Recursively copies every file and subfolder, overwriting files already present in the
        /// destination.
        /// </summary>
        public static void CopyDirectory(string sourceDirName, string destDirName)
        {
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
                // Only a newly created folder takes the source folder's attributes.
                File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
            }

            // The trailing separator lets concatenation build child paths, e.g.
            // "tempLogs/install_log" + "/" + "a.txt".
            if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
                destDirName = destDirName + Path.DirectorySeparatorChar;

            string[] files = Directory.GetFiles(sourceDirName);

            foreach (string file in files)
            {
                File.Copy(file, destDirName + Path.GetFileName(file), true);
            }

            string[] dirs = Directory.GetDirectories(sourceDirName);
            foreach (string dir in dirs)
            {
                CopyDirectory(dir, destDirName + Path.GetFileName(dir));
            }
        }
    }
}
