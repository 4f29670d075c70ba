/*
 * Reaches a remote file share by running net use through a hidden cmd.exe, then does plain file
 * and directory operations on the resulting UNC path. Connect checks its arguments, writes the net
 * use command and exit into cmd, waits for cmd to end and treats any error output as failure. It
 * then stores \\ plus the given path in serverPath. Every file method joins serverPath, a
 * backslash and a relative path, so Connect must run first. DisConnect deletes the mapping for
 * that same stored path.
 */
namespace Obritix.Utility
{
    using System;
    using System.IO;
    using System.Diagnostics;

    /// <example>
    /// IFileServerAccess netUseFSA = new NetUseFSA();
    /// netUseFSA.Connect("192.168.0.101","user","pass");
    /// netUseFSA.UpLoadFile("Zzza.aspx",@"d:\Zza.aspx");//Directory path from the specified IP
    /// string[] files = netUseFSA.GetFiles(@"Portraits");
    /// 
    /// foreach (string file in files)
    /// {
    ///     Console.WriteLine(file);
    /// }
    /// 
    /// netUseFSA.DeleteDirectory(@"IISHelp");
    /// netUseFSA.DisConnect();
    /// </example>
    public class NetUseFSA : IFileServerAccess
    {
        /// <summary>
        /// These are characters that cmd.exe reads as operators, escapes, variable markers, quotes
        /// or line ends; any of them in a value bound for the command line makes the call fail.
        /// </summary>
        private static readonly char[] CmdSpecialChars = { '&', '|', '<', '>', '^', '%', '"', '\r', '\n' };

        /// <summary>
        /// Holds \\ plus the path given to Connect, e.g. \\fs01\share; every remote operation
        /// prefixes its relative path with this value and a backslash.
        /// </summary>
        private string serverPath;
        private bool isConnected;

        /// <summary>
        /// Returns true for null or for a string holding none of CmdSpecialChars; a single match,
        /// as in "a&amp;b", returns false.
        /// </summary>
        private static bool IsSafeForCmd(string value)
        {
            return value == null || value.IndexOfAny(CmdSpecialChars) < 0;
        }

        #region IFileServerAccess Members

        public string FileServerPath
        {
            get { return serverPath; }
        }

        /// <summary>
        /// 实现接口
        /// </summary>
        /// <param name="path">文件服务器路径192.168.0.101</param>
        /// <param name="userName">有权限用户名</param>
        /// <param name="passWord">密码</param>
        /// <returns></returns>
        public bool Connect(string path, string userName, string passWord)
        {
            bool returnValue = true;

            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.UseShellExecute = false; // 设置命令执行方式
            // Stdin is redirected so commands can be written to cmd, and stderr so that failure
            // can be detected afterwards.
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;

            try
            {
                // This check comes before the process starts, so a rejected argument jumps to the
                // catch and the method returns false without running anything.
                if (!IsSafeForCmd(path) || !IsSafeForCmd(userName) || !IsSafeForCmd(passWord))
                    throw new ArgumentException("连接参数包含非法字符");

                process.Start();

                // With path fs01\share, password p and user u this writes: net  use  \\fs01\share
                // p    /user:u>NUL. Normal output goes to NUL, so only error text reaches stderr.
                string cmdStr = "net  use  \\\\" + path + "  " + passWord + "    /user:" + userName + ">NUL";//net use命令

                process.StandardInput.WriteLine(cmdStr);
                // Sending exit after the command lets cmd end, which the loop below waits for.
                cmdStr = "exit";
                process.StandardInput.WriteLine(cmdStr); 

                while (!process.HasExited) // 程序需要在此等待，否则远程连接可能会因为本地程序的退出而被断开
                {
                    process.WaitForExit(1000);//阻塞1秒查看远程连接是否断开，若断开就结束等待
                }
                // Stderr is read only after exit; any non-empty error text, whatever it says,
                // marks the call as failed.
                string cmdError = process.StandardError.ReadToEnd();

                if (cmdError != "")
                    returnValue = false;

                process.StandardError.Close();
            }
            catch
            {
                // Any exception, including the argument check, yields false instead of
                // propagating.
                returnValue = false;
            }
            finally
            {
                process.Close();
                process.Dispose();
            }
            // This runs after the try whatever the outcome, so even a failed Connect replaces the
            // stored path.
            serverPath = (@"\\" + path);
            isConnected = returnValue;
            return returnValue;
        }


        /// <summary>
        /// 实现接口
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            bool returnValue = true;

            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.UseShellExecute = false; // 设置命令执行方式
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;

