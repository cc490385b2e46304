/*
 * Picks the ink type the machine is licensed for. Connect registers with system configuration and
 * builds an ordered list pairing license conditions with ink types; GetInkType returns the last
 * entry whose condition is true. TupleList adds a two-argument Add so that list can use a
 * collection initializer.
 */
using System;
using System.Collections.Generic;
using Ixvera.Dvcprx.Dmms.InkConfiguration;
using Ixvera.IFace.Systemconfig;
using Dus = Ixvera.Proglibs.Dus.Dus;

public class TupleList<T1, T2> : List<Tuple<T1, T2>>
{
    public void Add(T1 item, T2 item2)
    {
        Add(new Tuple<T1, T2>(item, item2));
    }
}

namespace Ixvera.Dvcprx.Dmms.InkConfiguration
{
    enum InkType
    {
        Undefined,
        MO55,
        MO6,
        MO7
    }

    class SystemConfigClient
    {
        private ILicenseConfig mLicenseConfigConnection;
        private ISystemConfig mSysConfigi;

        private TupleList<bool, InkType> mLicenseToInkType;
        private IServerSession mSession;

        public void Connect()
        {
            Dus.Trace2();

            mSysConfigi = TestShims.Instance.ConnectSystemConfig();

            mSession = mSysConfigi.RegisterClient("dmms");

            mLicenseConfigConnection = mSession.GetLicenseConfiguration();

            // MO6 is always licensed. MO7 needs a license.
            mLicenseToInkType = new TupleList<bool, InkType>
            {
                {true, InkType.MO6},
                {mLicenseConfigConnection.IsMo7Licensed(), InkType.MO7}
            };
        }

        public void Disconnect()
        {
            mSession.UnregisterClient();

            TestShims.Instance.DisconnectSystemSettings(mSysConfigi);
        }

        public InkType GetInkType()
        {
            Dus.Trace2();

            var inkType = InkType.Undefined;
            // Later entries overwrite earlier ones: with MO7 licensed both entries are true and
            // MO7 results, otherwise MO6.
            foreach (var licenseToInkEntry in mLicenseToInkType)
            {
                if (licenseToInkEntry.Item1)
                {
                    inkType = licenseToInkEntry.Item2;
                }
            }

            // Enum order places Undefined and MO55 below MO6, so only MO6 and MO7 pass.
            Dus.Assert(inkType > InkType.MO55, "Invalid ink type");

            Dus.Trace2($"Ink found: {inkType}");
            return inkType;
        }
    }
}
