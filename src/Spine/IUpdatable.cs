/*
 * Declares a single-method interface for Spine objects that can be updated.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
