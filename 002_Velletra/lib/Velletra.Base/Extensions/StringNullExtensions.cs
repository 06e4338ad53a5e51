/// <summary>
/// String checks written as extension methods. The callers use them without importing a
/// namespace, so the class is in the global namespace.
/// </summary>
public static class StringNullExtensions
{
    /// <summary>True for null, empty or white-space-only text.</summary>
    public static bool IsNullOrWhitespace(this string s) => string.IsNullOrWhiteSpace(s);
}
