/// <summary>
/// Lists three text languages, numbered 0 to 2.
/// </summary>
public enum LanguageType
{
    Simple_Chinese = 0,
    Traditional_Chinese = 1,
    Korean = 2
}
