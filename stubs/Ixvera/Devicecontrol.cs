// Stand-in for the device control interface's media types (Devicecontrol), compared by value.
namespace Ixvera.IFace.Devicecontrol
{
    public enum FeedDirection { Lef, Sef }

    public enum InsertType { Normal, Thick, Transparency }

    public record MediaIdentifier
    {
        public string Name { get; set; }
        public string MediaColor { get; set; }
        public string Description { get; set; }
        public int Width { get; set; }
        public int Length { get; set; }
        public int Weight { get; set; }
        public int CycleCount { get; set; }
        public int Punchcount { get; set; }
        public bool Tab { get; set; }
        public InsertType InsertType { get; set; }
        public bool Oriented { get; set; }
    }

    public record OrientedMedia
    {
        public MediaIdentifier Media { get; set; }
        public FeedDirection Direction { get; set; }
    }

    public record PrintMode
    {
        public string Name { get; set; }
    }
}
