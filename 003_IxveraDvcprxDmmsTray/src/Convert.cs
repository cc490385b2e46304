/*
 * Holds the lookup tables and small functions that translate tray and media values between the
 * persisted rem enums, the Dmmi interface types and the Devicecontrol types. Tray ids and mri
 * strings are translated through two public maps that start empty. The id and mri lookups
 * therefore succeed only after pairs have been added to those maps. Every table here is a public,
 * mutable static dictionary, and reading one through its indexer throws KeyNotFoundException for a
 * key with no entry. Several tables map more than one source value to the same target, so they
 * cannot be inverted to recover the source.
 */
using System;
using System.Collections.Generic;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
public static class Convert
{
	/// <summary>
	/// Forward map from tray id to mri. Nothing here keeps it in step with MapMriToTrayId, so a
	/// pair added to one must also be added to the other for lookups in both directions to agree.
	/// </summary>
	public static Dictionary<int, string> MapTrayIdToMri = new Dictionary<int, string>();
	public static Dictionary<string, int> MapMriToTrayId = new Dictionary<string, int>();

	/// <summary>
	/// Asserts that the id is present before indexing. If execution continues past a failed assert,
	/// the indexer still throws KeyNotFoundException. EiiClient uses the result as the prefix of
	/// item names such as "&lt;mri&gt;/errorLed".
	/// </summary>
	public static string TrayIdToMri(int id)
	{
		Dus.Assert(MapTrayIdToMri.ContainsKey(id), "Tray id " + id + " unknown (check system capabilities file).");
		return MapTrayIdToMri[id];
	}

    /// <summary>
    /// Inverse of TrayIdToMri, with the same assert-then-index pattern.
    /// EiiClient.EngineInformationUpdate calls IsKnownTray first, so it never reaches this assert
    /// for an unknown mri.
    /// </summary>
    public static int MriToTrayId(string trayMri)
    {
		Dus.Assert(MapMriToTrayId.ContainsKey(trayMri), "Tray mri " + trayMri + " unknown (check system capabilities file).");
		return MapMriToTrayId[trayMri];
    }
		
	/// <summary>
	/// Membership test that does not assert, checked against the mri-to-id map only.
	/// </summary>
	public static bool IsKnownTray(string trayMri)
	{
		return MapMriToTrayId.ContainsKey(trayMri);
	}