            try
            {
                // serverPath goes onto the command line, so it is checked here; a rejected value
                // skips the process and returns false.
                if (!IsSafeForCmd(serverPath))
                    throw new ArgumentException("服务器路径包含非法字符");

                process.Start();

                // For example: net  use  \\fs01\share  /delete /y. The /y switch answers yes to
                // any confirmation prompt.
                string cmdStr = "net  use  " + serverPath + "  /delete /y";
                process.StandardInput.WriteLine(cmdStr);
                cmdStr = "exit";
                process.StandardInput.WriteLine(cmdStr);

                while (!process.HasExited) // 程序需要在此等待，否则远程连接可能会因为本地程序的退出而被断开
                {
                    process.WaitForExit(1000);//阻塞1秒查看远程连接是否断开，若断开就结束等待
                }
                // Same rule as in Connect: any error output counts as failure.
                string cmdError = process.StandardError.ReadToEnd();

                if (cmdError != "")
                    returnValue = false;
                process.StandardError.Close();
            }
            catch
            {
                returnValue = false;
            }
            finally
            {
                process.Close();
                process.Dispose();
            }
            // A successful delete clears the flag; a failed one leaves it set.
            isConnected = !returnValue;
            return returnValue;
        }
        

        /// <summary>
        /// 从服务器上读取文件，实现接口
        /// </summary>
        /// <param name="remotePath">服务器上文件路径</param>
        /// <param name="localPath">保存到本地的文件路径</param>
        public void DownLoadFile(string remotePath, string localPath)
        {
            // The overwrite flag is true, so an existing local file is replaced.
            File.Copy(serverPath + "\\" + remotePath, localPath, true);
        }

        /// <summary>
        /// 从本地上传文件到服务器，实现接口
        /// </summary>
        /// <param name="remotePath">保存到服务器上的相对路径</param>
        /// <param name="localPath">本地文件路径</param>
        public void UpLoadFile(string remotePath, string localPath)
        {
            // The overwrite flag is true, so an existing remote file is replaced.
            File.Copy(localPath, serverPath + "\\" + remotePath, true);
        }

        /// <summary>
        /// 删除服务器上目标文件，实现接口
        /// </summary>
        /// <param name="remotePath">远程文件路径</param>
        public void DeleteFile(string remotePath)
        {
             // File.Delete does not throw when the file is absent, but it does when its directory
             // is missing.
             File.Delete(serverPath + "\\" + remotePath);
        }

        /// <summary>
        /// 在服务器上创建文件夹，实现接口
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        public void CreateDirectory(string directoryName)
        {
            // Creates any missing intermediate folders and does nothing if the folder already
            // exists.
            Directory.CreateDirectory(serverPath + "\\" + directoryName);
        }

        /// <summary>
        /// 删除服务器上文件夹
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        public void DeleteDirectory(string directoryName)
        {
            // Recursive: also removes every file and subfolder beneath the folder.
            Directory.Delete(serverPath + "\\" + directoryName, true);
        }

        /// <summary>
        /// 检查服务器是否存在同名文件夹
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        /// <returns></returns>
        public bool CheckDirectoryExists(string directoryName)
        {
            // Returns false instead of throwing on errors such as denied access or a lost
            // connection.
            return Directory.Exists(serverPath + "\\" + directoryName);
        }

        /// <summary>
        /// 检查服务器上是否存在文件
        /// </summary>
        /// <param name="path">文件路径及文件名</param>
        /// <returns></returns>
        public bool CheckFileExists(string path)
        {
            // Like CheckDirectoryExists, this gives false rather than an exception when the path
            // cannot be reached.
            return File.Exists(serverPath + "\\" + path);
        }

        /// <summary>
        /// 从本地上传文件到服务器，实现接口
        /// </summary>
        /// <param name="remotePath">保存到服务器上的文件路径及文件名</param>
        /// <param name="bytes">文件内容</param>
        public void UpLoadFile(string remotePath, byte[] bytes)
        {
            // Creates or overwrites the remote file with the whole byte array.
            File.WriteAllBytes(serverPath + "\\" + remotePath, bytes);
        }

        /// <summary>
        /// 从服务器下载文件实现接口
        /// </summary>
        /// <param name="remotePath">远程文件路径</param>
        /// <returns></returns>
        public byte[] DownLoadFile(string remotePath)
        {
            // Reads the whole remote file into memory at once.
            return File.ReadAllBytes(serverPath + "\\" + remotePath);
        }

        /// <summary>
        /// 服务器上复制指定文件
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="destFileName">目标文件</param>
        public void CopyFile(string sourceFileName, string destFileName)
        {
            // Both names are relative to the same share, and an existing destination is
            // overwritten.
            File.Copy(serverPath+"\\" + sourceFileName, serverPath +"\\"+ destFileName, true);
        }

        /// <summary>
        /// 获取文件服务器目录中的文件列表
        /// </summary>
        /// <param name="remotePath">远程文件目录</param>
        /// <returns></returns>
        public string[] GetFiles(string remotePath)
        {
            // Returns full UNC paths such as \\fs01\share\Portraits\a.jpg, not bare names;
            // subfolders are not searched.
            return Directory.GetFiles(serverPath + "\\" + remotePath);
        }

        /// <summary>
        /// 获取文件服务器目录中的子目录列表
        /// </summary>
        /// <param name="remotePath">远程文件目录</param>
        /// <returns></returns>
        public string[] GetDirectories(string remotePath)
        {
            // Lists only immediate subfolders, also as full UNC paths.
            return Directory.GetDirectories(serverPath + "\\" + remotePath);
        }

        #endregion
    }
}
