namespace DRADETO.Documenting
{
    /// <summary>
    /// A standard (reference) used in a run, as it is written into the result.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class TStandard
    {
        [ProtoBuf.ProtoMember(1)]
        public string Name { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string SN { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string Description { get; set; }

        public TStandard() { }

        public TStandard(string name, string sn, string description)
        {
            Name = name;
            SN = sn;
            Description = description;
        }
    }
}
