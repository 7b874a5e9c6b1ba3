/// <summary>
/// The names given to computer blob groups. Blobs that share a name are one group.
/// </summary>
public class Names
{
    public static string[] names = { "Anna", "Ben", "Clara", "David", "Emma", "Felix", "Grace", "Henry", "Iris", "Jack", "Kate", "Leo" };
}
