/// <summary>
/// Four result values, numbered from zero in declaration order.
/// </summary>
public enum WP8DialogResult {
	YES,
	NO,
	DECLINED,
	RATED
}
