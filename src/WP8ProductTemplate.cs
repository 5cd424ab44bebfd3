/// <summary>
/// A class with no members; Program adds one to the manager's Products.
/// </summary>
public class WP8ProductTemplate {
}
