/*
 * Holds the description of one file in a remote update: its IDs, local path, hash, size,
 * timestamps and owning program. Each property simply stores and returns a private field, with no
 * checks or conversions.
 */
using System;

namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// 远程更新文件信息
    /// </summary>
    public class UpdateFileInfo
    {
        private string _fileID;
        /// <summary>
        /// 文件编号
        /// </summary>
        public string FileID
        {
            get { return this._fileID; }
            set
            {
                // No validation here, so a null or empty file ID is stored as given.
                this._fileID = value;
            }
        }

        private string _programID;
        /// <summary>
        /// 程序主键
        /// </summary>
        public string ProgramID
        {
            get { return this._programID; }
            set
            {
                // ProgramID is kept separately from Program, so setting one leaves the other
                // unchanged.
                this._programID = value;
            }
        }

        private string _filePath;
        /// <summary>
        /// 文件本地完整路径
        /// </summary>
        public string FilePath
        {
            get { return this._filePath; }
            set
            {
                this._filePath = value;
            }
        }

        private string _hashCode;
        /// <summary>
        /// 文件的Hash码
        /// </summary>
        public string HashCode
        {
            get { return this._hashCode; }
            set
            {
                // The hash is stored as a plain string; neither its format nor its algorithm is
                // enforced here.
                this._hashCode = value;
            }
        }

        private long _size;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long Size
        {
            get { return this._size; }
            set
            {
                // A long holds sizes beyond 2 GB; no range check is made, so negative values are
                // accepted too.
                this._size = value;
            }
        }

        private DateTime? _createTime;
        /// <summary>
        /// 文件创建时间
        /// </summary>
        public DateTime? CreateTime
        {
            get { return this._createTime; }
            set
            {
                // Being nullable, null can mark a time that is unknown or not set.
                this._createTime = value;
            }
        }

        private DateTime? _modifyTime;
        /// <summary>
        /// 文件修改时间
        /// </summary>
        public DateTime? ModifyTime
        {
            get { return this._modifyTime; }
            set
            {
                this._modifyTime = value;
            }
        }

        /// <summary>
        /// Program is virtual, so a derived class can override its getter and setter.
        /// </summary>
        private ProgramInfo _program;
        /// <summary>
        /// 程序對象
        /// </summary>
        public virtual ProgramInfo Program
        {
            get { return this._program; }
            set { this._program = value; }
        }
    }
}
