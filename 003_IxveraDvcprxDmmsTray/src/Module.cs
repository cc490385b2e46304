/*
 * Drives the tray module through its lifecycle phases. Init builds State and the TrayServer
 * directly and confirms before returning. Every later phase runs its work as an action scheduled
 * on State's active object and calls its Confirm method at the end of that action, so a phase is
 * confirmed only after its work has run. Connect creates the four clients, Prepare initialises
 * persistence, Start feeds fixed engine values for trays 1 to 4, and Disconnect and Terminate
 * release everything in turn.
 */
using System;
using System.Collections.Generic;

namespace Ixvera.Dvcprx.Dmms.Tray
{
	public class Module : IFace.Pri2.Module
	{
		State State;
		TrayServer TrayServer;

        protected override void Init()
		{
			State = new State();
            TrayServer = new TrayServer();
			ConfirmInit();
		}

		protected override void InfraRegister()
		{
			State.get.Activeobject.Schedule(() =>
			{
				TrayServer.Register();
				ConfirmInfraRegister();
			});
		}

		protected override void Connect()
        {
			State.get.Activeobject.Schedule(() =>
			{
				// Creating the EiiClient registers it for engine updates, and those updates
				// schedule work that uses State's clients.
				State.PersistClient = new PersistClient();
				State.EiiClient = new EiiClient();
				State.McatClient = new McatClient();
				State.SystemConfigClient = new SystemConfigClient();
				ConfirmConnect();
			});
        }

        protected override void Prepare()
		{
			State.get.Activeobject.Schedule(() =>
			{
				// PersistClient.Init runs before the QA media mapping update.
				State.PersistClient.Init();
				State.Update_QA_Media_Mapping(true);
				ConfirmPrepare();
			});
        }

        protected override void Start()
		{
			State.get.Activeobject.Schedule(() =>
			{
				// Each of these ids must be mapped in Convert, because TrayIdToMri asserts it. The
				// values go through EngineInformationUpdate just as engine data would, so each
				// tray gets information and amount tasks.
				var trayIds = new List<int> { 1, 2, 3, 4 };
				var trayInfo = new List<int> { 10, 4400, 10, 4400, 0, 1 };
				// Read as 50 percent, 100 separations and stack height 80.
				var paperAmount = new List<int> { 50, 100, 80 };

				foreach (var id in trayIds)
				{
					State.EiiClient.EngineInformationUpdate(Convert.TrayIdToMri(id) + "/trayInformation", trayInfo);
					State.EiiClient.EngineInformationUpdate(Convert.TrayIdToMri(id) + "/paperAmount", paperAmount);
				}
				ConfirmStart();
			});

        }

        protected override void Stop()
		{
			State.get.Activeobject.Schedule(() =>
			{
				State.InnerData.clients.Clear();
				ConfirmStop();
			});
        }

        protected override void Disconnect()
        {
			State.get.Activeobject.Schedule(() =>
			{
				// Each client is disconnected and its reference cleared before the TrayServer is
				// unregistered.
				State.SystemConfigClient.Disconnect();
				State.SystemConfigClient = null;
				State.PersistClient.Disconnect();
				State.PersistClient = null;
				State.McatClient.Disconnect();
				State.McatClient = null;
				State.EiiClient.Disconnect();
				State.EiiClient = null;
				TrayServer.Unregister();
                TrayServer = null;
				ConfirmDisconnect();
			});
        }

        protected override void Terminate()
		{
			State.get.Activeobject.Schedule(() =>
			{
				// State is disposed last, after the Disconnect phase has released the clients.
				State.Dispose();
				State = null;
				ConfirmTerminate();
			});
        }
	}
}
