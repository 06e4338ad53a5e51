/*
 * Extends ILibraryEntry with readonly promotion-state settings and methods to promote or unpromote
 * the entry.
 */
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
	public interface IPromotableLibraryEntry : ILibraryEntry
	{
		IReadonlySetting<bool> CanPromote { get; }
		IReadonlySetting<bool> CanUnPromote { get; }
		IReadonlySetting<bool> IsPromoted { get; }

		void Promote();
		void UnPromote();
	}
}
