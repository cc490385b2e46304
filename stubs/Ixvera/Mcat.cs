// Stand-in for the media catalog (Mcat): media and media families with their print modes from
// DATA_DIR/catalog.json. A query matches exactly on every field it sets, sizes and weight within
// min..max; UpdateMedia and Commit save the catalog.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Ixvera.IFace.Mcat
{
    public enum SpecialMediaId { }

    public interface IClientSession
    {
    }

    public interface IMediaCatalog
    {
        IServerSession RegisterClient(string name, IClientSession client);
    }

    public interface IServerSession
    {
        IMediaIterator OpenCatalog();
        IMediaFamilyManager GetMediaFamilyManager();
    }

    public interface IMediaIterator
    {
        void SetMediaQuery(MediaQuery query);
        bool NextMedia();
        bool GetNextMedia(ref Media media);
        void UpdateMedia(Media media);
        int Commit();
    }

    public interface IMediaFamilyManager
    {
        MediaFamilyReference GetMediaFamilyInterface(string name);
    }

    public interface IMediaFamily
    {
        MediaFamilyInfo GetMediaFamilyInfo();
    }

    public class MediaFamilyReference
    {
        public IMediaFamily MediaFamilyInterface;
    }

    public class MediaFamilyInfo : IMediaFamily
    {
        public string Name { get; set; }
        public List<MediaPrintMode> MediaPrintModes { get; set; } = new List<MediaPrintMode>();

        public MediaFamilyInfo GetMediaFamilyInfo() => this;
    }

    public class MediaPrintMode
    {
        public MediaPrintModeDescriptor Descriptor { get; set; }
    }

    public class MediaPrintModeDescriptor
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
    }

    public class ProductSpecificParameters
    {
        public string MediaFamily { get; set; }
    }

    public class Media
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string ColorName { get; set; }
        public int CycleLength { get; set; }
        public bool IsInsert { get; set; }
        public bool IsTab { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public int Weight { get; set; }
        public int PunchCount { get; set; }
        public int? Thickness { get; set; }
        public int? ThicknessAccuracy { get; set; }
        public ProductSpecificParameters ProductSpecificParameters { get; set; } = new ProductSpecificParameters();
        public List<string> GenericParameters { get; set; } = new List<string>();
        public List<string> MediaParameters { get; set; } = new List<string>();
        public List<string> AdjustmentParameters { get; set; } = new List<string>();
    }

    /// <summary>A field left null is not queried.</summary>
    public class MediaQuery
    {
        public string Name;
        public string Type;
        public string ColorName;
        public int? CycleLength;
        public bool? IsInsert;
        public bool? IsTab;
        public int? PunchCount;
        public int? MinLength, MaxLength, MinWidth, MaxWidth, MinWeight, MaxWeight;

        internal bool Matches(Media media) =>
            Is(Name, media.Name) && Is(Type, media.Type) && Is(ColorName, media.ColorName) && Is(CycleLength, media.CycleLength)
            && Is(IsInsert, media.IsInsert) && Is(IsTab, media.IsTab) && Is(PunchCount, media.PunchCount)
            && Within(media.Length, MinLength, MaxLength) && Within(media.Width, MinWidth, MaxWidth)
            && Within(media.Weight, MinWeight, MaxWeight);

        static bool Is(object wanted, object value) => wanted == null || wanted.Equals(value);

        static bool Within(int value, int? min, int? max) => !(value < min) && !(value > max);
    }

    public static class MediaCatalogConnector
    {
        public static IMediaCatalog Connect() => new MediaCatalog();

        public static void Disconnect(IMediaCatalog catalog)
        {
        }
    }

    class MediaCatalog : IMediaCatalog, IServerSession, IMediaFamilyManager
    {
        public IServerSession RegisterClient(string name, IClientSession client) => this;

        public IMediaIterator OpenCatalog() => new MediaIterator();

        public IMediaFamilyManager GetMediaFamilyManager() => this;

        public MediaFamilyReference GetMediaFamilyInterface(string name) =>
            new MediaFamilyReference { MediaFamilyInterface = Catalog.Load().Families.First(family => family.Name == name) };
    }

    class Catalog
    {
        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, WriteIndented = true };

        public List<Media> Media { get; set; } = new List<Media>();
        public List<MediaFamilyInfo> Families { get; set; } = new List<MediaFamilyInfo>();

        internal static Catalog Load() => JsonSerializer.Deserialize<Catalog>(File.ReadAllText(StandIn.DataFile("catalog.json")), sOptions);

        internal void Save() => File.WriteAllText(StandIn.DataFile("catalog.json"), JsonSerializer.Serialize(this, sOptions));

        internal static Media Copy(Media media) => JsonSerializer.Deserialize<Media>(JsonSerializer.Serialize(media));
    }

    class MediaIterator : IMediaIterator
    {
        readonly Catalog mCatalog = Catalog.Load();
        MediaQuery mQuery = new MediaQuery();
        int mPosition = -1;

        public void SetMediaQuery(MediaQuery query)
        {
            mQuery = query;
            mPosition = -1;
        }

        public bool NextMedia()
        {
            do
                mPosition++;
            while (mPosition < mCatalog.Media.Count && !mQuery.Matches(mCatalog.Media[mPosition]));
            return mPosition < mCatalog.Media.Count;
        }

        public bool GetNextMedia(ref Media media)
        {
            if (!NextMedia())
                return false;
            media = Catalog.Copy(mCatalog.Media[mPosition]);
            return true;
        }

        public void UpdateMedia(Media media) => mCatalog.Media[mPosition] = media;

        public int Commit()
        {
            mCatalog.Save();
            return 1;
        }
    }
}
