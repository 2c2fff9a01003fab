/*
 * Writes files into a zip archive and extracts an archive into a folder. The three zip methods
 * open the output with OpenOrCreate in Update mode, so an existing archive gains entries rather
 * than being replaced. Each of them passes files one at a time to ZipFile, which creates an entry
 * under the given name, copies the file's last write time and writes its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Volo.Abp;

namespace IxvoLio.Abp.Common
{
    /// <summary>
    /// 压缩工具
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 单文件压缩
        /// </summary>
        /// <param name="fileSource"></param>
        /// <param name="fileOut"></param>
        /// <param name="fileName"></param>
        public static void SimpleFileZip(string fileSource, string fileOut, string fileName)
        {
            using (var fsOut = new FileStream(fileOut, FileMode.OpenOrCreate))
            using (var archive = new ZipArchive(fsOut, ZipArchiveMode.Update))
            {
                // Leading and trailing separators are removed so the entry name is relative, e.g.
                // "/docs/a.txt" becomes "docs/a.txt" on Linux.
                fileName = fileName.Trim(Path.DirectorySeparatorChar);
                ZipFile(fileSource, fileName, archive);
            }
        }

        /// <summary>
        /// 多文件压缩
        /// </summary>
        /// <param name="fileSources"></param>
        /// <param name="fileOut"></param>
        public static void FilesZip(List<string> fileSources, string fileOut)
        {
            using (var fsOut = new FileStream(fileOut, FileMode.OpenOrCreate))
            using (var archive = new ZipArchive(fsOut, ZipArchiveMode.Update))
            {
                foreach (var fileSource in fileSources)
                {
                    // Removing the directory prefix and its separator leaves the bare file name,
                    // so "/data/in/a.txt" is stored as "a.txt".
                    var fileName = fileSource.Replace($"{Path.GetDirectoryName(fileSource)}{Path.DirectorySeparatorChar}", "");
                    ZipFile(fileSource, fileName, archive);
                }
            }
        }

        /// <summary>
        /// 文件夹压缩
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <param name="fileOut"></param>
        public static void DirectoryZip(string sourceDirectory, string fileOut)
        {
            // AllDirectories makes the search include every subfolder.
            var filePathList = Directory.GetFiles(sourceDirectory, "", SearchOption.AllDirectories);
            using (var fsOut = new FileStream(fileOut, FileMode.OpenOrCreate))
            using (var archive = new ZipArchive(fsOut, ZipArchiveMode.Update))
            {
                foreach (var fileSource in filePathList)
                {
                    // Stripping the source directory keeps subfolder paths, so with source "/data"
                    // the file "/data/sub/a.txt" is stored as "sub/a.txt". This relies on
                    // sourceDirectory having no trailing separator.
                    var fileName = fileSource.Replace($"{sourceDirectory}{Path.DirectorySeparatorChar}", "");
                    ZipFile(fileSource, fileName, archive);
                }
            }
        }

        /// <summary>
        /// 解压
        /// </summary>
        /// <param name="upZipDirPath"></param>
        /// <param name="zipPath"></param>
        public static void UnZip(string upZipDirPath, string zipPath)
        {
            // The target folder is created first. ExtractToDirectory throws if a file it would
            // write already exists.
            if (!Directory.Exists(upZipDirPath)) Directory.CreateDirectory(upZipDirPath);
            using (var fsOut = new FileStream(zipPath, FileMode.Open))
            using (var archive = new ZipArchive(fsOut, ZipArchiveMode.Read))
                archive.ExtractToDirectory(upZipDirPath);
        }

        static void ZipFile(string fileSource, string fileName, ZipArchive archive)
        {
            var entry = archive.CreateEntry(fileName);
            // The entry keeps the source file's modification time.
            entry.LastWriteTime = File.GetLastWriteTime(fileSource);
            using (var entryStream = entry.Open())
            {
                var byteArray = File.ReadAllBytes(fileSource);
                entryStream.Write(byteArray, 0, byteArray.Length);
            }
        }
    }
}
