/// <summary>
/// Orientation choice and per-ad options sent to native calls as plain values.
/// </summary>
public enum VungleAdOrientation {
	MatchVideo = 0,
	AutoRotate = 1
}

public class VungleAdSettings {
	public bool soundEnabled = true;
	public VungleAdOrientation orientation = VungleAdOrientation.AutoRotate;
	public bool debugMode = false;
}
