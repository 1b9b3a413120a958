/*
 * Protobuf-net data contract for the stored header of an instrument, covering its identity, name,
 * serial number, category, creation and update times and an executed flag. Each property is a
 * plain wrapper over its backing field.
 */
#region 命名空间列表
using ProtoBuf;
using System;
#endregion

using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    [ProtoContract]
    public class DIInstrumentHeader
    {
        private Guid _id;
        private string _name = string.Empty;
        private string _sn = string.Empty;
        private CreationFlag _creationFlag;
        private InstrumentCategory _category;
        private DateTime _createTime;
        private DateTime _updateTime;
        private bool _isExecuted = false;

        /// <summary>
        /// ProtoMember numbers identify fields in the stored data, so changing or reusing a number
        /// breaks reading existing data.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it equals the default, such as
        /// the first enum member.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public CreationFlag CreationFlag
        {
            get { return _creationFlag; }
            set { _creationFlag = value; }
        }

        /// <summary>
        /// 仪器的名称。
        /// </summary>
        [ProtoMember(3)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 仪器的序列号。
        /// </summary>
        [ProtoMember(4)]
        public string SN
        {
            // A null serial number reads back as the empty string, so callers never get null here.
            get { return _sn == null ? string.Empty : _sn; }
            set { _sn = value; }
        }

        /// <summary>
        /// 仪器类型。
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public InstrumentCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// 仪器创建时间。
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        /// <summary>
        /// 仪器最后更新时间。
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        [ProtoMember(8)]
        public bool IsExecuted
        {
            get { return _isExecuted; }
            set { _isExecuted = value; }
        }
    }
}
