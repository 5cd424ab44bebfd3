/// <summary>
/// Success flag set once by the constructor and read back through IsSucceeded.
/// </summary>
public class WP8_Result {
	private bool _IsSucceeded;

	public WP8_Result(bool IsResultSucceeded) {
		_IsSucceeded = IsResultSucceeded;
	}

	public bool IsSucceeded {
		get {
			return _IsSucceeded;
		}
	}
}
