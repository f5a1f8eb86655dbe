/*
 * A list of photo entries for a CG view with one voice name.
 */
using System.Collections.Generic;
using Game.Common.PhotoMusicView;

namespace Game.Common.Api.Model
{
	public class BELCGPhotoView
	{
		public List<PhotoData> photoViewList;
		public string voiceName;
	}
}
