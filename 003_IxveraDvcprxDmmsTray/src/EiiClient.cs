/*
 * Connects to the engine information interface, registers under the server name "DmmsTray" and
 * exchanges per-tray items named "<mri>/<item>". Incoming updates and configure requests are
 * scheduled on State's active object. There, recognised items are parsed into tasks appended to
 * State.InnerData.Tasks, except detectedTrayType, which goes straight to the SystemConfigClient.
 * Outgoing calls resolve the tray id to its mri through Convert and write a one-element value
 * list. Disconnect unregisters and clears both references, so no setter may be called after it.
 */
using System;
using System.Collections.Generic;
using Ixvera.IFace.Eii;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
	/// <summary>
	/// Receives engine information updates and turns them into tray tasks, and sends the tray LEDs
	/// and the requested separation to the engine; OpenTray does nothing.
	/// </summary>
	class EiiClient : IFace.Eii.IEngineInformationClient
	{
		/// <summary>
		/// Item suffixes handled by EngineInformationUpdate; any other suffix is dropped before the
		/// tray is looked up.
		/// </summary>
		HashSet<string> mEiItems = new HashSet<string> {"trayInformation", "paperAmount", "liftStatus", "drawerStatus", "detectedTrayType"};

		private IEngineInformationInterface mEii;
		private IEngineInformationServer mEiiServer;

		/// <summary>
		/// Registration is the last step, so both fields are assigned before the server holds this
		/// client.
		/// </summary>
		internal EiiClient()
        {
			mEii = EngineInformationInterfaceConnector.Connect();
			mEiiServer = mEii.GetEngineInformationServer("DmmsTray");
			mEiiServer.RegisterClient(this);
        }

		/// <summary>
		/// Unregisters from the server before disconnecting the interface that the server was
		/// obtained from.
		/// </summary>
		internal void Disconnect()
		{
			mEiiServer.UnregisterClient(this);
			EngineInformationInterfaceConnector.Disconnect(mEii);
			mEiiServer = null;
			mEii = null;
		}
		
		/// <summary>
		/// Booleans are sent as 1 or 0.
		/// </summary>
		internal void SetUndefinedLed(int id, bool value)
		{
			SetTrayItem(id, "undefinedLed", value ? 1 : 0);
		}
		internal void SetInUseLed(int id, bool value)
		{
			SetTrayItem(id, "inUseLed", value ? 1 : 0);
		}
		internal void SetErrorLed(int id, bool value)
		{
			SetTrayItem(id, "errorLed", value ? 1 : 0);
		}
		internal void OpenTray(int id)
		{
		}
		/// <summary>
		/// Always writes 1; nothing here writes 0 for this item.
		/// </summary>
		internal void SetRequestedSeparationEnabled(int id)
		{
			SetTrayItem(id, "requestedSeparationEnabled", 1);
		}

		/// <summary>
		/// Builds the key from the tray's mri and the item name: a tray mapped to "T" with
		/// "inUseLed" gives "T/inUseLed". TrayIdToMri asserts that the id is known.
		/// </summary>
		private void SetTrayItem(int id, string item, int value)
		{
			mEiiServer.SetInformatonItemValue(Convert.TrayIdToMri(id) + "/" + item, new List<int> { value });
		}

		public void Connected()
		{
		}

        public void Disconnected()
        {
        }

		/// <summary>
		/// Returns after scheduling; parsing and task creation happen later on the active object.
		/// </summary>
		public void EngineInformationUpdate(string item, List<int> values)
		{
			State.get.Activeobject.Schedule(() =>
			{
				// Splits at the last '/', so the mri may itself contain slashes: "a/b/paperAmount"
				// gives mri "a/b" and item "paperAmount". An item with no '/' makes Substring(0,
				// -1) throw.
				int lastSlash = item.LastIndexOf('/');
				string trayMri = item.Substring(0, lastSlash);
				string trayItem = item.Substring(lastSlash + 1);

				if (!mEiItems.Contains(trayItem))
				{
					return;
				}

				// Unknown mris are traced and dropped, which keeps the assert in MriToTrayId from
				// being reached here.
				if (!Convert.IsKnownTray(trayMri))
				{
					Dus.Trace1("Unknown tray mri in " + item);
					return;
				}

				int id = Convert.MriToTrayId(trayMri);

				switch (trayItem)
				{
					case "trayInformation":
						// Value order is min z, max z, min x, max x, sheet undefined flag,
						// separation flag; the task takes them in a different order.
						Dus.Assert(values.Count == 6);
						// For example, the values {10, 4400, 10, 4400, 0, 1} give minz 10, maxz
						// 4400, minx 10, maxx 4400, sheetUndefined false and separationEnabled
						// true. Any non-zero flag counts as true.
						int minz = values[0];
						int maxz = values[1];
						int minx = values[2];
						int maxx = values[3];
						bool sheetUndefined = values[4] != 0;
						bool separationEnabled = values[5] != 0;
						State.InnerData.Tasks.Add(new UpdateTrayInformationTask(id, minx, minz, maxx, maxz, separationEnabled, sheetUndefined));
						break;
					case "paperAmount":
						Dus.Assert(values.Count == 3);
						int percentage = values[0];
						int separations = values[1];
						int stackHeight = values[2];
						State.InnerData.Tasks.Add(new UpdateTrayAmountTask(id, percentage, separations, stackHeight));
						break;
					case "liftStatus":
						Dus.Assert(values.Count == 1);
						// Engine codes 0, 1, 2, 4, 5 and 6 are listed, and 2 and 6 both report
						// TRAY_LIFT_HIGH. A 3 or any other code makes the indexer throw
						// KeyNotFoundException.
						var liftState = new Dictionary<int, IFace.Dmmi.TrayLiftState>
						{
							{ 0, IFace.Dmmi.TrayLiftState.TRAY_LIFT_LOW },
							{ 1, IFace.Dmmi.TrayLiftState.TRAY_LIFT_MOVING },
							{ 2, IFace.Dmmi.TrayLiftState.TRAY_LIFT_HIGH },
							{ 4, IFace.Dmmi.TrayLiftState.TRAY_LIFT_MEDIUM },
							{ 5, IFace.Dmmi.TrayLiftState.TRAY_LIFT_NOT_CONNECTED },
							{ 6, IFace.Dmmi.TrayLiftState.TRAY_LIFT_HIGH }
							}[values[0]];
						State.InnerData.Tasks.Add(new UpdateTrayLiftTask(id, liftState));
						break;
					case "drawerStatus":
						Dus.Assert(values.Count == 1);
						// Accepts codes 0, 1 and 2 only; any other code throws
						// KeyNotFoundException.
						var drawerState = new Dictionary<int, IFace.Dmmi.TrayDrawerState>
						{
							{ 0, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_UNDEFINED },
							{ 1, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_OPEN },
							{ 2, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_CLOSED }
						}[values[0]];
						State.InnerData.Tasks.Add(new UpdateTrayDrawerTask(id, drawerState));
						break;
					case "detectedTrayType":
						{
							Dus.Assert(values.Count == 1);

							// No task is queued for this item. Only the value 1 marks a duo tray;
							// any other number passes false.
							State.get.SystemConfigClient.SetDuoTray(trayMri, values[0] == 1);
							break;
						}
				}
			});
		}

		public void EngineStateUpdate(EngineState state)
		{
		}

		/// <summary>
		/// onDone is handed to the queued task instead of being signalled here.
		/// </summary>
		public void ExecuteConfigureActions(IClientDoneNotification onDone)
		{
			State.get.Activeobject.Schedule(() =>
			{
				State.InnerData.Tasks.Add(new EngineConfigurationTask(onDone));
			});
		}

		/// <summary>
		/// Signals completion at once on the caller's thread, with nothing scheduled.
		/// </summary>
		public void ExecuteUnconfigureActions(IClientDoneNotification onDone)
		{
			onDone.SignalDone();
		}
	}
}
