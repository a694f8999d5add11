/// <summary>
/// Makes new random ids.
/// </summary>
public static class UUID
{
    public static string M_Create_UUID()
    {
        return System.Guid.NewGuid().ToString();
    }
}
