/*
 * Serves tray requests from clients. Every request that touches State is wrapped in a lambda
 * scheduled on State's active object, so the call returns before the work is done and shared data
 * changes only there. Assignment, unassignment and drawer or lift changes become tasks on
 * InnerData.Tasks, and locks go to State. Hold requests are answered from the print modes
 * McatClient finds. OpenTray closes the drawer again through a one-shot timer whose handler
 * schedules the closing tasks back on the active object.
 */
using System.Collections.Generic;
using System.Timers;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmitray;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class TrayServer : ITrayServer, IServer
    {
        public void Register()
        {
            ServerConnector.RegisterServer(this);
        }

        public void Unregister()
        {
            ServerConnector.UnregisterServer();
        }

        /// <summary>
        /// The subscriber is added on the active object and receives callbacks State sends from
        /// then on.
        /// </summary>
        public void Subscribe(string clientName, ITrayClient client)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.InnerData.clients.Add(client);
            });
        }

        public void SubscribeQaMediaInfo(string clientName, IQaMediaInfoClient client)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.InnerData.qaclients.Add(client);
            });
        }

        public void AssignMediaToTray(int trayId, MediaInfo media, FeedDirection direction)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.InnerData.Tasks.Add(new AssignMediaTask(trayId, media, direction));
            });
        }

        public void EnableSeparation(int trayId)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.get.EiiClient.SetRequestedSeparationEnabled(trayId);
            });
        }

        public void HoldMedia(MediaInfo media, FeedDirection direction, IMediaHoldNotification notification)
        {
            State.get.Activeobject.Schedule(() =>
            {
                // Because we don't have a real heater, we check if the media is usable with one of the available PrintModes
                var printModes = State.get.McatClient.GetMediaFamilyPrintModes(media);
                // Holding succeeds when at least one print mode fits the media; the modes found
                // are handed to the notification.
                if( printModes.Count > 0 )
                {
                    notification.MediaHeld(media, direction, 1, printModes);
                }
                else
                {
                    notification.FailedToHoldMedia();
                }
            });
        }

        public void LockTraysWithMedia(MediaInfo media, FeedDirection direction, IMediaLockNotification notification)
        {
            State.get.Activeobject.Schedule(() =>
            {
                // The lock is recorded and every in-use flag recomputed before the client is
                // notified.
                State.get.addMediaLock(media, direction);
                notification.TraysWithMediaLocked(media, direction);
                // Clears the captured variable so the closure no longer refers to the
                // notification.
                notification = null;
            });
        }

        public void OpenTray(int trayId)
        {
            State.get.Activeobject.Schedule(() =>
            {
                // The drawer opens before the lift lowers; the timer later reverses this, raising
                // the lift before closing the drawer.
                State.InnerData.Tasks.Add(new UpdateTrayDrawerTask(trayId, TrayDrawerState.TRAY_DRAWER_OPEN));
                State.InnerData.Tasks.Add(new UpdateTrayLiftTask(trayId, TrayLiftState.TRAY_LIFT_LOW));

                // We don't have a real drawer sensor, so we'll close the drawer after a short delay
                var endTimer = new Timer(5000);
                // Fires once, five seconds after start.
                endTimer.AutoReset = false;
                // The list holds each pending timer until its own Elapsed handler removes it.
                timers.Add(endTimer);
                endTimer.Elapsed += (sender, e) =>
                    {
                        // Elapsed runs on a thread pool thread, so the handler schedules itself
                        // onto the active object before touching the timer list or the task queue.
                        State.get.Activeobject.Schedule(() =>
                        {
                            timers.Remove(sender as Timer);
                            State.InnerData.Tasks.Add(new UpdateTrayLiftTask(trayId, TrayLiftState.TRAY_LIFT_HIGH));
                            State.InnerData.Tasks.Add(new UpdateTrayDrawerTask(trayId, TrayDrawerState.TRAY_DRAWER_CLOSED));
                        });
                    };
                endTimer.Start();
            });
            
        }

        public void ReleaseMedia(MediaInfo media, FeedDirection direction)
        {
            Dus.Trace2("Not implemented");
        }

        public void UnassignMediaToTray(int trayId)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.InnerData.Tasks.Add(new UnassignMediaTask(trayId));
            });
        }

        public void UnlockTraysWithMedia(MediaInfo media, FeedDirection direction)
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.get.removeMediaLock(media, direction);
            });
        }

        public ITrayServer Get()
        {
            Dus.Trace2("");
            return this;
        }

        /// <summary>
        /// Changed only inside scheduled lambdas, so all adds and removes happen on the active
        /// object.
        /// </summary>
        private List<Timer> timers = new List<Timer>();

    } // class TrayServer

} // namespace Ixvera.Dvcprx.Dmms.Tray
