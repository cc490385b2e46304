/*
 * Collects tray clients and QA media info clients in two separate lists, each filled by its own
 * subscribe method. Both lists are created in the constructor and held in readonly fields, so they
 * remain the same list objects for the server's lifetime and subscriptions accumulate across
 * calls.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public class DmmiTrayServer : ITrayServer
    {
        /// <summary>
        /// Keeps subscription order. Duplicates are not filtered, so subscribing the same client
        /// twice stores it twice, and a null client is stored as-is.
        /// </summary>
        private readonly List<ITrayClient> trayClientList;
        /// <summary>
        /// Kept apart from trayClientList so QA media info subscribers are held separately from
        /// ordinary tray subscribers.
        /// </summary>
        private readonly List<IQaMediaInfoClient> trayQaClientList;

        public DmmiTrayServer()
        {
            Dus.Trace2();
            trayClientList = new List<ITrayClient>();
            trayQaClientList = new List<IQaMediaInfoClient>();
        }

        /// <summary>
        /// Only the client reference is appended; clientName is traced nowhere and not stored with
        /// it.
        /// </summary>
        public void Subscribe(string clientName, ITrayClient client)
        {
            Dus.Trace2();
            trayClientList.Add(client);
        }

        /// <summary>
        /// Appends to the QA list only, so a client that also wants tray notifications must call
        /// Subscribe as well.
        /// </summary>
        public void SubscribeQaMediaInfo(string clientName, IQaMediaInfoClient client)
        {
            Dus.Trace2();
            trayQaClientList.Add(client);
        }

        public void AssignMediaToTray(int trayId, MediaInfo media, FeedDirection direction)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void EnableSeparation(int trayId)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void HoldMedia(MediaInfo media, FeedDirection direction, IMediaHoldNotification notification)
        {
            Dus.Trace2("Not yet implemented");
        }

        public void LockTraysWithMedia(MediaInfo media, FeedDirection direction, IMediaLockNotification notification)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void OpenTray(int trayId)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void ReleaseMedia(MediaInfo media, FeedDirection direction)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void UnassignMediaToTray(int trayId)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void UnlockTraysWithMedia(MediaInfo media, FeedDirection direction)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
