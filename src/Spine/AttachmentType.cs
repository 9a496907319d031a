namespace Spine {
	/// <summary>Kinds of attachments a slot can hold.</summary>
	public enum AttachmentType {
		/// <summary>
		/// Names are lowercase; region is 0 and weightedmesh is 3, by declaration order.
		/// </summary>
		region, boundingbox, mesh, weightedmesh
	}
}