	/// <summary>
	/// Seven positions map onto five lift states. NOT_SUPPORTED and IN_HYBRID_POSITION both give
	/// TRAY_LIFT_NOT_CONNECTED, UPPER_POSITION and INTERMEDIATE_2 both give TRAY_LIFT_HIGH, and
	/// OPEN is reported as TRAY_LIFT_MOVING.
	/// </summary>
	public static Dictionary<ctlrsvc.Persist.Types.RemTrayPositionEnum, IFace.Dmmi.TrayLiftState> remLiftState = new Dictionary<ctlrsvc.Persist.Types.RemTrayPositionEnum, IFace.Dmmi.TrayLiftState>
	{
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_NOT_SUPPORTED, IFace.Dmmi.TrayLiftState.TRAY_LIFT_NOT_CONNECTED },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_LOWER_POSITION, IFace.Dmmi.TrayLiftState.TRAY_LIFT_LOW },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_UPPER_POSITION, IFace.Dmmi.TrayLiftState.TRAY_LIFT_HIGH },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_INTERMEDIATE_POSITION, IFace.Dmmi.TrayLiftState.TRAY_LIFT_MEDIUM },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_OPEN, IFace.Dmmi.TrayLiftState.TRAY_LIFT_MOVING },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_IN_HYBRID_POSITION, IFace.Dmmi.TrayLiftState.TRAY_LIFT_NOT_CONNECTED },
		{ ctlrsvc.Persist.Types.RemTrayPositionEnum.REM_TP_INTERMEDIATE_2, IFace.Dmmi.TrayLiftState.TRAY_LIFT_HIGH } };

	/// <summary>
	/// MOVING and UNKNOWN both map to TRAY_DRAWER_UNDEFINED, so only CLOSED and DOOR_OPEN give a
	/// definite drawer state.
	/// </summary>
	public static Dictionary<ctlrsvc.Persist.Types.RemTrayStatusEnum, IFace.Dmmi.TrayDrawerState> remDrawerState = new Dictionary<ctlrsvc.Persist.Types.RemTrayStatusEnum, IFace.Dmmi.TrayDrawerState>
	{ { ctlrsvc.Persist.Types.RemTrayStatusEnum.REM_TS_TRAY_CLOSED, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_CLOSED },
	  { ctlrsvc.Persist.Types.RemTrayStatusEnum.REM_TS_MOVING, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_UNDEFINED },
	  { ctlrsvc.Persist.Types.RemTrayStatusEnum.REM_TS_DOOR_OPEN, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_OPEN },
	  { ctlrsvc.Persist.Types.RemTrayStatusEnum.REM_TS_UNKNOWN, IFace.Dmmi.TrayDrawerState.TRAY_DRAWER_UNDEFINED } };

	// The index of the remediaTypes is the remSheetMediaType from Tray.
	public static Dictionary<ctlrsvc.Persist.Types.RemSheetMediaTypeEnum, IFace.Dmmi.InsertType> remMediaTypeToInsertType = new Dictionary<ctlrsvc.Persist.Types.RemSheetMediaTypeEnum, IFace.Dmmi.InsertType>
	{
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_UNKNOWN, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_NORMAL, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THICK, IFace.Dmmi.InsertType.PG_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TRANSPARENT, IFace.Dmmi.InsertType.TR_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_NORMAL_DIVIDER, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_THICK, IFace.Dmmi.InsertType.PG_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_NORMAL_TAB, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB_PG, IFace.Dmmi.InsertType.PG_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB_TR, IFace.Dmmi.InsertType.TR_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_PG, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TR, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THIN, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_STAPLEGAP, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THICKTAB, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_COATED, IFace.Dmmi.InsertType.NO_INSERT },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_RECYCLED, IFace.Dmmi.InsertType.NO_INSERT }
	};

	/// <summary>
	/// Lists the same seventeen media types as remMediaTypeToInsertType and returns true for six of
	/// them: the three TABDIVIDER entries, TAB_PG, TAB_TR and TAB. Used together, the two tables
	/// split one rem media type into the tab flag and insert type that mediaToRemSheetMediaType
	/// reads.
	/// </summary>
	public static Dictionary<ctlrsvc.Persist.Types.RemSheetMediaTypeEnum, bool> remMediaTypeToTab = new Dictionary<ctlrsvc.Persist.Types.RemSheetMediaTypeEnum, bool>
	{
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_UNKNOWN, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_NORMAL, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THICK, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TRANSPARENT, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_NORMAL_DIVIDER, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_THICK, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TABDIVIDER_NORMAL_TAB, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB_PG, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB_TR, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB, true },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_PG, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TR, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THIN, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_STAPLEGAP, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THICKTAB, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_COATED, false },
		{ ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_RECYCLED, false }
	};

	/// <summary>
	/// Collapses the media to two flags, tab and whether any insert is set, and picks one of four
	/// rem types; the four branches cover every combination. TR_INSERT counts as an insert just
	/// like PG_INSERT, so transparency is not kept. For example, a tab with TR_INSERT becomes
	/// REM_SM_TAB_PG, which remMediaTypeToInsertType turns back into PG_INSERT. media must not be
	/// null.
	/// </summary>
	public static ctlrsvc.Persist.Types.RemSheetMediaTypeEnum mediaToRemSheetMediaType(IFace.Dmmi.MediaInfo media)
	{
		bool tab = media.Tab;
		bool insert = media.InsertType != IFace.Dmmi.InsertType.NO_INSERT;

		if( tab && !insert )
		{
			return ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB;
		}
		if( !tab && !insert )
		{
			return ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_NORMAL;
		}
		if( !tab && insert )
		{
			return ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_THICK;
		}
		if( tab && insert )
		{
			return ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_TAB_PG;
		}
		return ctlrsvc.Persist.Types.RemSheetMediaTypeEnum.REM_SM_NORMAL;
	}


	/// <summary>
	/// Both originals positions and UNKNOWN give long edge feed; only COPY_POSITION gives short
	/// edge feed.
	/// </summary>
	public static Dictionary<ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum, IFace.Dmmi.FeedDirection> remSheetFeedEdgeToFeedDirection = new Dictionary<ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum, IFace.Dmmi.FeedDirection>
	{
		{ ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_ORIGINALS_TOP_POSITION, IFace.Dmmi.FeedDirection.LONG_EDGE_FEED },
		{ ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_ORIGINALS_SIDE_POSITION, IFace.Dmmi.FeedDirection.LONG_EDGE_FEED },
		{ ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_COPY_POSITION, IFace.Dmmi.FeedDirection.SHORT_EDGE_FEED },
		{ ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_UNKNOWN, IFace.Dmmi.FeedDirection.LONG_EDGE_FEED }
	};
	/// <summary>
	/// Holds one entry per feed direction, so long edge feed always comes back as
	/// ORIGINALS_SIDE_POSITION. A TOP_POSITION or UNKNOWN edge therefore does not survive a round
	/// trip through both tables.
	/// </summary>
	public static Dictionary<IFace.Dmmi.FeedDirection, ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum> feedDirectionToRemSheetFeedEdge = new Dictionary<IFace.Dmmi.FeedDirection, ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum>
	{
		{ IFace.Dmmi.FeedDirection.LONG_EDGE_FEED, ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_ORIGINALS_SIDE_POSITION},
		{ IFace.Dmmi.FeedDirection.SHORT_EDGE_FEED, ctlrsvc.Persist.Types.RemSheetFeedEdgeEnum.REM_SFE_COPY_POSITION}
	};


	/// <summary>
	/// Any value other than LONG_EDGE_FEED yields Sef. Unlike
	/// dmmiFeedDirectionDeviceControlDirection, this never throws for an unlisted value.
	/// </summary>
	public static IFace.Devicecontrol.FeedDirection ConvertToDeviceControlType(this IFace.Dmmi.FeedDirection direction)
	{
		if (direction == IFace.Dmmi.FeedDirection.LONG_EDGE_FEED)
			return IFace.Devicecontrol.FeedDirection.Lef;
		else
			return IFace.Devicecontrol.FeedDirection.Sef;
	}
	
	/// <summary>
	/// Covers the three InsertType values used in this code. The indexer in the MediaInfo
	/// conversion below throws KeyNotFoundException for any other value.
	/// </summary>
	public static Dictionary<IFace.Dmmi.InsertType, IFace.Devicecontrol.InsertType> dmmiInsertToDeviceControlInsert = new Dictionary<IFace.Dmmi.InsertType, IFace.Devicecontrol.InsertType>
	{
		{ IFace.Dmmi.InsertType.PG_INSERT, IFace.Devicecontrol.InsertType.Thick },
		{ IFace.Dmmi.InsertType.TR_INSERT, IFace.Devicecontrol.InsertType.Transparency },
		{ IFace.Dmmi.InsertType.NO_INSERT, IFace.Devicecontrol.InsertType.Normal }
	};

	public static Dictionary<IFace.Dmmi.FeedDirection, IFace.Devicecontrol.FeedDirection> dmmiFeedDirectionDeviceControlDirection = new Dictionary<IFace.Dmmi.FeedDirection, IFace.Devicecontrol.FeedDirection>
	{
		{ IFace.Dmmi.FeedDirection.LONG_EDGE_FEED, IFace.Devicecontrol.FeedDirection.Lef },
		{ IFace.Dmmi.FeedDirection.SHORT_EDGE_FEED, IFace.Devicecontrol.FeedDirection.Sef }
	};
		
	/// <summary>
	/// Copies the media fields one to one into a new MediaIdentifier. Only InsertType is
	/// translated, through dmmiInsertToDeviceControlInsert.
	/// </summary>
	public static IFace.Devicecontrol.MediaIdentifier ConvertToDeviceControlType(this IFace.Dmmi.MediaInfo dmmi)
	{
		return new IFace.Devicecontrol.MediaIdentifier
		{
			CycleCount = dmmi.CycleCount,
			InsertType = dmmiInsertToDeviceControlInsert[dmmi.InsertType],
			Length = dmmi.Length,
			Description = dmmi.Description,
			MediaColor = dmmi.MediaColor,
			Name = dmmi.Name,
			Oriented = dmmi.Oriented,
			Punchcount = dmmi.Punchcount,
			Tab = dmmi.Tab,
			Weight = dmmi.Weight,
			Width = dmmi.Width
		};
	}
}
}
