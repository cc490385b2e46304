/*
 * Loads the trays' persisted media setup from a persistence session and writes a tray's assignment
 * back to it. The constructor connects and registers the session. Init asserts it runs on State's
 * active object. It first collects each available input tray's sheet capacity from the system
 * configuration, then walks the children of RES_LIST_INPUTS and builds a PersistTray for every
 * tray number found in both sources. Each PersistTray adds itself to Trays and reads its
 * attributes into a TrayInfo. Disconnect disposes the trays before ending the session.
 */
using System;
using System.Collections.Generic;
using Ixvera.ctlrsvc.Persist.Types;
using Ixvera.Proglibs.Dus;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Persisti;
using Ixvera.IFace.Systemconfig;
using PersistResource = Ixvera.IFace.Persisti.IResource;
using IServerSession = Ixvera.IFace.Persisti.IServerSession;
using ISystemConfigServerSession = Ixvera.IFace.Systemconfig.IServerSession;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class PersistClient
    {
        private IPersist mServer;
        private IServerSession mServerSession;

        /// <summary>
        /// Filled only by the PersistTray constructor, keyed by tray number; a number that is
        /// already present makes Dictionary.Add throw.
        /// </summary>
        internal Dictionary<int, PersistTray> Trays = new Dictionary<int, PersistTray>();

        public PersistClient()
        {
            mServer = PersistConnector.Connect();
            mServerSession = mServer.RegisterClient("MediaLibrary");
        }

        public void Disconnect()
        {
            foreach (var entry in Trays)
            {
                entry.Value.Dispose();
            }
            Trays.Clear();

            // Trays are disposed and cleared before the session is unregistered. Afterwards both
            // server fields are null, so this instance can no longer read or write persisted data.
            mServerSession.UnregisterClient();
            mServerSession = null;
            mServer = null;
        }

        internal void Init()
        {
            Dus.Assert(State.get.Activeobject.IsScheduled);
            Dus.Trace2("Reading persisted data");
            // Maps tray number to sheet capacity, and also decides which persisted trays get
            // built.
            var maxSheets = new Dictionary<int, int>();

            Ixvera.IFace.Systemconfig.ISystemConfig mySystemConfig = SystemConfigConnector.Connect();
            ISystemConfigServerSession session = mySystemConfig.RegisterClient("MediaLibrary");
            session.GetPrinterConfiguration().GetAvailableInputTrays().ForEach(tray =>
            {
                maxSheets.Add(tray.GetTrayNumber(), tray.GetMaxSheets());
                Dus.Trace2(string.Format("Capacity for tray {0}: {1}", tray.GetTrayNumber(), tray.GetMaxSheets()));
            });
            // This session is only needed for capacities, so it is released before the persisted
            // resources are read.
            session.UnregisterClient();

            bool found = false;
            PersistResource input_list = mServerSession.GetResourceByPath("RES_PRINT_ENGINE/RES_LIST_INPUTS", out found);
            Dus.Assert(found, "Could not find RES_LIST_INPUTS");

            input_list.GetAllChildResources().ForEach(trayResource =>
            {
                Dus.Assert(trayResource.HasAttribute(RemAttribIDEnum.ATTR_INPUT_NUM));
                int trayId = trayResource.GetIntAttribute(RemAttribIDEnum.ATTR_INPUT_NUM);
                // Persisted trays that the printer configuration does not list are skipped. For
                // example, with capacities known for trays 1 and 2, a persisted input numbered 3
                // gets no PersistTray. The new object is not kept here because its constructor
                // registers itself in Trays.
                if( maxSheets.ContainsKey(trayId) )
                    new PersistTray(this, trayResource, trayId, maxSheets[trayId]);
            });
        }

    } // class PersistClient

    internal class PersistTray
    {
        private PersistResource mResTray;
        private TrayInfo mTrayState;

        internal PersistTray(PersistClient client, PersistResource tray, int id, int capacity)
        {
            mResTray = tray;

            // Media details live on the tray's RES_SHEET child, while sheet-defined and feed
            // direction live on the tray resource itself. PersistAssignedState writes them back to
            // the same places.
            var resMedium = mResTray.GetChildResource(RemResIDEnum.RES_SHEET);
            bool isMediaDefined = mResTray.GetBooleanAttribute(RemAttribIDEnum.ATTR_SHEET_DEFINED);
            var remMediaType = (RemSheetMediaTypeEnum)resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_MEDIA_TYPE_ID);
            var media = new MediaInfo();
            media.CycleCount = resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_CYCLELENGTH);
            media.Description = resMedium.GetStringAttribute(RemAttribIDEnum.ATTR_MEDIA_DESCRIPTION);
            // InsertType and Tab are not stored separately; both are derived from the stored media
            // type through the Convert tables.
            media.InsertType = Convert.remMediaTypeToInsertType[remMediaType];
            media.Length = resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_LENGTH);
            media.Width = resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_WIDTH);
            media.MediaColor = resMedium.GetStringAttribute(RemAttribIDEnum.ATTR_MEDIA_COLOR);
            media.Oriented = resMedium.GetBooleanAttribute(RemAttribIDEnum.ATTR_ORIENTED);
            media.Tab = Convert.remMediaTypeToTab[remMediaType];
            media.Weight = resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_WEIGHT);
            media.Name = resMedium.GetStringAttribute(RemAttribIDEnum.ATTR_NAME);
            media.Punchcount = resMedium.GetIntAttribute(RemAttribIDEnum.ATTR_PUNCHCOUNT);
            var remFeedDirection = (RemSheetFeedEdgeEnum)mResTray.GetIntAttribute(RemAttribIDEnum.ATTR_FEED_DIRECTION);
            var feedDirection = Convert.remSheetFeedEdgeToFeedDirection[remFeedDirection];

            Dus.Trace2("Added tray " + System.Convert.ToString(id));
            // After this, the client's dictionary is what keeps the tray reachable, since Init
            // discards the new object.
            client.Trays.Add(id, this);
            mTrayState = new TrayInfo(id, isMediaDefined, media, feedDirection, capacity,
                mResTray.GetIntAttribute(RemAttribIDEnum.ATTR_SHEET_COUNT),
                mResTray.GetIntAttribute(RemAttribIDEnum.ATTR_INCLINED_PAPER_EDGE_POSITION),
                mResTray.GetIntAttribute(RemAttribIDEnum.ATTR_OVERFLOW_PER_CENT_STATUS_0),
                mResTray.GetIntAttribute(RemAttribIDEnum.ATTR_OVERFLOW_PER_CENT_STATUS_1));
        }

        public void Dispose()
        {
            mResTray = null;
            mTrayState = null;
        }

        private AttributeItemByPath addAttribute<T>(string path, T value)
        {
            // System.Convert is named in full because the unqualified Convert in this code is the
            // one holding the media tables.
            return new AttributeItemByPath { Path = path, Value = System.Convert.ToString(value) };
        }

        /// <summary>
        /// Writes the tray's current media and feed direction to the same attributes the
        /// constructor reads, so a later Init restores this assignment.
        /// </summary>
        internal void PersistAssignedState()
        {
            var mi = mTrayState.Tray.Media;
            var list = new List<AttributeItemByPath>();
            // Booleans are passed as "1" or "0" because converting a bool directly would give
            // "True" or "False".
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_ORIENTED, mi.Oriented ? "1" : "0"));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_WEIGHT, mi.Weight));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_PUNCHCOUNT, mi.Punchcount));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_CYCLELENGTH, mi.CycleCount));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_MEDIA_DESCRIPTION, mi.Description));
            // Rebuilt from the whole MediaInfo, which reverses the constructor deriving InsertType
            // and Tab from the stored type.
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_MEDIA_TYPE_ID, (int)Convert.mediaToRemSheetMediaType(mi)));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_MEDIA_COLOR, mi.MediaColor));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_NAME, mi.Name));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_WIDTH, mi.Width));
            list.Add(addAttribute(RemResIDEnum.RES_SHEET + "/" + RemAttribIDEnum.ATTR_LENGTH, mi.Length));
            // These two entries have no RES_SHEET prefix, so they address attributes of the tray
            // resource itself.
            list.Add(addAttribute(nameof(RemAttribIDEnum.ATTR_FEED_DIRECTION), (int)Convert.feedDirectionToRemSheetFeedEdge[mTrayState.Tray.Direction]));
            list.Add(addAttribute(nameof(RemAttribIDEnum.ATTR_SHEET_DEFINED), mTrayState.SheetDefined ? "1" : "0"));
            mResTray.SetMultipleAttributeByPath(list);
        }

    } // class PersistTray

} // namespace Ixvera.Dvcprx.Dmms.Tray
