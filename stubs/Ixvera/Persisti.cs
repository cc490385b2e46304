// Stand-in for the persistence service (Persisti): a resource tree kept in DATA_DIR/persist.json and
// saved on every write. A resource is {"id", "attributes", "children"}; an id or attribute key is a
// name or a number, and paths join ids with "/", a step may filter children by [@ATTR=value].
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Ixvera.IFace.Persisti
{
    public interface IPersist
    {
        IServerSession RegisterClient(string name);
    }

    public interface IServerSession
    {
        IResource GetResourceByPath(string path, out bool found);
        void UnregisterClient();
    }

    /// <summary>Ids and attribute keys are numbers or enum values; both stand by their text.</summary>
    public interface IResource
    {
        IResource GetChildResource(object id);
        List<IResource> GetAllChildResources();
        bool HasAttribute(object id);
        string GetStringAttribute(object id);
        int GetIntAttribute(object id);
        bool GetBooleanAttribute(object id);
        void SetIntAttribute(object id, int value);
        void SetMultipleAttributeByPath(List<AttributeItemByPath> items);
    }

    public class AttributeItemByPath
    {
        public string Path;
        public string Value;
    }

    public static class PersistConnector
    {
        static PersistStore sStore;

        public static IPersist Connect() => sStore ??= new PersistStore(StandIn.DataFile("persist.json"));

        public static void Disconnect(IPersist persist)
        {
        }

        /// <summary>Called by the host at the start of a run, so the file is read anew.</summary>
        public static void Reset() => sStore = null;
    }

    class PersistStore : IPersist, IServerSession
    {
        readonly string mFile;
        readonly JsonObject mRoot;

        internal PersistStore(string file)
        {
            mFile = file;
            mRoot = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        }

        public IServerSession RegisterClient(string name) => this;

        public void UnregisterClient()
        {
        }

        public IResource GetResourceByPath(string path, out bool found)
        {
            var resource = new Resource(this, mRoot).Find(path);
            found = resource != null;
            return resource;
        }

        internal void Save() => File.WriteAllText(mFile, mRoot.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    class Resource : IResource
    {
        static readonly Regex sStep = new Regex(@"^([^\[]+)(?:\[@([^=]+)=([^\]]*)\])?$");

        readonly PersistStore mStore;
        readonly JsonObject mNode;

        internal Resource(PersistStore store, JsonObject node)
        {
            mStore = store;
            mNode = node;
        }

        JsonObject Attributes => (JsonObject)(mNode["attributes"] ??= new JsonObject());

        IEnumerable<Resource> Children => (mNode["children"]?.AsArray() ?? new JsonArray()).Select(child => new Resource(mStore, child.AsObject()));

        string Id => (string)mNode["id"];

        /// <summary>The resource at a path below this one, or null when a step is missing.</summary>
        internal Resource Find(string path)
        {
            var resource = this;
            foreach (var step in path.Split('/'))
            {
                var match = sStep.Match(step);
                resource = resource?.Children.FirstOrDefault(child => child.Id == match.Groups[1].Value
                    && (!match.Groups[2].Success || child.GetStringAttribute(match.Groups[2].Value) == match.Groups[3].Value));
            }
            return resource;
        }

        public IResource GetChildResource(object id) => Find(id.ToString());

        public List<IResource> GetAllChildResources() => Children.ToList<IResource>();

        public bool HasAttribute(object id) => Attributes.ContainsKey(id.ToString());

        public string GetStringAttribute(object id) => (string)Attributes[id.ToString()];

        public int GetIntAttribute(object id) => int.Parse(GetStringAttribute(id));

        public bool GetBooleanAttribute(object id) => GetStringAttribute(id) == "1";

        public void SetIntAttribute(object id, int value)
        {
            Attributes[id.ToString()] = value.ToString();
            mStore.Save();
        }

        public void SetMultipleAttributeByPath(List<AttributeItemByPath> items)
        {
            foreach (var item in items)
            {
                int last = item.Path.LastIndexOf('/');
                var resource = last < 0 ? this : Find(item.Path.Substring(0, last));
                resource.Attributes[item.Path.Substring(last + 1)] = item.Value;
            }
            mStore.Save();
        }
    }
}

namespace Ixvera.ctlrsvc.Persist.Types
{
    public enum RemResIDEnum { RES_SHEET }

    public enum RemAttribIDEnum
    {
        ATTR_INPUT_NUM, ATTR_SHEET_DEFINED, ATTR_FEED_DIRECTION, ATTR_SHEET_COUNT, ATTR_INCLINED_PAPER_EDGE_POSITION,
        ATTR_OVERFLOW_PER_CENT_STATUS_0, ATTR_OVERFLOW_PER_CENT_STATUS_1, ATTR_MEDIA_TYPE_ID, ATTR_CYCLELENGTH,
        ATTR_MEDIA_DESCRIPTION, ATTR_LENGTH, ATTR_WIDTH, ATTR_MEDIA_COLOR, ATTR_ORIENTED, ATTR_WEIGHT, ATTR_NAME,
        ATTR_PUNCHCOUNT
    }

    public enum RemTrayPositionEnum
    {
        REM_TP_NOT_SUPPORTED, REM_TP_LOWER_POSITION, REM_TP_UPPER_POSITION, REM_TP_INTERMEDIATE_POSITION, REM_TP_OPEN,
        REM_TP_IN_HYBRID_POSITION, REM_TP_INTERMEDIATE_2
    }

    public enum RemTrayStatusEnum { REM_TS_TRAY_CLOSED, REM_TS_MOVING, REM_TS_DOOR_OPEN, REM_TS_UNKNOWN }

    public enum RemSheetMediaTypeEnum
    {
        REM_SM_UNKNOWN, REM_SM_NORMAL, REM_SM_THICK, REM_SM_TRANSPARENT, REM_SM_TABDIVIDER_NORMAL_DIVIDER,
        REM_SM_TABDIVIDER_THICK, REM_SM_TABDIVIDER_NORMAL_TAB, REM_SM_TAB_PG, REM_SM_TAB_TR, REM_SM_TAB, REM_SM_PG,
        REM_SM_TR, REM_SM_THIN, REM_SM_STAPLEGAP, REM_SM_THICKTAB, REM_SM_COATED, REM_SM_RECYCLED
    }

    public enum RemSheetFeedEdgeEnum
    {
        REM_SFE_ORIGINALS_TOP_POSITION, REM_SFE_ORIGINALS_SIDE_POSITION, REM_SFE_COPY_POSITION, REM_SFE_UNKNOWN
    }
}
