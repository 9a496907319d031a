// Stand-in for the Spine runtime's AnimationState (Spine): tracks of named animations of a fixed nominal length.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		internal string animationName;
		internal bool loop;
		internal float time;

		public override string ToString()
		{
			return animationName;
		}
	}

	/// <summary>
	/// Plays named animations on tracks. There is no skeleton data here, so every animation lasts
	/// AnimationLength seconds; Complete is raised at each end (each loop for a looping one).
	/// </summary>
	public class AnimationState
	{
		public const float AnimationLength = 0.5f;

		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			var entry = new TrackEntry { animationName = animationName, loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex < tracks.Count) tracks[trackIndex] = null;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float lastTime = current.time;
				current.time += delta;
				int lastCount = (int)(lastTime / AnimationLength);
				int count = (int)(current.time / AnimationLength);
				bool completed = current.loop ? count > lastCount : lastTime < AnimationLength && current.time >= AnimationLength;
				if (completed && Complete != null) Complete(this, i, count);
			}
		}
	}
}
