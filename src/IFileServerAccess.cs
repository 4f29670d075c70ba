namespace Obritix.Utility
{
    /// <summary>
    /// 文件服务器访问接口
    /// </summary>
    public interface IFileServerAccess
    {
        /// <summary>
        /// 文件服务器路径，如\\host
        /// </summary>
        string FileServerPath { get; }

        /// <summary>
        /// 连接文件服务器
        /// </summary>
        /// <param name="path">文件服务器地址，如host</param>
        /// <param name="userName">有权限用户名</param>
        /// <param name="passWord">密码</param>
        /// <returns></returns>
        bool Connect(string path, string userName, string passWord);

        /// <summary>
        /// 断开文件服务器连接
        /// </summary>
        /// <returns></returns>
        bool DisConnect();

        /// <summary>
        /// 从服务器上读取文件
        /// </summary>
        /// <param name="remotePath">服务器上文件路径</param>
        /// <param name="localPath">保存到本地的文件路径</param>
        void DownLoadFile(string remotePath, string localPath);

        /// <summary>
        /// 从本地上传文件到服务器
        /// </summary>
        /// <param name="remotePath">保存到服务器上的相对路径</param>
        /// <param name="localPath">本地文件路径</param>
        void UpLoadFile(string remotePath, string localPath);

        /// <summary>
        /// 删除服务器上目标文件
        /// </summary>
        /// <param name="remotePath">远程文件路径</param>
        void DeleteFile(string remotePath);

        /// <summary>
        /// 在服务器上创建文件夹
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        void CreateDirectory(string directoryName);

        /// <summary>
        /// 删除服务器上文件夹
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        void DeleteDirectory(string directoryName);

        /// <summary>
        /// 检查服务器是否存在同名文件夹
        /// </summary>
        /// <param name="directoryName">文件夹名称</param>
        /// <returns></returns>
        bool CheckDirectoryExists(string directoryName);

        /// <summary>
        /// 检查服务器上是否存在文件
        /// </summary>
        /// <param name="path">文件路径及文件名</param>
        /// <returns></returns>
        bool CheckFileExists(string path);

        /// <summary>
        /// 从本地上传文件到服务器
        /// </summary>
        /// <param name="remotePath">保存到服务器上的文件路径及文件名</param>
        /// <param name="bytes">文件内容</param>
        void UpLoadFile(string remotePath, byte[] bytes);

        /// <summary>
        /// 从服务器下载文件
        /// </summary>
        /// <param name="remotePath">远程文件路径</param>
        /// <returns></returns>
        byte[] DownLoadFile(string remotePath);

        /// <summary>
        /// 服务器上复制指定文件
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="destFileName">目标文件</param>
        void CopyFile(string sourceFileName, string destFileName);

        /// <summary>
        /// 获取文件服务器目录中的文件列表
        /// </summary>
        /// <param name="remotePath">远程文件目录</param>
        /// <returns></returns>
        string[] GetFiles(string remotePath);

        /// <summary>
        /// 获取文件服务器目录中的子目录列表
        /// </summary>
        /// <param name="remotePath">远程文件目录</param>
        /// <returns></returns>
        string[] GetDirectories(string remotePath);
    }
}
