/*
 * Five attachment kinds, with Region as the zero default.
 */
namespace Spine {
	/// <summary>
	/// The kinds of attachments a skin can hold.</summary>
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
