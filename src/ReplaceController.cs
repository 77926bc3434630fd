/// <summary>
/// Declares an empty public class with no fields, properties or methods.
/// </summary>
public class ReplaceController
{
}
