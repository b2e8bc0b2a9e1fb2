/// <summary>
/// Daily melon bonus streak, worked out from the saved Configuration.bonusTimestamp.
/// </summary>
public class BonusSystem {
	
	private const int DAY = 24 * 3600;
	
	// Under 24 h since the stamp: NO_MELONS_YET, 24-48 h: GET_MELONS, later: RESET. The first
	// launch stamps now. Setting a state moves the stamp so that it reads back as that state.
	public static BonusState bonusState {
		get {
			int now = (int)Utils.getTimeStamp(System.DateTime.Now);
			if (Configuration.bonusTimestamp() == 0) Configuration.bonusTimestamp(now);
			int passed = now - Configuration.bonusTimestamp();
			if (passed < DAY) return BonusState.NO_MELONS_YET;
			if (passed < 2 * DAY) return BonusState.GET_MELONS;
			return BonusState.RESET;
		}
		set {
			Configuration.bonusTimestamp((int)Utils.getTimeStamp(System.DateTime.Now) - (int)value * DAY);
		}
	}
}
