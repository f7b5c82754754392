/*
 * Extracts a ZIP archive into a folder and builds one from a folder's files with DotNetZip,
 * reporting success as a bool. Extraction checks each entry with IsInsideFolder before writing it.
 * It then clears the read-only flag on the extracted file and hands the last entry's file name
 * back through the ref overload. Both operations log their start and end through a MiwsException,
 * show other exceptions in an error dialog and dispose the ZipFile in finally.
 */
using System;
using System.IO;
using System.Text;

using Ionic.Zip;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;

namespace NorreRa.Archive
{
    public class RLArchive
    {
        public RLArchive(){}

        /// <summary> 解凍
        /// </summary>
        /// <param name="rlarpFile">RLARP圧縮ファイル名</param>
        /// <param name="saveFolder">圧縮データ解凍先</param>
        /// <returns>成否</returns>
        public static bool UnCompress_rlarp(string rlarpFile, string saveFolder)
        {
            string unCompressName = null;

            // Passes a throwaway name holder, so this overload reports only success or failure.
            return UnCompress_rlarp(rlarpFile, saveFolder, ref unCompressName);
        }

        /// <summary> 解凍
        /// </summary>
        /// <param name="rlarpFile">RLARP圧縮ファイル名</param>
        /// <param name="saveFolder">圧縮データ解凍先</param>
        /// <param name="unCompressName">解凍データ名</param>
        /// <returns>成否</returns>
        public static bool UnCompress_rlarp(string rlarpFile, string saveFolder, ref string unCompressName)
        {
            bool isSuccess = false;
            string strUnCompressName = null;
            ZipFile zip1 = null;

            //Log定義
            MiwsException mne = new MiwsException(ActionInfo.u.ii());

            try
            {
                mne.NtLogOut(1, ActionInfo.u.hq());

                // Opening a missing or invalid archive throws into the general catch, which shows
                // a dialog and returns false.
                zip1 = ZipFile.Read(rlarpFile);
                // Overwriting silently means extracting into a folder that already holds the files
                // replaces them instead of failing.
                zip1.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;

                // unCompress
                foreach (ZipEntry e in zip1)
                {   // Extract
                    // Each entry is checked before it is extracted. With saveFolder C:\out, an
                    // entry named ..\x.txt resolves to C:\x.txt, which is outside C:\out\, so the
                    // IOException stops the loop; entries already extracted stay on disk.
                    if (!IsInsideFolder(saveFolder, e.FileName))
                    {
                        throw new IOException(e.FileName);
                    }
                    e.Extract(saveFolder, zip1.ExtractExistingFile);

                    // Cut extract file
                    strUnCompressName = Path.GetFileName(e.FileName);
                    // Overwritten on every entry, so the caller gets the last entry's file name;
                    // an empty archive leaves the caller's value unchanged.
                    unCompressName = strUnCompressName;

                    // Set Attribution (Read = false)
                    string folderPath = Path.Combine(saveFolder, Path.GetDirectoryName(e.FileName));
                    // A top-level entry has an empty directory name, so folderPath is saveFolder
                    // itself.
                    Directory.CreateDirectory(folderPath);
                    string filePath = Path.Combine(folderPath, strUnCompressName);
                    FileAttributes attr = File.GetAttributes(filePath);
                    // Clears only the ReadOnly bit and keeps the other attributes.
                    attr &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(filePath, attr);
                }

                // Reached only when every entry passed the check and was extracted.
                isSuccess = true;
            }
            catch (MiwsException mee)
            {
                mee.NtOutwithMode();
            }
            catch (Exception ne)
            {
                mne.SetParameter(ne.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                if (zip1 != null)
                {
                    zip1.Dispose();
                }

                //Log
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return isSuccess;

        }

        private static bool IsInsideFolder(string baseFolder, string entryName)
        {
            // A null or empty folder is treated as the current directory.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling folder from matching: C:\out2\a is outside
            // C:\out\, but without the separator it would still start with C:\out.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // Compared ignoring case, as Windows paths are.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary> 圧縮
        /// </summary>
        /// <param name="rlarpFile">RLARP圧縮ファイル名</param>
        /// <param name="compressFolder">圧縮データ格納先</param>
        /// <returns>成否</returns>
        public static bool Compress_rlarp(string rlarpFile, string compressFolder)
        {
            bool isSuccess = false;
            ZipFile zip1 = null;

            //Log定義
            MiwsException mne = new MiwsException(ActionInfo.u.ie());

            try
            {
                mne.NtLogOut(1, ActionInfo.u.hq());

                // Get compress file list.
                string[] files = Directory.GetFiles(compressFolder, ActionInfo.u.ig(), SearchOption.AllDirectories);

                // Compress
                zip1 = new ZipFile(Encoding.GetEncoding(ActionInfo.u.ih()));
                // Save runs after each added file and rewrites rlarpFile every time; with no
                // matching files nothing is saved and the method still returns true.
                foreach (string file in files)
                {
                    zip1.AddFile(file);

                    // Save.
                    zip1.Save(rlarpFile);
                }
                isSuccess = true;
            }
            catch (MiwsException mee)
            {
                mee.NtOutwithMode();
            }
            catch (Exception ne)
            {
                mne.SetParameter(ne.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                if (zip1 != null)
                {
                    zip1.Dispose();
                }

                //Log
                mne.NtLogOut(1, ActionInfo.u.hr());
            }
            return isSuccess;
        }

    }
}
