/*
 * Holds the state of one input tray: the interface TrayInfo record, the paper amount, the LED
 * states last sent to the engine, and a PaperThicknessCalculator. Each update method skips work
 * when nothing changed, recomputes the assign state and LEDs where needed, and sends change
 * reports and media-mapping updates through State. A tray registers itself in
 * State.InnerData.trayInfoData on construction, which is how tasks and other trays' calculators
 * find it.
 */
using Ixvera.IFace.Dmmi;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class TrayInfo
    {
        public Ixvera.IFace.Dmmi.TrayInfo Tray = new Ixvera.IFace.Dmmi.TrayInfo();
        public PaperAmount Amount = new PaperAmount();
        /// <summary>
        /// Set when a media is assigned; cleared by UnassignMedia or when the tray reports an
        /// undefined sheet.
        /// </summary>
        internal bool SheetDefined;
        /// <summary>
        /// The three Led fields cache what was last sent to the engine, so UpdateEngineLeds only
        /// sends changes.
        /// </summary>
        internal bool InUseLed;
        internal bool ErrorLed;
        internal bool UndefinedLed;
        public int Id;
        /// <summary>
        /// Upper bound for the published NumberOfSheets.
        /// </summary>
        internal int MaxCapacity;

        internal PaperThicknessCalculator PaperThicknessCalculator;

        public TrayInfo(int id, bool sheetDefined, MediaInfo media, FeedDirection direction, int capacity,
            int minx, int maxx, int minz, int maxz)
        {
            Id = id;

            SheetDefined = sheetDefined;
            Tray.Media = media;
            Tray.Direction = direction;
            Tray.SliderMinX = minx;
            Tray.SliderMaxX = maxx;
            Tray.SliderMinZ = minz;
            Tray.SliderMaxZ = maxz;
            Tray.InUse = false;
            Tray.IsPresent = true;
            Tray.MediaId = null;
            Tray.MediaPrintModes = null;

            Amount.FillPercentage = 0;
            Amount.NumberOfSheets = 0;
            Amount.PaperThickness = PaperThicknessCalculator.DefaultThickness;

            MaxCapacity = capacity;

            // DefaultThickness is a constant, so UpdateAssignedState can use it while the
            // calculator field is still null here.
            UpdateAssignedState();

            // Registration and the calculator come before the first reports, so the reported
            // amount already carries the thickness the calculator took from the catalog.
            State.InnerData.trayInfoData.Add(Id, this);

            PaperThicknessCalculator = new PaperThicknessCalculator(this);

            State.get.Report_TrayInfoChanged(Id);
            State.get.Report_PaperAmountChanged(Id);
        }
        internal void UpdateMediaPrintModes()
        {
            Tray.MediaPrintModes = State.get.McatClient.GetMediaFamilyPrintModes(Tray.Media);
        }

        internal void AssignMedia(MediaInfo media, FeedDirection direction)
        {
            // Assigning always marks the sheet defined, but whether it counts as assigned still
            // depends on the slider fit checked in UpdateAssignedState.
            SheetDefined = true;
            Tray.Media = media;
            Tray.Direction = direction;
            UpdateAssignedState();
            PaperThicknessCalculator.AssignedMediaChanged();
            State.get.PersistClient.Trays[Id].PersistAssignedState();
            State.get.Update_QA_Media_Mapping();
            Dus.Dus.Trace2(ToString(), "DUS");
        }

        internal void UnassignMedia()
        {
            SheetDefined = false;
            UpdateAssignedState();
            PaperThicknessCalculator.AssignedMediaChanged();
            State.get.PersistClient.Trays[Id].PersistAssignedState();
            State.get.Update_QA_Media_Mapping();
            Dus.Dus.Trace2(ToString(), "DUS");
        }

        internal bool HasAssignedMedia()
        {
            // A defined sheet that does not fit the sliders is not counted as assigned.
            return SheetDefined && Tray.AssignState == AssignState.AS_ASSIGNED;
        }

        internal void UpdateDrawer(TrayDrawerState drawer)
        {
            if (drawer == Tray.DrawerState)
            {
                return;
            }

            Tray.DrawerState = drawer;
            State.get.Report_TrayInfoChanged(Id);
            State.get.Update_QA_Media_Mapping();
        }

        internal void UpdateLift(TrayLiftState lift)
        {
            if (lift == Tray.LiftState)
            {
                return;
            }

            Tray.LiftState = lift;
            // Lift changes refresh the LEDs because a lift error turns the error LED on.
            UpdateEngineLeds();
            State.get.Report_TrayInfoChanged(Id);
            State.get.Update_QA_Media_Mapping();
        }

        internal void UpdateInformation(int minx, int minz, int maxx, int maxz, bool separationEnabled,
            bool sheetUndefined)
        {
            // With sheetUndefined set, the method never returns early, even when the sliders and
            // separation flag are unchanged.
            if (minx == Tray.SliderMinX && minz == Tray.SliderMinZ && maxx == Tray.SliderMaxX
                && maxz == Tray.SliderMaxZ && separationEnabled == Tray.SeparationEnabled && !sheetUndefined)
            {
                return;
            }

            Tray.SliderMinX = minx;
            Tray.SliderMaxX = maxx;
            Tray.SliderMinZ = minz;
            Tray.SliderMaxZ = maxz;
            Tray.SeparationEnabled = separationEnabled;
            // This can only clear SheetDefined, never set it; e.g. a defined tray reporting
            // sheetUndefined becomes unassigned.
            SheetDefined = !sheetUndefined && SheetDefined;

            AssignState oldState = Tray.AssignState;
            UpdateAssignedState();
            State.get.Report_TrayInfoChanged(Id);

            // The media mapping is refreshed only when the assign state changed, e.g. a slider
            // move that turns an assigned media into a sheet too small.
            if (oldState != Tray.AssignState)
            {
                State.get.Update_QA_Media_Mapping();
            }
        }

        internal void UpdateAmount(int percentage, int separations, int stackheight)
        {
            Dus.Dus.Assert(Amount.HasNumberOfSheets);
            Dus.Dus.Assert(Amount.HasPaperThickness);

            // Old values are captured before the calculator runs because it may rewrite thickness
            // and sheet count in Amount.
            int oldPercentage = Amount.FillPercentage;
            int oldThickness = (int) Amount.PaperThickness;
            int oldSheets = (int) Amount.NumberOfSheets;

            Amount.FillPercentage = percentage;

            PaperThicknessCalculator.HandleNewStackHeight(percentage, separations, stackheight);

            if (oldPercentage != Amount.FillPercentage || (oldThickness != Amount.PaperThickness.Value)
                || (oldSheets != Amount.NumberOfSheets.Value))
            {
                State.get.Report_PaperAmountChanged(Id);
            }

            // The media mapping is refreshed when a tray turns empty or stops being empty, e.g. 0
            // to 35 or 35 to 0 percent.
            if ((0 == oldPercentage) || (0 == percentage))
            {
                State.get.Update_QA_Media_Mapping();
            }
        }

        internal void UpdateThickness(int thickness)
        {
            Dus.Dus.Assert(Amount.HasNumberOfSheets);
            Dus.Dus.Assert(Amount.HasPaperThickness);

            // Other trays' calculators call this when they derive a thickness for the same media.
            // The calculator republishes the sheet count from the new thickness before the report.
            if (thickness != Amount.PaperThickness.Value)
            {
                PaperThicknessCalculator.UpdateThickness(thickness);
                State.get.Report_PaperAmountChanged(Id);
            }
        }

        internal void UpdateInUse(bool inUse, bool notify)
        {
            if (Tray.InUse != inUse)
            {
                Tray.InUse = inUse;
                if (notify)
                {
                    State.get.Report_TrayInfoChanged(Id);
                }
            }

            // LEDs are refreshed whether or not InUse changed or notify is set.
            UpdateEngineLeds();
        }

        internal void UpdateAssignedState()
        {
            Tray.MediaId = null;
            if (!SheetDefined)
            {
                Tray.AssignState = AssignState.AS_UNASSIGNED;
                Amount.PaperThickness = PaperThicknessCalculator.DefaultThickness;
            }
            else
            {
                // Feed direction decides which media side lies along the slider X axis. With short
                // edge feed, Width is checked against X and Length against Z; otherwise they swap.
                // So a 210 by 297 media fed long edge is checked as 297 on X and 210 on Z, with
                // inclusive limits.
                int width = Tray.Direction == FeedDirection.SHORT_EDGE_FEED ? Tray.Media.Width : Tray.Media.Length;
                int length = Tray.Direction == FeedDirection.SHORT_EDGE_FEED ? Tray.Media.Length : Tray.Media.Width;

                bool canFit = width >= Tray.SliderMinX && width <= Tray.SliderMaxX && length >= Tray.SliderMinZ
                              && length <= Tray.SliderMaxZ;

                if (!canFit)
                {
                    // A media wider or longer than the detectable maximum from SystemConfigClient
                    // is accepted as assigned regardless of the slider positions.
                    canFit = width > State.get.SystemConfigClient.MaxDetectableXSize ||
                             length > State.get.SystemConfigClient.MaxDetectableZSize;
                }

                if (canFit)
                {
                    Tray.AssignState = AssignState.AS_ASSIGNED;
                }
                else
                {
                    Tray.AssignState = AssignState.AS_SHEET_TOO_SMALL;
                }
            }

            UpdateEngineLeds();
        }

        internal void UpdateEngineLeds(bool initial = false)
        {
            // initial forces all three LEDs to be sent whatever the cache holds;
            // EngineConfigurationTask uses it.
            if ((Tray.InUse != InUseLed) || initial)
            {
                InUseLed = Tray.InUse;
                State.get.EiiClient.SetInUseLed(Id, Tray.InUse);
            }

            // The error LED lights for a sheet too small or a lift error; the undefined LED lights
            // only for an unassigned tray.
            bool error = (Tray.AssignState == AssignState.AS_SHEET_TOO_SMALL)
                         || (Tray.LiftState == TrayLiftState.TL_ERROR);
            if ((error != ErrorLed) || initial)
            {
                ErrorLed = error;
                State.get.EiiClient.SetErrorLed(Id, error);
            }

            bool undefined = (Tray.AssignState == AssignState.AS_UNASSIGNED);
            if ((undefined != UndefinedLed) || initial)
            {
                UndefinedLed = undefined;
                State.get.EiiClient.SetUndefinedLed(Id, UndefinedLed);
            }
        }

        public Ixvera.IFace.Devicecontrol.OrientedMedia GetOrientedMedia()
        {
            return new Ixvera.IFace.Devicecontrol.OrientedMedia
            {
                Media = Convert.ConvertToDeviceControlType(Tray.Media),
                Direction = Convert.ConvertToDeviceControlType(Tray.Direction)
            };
        }

        public override string ToString()
        {
            return "[trayId=" + Id + "][Defined=" + SheetDefined + "][InUseLed=" + InUseLed + "][ErrorLed=" + ErrorLed
                   + "][UndefinedLed=" + UndefinedLed + "][TrayInfo=" + Tray + "][Amount=" + Amount + "]";
        }
    }
}
