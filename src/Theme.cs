/*
 * Declares an enum of four named theme options, holding no logic.
 */
namespace CodePlex.WebParts
{
	public enum Theme
	{
		/// <summary>
		/// Being first, this is value 0, the default for an unassigned Theme.
		/// </summary>
		THEME_NONE,
		THEME_STACK,
		THEME_RANDOM_STACK,
		THEME_RANDOM_SLIDE
	}
}
