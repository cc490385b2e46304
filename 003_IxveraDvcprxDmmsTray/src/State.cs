/*
 * Keeps the tray service's shared data and tracks which media are locked. Constructing State
 * publishes it through the static get, creates an active object and stores an Inner in a container
 * made by it; InnerData casts the value back. The Report_ methods check whether they are running
 * on the active object and otherwise schedule themselves there, so subscriber callbacks come from
 * it. Locking or unlocking media recomputes every tray's in-use flag. The QA media mapping is
 * rebuilt from the trays and sent to QA subscribers only when it differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.AO;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Systemconfig;
using Ixvera.Proglibs.Dus;
using Ixvera.IFace.Devicecontrol;
using FeedDirection = Ixvera.IFace.Dmmi.FeedDirection;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class RegisteredMedia
    {
        public MediaInfo Media;
        public FeedDirection Direction;
        public RegisteredMedia(MediaInfo media, FeedDirection feedDirection)
        {
            Media = media;
            Direction = feedDirection;
        }
        /// <summary>
        /// Two pairs are equal when both media and direction are equal, so a new instance built
        /// from the same values finds or removes an existing lock.
        /// </summary>
        public override bool Equals(Object obj)
        {
            Dus.Assert(obj != null);
            RegisteredMedia lm = (RegisteredMedia)obj;
            return lm.Media.Equals(Media) && lm.Direction.Equals(Direction);
        }
        public override int GetHashCode()
        {
            // Equal pairs give equal sums as long as MediaInfo's hash agrees with its Equals.
            return Media.GetHashCode() + Direction.GetHashCode();
        }
    }

    public class State : IDisposable
    {
        internal class Inner
        {
            internal TaskQueue Tasks = new TaskQueue();
            public List<ITrayClient> clients = new List<ITrayClient>();
            public List<IQaMediaInfoClient> qaclients = new List<IQaMediaInfoClient>();
            /// <summary>
            /// Stays null until Update_QA_Media_Mapping runs with initial set; before then, other
            /// calls to it do nothing.
            /// </summary>
            public List<QaMediaAssociation> qaMediaMapping = null;
            public Dictionary<int, TrayInfo> trayInfoData = new Dictionary<int, TrayInfo>();
            /// <summary>
            /// Because this is a set, locking the same media and direction twice stores one entry,
            /// and a single unlock removes it.
            /// </summary>
            public HashSet<RegisteredMedia> lockedMedia = new HashSet<RegisteredMedia>();
        }
        Ixvera.IFace.AO.Inner<Object> inner;
        internal EiiClient EiiClient;
        internal PersistClient PersistClient;
        internal McatClient McatClient;
        internal SystemConfigClient SystemConfigClient;

        internal static State get { get; private set; }

        internal IActiveObject Activeobject { get; private set; }

        internal static Inner InnerData
        {
            get { return (Inner)get.inner.Value; }
        }

        internal State()
        {
            Dus.Assert(get == null, "State already set");
            get = this;
            Activeobject = ActiveObjectFactory.CreateActiveObject();
            inner = Activeobject.CreateInner<Object>(new Inner());
        }
        public void Dispose()
        {
            // Only clears the static reference, which lets a new State be constructed afterwards
            // without tripping the assert.
            get = null;
        }

        internal void addMediaLock(MediaInfo media, FeedDirection feedDirection)
        {
            InnerData.lockedMedia.Add(new RegisteredMedia(media, feedDirection));
            UpdateInUseStatuses();
        }
        internal void removeMediaLock(MediaInfo media, FeedDirection feedDirection)
        {
            InnerData.lockedMedia.Remove(new RegisteredMedia(media, feedDirection));
            UpdateInUseStatuses();
        }
        /// <summary>
        /// A tray counts as in use only when its sheet is defined and its exact media and direction
        /// pair is locked. For example, locking media M in one direction marks a tray holding M
        /// that way. It does not mark a tray holding M in another direction.
        /// </summary>
        internal void UpdateInUseStatuses(bool notify = true)
        {
            foreach (var ti in InnerData.trayInfoData.Values)
                ti.UpdateInUse((ti.SheetDefined && InnerData.lockedMedia.Contains(new RegisteredMedia(ti.Tray.Media, ti.Tray.Direction))), notify);
        }

        internal bool IsTrayKnown(int trayId)
        {
            return InnerData.trayInfoData.ContainsKey(trayId);
        }
        public TrayInfo GetTrayInfo(int trayId)
        {
            Dus.Assert(InnerData.trayInfoData.ContainsKey(trayId), "Tray not found");
            return InnerData.trayInfoData[trayId];
        }

        internal void Update_QA_Media_Mapping(bool initial = false)
        {
            var inner = InnerData;
            if (inner.qaMediaMapping == null && !initial)
                return;

            var mapping = new List<QaMediaAssociation>();

            foreach (var entry in InnerData.trayInfoData)
            {
                var tray = entry.Value;
                // Trays are grouped by oriented media. The first tray of a group builds the group,
                // and later trays are skipped once an entry for their media exists.
                if (tray.HasAssignedMedia() && !mapping.Any(ma => ma.PrintedMedia == tray.GetOrientedMedia()))
                {
                    var qaMedia = tray.GetOrientedMedia();
                    List<TrayInfo> trays = inner.trayInfoData.Where(
                        ti => ti.Value.HasAssignedMedia() && ti.Value.GetOrientedMedia() == qaMedia
                        ).Select(ti => ti.Value).ToList();
                    // A group is published only if at least one of its trays has paper, a high
                    // lift and a closed drawer. For example, if trays 1 and 3 hold M, with tray 1
                    // open and tray 3 filled, lifted and closed, the entry for M lists both trays.
                    if (trays.Any(ti => ti.Amount.FillPercentage > 0 && ti.Tray.LiftState == TrayLiftState.TRAY_LIFT_HIGH && ti.Tray.DrawerState == TrayDrawerState.TRAY_DRAWER_CLOSED))
                    {
                        mapping.Add(new QaMediaAssociation
                        {
                            PrintedMedia = tray.GetOrientedMedia(),
                            QaInterval = 0,
                            AssociatedQaMedia = new MediaTrayInfo { EngineMediaId = 1, InputTrays = trays.Select(ti => ti.Id).ToList(), QaMediaIdentifier = qaMedia },
                            SheetsPerInterval = 1
                        });
                    }
                }
            }

            // Subscribers are told only of the first mapping, even an empty one, or of a list that
            // differs entry by entry in order.
            if (inner.qaMediaMapping == null || !mapping.SequenceEqual(inner.qaMediaMapping))
            {
                inner.qaMediaMapping = mapping;
                inner.qaclients.ForEach(c => c.QaMediaMappingChanged(mapping));
            }
        }

        internal void Report_TrayInfoChanged(int trayId)
        {
            // Off the active object, the call is re-queued with only the tray id, so the tray is
            // looked up when it runs.
            if (get.Activeobject.IsScheduled)
            {
                TrayInfo tray = null;
                Dus.Assert(InnerData.trayInfoData.TryGetValue(trayId, out tray), "Tray id " + trayId + " not found");
                // Print modes are refreshed before subscribers are told.
                tray.UpdateMediaPrintModes();
                InnerData.clients.ForEach(c => c.TrayInfoChanged(trayId, tray.Tray));
            }
            else
                get.Activeobject.Schedule(() => Report_TrayInfoChanged(trayId));
        }

        internal void Report_PaperAmountChanged(int trayId)
        {
            if (get.Activeobject.IsScheduled)
            {
                TrayInfo tray = null;
                Dus.Assert(InnerData.trayInfoData.TryGetValue(trayId, out tray), "Tray id " + trayId + " not found");
                InnerData.clients.ForEach(c => c.PaperAmountChanged(trayId, tray.Amount));
            }
            else
                get.Activeobject.Schedule(() => Report_PaperAmountChanged(trayId));
        }

    } // class State

} // namespace Ixvera.Dvcprx.Dmms.Tray
