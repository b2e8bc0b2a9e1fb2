using System;

namespace ChartboostSDK
{
	/// <summary>
	/// Enum indicating the status bar behavior
	/// </summary>
	public enum CBStatusBarBehavior
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2 in this order.
        /// </summary>
        Ignore,
        RespectButtons,
        Respect
    }
	
	
	/// <summary>
	/// Specifies the reason why the CB impression click has failed
	/// </summary>
	public enum CBClickError
    {
		/// <summary>
		/// Click failed with an invalid URI error
		/// </summary>
        UriInvalid,
		/// <summary>
		/// Click failed with an unrecognized URI
		/// </summary>
        UriUnrecognized,
		/// <summary>
		/// Click failed with an age gate failure
		/// </summary>
        AgeGateFailure,
		/// <summary>
		/// Click failed with an internal error
		/// </summary>
        Internal
    }
	
	/// <summary>
	/// Specifies the type of level which has been achieved.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Highest level achieved
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		/// <summary>
		/// Current world or area where the user is
		/// </summary>
		CURRENT_AREA = 2,
		/// <summary>
		/// Current character level for an RPG-style game
		/// </summary>
		CHARACTER_LEVEL = 3,
		/// <summary>
		/// A sequentially numbered level that does not fit into the above categories
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		/// <summary>
		/// A level that does not fit into an otherwise sequentially numbered level scheme.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5
	}
}
