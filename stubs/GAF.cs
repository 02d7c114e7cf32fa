// Stand-in for the GAF movie clip player, which cannot run here: the clip is not drawn, it keeps
// the frame it plays from and that it is playing.
using UnityEngine;

namespace GAF.Core
{
public class GAFMovieClip : MonoBehaviour
{
		public uint frame;
		public bool playing;

		public void gotoAndPlay (uint frame)
		{
				this.frame = frame;
				playing = true;
		}
}
}
