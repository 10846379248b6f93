using System.Text;

/// <summary>
/// Text of the data files to and from their bytes, in the plain text encoding (UTF-8) that
/// TextAsset.text reads.
/// </summary>
public static class DataParser
{
    public static string MassByteToString(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }

    public static byte[] StringToMassByte(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }
}
