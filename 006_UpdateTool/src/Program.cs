/*
 * Applies an update package to an installed program once that program has exited, then starts it
 * again. Main waits until no process with the main program's name remains. It extracts the zip
 * named by the third argument into the parent of the program folder, then copies the extracted
 * folder named by the second argument over the program folder. It then starts the program's exe
 * and removes the package and the extracted folder. UnZipFile, CopyDirectory and DeleteADirectory
 * run in that order, share only the paths built in Main, and report problems through WriteLog into
 * a yearly error log under BaseDirectory.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace UpdateTool
{
    class Program
    {
        /// <summary>
        /// Folder that receives every error log; Main replaces it with a folder under C: when no D:
        /// drive exists.
        /// </summary>
        internal static string BaseDirectory = @"D:\Program Files\DianZiLiBu";

        static void Main(string[] args)
        {
            // With no arguments the tool exits at once; otherwise the arguments are read in order
            // as program folder, folder name inside the package, and zip file path.
            if (args != null && args.Any())
            {
                if (!Directory.Exists("D:"))
                {
                    BaseDirectory = @"C:\ProgramData\DianZiLiBu";
                }
                //获取程序路径
                string programPath = args[0];
                //获取文件路径
                string zipFileDir = args[1];
                //获取文件地址
                string zipFilePath = args[2];

                //线程停止1000ms，主要仍是为了等主程序结束后，再进行覆盖文件，防止出现文件占用情况
                Thread.Sleep(1000);
                //循环检测是否存在指定进程，存在则停止1s
                while (Process.GetProcessesByName("电子礼簿").Length != 0)
                {
                    // Polls once per second with no time limit, so files are replaced only after
                    // every process with that name has ended.
                    Thread.Sleep(1000);
                }

                //确定主程序位置
                if (Directory.Exists(programPath))
                {
                    // Extraction happens beside the program folder, in its parent: a program path
                    // C:\App\Main gives the root C:\App\ and the copy source C:\App\ followed by
                    // zipFileDir.
                    DirectoryInfo directoryInfo = new DirectoryInfo(programPath);
                    // A drive root has no parent and so nowhere to extract; that case logs the
                    // message ending in 2, while a missing program folder logs the one ending in
                    // 1.
                    if (directoryInfo.Parent != null)
                    {
                        var sZipDir = directoryInfo.Parent.FullName;
                        // zipFileDir is appended directly, so without the trailing backslash
                        // C:\App and Update would join as C:\AppUpdate.
                        if (!sZipDir.EndsWith(@"\"))
                        {
                            sZipDir = sZipDir + @"\";
                        }
                        // Set only after the copy completes, so an exception during extraction or
                        // copying leaves it false and the finally block adds the generic failure
                        // line.
                        bool isSuccess = false;
                        try
                        {
                            //覆盖文件
                            UnZipFile(sZipDir, zipFilePath);
                            CopyDirectory((sZipDir + zipFileDir), programPath);
                            isSuccess = true;

                            //主动重启主程序
                            ProcessStartInfo startInfo = new ProcessStartInfo();
                            // WorkingDirectory is set to the program folder so relative paths in
                            // the restarted program resolve against its own folder.
                            startInfo.FileName = programPath + "\\电子礼簿.exe";
                            //设置应用程序的工作目录为应用程序自己所在的文件夹
                            startInfo.WorkingDirectory = programPath;
                            Process.Start(startInfo);
                            // The package and extracted folder are removed only after the restart;
                            // the result of DeleteADirectory is not checked.
                            Thread.Sleep(1000);
                            System.IO.File.Delete(zipFilePath);
                            DeleteADirectory(sZipDir + zipFileDir);
                            Environment.Exit(0);
                        }
                        catch (Exception exc)
                        {
                            Program.WriteLog(Program.BaseDirectory, "ErrLog", "更新程序过程出现异常:" + exc.ToString());
                        }
                        finally
                        {
                            if (isSuccess)
                            {
                                Thread.Sleep(1000);
                                Environment.Exit(0);
                            }
                            else
                            {
                                Program.WriteLog(Program.BaseDirectory, "ErrLog", "更新程序失败");
                            }
                        }
                    }
                    else
                    {
                        Program.WriteLog(Program.BaseDirectory, "ErrLog", "获取程序路径失败2");
                    }
                }
                else
                {
                    Program.WriteLog(Program.BaseDirectory, "ErrLog", "获取程序路径失败1");
                }
            }
        }

        /// <summary>
        /// Writes each zip entry under sZipDir, reading entries in sequence from one
        /// ZipInputStream; a missing zip is logged and returns without throwing, so Main still goes
        /// on to the copy.
        /// </summary>
        private static void UnZipFile(string sZipDir, string zipFilePath)
        {
            if (!File.Exists(zipFilePath))
            {
                Program.WriteLog(Program.BaseDirectory, "ErrLog", string.Format("找不到文件：'{0}'", zipFilePath));
                return;
            }
            using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                ZipEntry theEntry;
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    Console.WriteLine(theEntry.Name);

                    // A trailing backslash keeps the prefix test below from accepting a sibling
                    // such as C:\AppX when the base is C:\App.
                    string basePath = Path.GetFullPath(sZipDir);
                    if (!basePath.EndsWith(@"\"))
                    {
                        basePath = basePath + @"\";
                    }
                    // Entry names use forward slashes; after conversion GetFullPath resolves any
                    // .. segments, so an entry like ../x.dll lands outside basePath and is logged
                    // and skipped instead of written.
                    string entryPath = Path.GetFullPath(Path.Combine(basePath, theEntry.Name.Replace("/", @"\")));
                    if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        Program.WriteLog(Program.BaseDirectory, "ErrLog", string.Format("跳过无效条目：'{0}'", theEntry.Name));
                        continue;
                    }

                    // The raw entry name only decides whether a folder is needed; the folder
                    // actually created comes from the checked entryPath. A name ending in a slash
                    // has an empty fileName and only creates its folder.
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (directoryName != string.Empty)
                    {
                        //解压出来的新文件的目录
                        directoryName = Path.GetDirectoryName(entryPath);
                        if (!Directory.Exists(directoryName))
                        {
                            //有的话则直接在该目录下生成相应文件,没有的话则新建目录后生成相应文件
                            Directory.CreateDirectory(directoryName);
                        }
                    }
                    //如果该文件不存在指定路径要新建该文件
                    if (fileName != string.Empty)
                    {
                        // File.Create truncates an existing file; Read on the zip stream returns
                        // only the current entry's bytes, in chunks of up to 2048, and 0 at the
                        // entry's end.
                        using (FileStream entryFile = File.Create(entryPath))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = zipStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    entryFile.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one line of local time, three spaces, the message and CRLF, UTF-8 encoded, to
        /// fileName followed by the four-digit year and .txt in filePath. Every exception is
        /// swallowed, so logging can never stop the update, and nothing is written if the folder is
        /// missing.
        /// </summary>
        internal static void WriteLog(string filePath, string fileName, string strTxt)
        {
            try
            {
                DateTime dateTime = DateTime.Now;
                // OpenOrCreate plus the seek to the end makes this an append, and the year in the
                // name starts a new file each calendar year.
                using (FileStream logFile = new FileStream(filePath + @"\" + fileName + dateTime.Year.ToString() + ".txt", FileMode.OpenOrCreate))
                {
                    logFile.Seek(0, SeekOrigin.End);
                    if (logFile.CanWrite)
                    {
                        string wTxt = dateTime.ToString() + "   " + strTxt.ToString() + "\r\n";
                        byte[] bytes = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(wTxt);
                        logFile.Write(bytes, 0, bytes.Length);
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="srcdir"></param>
        /// <param name="desdir"></param>
        internal static void CopyDirectory(string srcdir, string desdir)
        {
            // Recursively mirrors srcdir into desdir, taking each name after the last backslash.
            foreach (string file in Directory.GetFileSystemEntries(srcdir))
            {
                if (Directory.Exists(file))
                {
                    // An existing destination folder is reused, so files in the destination that
                    // the package lacks are left in place.
                    string currentdir = desdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    if (!Directory.Exists(currentdir))
                    {
                        Directory.CreateDirectory(currentdir);
                    }
                    CopyDirectory(file, currentdir);
                }
                else //否则直接copy文件
                {
                    string srcfileName = file.Substring(file.LastIndexOf("\\") + 1);
                    srcfileName = desdir + "\\" + srcfileName;

                    try
                    {
                        // Existing files are overwritten. A failed file is logged and ends the
                        // copy, so the update is not reported done and the package is kept.
                        File.Copy(file, srcfileName, true);
                    }
                    catch (Exception exc)
                    {
                        Program.WriteLog(Program.BaseDirectory, "ErrLog", "移动文件过程出现异常:" + exc.ToString());
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 删除整个文件夹
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static bool DeleteADirectory(string strPath)
        {
            // Files go first and subfolders recurse, because Directory.Delete without recursion
            // only removes an empty folder; any exception returns false and leaves whatever
            // remains.
            try
            {
                Array.ForEach(Directory.GetFiles(strPath), delegate (string path) { File.Delete(path); });//删除指定文件下所有文件，但是该文件夹仍存在
                foreach (string item in Directory.GetDirectories(strPath))//获取指定文件夹下所有文件夹
                {
                    DeleteADirectory(item);//遍历删除
                }

                Directory.Delete(strPath);//删除当前文件夹，注意：只是删除空文件夹
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
