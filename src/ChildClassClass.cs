/// <summary>
/// Lists two relative paths to class JSON files, each with an uppercase extension.
/// </summary>
public static class ChildClassClass
{
    public static string[] pathArray = {"Assets\\json\\player\\child\\classes\\Child_Female.JSON","Assets\\json\\player\\child\\classes\\Child_Male.JSON"};
}
