// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... methods on transforms and images.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			float start = 0f;
			var t = new Tweener();
			t.startup = () => start = target.color.a;
			t.apply = f =>
			{
				Color c = target.color;
				c.a = start + (endValue - start) * f;
				target.color = c;
			};
			return DOTween.Add(t, target, duration);
		}

		/// <summary>
		/// snapping is ignored in this stub; in DOTween, true snaps positions to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			var t = new Tweener();
			t.startup = () => start = target.position;
			t.apply = f => target.position = start + (endValue - start) * f;
			return DOTween.Add(t, target, duration);
		}

		/// <summary>
		/// snapping is ignored here too, while DOTween rounds the value to whole numbers when it is
		/// true.
		/// </summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0f;
			var t = new Tweener();
			t.startup = () => start = target.localPosition.y;
			t.apply = f =>
			{
				Vector3 p = target.localPosition;
				p.y = start + (endValue - start) * f;
				target.localPosition = p;
			};
			return DOTween.Add(t, target, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			var t = new Tweener();
			t.startup = () => start = target.localScale;
			t.apply = f => target.localScale = start + (endValue - start) * f;
			return DOTween.Add(t, target, duration);
		}

		/// <summary>
		/// Moves through the waypoints from the current position at constant speed along the path;
		/// CatmullRom curves through them, sampled with resolution points per segment.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathMode and gizmoColor are never read in this stub; in DOTween pathMode sets how
			// the target orients along the path and gizmoColor colors the path gizmo.
			var points = new List<Vector3>();
			var lengths = new List<float>();
			var t = new Tweener();
			t.startup = () =>
			{
				var wps = new List<Vector3> { target.position };
				wps.AddRange(path);
				points.Add(wps[0]);
				for (int i = 0; i < wps.Count - 1; i++)
				{
					if (pathType == PathType.Linear)
					{
						points.Add(wps[i + 1]);
						continue;
					}
					Vector3 p0 = wps[i > 0 ? i - 1 : i], p1 = wps[i], p2 = wps[i + 1], p3 = wps[i + 2 < wps.Count ? i + 2 : i + 1];
					int steps = resolution < 1 ? 1 : resolution;
					for (int s = 1; s <= steps; s++)
					{
						float u = (float)s / steps, u2 = u * u, u3 = u2 * u;
						points.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3));
					}
				}
				float total = 0f;
				lengths.Add(0f);
				for (int i = 1; i < points.Count; i++)
				{
					total += Vector3.Distance(points[i - 1], points[i]);
					lengths.Add(total);
				}
			};
			t.apply = f =>
			{
				float d = f * lengths[lengths.Count - 1];
				int i = 1;
				while (i < points.Count - 1 && lengths[i] < d) i++;
				if (points.Count == 1)
				{
					target.position = points[0];
					return;
				}
				float seg = lengths[i] - lengths[i - 1];
				float k = seg <= 0f ? 1f : Mathf.Clamp01((d - lengths[i - 1]) / seg);
				target.position = points[i - 1] + (points[i] - points[i - 1]) * k;
			};
			return DOTween.Add(t, target, duration);
		}

		public static int DOKill(this Component target)
		{
			return DOTween.Kill(target);
		}
	}
}
