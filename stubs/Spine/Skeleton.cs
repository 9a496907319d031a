// Stand-in for the Spine runtime's skeleton types (Spine): Skeleton and Slot, and the types src/Spine's interfaces name.
using System.Collections.Generic;

namespace Spine
{
	public class Slot
	{
		public string Name { get; internal set; }
		public float r = 1f, g = 1f, b = 1f, a = 1f;
	}

	/// <summary>A skeleton without loaded data: slots are made as they are looked up by name.</summary>
	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public Slot FindSlot(string slotName)
		{
			if (!slots.TryGetValue(slotName, out Slot slot))
			{
				slot = new Slot { Name = slotName };
				slots[slotName] = slot;
			}
			return slot;
		}
	}

	public class ExposedList<T>
	{
	}

	public class Event
	{
	}

	public class AtlasPage
	{
	}
}

namespace Spine.Unity
{
	public class SubmeshedMeshInstructions
	{
	}

	public struct SubmeshedMesh
	{
	}
}
