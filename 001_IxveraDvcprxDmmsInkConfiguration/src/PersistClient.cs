/*
 * Reads and writes the InkType engine-information item in the persisted configuration tree.
 * Infraregister opens the persist connection and registers as a client, which GetInkType requires;
 * SetInkType then walks from that item to a child attribute, checks the value against the stored
 * minimum and maximum, and writes it. Disconnect unregisters and closes the connection, while
 * Connect only traces.
 */
using Ixvera.Dvcprx.Dmms.InkConfiguration;
using Ixvera.IFace.Persisti;
using Dus = Ixvera.Proglibs.Dus.Dus;

namespace Ixvera.Dvcprx.Dmms.InkConfiguration
{
    class PersistClient
    {
        private IServerSession persistiConnection;
        private IPersist connectorProxy;

        public void Connect()
        {
            Dus.Trace2();
        }

        public void SetInkType(InkType type)
        {
            Dus.Trace2();

            // The same child walk, 105 then 106, is used in Infraregister, so both must stay in
            // step.
            var configNode = GetInkType().GetChildResource(105);
            var attr = configNode.GetChildResource(106);

            var max = attr.GetIntAttribute(424);
            var min = attr.GetIntAttribute(423);

            // Both bounds are inclusive: with min 1 and max 3, MO7 (3) passes and Undefined (0)
            // fails.
            Dus.Assert((int) type >= min && !((int) type > max),
                $"Inktype value is out of bounds ({min} < {(int) type} < {max}");

            attr.SetIntAttribute(136, (int) type);
        }

        public IResource GetInkType()
        {
            Dus.Trace2();
            Dus.Assert(persistiConnection != null, "Can't read persist settings before connecting.");

            // Selects the printer resource, then its machineConfiguration resource, then the
            // engine item whose ATTR_ID_STRING is InkType.
            string inkTypePath =
                "RES_MODULAR_RESOURCE_MODEL/" +
                "RES_LIST_RESOURCES/" +
                "RES_RESOURCE[@ATTR_ID_STRING=printer]/" +
                "RES_LIST_RESOURCES/" +
                "RES_RESOURCE[@ATTR_ID_STRING=machineConfiguration]/" +
                "RES_LIST_ENGINE_INFORMATION_ITEMS/" +
                "RES_ENGINE_INFORMATION_ITEM[@ATTR_ID_STRING=InkType]";
            bool found;

            var configNode = persistiConnection.GetResourceByPath(inkTypePath, out found);
            Dus.Assert(found, "Could not find inktype in config.xml");

            return configNode;
        }

        public void Infraregister()
        {
            Dus.Trace2();

            connectorProxy = TestShims.Instance.ConnectPersist();
            // Must precede GetInkType below, which asserts that this connection exists.
            persistiConnection = connectorProxy.RegisterClient("dmms");

            var inkType = GetInkType().GetChildResource(105).GetChildResource(106);
            Dus.Trace2($"Inktype: {(InkType) inkType.GetIntAttribute(136)}");
        }

        public void Disconnect()
        {
            Dus.Trace2();

            // Ends the session before releasing the proxy it was obtained from.
            persistiConnection.UnregisterClient();
            TestShims.Instance.DisconnectPersist(connectorProxy);
        }
    }
}
