/// <summary>
/// A track to download: its file name and where it is served.
/// </summary>
public class TrackDescriptor
{
    public string name;
    public string url;
}
