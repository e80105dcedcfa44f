/*
 * Two-state lifecycle flag; Finalized, as first member, is the default.
 */
namespace Zenledor.ApfTrendView.Controller {
	enum ComponentState {
		Finalized,
		Initialized
	}
}
