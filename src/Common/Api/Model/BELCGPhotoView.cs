using System.Collections.Generic;
using Game.Common.PhotoMusicView;
using Game.Common.Api.Model.Combine;

namespace Game.Common.Api.Model
{
	public class BELCGPhotoView
	{
		public List<PhotoData> photoViewList;
		public string voiceName;
	}
}
