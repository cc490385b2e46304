/*
 * Connects to the media catalog, registers a session under "MediaLibrary" and answers media
 * questions by querying that session. Every lookup opens a fresh catalog iterator, sets a query
 * built from a Dmmi MediaInfo and uses only the first match. Queries set the minimum and maximum
 * of length, weight and width to the same value, so only media with exactly those sizes match. The
 * tray-based methods build the query from the media State currently holds for that tray. The
 * thickness setter writes back into the first matching entry.
 */
using System;
using System.Collections.Generic;
using Ixvera.IFace.Mcat;
using Ixvera.Proglibs.Dus;
using System.Linq;

namespace Ixvera.Dvcprx.Dmms.Tray
{
	public class McatClient : IFace.Mcat.IClientSession
    {
		private IFace.Mcat.IMediaCatalog mServer;
		private IFace.Mcat.IServerSession mServerSession;

		/// <summary>
		/// The session is obtained from the connected server, so the connection must come first.
		/// </summary>
		public McatClient()
		{
			mServer = MediaCatalogConnector.Connect();
			mServerSession = mServer.RegisterClient("MediaLibrary", this);
        }

		internal void Disconnect()
		{
			MediaCatalogConnector.Disconnect(mServer);
			mServerSession = null;
			mServer = null;
		}

		public void CatalogChanged()
		{
		}

		public void SpecialMediaChanged(SpecialMediaId identifier)
		{
		}

		/// <summary>
		/// Returns the first entry that matches the media exactly, or null when the iterator
		/// reports no match.
		/// </summary>
		internal Media GetMedia(IFace.Dmmi.MediaInfo media)
		{
			IMediaIterator iter = mServerSession.OpenCatalog();
			MediaQuery q = new MediaQuery();

			q.ColorName = media.MediaColor;
			q.CycleLength = media.CycleCount;
			q.IsInsert = media.InsertType != IFace.Dmmi.InsertType.NO_INSERT;
			q.IsTab = media.Tab;
			q.MaxLength = media.Length;
			q.MaxWeight = media.Weight;
			q.MaxWidth = media.Width;
			q.MinLength = media.Length;
			q.MinWeight = media.Weight;
			q.MinWidth = media.Width;
			q.Name = media.Name;
			q.PunchCount = media.Punchcount;
			q.Type = media.Description;
			iter.SetMediaQuery(q);

			Media mcatMedia = null;
			if (!iter.GetNextMedia(ref mcatMedia))
			{
				return null;
			}
			return mcatMedia;
		}

		internal IFace.Mcat.MediaFamilyInfo GetMediaFamily(string name)
		{
			var manager = mServerSession.GetMediaFamilyManager();
			var family = manager.GetMediaFamilyInterface(name);
			return family.MediaFamilyInterface.GetMediaFamilyInfo();
		}

		private IFace.Devicecontrol.PrintMode ConvertPrintMode(MediaPrintModeDescriptor descriptor)
		{
			return new IFace.Devicecontrol.PrintMode
			{
                Name = descriptor.Name
            };
		}

		/// <summary>
		/// Media with no catalog match gives an empty list. Otherwise the matched entry's media
		/// family is looked up by name, and only its enabled print modes are kept, each reduced to
		/// its name. For example, a family with three modes, two of them enabled, yields two
		/// PrintMode objects.
		/// </summary>
		internal List<IFace.Devicecontrol.PrintMode> GetMediaFamilyPrintModes(IFace.Dmmi.MediaInfo media)
		{
			Media m = GetMedia(media);

			if (m == null)
			{
				return new List<IFace.Devicecontrol.PrintMode>();
            }

			string mediaFamilyName = m.ProductSpecificParameters.MediaFamily;
			var result = GetMediaFamily(mediaFamilyName).MediaPrintModes.Where(mode => mode.Descriptor.Enabled).Select(mode => ConvertPrintMode(mode.Descriptor));
			return result.ToList();
		}

		/// <summary>
		/// Falls back to the default thickness when there is no match or no thickness is stored.
		/// </summary>
		internal int GetThicknessFromCatalog(int trayId)
		{
			// The query reflects the tray's current media in State, so the result follows that
			// media.
			IFace.Mcat.IMediaIterator iter = mServerSession.OpenCatalog();
			iter.SetMediaQuery(getQuery(trayId));
			IFace.Mcat.Media media = null;

			if (!iter.GetNextMedia(ref media))
				return PaperThicknessCalculator.DefaultThickness;
			if (media == null)
				return PaperThicknessCalculator.DefaultThickness;
			if (!media.Thickness.HasValue)
				return PaperThicknessCalculator.DefaultThickness;

			return media.Thickness.Value;
		}

		/// <summary>
		/// Works like GetThicknessFromCatalog but falls back to 0 when there is no match, the entry
		/// is null or no accuracy is stored.
		/// </summary>
		internal int GetAccuracyFromCatalog(int trayId)
		{
			IFace.Mcat.IMediaIterator iter = mServerSession.OpenCatalog();
			iter.SetMediaQuery(getQuery(trayId));
			IFace.Mcat.Media media = null;

			if (!iter.GetNextMedia(ref media))
				return 0;
			if (media == null)
				return 0;
			if (!media.ThicknessAccuracy.HasValue)
				return 0;

			return media.ThicknessAccuracy.Value;
		}

		/// <summary>
		/// Only the first matching entry is changed; with no match, nothing is written. The
		/// generic, media and adjustment parameter collections are emptied before UpdateMedia, so
		/// the entry is passed with them empty. Commit is asserted to return non-zero.
		/// </summary>
		internal void SetThicknessInCatalog(int trayId, int thickness, int accuracy)
		{
			IFace.Mcat.IMediaIterator iter = mServerSession.OpenCatalog();
			iter.SetMediaQuery(getQuery(trayId));
			IFace.Mcat.Media media = null;

			if (iter.GetNextMedia(ref media) && media != null)
			{
				media.Thickness = thickness;
				media.ThicknessAccuracy = accuracy;
				media.GenericParameters.Clear();
				media.MediaParameters.Clear();
				media.AdjustmentParameters.Clear();
				iter.UpdateMedia(media);
				Dus.Assert(iter.Commit() != 0);
			}
		}

		/// <summary>
		/// Only reports whether any entry matches; no media is read out.
		/// </summary>
		internal bool MediaKnownInCatalog(int trayId)
		{
			IFace.Mcat.IMediaIterator iter = mServerSession.OpenCatalog();
			iter.SetMediaQuery(getQuery(trayId));
			return iter.NextMedia();
		}

		/// <summary>
		/// Reads the tray's current media from State, so the id must be one that State knows. The
		/// query fields are the same as in GetMedia.
		/// </summary>
		MediaQuery getQuery(int trayId)
		{
			IFace.Dmmi.MediaInfo media = State.get.GetTrayInfo(trayId).Tray.Media;

			MediaQuery query = new MediaQuery()
			{
				ColorName = media.MediaColor,
				CycleLength = media.CycleCount,
				IsInsert = media.InsertType != IFace.Dmmi.InsertType.NO_INSERT,
				IsTab = media.Tab,
				MaxLength = media.Length,
				MaxWeight = media.Weight,
				MaxWidth = media.Width,
				MinLength = media.Length,
				MinWeight = media.Weight,
				MinWidth = media.Width,
				Name = media.Name,
				PunchCount = media.Punchcount,
				Type = media.Description
			};

			return query;
		}
	}

}
