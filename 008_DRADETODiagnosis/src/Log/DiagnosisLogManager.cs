/*
 * Creates loggers and log browsers; each call builds a new instance with its own open file, and a
 * browser for a missing file is returned with no file open rather than as null.
 */
namespace DRADETO.Diagnosis.Log
{
    /// <summary>
    /// 日志管理器类，提供获取日志记录器和日志浏览器的功能。
    /// </summary>
    public class DiagnosisLogManager
    {
        /// <summary>
        /// 获取 DiagnosisLogger，提供记录DiagnosisLog 的功能。
        /// </summary>
        public static DiagnosisLogger GetLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            return new DiagnosisLogger(fileDir, fileNum, fileSize, isAppend);
        }

        /// <summary>
        /// 获取LogBrower，提供查看Log信息的功能
        /// </summary>
        public static DiagnosisLogBrower GetLogBrowser(string fileName)
        {
            return new DiagnosisLogBrower(fileName);
        }
    }
}
